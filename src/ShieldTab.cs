/*
 * Runs a tap-in-order shield minigame on a grid of cloned cells. When the run state begins,
 * CreateItem rebuilds the grid, picks one random sequence from pointsList and marks the first
 * targetGoal cells of that sequence as targets. ClickPoint then highlights the current target and
 * the one after it. Each pointer release goes to GoalCheck, which advances leaderSkillApplyCount
 * only when the released cell is the next one in the sequence, and reports success once the count
 * reaches targetGoal. While the run state is active, UpdateShieldTime drains the target gauges as
 * time passes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ShieldTab : LeaderSkillShield
{
	// Properties
	public float _XInterval = 100;
	public float _YInterval = 100;

	// visible
	public RectTransform        templateObj;
	public int                  fWidthCount;
	public int                  fHeightCount;
	public float                _XOffset;
	public float                _YOffset;
	/// <summary>
	/// Each entry is a ':'-separated list of cell indices giving the order in which cells must be
	/// tapped, where a cell's index is row * fWidthCount + column.
	/// </summary>
	public string[]             pointsList;


	// hidden
	[HideInInspector] public string[]         points;

	// Variables
	private List<Transform> arrayObjs = new List<Transform>();
	/// <summary>
	/// Cells that belong to the chosen target sequence; GoalCheck and ClickPoint look cells up here
	/// by name.
	/// </summary>
	private List<Transform> draw_transforms = new List<Transform>();
	/// <summary>
	/// Gauge images of the target cells, all given the same fill by UpdateShieldTime.
	/// </summary>
	private List<Image>		imgList = new List<Image>();

    // >> Functions ///////////////////////////////////////////

	public override void Init()
	{
		type = leaderSkillShieldType.ShieldTab;
	}

	/// <summary>
	/// Rebuilds the grid from scratch, so a new run state leaves no old cells behind. Does nothing
	/// if either count is zero or negative or no template is set.
	/// </summary>
	void CreateItem () 
	{
		if(fWidthCount <= 0 
		|| fHeightCount <= 0 
		|| templateObj == null)
		{
			return;
		}

		// points

		int randomIndex = UnityEngine.Random.Range(0, pointsList.Length);
		// The sequence is chosen before the grid is built, because which cells become targets
		// depends on it.
		points = pointsList[randomIndex].Split(':');

		// Variables

        imgList.Clear();
        draw_transforms.Clear ();

        arrayObjs.ForEach(delegate(Transform x)
		{
            // Detaching first takes the cell out of the grid at once, since Destroy only removes
            // the object at the end of the frame.
            x.SetParent(null);
			Destroy(x.gameObject);
		});
		arrayObjs.Clear ();

		if (templateObj != null) {
            // The template stays hidden so it never shows up as a cell itself.
            templateObj.gameObject.SetActive(false);
		}

		//
		// Variable Apply
		//
		int safeCount = Mathf.Max (leaderSkillDefenceSuccessCount - 1, 0);
		// Required taps grow with earlier successful defences: with leaderSkillDefenceSuccessCount
		// 3, targetGoalAddCount 2 and targetGoalCount 4, safeCount is 2 and targetGoal is 8; with
		// a success count of 0 or 1 it is just targetGoalCount.
		int targetGoal = (safeCount * targetGoalAddCount) + targetGoalCount;

		//
		// Create Obj
		//

		RectTransform bgRect = this.gameObject.GetComponent<RectTransform> ();

		for (var i = 0; i < fHeightCount; i++) {
			for (var j = 0; j < fWidthCount; j++) {
	
				string indexString = (i * fWidthCount + j).ToString();
				RectTransform rt = Instantiate(templateObj);
				rt.SetParent(this.gameObject.transform, false);
				// Columns and rows are centred by integer division: with fWidthCount 3, j - 1
				// gives -1, 0, 1, so x is -100, 0, 100 at the default interval; with 4 columns it
				// runs -2 to 1. Y is negated so row 0 sits highest, then half of this object's
				// sizeDelta and the offsets are added.
				rt.anchoredPosition = new Vector2(((_XInterval) * (j - (fWidthCount / 2))), -((_YInterval) * (i - (fHeightCount/2)))) + new Vector2(bgRect.sizeDelta.x * 0.5f, bgRect.sizeDelta.y * 0.5f) + new Vector2(_XOffset, _YOffset);
				// The name is the cell index, which GoalCheck and ClickPoint match against the
				// entries of points.
				rt.name = indexString;	

				// positions
				var findIndex = ArrayUtil.FindIndex(points, (string x)=>{ return x == indexString; });

				// Only cells among the first targetGoal entries of the sequence become targets;
				// later entries are ignored.
				if(findIndex > -1 && findIndex < targetGoal)
				{
					var img = rt.GetChild(2).GetComponent<Image>();
					if(img != null)
					{
						imgList.Add(img);
					}
					draw_transforms.Add(rt);
				}

				// Init
				rt.GetChild (0).gameObject.SetActive (true);   // Default
				rt.GetChild (1).gameObject.SetActive (false);  // Select
				rt.GetChild (2).gameObject.SetActive (false);  // Gauge
				rt.GetChild (3).gameObject.SetActive (false);  // index text	
				rt.GetChild (4).gameObject.SetActive (false);  // Anim

				rt.gameObject.SetActive (true);

				// List
				arrayObjs.Add (rt);
			}
		}

		// Highlights the current target with its gauge and the one after it without a gauge.
		ClickPoint (leaderSkillApplyCount, true);
		ClickPoint (leaderSkillApplyCount + 1, false);
	}

	/// <summary>
	/// Registers the run state, whose first callback starts the game and builds the grid and whose
	/// second refreshes the gauges and calls TransitionEndTimeAttack, and the end state that shows
	/// the result, then enters run.
	/// </summary>
	public override void RunAction (Action<bool> afterAction)
	{
		// Success Action
		base.RunAction(afterAction);

		//
		// Add State
		//
		fsmmaker.FSMAddState(LeaderSkillShield.State.run, delegate {
			GameStart ();
			CreateItem ();
		}, delegate {
			UpdateShieldTime();
			TransitionEndTimeAttack();
		});

		fsmmaker.FSMAddState(LeaderSkillShield.State.end, delegate {
			GameResult ();
		}, null);

		//
		// Start
		//
		fsmmaker.TransitionFSMCommand(LeaderSkillShield.State.run);
	}

	void UpdateShieldTime()
	{
		float elapsed = Time.time - leaderSkilltouchTime;
        imgList.ForEach(delegate(Image x)
		{
			// Fill falls from 1 to 0 over leaderSkillLimitTime seconds: with a 5 second limit, 2
			// seconds after leaderSkilltouchTime it is 0.6, and it stays at 0 once the limit has
			// passed.
			x.fillAmount = 1-(Mathf.Clamp(elapsed / leaderSkillLimitTime, 0f, 1f));
		});
	}

	void GoalCheck(string pointerName)
	{
		// Releases on anything that is not a target cell find nothing here and are ignored.
		var findedTransform = draw_transforms.Find((Transform x)=> {
			return x.name == pointerName;
		});

		if(findedTransform != null)
		{
			var findIndex = ArrayUtil.FindIndex(points, (string x) => {
				return x == pointerName;
			});

			// Only the next cell in order counts; tapping a target out of order or one already
			// passed does nothing.
			if(findIndex == leaderSkillApplyCount)
			{
				leaderSkillApplyCount = leaderSkillApplyCount + 1;

				// Anim
				findedTransform.GetChild(4).gameObject.SetActive(true);
				// The hit animation runs for half a second before this cell returns to its default
				// look.
				CoroutineUtil.WaitForSeconds(this, 0.5f, delegate {
					// Init
					findedTransform.GetChild (0).gameObject.SetActive (true);   // Default
					findedTransform.GetChild (1).gameObject.SetActive (false);  // Select
					findedTransform.GetChild (2).gameObject.SetActive (false);  // Gauge
					findedTransform.GetChild (3).gameObject.SetActive (false);  // index text	
					findedTransform.GetChild (4).gameObject.SetActive (false);  // Anim
				});

				int safeCount = Mathf.Max (leaderSkillDefenceSuccessCount - 1, 0);
				int targetGoal = (safeCount * targetGoalAddCount) + targetGoalCount;

				// next Point
				ClickPoint (leaderSkillApplyCount, true);
				ClickPoint (leaderSkillApplyCount + 1, false);

				// Success
				if (leaderSkillApplyCount >= targetGoal) {
					CoroutineUtil.WaitForSeconds(this, 0.1f, delegate(){
						base.SetResult(true);
					});
					
				} 
			}
		}
    }



	void ClickPoint(int Count, bool AddWaitTime = false)
	{
		// A count at or beyond the number of target cells highlights nothing, so after the last
		// target no further cell lights up.
		if(Count < draw_transforms.Count)
		{
			string pointName = points[Count];
			var findedTransform = draw_transforms.Find((Transform x) => {
				return x.name == pointName;
			});

			if(findedTransform != null)
			{
				// count ( nex step )
				findedTransform.GetChild (0).gameObject.SetActive (false);   // Default
				findedTransform.GetChild (1).gameObject.SetActive (true);   // Select
				// Only the current target shows its draining gauge; the next one shows its
				// selection and number alone.
				findedTransform.GetChild (2).gameObject.SetActive (AddWaitTime);
				findedTransform.GetChild (3).gameObject.SetActive (true);   // index text
											
				// count text set
				Text findedText = findedTransform.GetChild(3).GetComponent<Text>();
				if(findedText != null)
				{
					// Shows the 1-based step number, so points[0] is labelled 1.
					findedText.text = (Count + 1).ToString();
				}
			}
		}

	}








	///////////////////////////// touch Event /////////////////////////////

	public override void OnPointerUp (PointerEventData eventData)
	{
		// The name of the object under the pointer at release decides which cell was tapped.
		if (eventData.pointerEnter != null) {
			GoalCheck(eventData.pointerEnter.name);
		}
	}

	public override void OnPointerDown (PointerEventData eventData)
	{

	}
}
