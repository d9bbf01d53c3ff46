/*
 * Runs a trace-the-path shield minigame: it lays out a grid of copies of a template node, picks
 * one path at random from pointsList, marks that path's first requiredCount nodes and draws a
 * guide line through them. RunAction registers a run state that starts the round and builds the
 * grid, and whose update ticks the end node's countdown fill. Pointer and drag events pass the
 * node under the pointer to GoalCheck. GoalCheck advances leaderSkillApplyCount only when the next
 * node in path order is touched, and extends a coloured line over the nodes reached so far. It
 * reports success once the required count is reached, and failure on a wrong node or when the drag
 * ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class ShieldDrawOnce : LeaderSkillShield
{
	public RectTransform templateObj;

	public int fWidthCount;

	public int fHeightCount;

	public float _XInterval = 100f;

	public float _YInterval = 100f;

	public float _XOffset;

	public float _YOffset;

	/// <summary>
	/// Each entry is a colon-separated list of grid indices (row * fWidthCount + column) that gives
	/// one path in drawing order.
	/// </summary>
	public string[] pointsList;

	[HideInInspector]
	public string[] points;

	private UILineRenderer lineRenderer;

	public UILineRenderer lineRendererColor;

	private List<Transform> arrayObjs = new List<Transform>();

	/// <summary>
	/// Only the path nodes that are in play. GoalCheck and both line builders find nodes in it by
	/// name, and each node's name is its grid index.
	/// </summary>
	private List<Transform> draw_transforms = new List<Transform>();

	/// <summary>
	/// The end node's child 4 image, which UpdateShieldTime drains as time passes; it holds the one
	/// found by the latest CreateItem.
	/// </summary>
	private Image _lastButtonImg;

	public override void Init()
	{
		type = leaderSkillShieldType.ShieldDrawOnce;
		lineRenderer = base.GetComponent<UILineRenderer>();
	}

	private void CreateItem()
	{
		if (fWidthCount <= 0 || fHeightCount <= 0 || templateObj == null)
		{
			return;
		}
		// The int overload of Random.Range leaves out the upper bound, so any entry can be picked.
		int pathIndex = UnityEngine.Random.Range(0, pointsList.Length);
		points = pointsList[pathIndex].Split(new char[]
		{
			':'
		});
		// Nodes from the previous round are destroyed before new ones are built, so each round
		// starts with a fresh grid.
		draw_transforms.Clear();
		arrayObjs.ForEach(delegate(Transform x)
		{
			x.SetParent(null);
			UnityEngine.Object.Destroy(x.gameObject);
		});
		arrayObjs.Clear();
		if (templateObj != null)
		{
			templateObj.gameObject.SetActive(false);
		}
		int maxCount = Mathf.Max(leaderSkillDefenceSuccessCount - 1, 0);
		// Worked example: with leaderSkillDefenceSuccessCount 3, targetGoalAddCount 2 and
		// targetGoalCount 4, maxCount is 2 and requiredCount is 2 * 2 + 4 = 8.
		int requiredCount = maxCount * targetGoalAddCount + targetGoalCount;
		RectTransform rectTransform = base.gameObject.GetComponent<RectTransform>();
		for (int i = 0; i < fHeightCount; i++)
		{
			for (int j = 0; j < fWidthCount; j++)
			{
				RectTransform rt = UnityEngine.Object.Instantiate(templateObj);
				rt.SetParent(base.gameObject.transform, false);
				// Integer division centres the grid. With fWidthCount 3, columns j 0..2 sit at
				// -100, 0 and +100 around the parent's centre plus the offset; with 4 columns they
				// sit at -200..+100.
				rt.anchoredPosition = new Vector2(_XInterval * (j - fWidthCount / 2), -_YInterval * (i - fHeightCount / 2)) + new Vector2(rectTransform.sizeDelta.x * 0.5f, rectTransform.sizeDelta.y * 0.5f) + new Vector2(_XOffset, _YOffset);
				string index = (i * fWidthCount + j).ToString();
				rt.name = index;
				// FindIndex returns the first match, so a repeated index takes its earliest path
				// position. Path nodes at or past requiredCount stay unmarked, like nodes off the
				// path.
				int pathOrder = ArrayUtil.FindIndex(points, (string x) => x == index);
				if (pathOrder > -1 && pathOrder < requiredCount)
				{
					rt.GetChild(1).gameObject.SetActive(true);
					rt.GetChild(2).gameObject.SetActive(false);
					if (pathOrder == 0)
					{
						rt.GetChild(3).gameObject.SetActive(true);
					}
					else if (pathOrder == points.Length - 1 || pathOrder == requiredCount - 1)
					{
						rt.GetChild(3).gameObject.SetActive(false);
						rt.GetChild(4).gameObject.SetActive(true);
						_lastButtonImg = rt.GetChild(4).GetComponent<Image>();
					}
					else
					{
						rt.GetChild(3).gameObject.SetActive(false);
						rt.GetChild(4).gameObject.SetActive(false);
					}
					draw_transforms.Add(rt);
				}
				else
				{
					rt.GetChild(1).gameObject.SetActive(false);
					rt.GetChild(2).gameObject.SetActive(false);
					rt.GetChild(3).gameObject.SetActive(false);
					rt.GetChild(4).gameObject.SetActive(false);
				}
				rt.gameObject.SetActive(true);
				arrayObjs.Add(rt);
			}
		}
		if (lineRenderer != null)
		{
			List<Vector2> positionList = new List<Vector2>();
			// The line follows points in path order and skips indices that have no node in
			// draw_transforms.
			ArrayUtil.ForEach(points, delegate(string s)
			{
				Transform transform = draw_transforms.Find((Transform x) => x.name == s);
				if (transform != null)
				{
					positionList.Add(new Vector2(transform.localPosition.x, transform.localPosition.y));
				}
			});
			lineRenderer.Points = positionList.ToArray();
		}
		if (lineRendererColor != null)
		{
			lineRendererColor.Points = null;
			lineRendererColor.gameObject.SetActive(false);
		}
	}

	public override void RunAction(Action<bool> afterAction)
	{
		base.RunAction(afterAction);
		fsmmaker.FSMAddState(State.run, delegate
		{
			GameStart();
			CreateItem();
		}, delegate
		{
			UpdateShieldTime();
			TransitionEndTimeAttack();
		});
		fsmmaker.FSMAddState(State.end, delegate
		{
			GameResult();
		}, null);
		fsmmaker.TransitionFSMCommand(State.run);
	}

	public override void OnBeginDrag(PointerEventData eventData)
	{
	}

	public override void OnEndDrag(PointerEventData eventData)
	{
		SetResult(false);
	}

	private void UpdateShieldTime()
	{
		float elapsed = Time.time - leaderSkilltouchTime;
		if (_lastButtonImg != null && leaderSkillLimitTime > 0f)
		{
			// Example: with a 5 s limit and 2 s elapsed, the fill is 1 - 0.4 = 0.6; it stays
			// between 0 and 1 after the limit passes.
			_lastButtonImg.fillAmount = 1f - Mathf.Clamp(elapsed / leaderSkillLimitTime, 0f, 1f);
		}
	}

	public override void OnPointerDown(PointerEventData eventData)
	{
		if (eventData.pointerEnter != null)
		{
			GoalCheck(eventData.pointerEnter.name);
		}
	}

	public override void OnDrag(PointerEventData eventData)
	{
		if (eventData.pointerEnter != null)
		{
			GoalCheck(eventData.pointerEnter.name);
		}
	}

	private void GoalCheck(string pointerName)
	{
		Transform transform = draw_transforms.Find((Transform x) => x.name == pointerName);
		if (transform != null)
		{
			int touchedOrder = ArrayUtil.FindIndex(points, (string x) => x == pointerName);
			// Touching the node just accepted again is ignored, which lets the pointer stay on it
			// across drag frames. While the count is 0 this check never matches, so the first
			// touch has to be path order 0. Nodes off draw_transforms are ignored.
			if (touchedOrder != leaderSkillApplyCount - 1)
			{
				if (touchedOrder == leaderSkillApplyCount)
				{
					leaderSkillApplyCount++;
					transform.GetChild(1).gameObject.SetActive(false);
					transform.GetChild(2).gameObject.SetActive(true);
					transform.GetChild(3).gameObject.SetActive(false);
					transform.GetChild(4).gameObject.SetActive(false);
					LineColorNotice();
					int maxCount = Mathf.Max(leaderSkillDefenceSuccessCount - 1, 0);
					int requiredCount = maxCount * targetGoalAddCount + targetGoalCount;
					if (leaderSkillApplyCount >= requiredCount)
					{
						// Success is reported after a 0.1 s delay.
						CoroutineUtil.WaitForSeconds(this, 0.1f, delegate
						{
							SetResult(true);
						});
					}
				}
				else
				{
					SetResult(false);
				}
			}
		}
	}

	private void LineColorNotice()
	{
		if (lineRendererColor != null)
		{
			if (!lineRendererColor.gameObject.activeSelf)
			{
				lineRendererColor.gameObject.SetActive(true);
			}
			List<Vector2> list = new List<Vector2>();
			// Walks the first leaderSkillApplyCount path entries, so the coloured line ends on the
			// node just accepted.
			for (int i = 0; i < leaderSkillApplyCount; i++)
			{
				Transform transform = draw_transforms.Find((Transform x) => x.name == points[i]);
				if (transform != null)
				{
					list.Add(new Vector2(transform.localPosition.x, transform.localPosition.y));
				}
			}
			lineRendererColor.Points = list.ToArray();
		}
	}
}
