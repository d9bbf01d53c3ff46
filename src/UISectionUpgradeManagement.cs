/*
 * Runs the racket tuning screen. The player picks copies of other owned rackets as material until
 * the summed grade points fill a slider whose maximum is the target racket's need_tuning_pt, then
 * sends one tuning request and either confirms or cancels the result. ReceiveData sets the target
 * and stat, then builds the material list through SettingScrollRacket, which first resets
 * everything through Initionlization. Material taps and the grade toggles move copies in through
 * SettingClickRacket; register-row taps and toggles switched off move them back. Two sets of
 * parallel lists hold the state: regist_count_list runs beside cur_racket, while regist_racket,
 * regist_racket_num and regist_count share one index. After a successful request the screen stays
 * locked until ConfirmTunning or CancelTunning releases it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Network;
using Network.Packet;
using Network.Protocols;
using System.Linq;


/// <summary>
/// Keeps all registration state in instance fields, so an instance serves one target racket at a
/// time; ReceiveData replaces the target and resets that state.
/// </summary>
public class UISectionUpgradeManagement : UISectionBase 
{

	#region VARIABLE

	/// <summary>
	/// Level-table row for the target racket at its current level and grade, filled in
	/// SettingUpgradRacketInfo; its need_tuning_pt becomes the slider maximum and its need_qty the
	/// copy gauge maximum.
	/// </summary>
	Data_Racket_levelInfo racket_level_info;

	/// <summary>
	/// Material candidates, rebuilt by SettingScrollRacket, CancelTunning and ConfirmTunning; an
	/// index into this list is also a row of the material scroll view and an entry of
	/// regist_count_list, and the registered lists use different indices.
	/// </summary>
	List<Racket> cur_racket = new List<Racket>();
	/// <summary>
	/// Set by the grade toggle handlers when a toggle is on and cleared by a manual material tap;
	/// OnUpdateRegisterRacketListEntry reads it to decide whether every row up to
	/// regist_overlap_num folds its pending count or only that one row.
	/// </summary>
	bool auto_regist = false;

    /// <summary>
    /// Template cloned for the flying icon in SettingClickRacket and RegistRacketClick; when it is
    /// null those methods still update the data but skip the animation.
    /// </summary>
    public UIRegistElement performance_element;
	/// <summary>
	/// Arrival points for the fly animations: left for a copy moving into the registered list,
	/// right for one moving back to the materials. An animation ends once the clone's x comes
	/// within 30 units of its point.
	/// </summary>
	public Transform left_arrive_position;
	public Transform right_arrive_position;

    #region BACK
    [Header("back")]
    public UICustomButton back_btn;
    /// <summary>
    /// Back icon and label are dimmed with the translucent colors while a tuning result waits for
    /// confirm or cancel, and set back to _my_White when the screen returns to its normal state.
    /// </summary>
    public Image back_img;
    public MultiLanguageLabel back_label;
	#endregion

	#region REGIST_INFO
	[Header("regist_info")]
	public DynamicScrollView regist_scrollview;
    public Transform regist_scrollview_grid;
	/// <summary>
	/// maxValue is the number of points needed; value is tweened toward real_regist_racket_qty
	/// after every change.
	/// </summary>
	public Slider regist_racket_slider;
	/// <summary>
	/// Shows real_regist_racket_qty as a percentage of the slider maximum, written as "100 %" at or
	/// above the need and "0 %" at or below zero.
	/// </summary>
	public Text regist_racket_qty;
	/// <summary>
	/// Whole percent of the slider, recomputed from slider.value after each change and set to 0 by
	/// Initionlization.
	/// </summary>
	int regist_racket_per;
	/// <summary>
	/// Sum of the grade of every registered copy, so a grade 3 copy adds 3 points. It is an int,
	/// but dividing it by the float slider maximum keeps the fraction, so the percentage is not
	/// truncated.
	/// </summary>
	private int real_regist_racket_qty;
    /// <summary>
    /// Buff text for special tuning: set to the cmd_racket_changestat key on reset and to a buff
    /// description after a special result.
    /// </summary>
    public MultiLanguageLabel regist_racket_cmd;

    /// <summary>
    /// SettingUpgradRacketInfo keeps exactly one of these two groups active: the special group for
    /// state "special", the upgrade group for the four stat states.
    /// </summary>
    public GameObject special_tunning_state_group;
    public GameObject upgrade_state_group;
    #endregion

    #region MATERIAL_INFO
    [Header("material_info")]
    public DynamicScrollView material_scrollview;
    public Transform material_scrollview_grid;
    #endregion

    #region ELEMENT_INFO
    [Header("element_info")]
    public Image element_icon;
    public MultiLanguageLabel title;
    public Image synastry;
    public Image out_bg;
    public Image in_bg;
    public Text level;

    /// <summary>
    /// Copies owned of the target racket against need_qty of its level row.
    /// </summary>
    public Slider gauge;
	public Text qty;

	/// <summary>
	/// Icon of the stat being tuned, chosen from the state string.
	/// </summary>
	public Image selected_ability;
	#endregion

	#region BUTTON
	[Header("button")]
    public Image upgrade_btn;
	/// <summary>
	/// Shown only while a tuning result waits for the player's decision.
	/// </summary>
	public GameObject cancel_tunnig_btn;
	public GameObject confirm_tunning_btn;


    #endregion

    #region AUTO_REGIST_POPUP
    [Header("regist_auto_popup")]
	public GameObject auto_regist_popup;
	/// <summary>
	/// Grade toggles in the order grade 2, 3, 4, 5 at indices 0 to 3; those indices are read
	/// directly, so the list needs at least four entries.
	/// </summary>
	public List<Toggle> t_grade = new List<Toggle>();
	#endregion
	/// <summary>
	/// Index in regist_racket of the row whose count was last raised; -1 after a new row is added,
	/// a copy is removed, or the state is reset.
	/// </summary>
	int regist_overlap_num = -1;

	/// <summary>
	/// 0 atk, 1 health, 2 chance, 3 accuracy, 4 special, set from the state string; it indexes the
	/// stat arrays in SetRacketStat and picks the case in CalStat and Initionlization.
	/// </summary>
	int tunning_type;
	/// <summary>
	/// Id of the target racket; excluded from the material list and sent as the tuning and cancel
	/// target.
	/// </summary>
	string selected_racket_id;

	/// <summary>
	/// Registered rows, each a separate Racket built with copy from its material entry;
	/// regist_racket_num and regist_count share its indices, so every add or removal has to touch
	/// all three lists together.
	/// </summary>
	List<Racket> regist_racket = new List<Racket>();
	/// <summary>
	/// Copies shown on each registered row.
	/// </summary>
	List<int> regist_racket_num = new List<int>();

	/// <summary>
	/// Runs beside cur_racket and holds the copies of each candidate not yet registered. It starts
	/// at the owned qty and drops by one per registration, so owned minus this value is the count
	/// registered.
	/// </summary>
	List<int> regist_count_list = new List<int>();

	/// <summary>
	/// Pending additions per registered row: raised when an existing row gets another copy and
	/// folded into regist_racket_num when OnUpdateRegisterRacketListEntry draws that row.
	/// </summary>
	List<int> regist_count = new List<int>();
	/// <summary>
	/// Index of the newest registered row, -1 after a reset.
	/// </summary>
	int regist_count_room = -1;

	/// <summary>
	/// Clone flying into the registered list after a manual material tap. While it exists
	/// SettingClickRacket returns at once, so further adds are ignored; Unity's equality reports a
	/// destroyed object as null, which lifts the block once the clone is destroyed.
	/// </summary>
	GameObject p_element = null;
    /// <summary>
    /// True after a register-row tap or an auto removal; while it is true a row drawn with
    /// regist_overlap_num at -1 keeps its pending count. The toggle handlers set it to false before
    /// they add copies.
    /// </summary>
    bool regist_racket_click_check = false;

	/// <summary>
	/// Holds the min to max change range before tuning and the applied change afterwards.
	/// </summary>
	public Text predict_stat;	// 적용될 스탯
	public Slider stat_gauge;	// 강화 이전 스탯치
	public Text stat_txt;		// 강화 이전 스탯치

    /// <summary>
    /// Hidden once a result arrives and shown again by Initionlization.
    /// </summary>
    public GameObject predict_label;

    /// <summary>
    /// Effect played after a special tuning result; its Impact event switches the buff text.
    /// </summary>
    public Sfx speiacl_tunning_sfx;
    #endregion

    #region COLOR
    /// <summary>
    /// Back icon color at 50/255 alpha for the waiting state.
    /// </summary>
    Color _my_img_White = new Color(255f/255f,255f/255f,255f/255f,50f/255f);
    /// <summary>
    /// Back label color at 150/255 alpha for the waiting state.
    /// </summary>
    Color _my_txt_White = new Color(255f/255f,255f/255f,255f/255f,150f/255f);
    /// <summary>
    /// Opaque white that restores both back icon and label.
    /// </summary>
    Color _my_White = new Color(255f/255f,255f/255f,255f/255f,255f/255f);
	#endregion
	#region HIERARCHY

	#region FUNCTION_METHODS
	protected override void OnInit()
	{
		base.OnInit();

		Clear();
	}
	/// <summary>
	/// With an unfinished guide the top bar hides its help and currency buttons; with a finished
	/// one only the currency buttons are shown again. Without a GuideManager the top bar is left
	/// alone. The toggle states are refreshed in either case.
	/// </summary>
	protected override void OnEnableUI()
	{
        if(GuideManager.Instance != null)
        {
            if(!GuideManager.Instance.isGuideComplete())
            {
                UI_top.instance.SettingHelp(false);
                UI_top.instance.SettingMonetaryButton(false);
            }
            else
            {
                UI_top.instance.SettingMonetaryButton(true);
            }
        }
        
        SettingAutoToggle();
	}
	/// <summary>
	/// Resets the points and the auto flag and switches every grade toggle off, but leaves the
	/// registered lists in place; Initionlization clears them when SettingScrollRacket next runs.
	/// SettingAutoToggle then sees 0 % and enables the toggles that are off.
	/// </summary>
	protected override void OnDisableUI()
	{
		real_regist_racket_qty = 0;
		auto_regist = false;




        for(int i = 0; i < t_grade.Count; i++)
        {
			t_grade[i].isOn = false;
        }

		SettingAutoToggle();
	}
	public override void OnCancelClick()
	{
		base.OnCancelClick();
	}
	#endregion


	/// <summary>
	/// A null id leaves the screen unchanged.
	/// </summary>
	public void ReceiveData(string receive_id, string state)
	{
		if(receive_id == null)
		{
			return;
		}

		// The target is applied first because SettingScrollRacket reads selected_racket_id, both
		// to leave the target out of the materials and, through Initionlization, to apply the
		// target info again for the current tunning_type.
		SettingUpgradRacketInfo(receive_id, state);

		SettingScrollRacket();
	}

	/// <summary>
	/// Resets all registration before filling cur_racket, so regist_count_list is rebuilt from an
	/// empty list and stays the same length as cur_racket.
	/// </summary>
	private void SettingScrollRacket()
	{
		Initionlization();

		// tmp refers to the player's own list; only cur_racket is changed below.
		List<Racket> tmp = new List<Racket>();

		tmp = Singleton<GameInstance>.instance.myInfo.my_rackets;

		cur_racket.Clear();

        // Collects the racket id of every character, so any racket a character holds is kept out
        // of the materials.
        List<string> not_equip_racket = new List<string>();
        Singleton<GameInstance>.instance.myInfo.my_characters.ForEach(x=>
        {
            not_equip_racket.Add(x.racket_id);
        });

       	// A racket becomes a candidate only if it is not a starter, is not the target, is held by
       	// no character and has at least one copy.
       	foreach (var racket in tmp)
		{
			if (!racket.is_starter)
			{
				if(!racket.racket_id.Equals(this.selected_racket_id))
				{
                    if(!not_equip_racket.Exists(x=>x.Equals(racket.racket_id)))
                    {
                        if(racket.qty > 0)
                        {
                            cur_racket.Add(racket);
                        }
                    }
				}
			}
		}

        // 정렬
		cur_racket.Sort((x, y) => {
			// Orders by grade ascending, then level descending, then racket_id; for example grade
			// 2 Lv5, grade 2 Lv3, grade 3 Lv7. Each comparison looks both grades up in the data
			// table.
			int x_grade = DataManager.Instance.GetDataTableOnce<Data_RacketInfo>(p_racket => p_racket.racket_id.Equals(x.racket_id)).grade;
			int y_grade = DataManager.Instance.GetDataTableOnce<Data_RacketInfo>(p_racket => p_racket.racket_id.Equals(y.racket_id)).grade;

			if(x_grade == y_grade)
			{
                if(x.level == y.level)
                {
                    return x.racket_id.CompareTo(y.racket_id);
                }
                else
                {
				    return y.level.CompareTo(x.level);
                }
			}
			else
			{
				return x_grade.CompareTo(y_grade);
			}
			});

		// Each candidate starts with all its owned copies available.
		for(int i = 0; i<cur_racket.Count; i ++)
		{
            regist_count_list.Add(cur_racket[i].qty);
		}
        
        // The grid position is saved before Init and restored after it, so the list keeps its
        // scroll offset.
        Vector3 m_v = material_scrollview_grid.localPosition;

		material_scrollview.Init(cur_racket.Count, OnUpdateMaterialRacketListEntry, OnClickMaterialRacketListEntry, () => { }, 0);

        material_scrollview_grid.localPosition = m_v;
	}

    /// <summary>
    /// Draws one material row with its remaining count from regist_count_list.
    /// </summary>
    void OnUpdateMaterialRacketListEntry(GameObject target, int index)
    {
        UIMaterialElement element = target.GetComponent<UIMaterialElement>();

        bool render = true;
        
        // Once the points reach the need, for example 40 of 40 giving 100, every row is drawn with
        // render false; below that every row gets true.
        if((real_regist_racket_qty / (float)regist_racket_slider.maxValue) * 100 >= 100)
        {
            render = false;
        }
        else
        {
            render = true;
        }

        element.SetRacket(cur_racket[index], regist_count_list[index], render);
    }
	/// <summary>
	/// A manual tap clears auto_regist so the register list folds only the tapped row, registers
	/// one copy with the fly animation, and then switches on the toggle for that copy's grade so
	/// the grade shows as in use.
	/// </summary>
	void OnClickMaterialRacketListEntry(GameObject target, int index)
	{
        UIMaterialElement element = target.GetComponent<UIMaterialElement>();

		Data_RacketInfo info = DataManager.Instance.GetDataTableOnce<Data_RacketInfo>(x => x.racket_id.Equals(cur_racket[index].racket_id));

		this.auto_regist = false;

		SettingClickRacket(index, target);

        // Grade 2 maps to toggle 0, 3 to 1, 4 to 2 and 5 to 3; any other grade leaves the toggles
        // as they are.
        if(info.grade == 2)
        {
			if(!t_grade[0].isOn)
            {
				t_grade[0].isOn = true;
            }
        }
        else if(info.grade == 3)
        {
			if(!t_grade[1].isOn)
            {
				t_grade[1].isOn = true;
            }
        }
        else if(info.grade == 4)
        {
			if(!t_grade[2].isOn)
            {
				t_grade[2].isOn = true;
            }
        }
        else if(info.grade == 5)
        {
			if(!t_grade[3].isOn)
				t_grade[3].isOn = true;
        }

		SettingAutoToggle();
	}

	/// <summary>
	/// Registers one copy of cur_racket[index]. Manual taps pass the tapped row as target and get
	/// the animation; the grade toggles pass none and only change data.
	/// </summary>
	void SettingClickRacket(int index, GameObject target = null)
	{
		// Returns while a manual fly-in clone still exists.
		if(p_element != null)
			return;

		// One fewer copy of this candidate is left to register.
		regist_count_list[index]--;

		// An existing row for this id gets a pending +1 in regist_count and becomes
		// regist_overlap_num; its shown count catches up when the row is redrawn.
		if(regist_racket.Exists(x => x.racket_id.Equals(cur_racket[index].racket_id)))
		{
			regist_overlap_num = regist_racket.FindIndex(x => x.racket_id.Equals(cur_racket[index].racket_id));

			regist_count[regist_overlap_num]++;
		}
		else
		{
			// A new row starts with 1 shown copy and 0 pending and is appended to the end of all
			// three parallel lists.
			regist_overlap_num = -1;

			regist_count.Add(0);

			regist_count_room = regist_count.Count - 1;

			// This local shadows the field, which is why the append goes through
			// this.regist_racket.
			Racket regist_racket = new Racket();

			regist_racket.copy(cur_racket[index]);

			this.regist_racket.Add(regist_racket);

			regist_racket_num.Add(1);
		}

        Data_RacketInfo grade_info = DataManager.Instance.GetDataTableOnce<Data_RacketInfo>(x => x.racket_id.Equals(cur_racket[index].racket_id));
        Data_Racket_levelInfo level_info = DataManager.Instance.GetDataTableOnce<Data_Racket_levelInfo>(x => x.current_level.Equals(cur_racket[index].level));

		// Each copy adds its grade as points; two grade 3 copies and one grade 2 copy give 8.
		real_regist_racket_qty += grade_info.grade;
        
		// The slider eases from its current value to the new total instead of jumping.
		var slider_tween = EANumberTween.Start(regist_racket_slider.value, real_regist_racket_qty, .2f,.2f);

		slider_tween.onUpdate = (e) => {
			regist_racket_slider.value = e.number;
		};
        
		regist_racket_per = (int)((regist_racket_slider.value / regist_racket_slider.maxValue) * 100);

		// maxValue is a float, so with need 40 and 8 points this gives 20 and the text "20.0 %";
		// at 100 or more it shows "100 %", and at or below 0 the points are set to 0.
		if(real_regist_racket_qty / regist_racket_slider.maxValue * 100 >= 100)
		{
			regist_racket_qty.text = "100 %";
		}
		else if(real_regist_racket_qty <= 0)
		{
			real_regist_racket_qty = 0;

			regist_racket_qty.text = "0 %";
		}
		else
		{
			regist_racket_qty.text = ((real_regist_racket_qty / regist_racket_slider.maxValue) * 100).ToString("N1") + " %";
		}

		// The upgrade button works only at 100 % or more; below that it is gray and its
		// UICustomButton is disabled.
		if(real_regist_racket_qty / regist_racket_slider.maxValue * 100 >= 100)
		{
			upgrade_btn.material = null;

			upgrade_btn.GetComponent<UICustomButton>().enabled = true;
		}
		else
		{
			upgrade_btn.material = UILobby.instance.grayScale;

			upgrade_btn.GetComponent<UICustomButton>().enabled = false;
		}

		// The animation runs only when a template exists and the call came from a tap.
		if(performance_element != null)
		{
			if(target != null)
			{
				Racket perform_racket = new Racket();

				perform_racket.copy(cur_racket[index]);

				performance_element.gameObject.SetActive(true);

				// The template is activated before Instantiate so the clone starts active.
				p_element = Instantiate(performance_element.gameObject);
                
				p_element.GetComponent<UIRegistElement>().qty.gameObject.SetActive(false);

				// Parenting to the tapped row and zeroing localPosition puts the clone on that
				// row.
				p_element.transform.SetParent(target.transform);
				p_element.transform.localScale = Vector3.one * .45f;

				p_element.transform.localPosition = Vector3.zero;

                // SetParent keeps the world position while moving the clone under this section;
                // that reparent also changes localScale to keep the world scale, so the scale is
                // set again below.
                p_element.transform.SetParent(this.transform);

				p_element.GetComponent<UIRegistElement>().SetRacket(perform_racket, index);

				p_element.transform.localScale = Vector3.one * .45f;

                // The material list is redrawn at once so the tapped row shows its lower remaining
                // count, with the grid position kept.
                Vector3 m_pos = material_scrollview_grid.localPosition;
				material_scrollview.Init(cur_racket.Count, OnUpdateMaterialRacketListEntry, OnClickMaterialRacketListEntry, () => { }, 0);

                material_scrollview_grid.localPosition = m_pos;

                // Separate tweens move y and x toward the left arrival point. Whichever first sees
                // x within 30 units of it sets the clone's regist_check so the check does not run
                // twice, destroys the clone, which ends the p_element block, and redraws the
                // register list so pending counts are folded in.
                var t = EANumberTween.Start(p_element.transform.localPosition.y, left_arrive_position.transform.localPosition.y, 0.3f,0.3f);

				t.onUpdate = (e) => 
				{
					p_element.transform.localPosition = new Vector2(p_element.transform.localPosition.x, e.number);

					if(!p_element.GetComponent<UIRegistElement>().regist_check)
					{
						if (p_element.transform.localPosition.x <= left_arrive_position.transform.localPosition.x + 30)
						{
							p_element.GetComponent<UIRegistElement>().regist_check = true;
							
							Destroy(p_element);

                            Vector3 m_v = regist_scrollview_grid.localPosition;
							regist_scrollview.Init(regist_racket.Count, OnUpdateRegisterRacketListEntry, OnClickRegisterRacketListEntry, () => { }, 0);
                            regist_scrollview_grid.localPosition = m_v;
						}
					}
				};

				// Moves x; this is the tween that carries the clone across to the arrival check.
				var t2 = EANumberTween.Start(p_element.transform.localPosition.x, left_arrive_position.transform.localPosition.x, 0.3f,0.3f);

				t2.onUpdate = (e) => 
				{
					p_element.transform.localPosition = new Vector2(e.number, p_element.transform.localPosition.y);

					if(!p_element.GetComponent<UIRegistElement>().regist_check)
					{
						if (p_element.transform.localPosition.x <= left_arrive_position.transform.localPosition.x + 30)
						{
							p_element.GetComponent<UIRegistElement>().regist_check = true;
							
							Destroy(p_element);

                            Vector3 m_v = regist_scrollview_grid.localPosition;
							regist_scrollview.Init(regist_racket.Count, OnUpdateRegisterRacketListEntry, OnClickRegisterRacketListEntry, () => { }, 0);
                            regist_scrollview_grid.localPosition = m_v;
						}}
				};
			}
		}
	}

	//레지스터 스크롤뷰가 입력 될 때 쪼개짐 요소
	void RefreshScrollView()
	{
        // Redraws both lists, register first, each keeping its grid position; the toggle handlers
        // call this once after adding or removing many copies without animation.
        Vector3 v = regist_scrollview_grid.localPosition;

        regist_scrollview.Init(regist_racket.Count, OnUpdateRegisterRacketListEntry, OnClickRegisterRacketListEntry, () => { }, 0);

        regist_scrollview_grid.localPosition = v;

        // Redrawing the materials shows the remaining counts after the bulk change.
        Vector3 m_v = material_scrollview_grid.localPosition;

		material_scrollview.Init(cur_racket.Count, OnUpdateMaterialRacketListEntry, OnClickMaterialRacketListEntry, () => { }, 0);

        material_scrollview_grid.localPosition = m_v;
	}

	/// <summary>
	/// Draws one registered row and decides whether its pending regist_count moves into
	/// regist_racket_num. Example: the first tap on A adds row 0 with 1 shown; a second tap on A
	/// sets regist_overlap_num to 0 and regist_count[0] to 1, and the redraw turns that into 2
	/// shown and 0 pending.
	/// </summary>
	void OnUpdateRegisterRacketListEntry(GameObject target, int index)
	{
		UIRegistElement regist_element = target.GetComponent<UIRegistElement>();



		// Last change added a new row or removed a copy: rows fold while the click flag is false,
		// which it is during an auto fill; after a tap removal they are left as they are.
		if (regist_overlap_num == -1)
		{
            if(!regist_racket_click_check)
            {
                // 자동으로 들어오는곳
                regist_racket_num[index] += regist_count[index];
                regist_count[index] = 0;
            }
            else
            {
                // 터치로 들어오는곳
            }
		}
		else
		{
            // Rows at or before the last raised row: with auto_regist every such row folds, since
            // an auto fill may raise several rows; after a manual tap only the raised row folds.
            if(index <= regist_overlap_num)
			{
				if(auto_regist)
				{
					regist_racket_num[index] += regist_count[index];
					regist_count[index] = 0;
				}
				else
				{
					if(index == regist_overlap_num)
					{
						regist_racket_num[regist_overlap_num] += regist_count[regist_overlap_num];
						regist_count[regist_overlap_num] = 0;
					}
				}
			}
		}

		// The row's Racket carries the shown count in qty; the tuning request later sets that qty
		// again from the material counts.
		if (this.regist_racket[index] != null)
        {
            regist_racket[index].qty = regist_racket_num[index];
			regist_element.SetRacket(regist_racket[index], regist_racket_num[index]);
        }
	}

	/// <summary>
	/// Moves one copy of regist_racket[index] back to the materials, undoing in reverse order what
	/// SettingClickRacket does.
	/// </summary>
	void RegistRacketClick(int index, GameObject target = null)
	{
        regist_racket_click_check = true;

        Data_RacketInfo grade_info = DataManager.Instance.GetDataTableOnce<Data_RacketInfo>(x => x.racket_id.Equals(regist_racket[index].racket_id));

        // Points drop by the copy's grade; a grade 4 copy takes off 4.
        real_regist_racket_qty -= grade_info.grade;

		var tween = EANumberTween.Start(regist_racket_slider.value, real_regist_racket_qty, .2f,.2f);

		tween.onUpdate = (e) => {
			regist_racket_slider.value = e.number;
		};

		regist_racket_per = (int)((regist_racket_slider.value / regist_racket_slider.maxValue) * 100);

		if(real_regist_racket_qty / regist_racket_slider.maxValue * 100 >= 100)
		{
			regist_racket_qty.text = "100 %";
		}
		else if(real_regist_racket_qty <= 0)
		{
			real_regist_racket_qty = 0;

			regist_racket_qty.text = "0 %";
		}
		else
		{
			regist_racket_qty.text = ((real_regist_racket_qty / regist_racket_slider.maxValue) * 100).ToString("N1") + " %";
		}

		// Reset so the next draw does not treat any row as raised.
		regist_overlap_num = -1;

		regist_racket_num[index]--;

		regist_racket[index].qty = regist_racket_num[index];

        // The material row is found by id because the registered and material lists do not share
        // indices.
        int cur_index = cur_racket.FindIndex(x => x.racket_id.Equals(regist_racket[index].racket_id));

        // One more copy of that candidate is available again.
        regist_count_list[cur_index]++;

        // Copied before a possible removal so the animation still has the racket's data.
        Racket perform_racket = new Racket();

		perform_racket.copy(regist_racket[index]);

		// When the row's count reaches 0 it leaves all three lists, and the grade's toggle is
		// switched off if no other registered racket has that grade; removing the only grade 4 row
		// turns t_grade[2] off.
		if(regist_racket_num[index] <= 0)
		{
			regist_racket.RemoveAt(index);

			regist_racket_num.RemoveAt(index);

			regist_count.RemoveAt(index);

			List<Data_RacketInfo> inner_data = new List<Data_RacketInfo>();

            // Each branch lists every data row of the removed grade and keeps those still
            // registered.
            if(grade_info.grade == 2)
            {
				List<Data_RacketInfo> normal_racket_list = DataManager.Instance.GetDataTable<Data_RacketInfo>(x=>x.grade.Equals(2));
                
				for(int i = 0; i < normal_racket_list.Count; i++)
				{
					if(regist_racket.Exists(x=>x.racket_id.Equals(normal_racket_list[i].racket_id)))
					{
						inner_data.Add(normal_racket_list[i]);
					}
				}
				if(inner_data.Count <= 0)
				{
					t_grade[0].isOn = false;
				}
            }
            else if(grade_info.grade == 3)
            {
				List<Data_RacketInfo> rare_racket_list = DataManager.Instance.GetDataTable<Data_RacketInfo>(x=>x.grade.Equals(3));
                
				for(int i = 0; i < rare_racket_list.Count; i++)
				{
					if(regist_racket.Exists(x=>x.racket_id.Equals(rare_racket_list[i].racket_id)))
					{
						inner_data.Add(rare_racket_list[i]);
					}
				}
				if(inner_data.Count <= 0)
				{
					t_grade[1].isOn = false;
				}
            }
            else if(grade_info.grade == 4)
            {
				List<Data_RacketInfo> epic_racket_list = DataManager.Instance.GetDataTable<Data_RacketInfo>(x=>x.grade.Equals(4));
                
				for(int i = 0; i < epic_racket_list.Count; i++)
				{
					if(regist_racket.Exists(x=>x.racket_id.Equals(epic_racket_list[i].racket_id)))
					{
						inner_data.Add(epic_racket_list[i]);
					}
				}
				if(inner_data.Count <= 0)
				{
					t_grade[2].isOn = false;
				}
            }
            else if(grade_info.grade == 5)
            {
				List<Data_RacketInfo> legend_racket_list = DataManager.Instance.GetDataTable<Data_RacketInfo>(x=>x.grade.Equals(5));

				for(int i = 0; i < legend_racket_list.Count; i++)
				{
					if(regist_racket.Exists(x=>x.racket_id.Equals(legend_racket_list[i].racket_id)))
					{
						inner_data.Add(legend_racket_list[i]);
					}
				}
				if(inner_data.Count <= 0)
				{
					t_grade[3].isOn = false;
				}
            }
		}

		// Same button rule as when adding: usable only at 100 % or more.
		if(real_regist_racket_qty / regist_racket_slider.maxValue * 100 >= 100)
		{
			upgrade_btn.material = null;

			upgrade_btn.GetComponent<UICustomButton>().enabled = true;
		}
		else
		{
			upgrade_btn.material = UILobby.instance.grayScale;

			upgrade_btn.GetComponent<UICustomButton>().enabled = false;
		}

		// A local flag and a local clone are used here instead of p_element, so removals never
		// block later taps.
		bool regist_check = false;

		if(performance_element != null)
		{
			if(target != null)
			{
				performance_element.gameObject.SetActive(true);

				// This local shadows the p_element field, which stays untouched.
				var p_element = Instantiate(performance_element.gameObject);
                
				p_element.GetComponent<UIRegistElement>().qty.gameObject.SetActive(false);

				p_element.transform.SetParent(target.transform);
				p_element.transform.localScale = Vector3.one * .45f;

				p_element.transform.localPosition = Vector3.zero;

                p_element.transform.SetParent(this.transform);

				p_element.GetComponent<UIRegistElement>().SetRacket(perform_racket, index);

				p_element.transform.localScale = Vector3.one * .45f;

                // The register list is redrawn at once so the row shows its lower count or
                // disappears.
                Vector3 tmp_V3 = regist_scrollview_grid.localPosition;
				regist_scrollview.Init(regist_racket.Count, OnUpdateRegisterRacketListEntry, OnClickRegisterRacketListEntry, () => { }, 0);
                regist_scrollview_grid.localPosition = tmp_V3;

				// The tweens move the clone toward the right arrival point; once x is within 30
				// units of it the clone is destroyed and the material list redrawn with the
				// restored count.
				var t = EANumberTween.Start(p_element.transform.localPosition.y, right_arrive_position.transform.localPosition.y, 0.3f,0.3f);

				t.onUpdate = (e) => 
				{
					p_element.transform.localPosition = new Vector2(p_element.transform.localPosition.x, e.number);

					if(!regist_check)
					{
						if (p_element.transform.localPosition.x >= right_arrive_position.transform.localPosition.x - 30)
						{
							regist_check = true;
							
							Destroy(p_element);

                            Vector3 mt_V3 = material_scrollview_grid.localPosition;

							material_scrollview.Init(cur_racket.Count, OnUpdateMaterialRacketListEntry, OnClickMaterialRacketListEntry, () => { }, 0);
                            material_scrollview_grid.localPosition = mt_V3;
						}
					}
				};

				var t2 = EANumberTween.Start(p_element.transform.localPosition.x, right_arrive_position.transform.localPosition.x, 0.3f,0.3f);

				t2.onUpdate = (e) => 
				{
					p_element.transform.localPosition = new Vector2(e.number, p_element.transform.localPosition.y);

					if(!regist_check)
					{
						if (p_element.transform.localPosition.x >= right_arrive_position.transform.localPosition.x - 30)
						{
							regist_check = true;
							
							Destroy(p_element);

                            Vector3 mt_V3 = material_scrollview_grid.localPosition;

							material_scrollview.Init(cur_racket.Count, OnUpdateMaterialRacketListEntry, OnClickMaterialRacketListEntry, () => { }, 0);
                            material_scrollview_grid.localPosition = mt_V3;
						}
					}
				};
			}
		}
	}

	/// <summary>
	/// After the removal the toggles are refreshed, since dropping below 100 % enables the ones
	/// that are off again.
	/// </summary>
	void OnClickRegisterRacketListEntry(GameObject target, int index)
	{
		UIRegistElement regist_element = target.GetComponent<UIRegistElement>();

		RegistRacketClick(index, target);
        
		SettingAutoToggle();
	}

	/// <summary>
	/// Loads the target: the player's copy, its data row and the level row for its level and grade.
	/// It starts with the upgrade button disabled and the points display at 0 %, because
	/// ReceiveData and Initionlization both call it before anything is registered.
	/// </summary>
	void SettingUpgradRacketInfo(string receive_id, string state)
	{
		upgrade_btn.material = UILobby.instance.grayScale;

		upgrade_btn.GetComponent<UICustomButton>().enabled = false;

		this.selected_racket_id = receive_id;

		Racket my_racket = Singleton<GameInstance>.instance.myInfo.my_rackets.Find(x => x.racket_id.Equals(receive_id));
        Data_RacketInfo racket_info = DataManager.Instance.GetDataTableOnce<Data_RacketInfo>(x => x.racket_id.Equals(receive_id));
		// The level row must match both the racket's level and its grade.
		racket_level_info = DataManager.Instance.GetDataTableOnce<Data_Racket_levelInfo>(x => x.current_level.Equals(my_racket.level) && x.grade.Equals(racket_info.grade));

		// A fresh target starts at 0 points against this need.
		this.regist_racket_slider.maxValue = racket_level_info.need_tuning_pt;
		this.regist_racket_slider.value = 0;

		regist_racket_qty.text = "0 %";

		element_icon.sprite = Resources.Load<Sprite>(racket_info.res_icon);

		title.SetText(racket_info.racket_name);

        synastry.gameObject.SetActive(false);

		SettingResources.SettingRewardGrade(racket_info.grade, out_bg, in_bg, null, null);

		level.text = "Lv " + my_racket.level;

		// For example 3 owned of 5 needed shows "3 / 5".
		this.gauge.maxValue = racket_level_info.need_qty;
		this.gauge.value = my_racket.qty;
		this.qty.text = my_racket.qty + " / " + racket_level_info.need_qty;

		// Maps the state string to tunning_type, icon and visible group; any other string keeps
		// the previous tunning_type and groups.
		switch(state)
		{
			case "atk":
                selected_ability.sprite = SettingResources.stat_atk_icon;
				tunning_type = 0;
                this.special_tunning_state_group.SetActive(false);
                this.upgrade_state_group.SetActive(true);
				break;

			case "health":
                selected_ability.sprite = SettingResources.stat_health_icon;
				tunning_type = 1;
                this.special_tunning_state_group.SetActive(false);
                this.upgrade_state_group.SetActive(true);

				break;

			case "chance":
                selected_ability.sprite = SettingResources.stat_chance_icon;
				tunning_type = 2;

                this.special_tunning_state_group.SetActive(false);
                this.upgrade_state_group.SetActive(true);
				break;

			case "accuracy":
                selected_ability.sprite = SettingResources.stat_accuracy_icon;
				tunning_type = 3;

                this.special_tunning_state_group.SetActive(false);
                this.upgrade_state_group.SetActive(true);
				break;

            case "special":
                selected_ability.sprite = SettingResources.stat_special_icon;
				tunning_type = 4;

                this.special_tunning_state_group.SetActive(true);
                this.upgrade_state_group.SetActive(false);
				break;
		}
		// Resizes the icon to the sprite just assigned.
		selected_ability.SetNativeSize();

        // 튜닝종류 전극기가 아닌경우
        if(tunning_type < 4)
        {
            // Special tuning shows no stat range.
            SetRacketStat(my_racket, racket_info, racket_level_info);
        }
        else
        {
        }
	}
    /// <summary>
    /// Shows how far the chosen stat can move. Each bound is base × percent + increment × (level -
    /// 1). With base_atk 100, min 0.8, max 1.2, atk_inc 5 at level 3, the bounds are 90 and 130; a
    /// current atk of 100 shows "-10 ~ 30", a gauge from 90 to 130 at 100, and "100 / 130".
    /// </summary>
    void SetRacketStat(Racket my_racket, Data_RacketInfo racket_info, Data_Racket_levelInfo racket_level_info)
    {
		float min_hp = 0.0f;
		float min_atk = 0.0f;
		float min_accuracy = 0.0f;
		float min_chance = 0.0f;

		float max_hp = 0.0f;
		float max_atk = 0.0f;
		float max_accuracy = 0.0f;
		float max_chance = 0.0f;

        // Level 1 adds no increment, since level - 1 is 0.
        min_hp = racket_info.base_hp * racket_info.min_hp_per + racket_info.hp_inc * (my_racket.level - 1);
        min_atk = racket_info.base_atk * racket_info.min_atk_per + racket_info.atk_inc * (my_racket.level - 1);
        min_accuracy = racket_info.base_accuracy * racket_info.min_accuracy_per + racket_info.accuracy_inc * (my_racket.level - 1);
        min_chance = racket_info.base_chance * racket_info.min_chance_per + racket_info.chance_inc * (my_racket.level - 1);

        max_hp = racket_info.base_hp * racket_info.max_hp_per + racket_info.hp_inc * (my_racket.level - 1);
        max_atk = racket_info.base_atk * racket_info.max_atk_per + racket_info.atk_inc * (my_racket.level - 1);
        max_accuracy = racket_info.base_accuracy * racket_info.max_accuracy_per + racket_info.accuracy_inc * (my_racket.level - 1);
        max_chance = racket_info.base_chance * racket_info.max_chance_per + racket_info.chance_inc * (my_racket.level - 1);

        float hp = my_racket.hp;
        float atk = my_racket.atk;
        float accuracy = my_racket.accuracy;
        float chance = my_racket.chance;

        // Array order atk, hp, chance, accuracy matches tunning_type 0 to 3, so one index picks
        // the same stat in all three arrays.
        float[] min_f = new float[]{
            min_atk,
            min_hp,
            min_chance,
            min_accuracy
        };
        float[] max_f = new float[]{
            max_atk,
            max_hp,
            max_chance,
            max_accuracy
        };
        float[] my_f = new float[]{
            atk,
            hp,
            chance,
            accuracy
        };
        // Both ends are shown as a change from the current value, and each value is cut to int
        // before subtracting.
        int pre_stat = (int)min_f[tunning_type] - (int)my_f[tunning_type];
        int result_stat = (int)max_f[tunning_type] - (int)my_f[tunning_type];

        this.predict_stat.text = pre_stat + " ~ " + result_stat;
        // The gauge spans the possible range, with the current value inside it.
        stat_gauge.maxValue = (int)max_f[this.tunning_type];
        stat_gauge.minValue = (int)min_f[this.tunning_type];
        stat_gauge.value = (int)my_f[tunning_type];

        stat_txt.text = (int)my_f[tunning_type] + " / " + (int)max_f[this.tunning_type];
        
        
    }

	/// <summary>
	/// Reads the target's current value for stat types 0 to 3 from the player data, cut to int;
	/// special tuning (4) gives 0. Called before and after the request so the screen can show the
	/// applied change.
	/// </summary>
	int CalStat()
	{
		int cur_stat = 0;

		Racket my_racket = Singleton<GameInstance>.instance.myInfo.my_rackets.Find(x=>x.racket_id.Equals(this.selected_racket_id));

		switch(tunning_type)
		{
			case 0:
				cur_stat = (int)my_racket.atk;
				break;

			case 1:
				cur_stat = (int)my_racket.hp;
				break;

			case 2:
				cur_stat = (int)my_racket.chance;
				break;

			case 3:
				cur_stat = (int)my_racket.accuracy;
				break;
		}

		return cur_stat;
	}

	//레벨업 눌렀을때
	public void OnClickUpgradeRacketBtn()
	{
		// The stat and the cmd list are taken before the request so they can be compared with the
		// player data afterwards.
		int pre_stat = CalStat();

		List<Data_CmdInfo> save_pre_cmd = new List<Data_CmdInfo>();
		List<string> pre_racket_cmd = Singleton<GameInstance>.instance.myInfo.my_rackets.Find(x=>x.racket_id.Equals(this.selected_racket_id)).getCmdList();

        for(int i = 0; i < pre_racket_cmd.Count; i++)
        {
			Data_CmdInfo cmd_info = DataManager.Instance.GetData<Data_CmdInfo>(pre_racket_cmd[i]);
			save_pre_cmd.Add(cmd_info);
        }

        
		// One material entry is sent per registered row, together with the user, the tuning type
		// and the target id.
		P_TuningRacket.Req Req = new P_TuningRacket.Req();

		Req.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;
		Req.tuning_type = this.tunning_type;
		Req.tuning_racket_id = this.selected_racket_id;

		this.regist_racket.ForEach(x => {

			// Each registered copy gets its registered count in qty, taken from the material
			// list, so the material entry sends that count.
			int cur_index = cur_racket.FindIndex(c => c.racket_id.Equals(x.racket_id));
			x.qty = cur_racket[cur_index].qty - regist_count_list[cur_index];
			Req.tuning_materials.Add(x.castRacketMaterial());
		});


		// On a nonzero result EC_NEED_UPGRADE shows a one-button popup that opens a store URL on
		// confirm, and any other code shows an error-code popup; the registered material stays on
		// screen in both cases.
		NetInterfaceApi.instance.TuningRacket(Req, (Res) => {
			if(Res.result != 0)
			{
				print("#network# NetInterfaceApi.instance.TuningRacket:" + Res.result);
				// Both failure popups are pushed to PopupManager after their callback is set.
				if (Res.result == ENET_ERRORCODE.EC_NEED_UPGRADE) {
					Popup.OneButton popup = new Popup.OneButton ();
					popup.Title	= "UI_VersionUpdate ";
					popup.Message	= "Sys_popup_versionUpdate";
                    popup.Monetary = null;
					popup.FirstBtn_Txt	= "UI_Confirm";

					popup.Popup(ok_1 => {
						Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app");

					});

					PopupManager.Instance.Push(popup, true);

				} else {
					Popup.ErrorCode popup = new Popup.ErrorCode ();
					popup.Error_code = Res.result;
					popup.Popup (ok_1 => {
						if(ok_1) {

						} else {
						
						}

					});
					PopupManager.Instance.Push(popup, true);
				}
			}
			else
			{
				// SettingScrollRacket runs first so the screen reloads the racket and the material
				// list from the updated player data. CalStat then reads the new value.
				SettingScrollRacket();

				// With the reload done this is the new stat; 100 before and 112 after shows "12".
				// Special tuning reads 0 both times and shows "0".
				int applied_stat = CalStat();

                selected_ability.SetNativeSize();

                this.predict_stat.text = (applied_stat - pre_stat).ToString();
                // This has to come after SettingScrollRacket, whose Initionlization shows the
                // label again.
                this.predict_label.SetActiveYGK(false);

                // Special tuning first shows a buff from the old list that is missing from the new
                // one, then plays the effect; at its Impact event the text switches to a buff from
                // the new list missing from the old one.
                if(tunning_type == 4)
                {
                    List<Data_CmdInfo> save_after_cmd = new List<Data_CmdInfo>();

                    List<string> after_racket_cmd = Singleton<GameInstance>.instance.myInfo.my_rackets.Find(x=>x.racket_id.Equals(this.selected_racket_id)).getCmdList();

					for(int i = 0; i < after_racket_cmd.Count; i++)
					{
						Data_CmdInfo cmd_info = DataManager.Instance.GetData<Data_CmdInfo>(after_racket_cmd[i]);
						save_after_cmd.Add(cmd_info);
					}

                    // Each check compares Data_CmdInfo entries with Equals between the two lists.
                    for(int i = 0; i < save_after_cmd.Count; i++)
                    {
                        if(!save_after_cmd.Exists(x=>x.Equals(save_pre_cmd[i])))
                        {
                            this.regist_racket_cmd.SetText(save_pre_cmd[i].desc_buff, save_pre_cmd[i].buff_value);
                            break;
                        }
                    }

                    // The callback is set right after the effect starts and only reacts to the
                    // Impact event.
                    this.speiacl_tunning_sfx.StartSfx();

                    speiacl_tunning_sfx.eventCallback = (p_sfx, p_eventType, p_slotName) => {
                        if(p_eventType == SfxEventType.Impact)
                        {
                            for(int i = 0; i < save_pre_cmd.Count; i++)
                            {
                                if(!save_pre_cmd.Exists(x=>x.Equals(save_after_cmd[i])))
                                {
                                    this.regist_racket_cmd.SetText(save_after_cmd[i].desc_buff, save_after_cmd[i].buff_value);
                                    break;
                                }
                            }
                        }
                    };
                }

				// SettingScrollRacket emptied regist_racket, so this draws the register list empty
				// and with no click handler.
				regist_scrollview.Init(regist_racket.Count, OnUpdateRegisterRacketListEntry, null, () => { }, 0);

				// Waiting state: confirm and cancel are shown, upgrade hidden, back dimmed and
				// disabled, and every grade toggle is switched off, disabled and gray, so nothing
				// can change until ConfirmTunning or CancelTunning.
				cancel_tunnig_btn.SetActive(true);
				confirm_tunning_btn.SetActive(true);

                upgrade_btn.gameObject.SetActive(false);

                back_img.color = this._my_img_White;
                back_label.color = this._my_txt_White;
				back_btn.enabled = false;

				// Toggles are switched off before they are disabled and grayed.
				for(int i = 0; i < t_grade.Count; i++)
				{
					t_grade[i].isOn = false;
					t_grade[i].enabled = false;

					Image[] img = t_grade[i].GetComponentsInChildren<Image>();

					for(int j = 0; j < img.Length; j++)
					{
						img[j].material = UILobby.instance.grayScale;
					}
				}
			}
		});
	}

    //튜닝 캔슬
	public void CancelTunning()
	{
        // Asks before cancelling. On confirm a cancel request is sent for the target; on success
        // the screen is rebuilt and leaves the waiting state. Declining, or a failed request,
        // keeps the waiting state.
        Popup.TwoButton popup = new Popup.TwoButton();

        popup.Title = "UI_Racket_changeStat_cancel";
        popup.Message = "Sys_popup_changeStat_cancel";

        popup.FirstBtn_Txt = "UI_Confirm";
        popup.SecondBtn_Txt = "UI_Cancel";

        popup.Popup(ok => {
            if(ok)
            {
                // The cancel request carries only the target id and the user.
                P_TuningRacketCancel.Req Req = new P_TuningRacketCancel.Req();
                Req.cancel_racket_id = selected_racket_id;
                Req.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

                NetInterfaceApi.instance.TuningRacketCancel(Req, (Res)=>{

                    // Failures use the same two popups as the tuning request and leave the screen
                    // as it is.
                    if(Res.result != 0)
                    {
                        print("#network# NetInterfaceApi.instance.TuningRacketCancel:" + Res.result);

                        if(Res.result == ENET_ERRORCODE.EC_NEED_UPGRADE) 
                        {
                            Popup.OneButton popup_1 = new Popup.OneButton();
                            popup_1.Title = "UI_VersionUpdate ";
                            popup_1.Message = "Sys_popup_versionUpdate";
                            popup_1.Monetary = null;
                            popup_1.FirstBtn_Txt = "UI_Confirm";
                            
                            popup_1.Popup(ok1 => {
                                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app");
                                });
                                
                                PopupManager.Instance.Push(popup_1, true);
                        }
                        else
                        {
                            Popup.ErrorCode popup_2 = new Popup.ErrorCode();
                            popup_2.Error_code = Res.result;
                            popup_2.Popup(ok_1 => {
                                if(ok_1) 
                                {
                                    
                                }
                                else 
                                {
                                    
                                }
                                });
                                
                                PopupManager.Instance.Push(popup_2, true);
                        }
                    }
                    else
                    {
                        // Initionlization reloads the target info from the player data and clears
                        // registration before the list is rebuilt.
                        Initionlization();

                        regist_racket_cmd.SetText("cmd_racket_changestat");

                        // Same candidate filter and sort as SettingScrollRacket, but the material
                        // grid position is not kept here.
                        List<Racket> tmp = new List<Racket>();

                        tmp = Singleton<GameInstance>.instance.myInfo.my_rackets;

                        cur_racket.Clear();

                        List<string> not_equip_racket = new List<string>();
                        Singleton<GameInstance>.instance.myInfo.my_characters.ForEach(x=>
                        {
                            not_equip_racket.Add(x.racket_id);
                        });

                        foreach (var racket in tmp)
                        {
                            if (!racket.is_starter)
                            {
                                if(!racket.racket_id.Equals(this.selected_racket_id))
                                {
                                    if(!not_equip_racket.Exists(x=>x.Equals(racket.racket_id)))
                                    {
                                        if(racket.qty > 0)
                                        {
                                            cur_racket.Add(racket);
                                        }
                                    }
                                }
                            }
                        }

                        // 정렬
                        cur_racket.Sort((x, y) => {
                            int x_grade = DataManager.Instance.GetDataTableOnce<Data_RacketInfo>(p_racket => p_racket.racket_id.Equals(x.racket_id)).grade;
                            int y_grade = DataManager.Instance.GetDataTableOnce<Data_RacketInfo>(p_racket => p_racket.racket_id.Equals(y.racket_id)).grade;

                            if(x_grade == y_grade)
                            {
                                if(x.level == y.level)
                                {
                                    return x.racket_id.CompareTo(y.racket_id);
                                }
                                else
                                {
                                    return y.level.CompareTo(x.level);
                                }
                            }
                            else
                            {
                                return x_grade.CompareTo(y_grade);
                            }
                            });

                        // Every candidate starts again with all its owned copies available.
                        for(int i = 0; i<cur_racket.Count; i ++)
                        {
                            regist_count_list.Add(cur_racket[i].qty);
                        }

                        material_scrollview.Init(cur_racket.Count, OnUpdateMaterialRacketListEntry, OnClickMaterialRacketListEntry, () => { }, 0);

                        // Leaves the waiting state: the upgrade button returns, and the back
                        // button is opaque and enabled again.
                        cancel_tunnig_btn.SetActive(false);
                        confirm_tunning_btn.SetActive(false);

                        upgrade_btn.gameObject.SetActive(true);

                        back_img.color = this._my_White;
                        back_label.color = this._my_White;
                        back_btn.enabled = true;
                    }
                });
            }
            else
            {
                // Declining keeps the waiting state so the player must still choose.
                cancel_tunnig_btn.SetActive(true);
                confirm_tunning_btn.SetActive(true);

                upgrade_btn.gameObject.SetActive(false);


                back_img.color = this._my_img_White;
                back_label.color = this._my_txt_White;
				back_btn.enabled = false;

            }
        });
		PopupManager.Instance.Push(popup, true);
	}

    //튜닝 컨펌
    public void ConfirmTunning()
    {
        // Asks before keeping the result. Unlike CancelTunning it sends no request: confirming
        // resets the screen locally and leaves the waiting state, and declining keeps it.
        Popup.TwoButton popup = new Popup.TwoButton();

        popup.Title = "UI_Racket_changeStat_confirm";
        popup.Message = "Sys_popup_changeStat_confirm";

        popup.FirstBtn_Txt = "UI_Confirm";
        popup.SecondBtn_Txt = "UI_Cancel";

        popup.Popup(ok => {
            if(ok)
            {
                // Reloads the target with its tuned stats and clears all registration.
                Initionlization();

                regist_racket_cmd.SetText("cmd_racket_changestat");

                List<Racket> tmp = new List<Racket>();

                tmp = Singleton<GameInstance>.instance.myInfo.my_rackets;

                cur_racket.Clear();

                List<string> not_equip_racket = new List<string>();
                Singleton<GameInstance>.instance.myInfo.my_characters.ForEach(x=>
                {
                    not_equip_racket.Add(x.racket_id);
                });

                foreach (var racket in tmp)
                {
                    if (!racket.is_starter)
                    {
                        if(!racket.racket_id.Equals(this.selected_racket_id))
                        {
                            if(!not_equip_racket.Exists(x=>x.Equals(racket.racket_id)))
                            {
                                if(racket.qty > 0)
                                {
                                    cur_racket.Add(racket);
                                }
                            }
                        }
                    }
                }

                // 정렬
                cur_racket.Sort((x, y) => {
                    int x_grade = DataManager.Instance.GetDataTableOnce<Data_RacketInfo>(p_racket => p_racket.racket_id.Equals(x.racket_id)).grade;
                    int y_grade = DataManager.Instance.GetDataTableOnce<Data_RacketInfo>(p_racket => p_racket.racket_id.Equals(y.racket_id)).grade;

                    if(x_grade == y_grade)
                    {
                        if(x.level == y.level)
                        {
                            return x.racket_id.CompareTo(y.racket_id);
                        }
                        else
                        {
                            return y.level.CompareTo(x.level);
                        }
                    }
                    else
                    {
                        return x_grade.CompareTo(y_grade);
                    }
                    });

                for(int i = 0; i<cur_racket.Count; i ++)
                {
                    regist_count_list.Add(cur_racket[i].qty);
                }

                // The grid position is not kept here, unlike in SettingScrollRacket.
                material_scrollview.Init(cur_racket.Count, OnUpdateMaterialRacketListEntry, OnClickMaterialRacketListEntry, () => { }, 0);

                cancel_tunnig_btn.SetActive(false);
                confirm_tunning_btn.SetActive(false);

                upgrade_btn.gameObject.SetActive(true);

                back_img.color = this._my_White;
                back_label.color = this._my_White;
				back_btn.enabled = true;
            }
            else
            {
                // Declining keeps the confirm and cancel buttons and the dimmed back button.
                cancel_tunnig_btn.SetActive(true);
                confirm_tunning_btn.SetActive(true);

                upgrade_btn.gameObject.SetActive(false);

                back_img.color = this._my_img_White;
                back_label.color = this._my_txt_White;
				back_btn.enabled = false;
            }
        });
		PopupManager.Instance.Push(popup, true);
    }

    //자동등록버튼
	public void OnClickAutoRegistBtn()
	{
		// Only opens the grade toggle popup; the toggles call the auto handlers.
		auto_regist_popup.SetActive(true);
	}
	/// <summary>
	/// Grade 2 toggle handler: with the toggle on it fills the points with grade 2 copies; with it
	/// off it takes back every registered grade 2 copy.
	/// </summary>
	public void OnClickNormalAuto()
    {
        // Nothing to add once the need is met and the toggle is on; nothing to take back when no
        // row is registered and the toggle is off.
        if(real_regist_racket_qty >= regist_racket_slider.maxValue && t_grade[0].isOn)
            return;

        if(regist_racket.Count == 0 && !t_grade[0].isOn)
            return;

		// Cleared so rows drawn during the fill fold their pending counts.
		regist_racket_click_check = false;

		auto_regist_popup.SetActive(false);

		List<Data_RacketInfo> normal_racket_list = DataManager.Instance.GetDataTable<Data_RacketInfo>(x=>x.grade.Equals(2));
		List<Racket> normal_reaket_list = new List<Racket>();

		// ############ 체크표시 있을 경우 ############
        bool check = false;
		// check selects the fill branch below; otherwise the removal branch runs.
		if(t_grade[0].isOn)
		{
			check = true;
			auto_regist = true;
		}

		// Collects the grade 2 candidates in data-table order, which can differ from their order in
		// cur_racket; the fill below looks each one up in cur_racket.
		for(int i = 0; i < normal_racket_list.Count; i++)
		{
            for(int j = 0; j < cur_racket.Count; j++)
            {
                if(normal_racket_list[i].racket_id.Equals(cur_racket[j].racket_id))
				{
                    normal_reaket_list.Add(cur_racket[j]);

					// auto_regist ends true while any toggle is on and false when none is; with no
					// grade 2 candidate it keeps the value set just above.
					if(!t_grade[0].isOn && !t_grade[1].isOn && !t_grade[2].isOn && !t_grade[3].isOn)
					{
						auto_regist = false;
					}
					else
					{
						auto_regist = true;
					}

                    break;
				}
            }
		}

		// Data rows for the collected candidates, used only to count them by grade.
		List<Data_RacketInfo> cur_auto_data_racket_list = new List<Data_RacketInfo>();

		normal_reaket_list.ForEach(racket => {
			var racket_info	= DataManager.Instance.GetDataTableOnce<Data_RacketInfo>(x => x.racket_id.Equals(racket.racket_id));
			cur_auto_data_racket_list.Add(racket_info);
		});

        // Every collected candidate is grade 2, so this is the size of the list.
        int normal_qty = cur_auto_data_racket_list.FindAll(x=>x.grade.Equals(2)).Count;

        if(check)
        {
            // Adds copies one by one without animation, checking before each add; with need 10 and
            // seven grade 2 copies owned, five are added and the sixth pass sees 100 %, redraws
            // and returns.
            for(int i = 0; i < normal_qty; i++)
            {
                for(int j = 0; j < normal_reaket_list[i].qty; j++)
                {
                    if((real_regist_racket_qty / regist_racket_slider.maxValue * 100 < 100))
                    {
                        // Passes the candidate's own index in cur_racket.
                        SettingClickRacket(cur_racket.IndexOf(normal_reaket_list[i]));
                    }
                    else
                    {
						RefreshScrollView();

                        SettingAutoToggle();
                        return;
                    }
                }
            }

			// Every candidate fit below 100 %; redraw once.
			RefreshScrollView();
        }
        else
        {
            // Set so rows drawn after the removal keep their pending counts.
            this.regist_racket_click_check = true;

            List<Data_RacketInfo> racket_info = DataManager.Instance.GetDataTable<Data_RacketInfo>(x => x.grade.Equals(2));
            int real_qty = 0;

            for(int i = 0; i < racket_info.Count; i++)
            {
                // A registered copy of this grade 2 data row, if any.
                var find_racket = regist_racket.Find(x => x.racket_id.Equals(racket_info[i].racket_id));

                if(find_racket != null)
                {
                    // 국룰파트 그릇부분 보충
                      /* Find_cur_racket_List의 index와 Find_regist_racket의 index가 다를 수 있으므로
                       * cur_racket에서 find_regist_racket과 같은 racket_id를 찾아 그 수만큼 보충 
                      */
                    for(int j = 0; j < cur_racket.Count; j++)
                    {
                        if(cur_racket[j].racket_id.Equals(find_racket.racket_id))
                        {
                            // Owned minus remaining is the count registered; adding it back makes
                            // remaining equal owned. Owned 5 with 2 remaining gives qty 3 and
                            // remaining 5.
                            find_racket.qty = cur_racket[j].qty - this.regist_count_list[j];
                            this.regist_count_list[j] += find_racket.qty;
                        }
                    }

                    // Total copies of this grade taken back.
                    real_qty += find_racket.qty;

                    // The matching entries leave the parallel lists before the row itself, so
                    // their indices still agree.
                    for(int j = 0; j < regist_racket.Count; j++)
                    {
                        if(regist_racket[j].racket_id.Equals(find_racket.racket_id))
                        {
                            regist_racket_num.RemoveAt(j);

                            regist_count.RemoveAt(j);

                            break;
                        }
                    }

                    // Removes by reference the same object found above.
                    regist_racket.Remove(find_racket);
                }
            }

            // racket_info holds only grade 2 rows, so three copies taken back remove 6 points.
            real_regist_racket_qty -= (racket_info[0].grade) * real_qty;

            var tween = EANumberTween.Start(regist_racket_slider.value, real_regist_racket_qty, .2f,.2f);

            tween.onUpdate = (e) => {
                regist_racket_slider.value = e.number;
            };

            regist_racket_per = (int)((regist_racket_slider.value / regist_racket_slider.maxValue) * 100);

            if(real_regist_racket_qty / regist_racket_slider.maxValue * 100 >= 100)
            {
                regist_racket_qty.text = "100 %";
            }
            else if(real_regist_racket_qty <= 0)
            {
                real_regist_racket_qty = 0;

                regist_racket_qty.text = "0 %";
            }
            else
            {
                regist_racket_qty.text = ((real_regist_racket_qty / regist_racket_slider.maxValue) * 100).ToString("N1") + " %";
            }

            regist_overlap_num = -1;

            // Same button rule as elsewhere: usable only at 100 % or more.
            if(real_regist_racket_qty / regist_racket_slider.maxValue * 100 >= 100)
            {
                upgrade_btn.material = null;

                upgrade_btn.GetComponent<UICustomButton>().enabled = true;
            }
            else
            {
                upgrade_btn.material = UILobby.instance.grayScale;

                upgrade_btn.GetComponent<UICustomButton>().enabled = false;
            }
            RefreshScrollView();
        }
        
        // Refreshes the toggles so their enabled state follows the new percentage.
        SettingAutoToggle();
    }
	/// <summary>
	/// Grade 3 toggle. It works like OnClickNormalAuto. Grade 2 candidates are collected first only
	/// so the grade 3 block starts at index normal_qty; the fill looks each one up in cur_racket.
	/// </summary>
	public void OnClickRareAuto()
    {
        // Same early returns as the grade 2 handler, checked on t_grade[1].
        if(real_regist_racket_qty >= regist_racket_slider.maxValue && t_grade[1].isOn)
            return;

        if(regist_racket.Count == 0 && !t_grade[1].isOn)
            return;

		regist_racket_click_check = false;

		auto_regist_popup.SetActive(false);
        
		// Two grade 2 and three grade 3 candidates give a list in which indices 2, 3 and 4 are the
		// grade 3 ones.
		List<Racket> rare_and_normal_racket_list = new List<Racket>();

		List<Data_RacketInfo> normal_racket_list = DataManager.Instance.GetDataTable<Data_RacketInfo>(x=>x.grade.Equals(2));
		List<Data_RacketInfo> rare_racket_list = DataManager.Instance.GetDataTable<Data_RacketInfo>(x=>x.grade.Equals(3));

		// ############ 체크표시 있을 경우 ############
        bool check = false;
		// With the grade 3 toggle on the handler fills; otherwise it takes grade 3 copies back.
		if(t_grade[1].isOn)
		{
			check = true;
			auto_regist = true;
		}

		for(int i = 0; i < normal_racket_list.Count; i++)
		{
            for(int j = 0; j < cur_racket.Count; j++)
            {
                if(normal_racket_list[i].racket_id.Equals(cur_racket[j].racket_id))
				{
                    rare_and_normal_racket_list.Add(cur_racket[j]);

					if(!t_grade[0].isOn && !t_grade[1].isOn && !t_grade[2].isOn && !t_grade[3].isOn)
					{
						auto_regist = false;
					}
					else
					{
						auto_regist = true;
					}

                    break;
				}
            }
		}

		// Grade 3 candidates are appended after every grade 2 one.
		for(int i = 0; i < rare_racket_list.Count; i++)
		{
            for(int j = 0; j < cur_racket.Count; j++)
            {
                if(rare_racket_list[i].racket_id.Equals(cur_racket[j].racket_id))
				{
                    rare_and_normal_racket_list.Add(cur_racket[j]);

					if(!t_grade[0].isOn && !t_grade[1].isOn && !t_grade[2].isOn && !t_grade[3].isOn)
					{
						auto_regist = false;
					}
					else
					{
						auto_regist = true;
					}

                    break;
				}
            }
		}

		List<Data_RacketInfo> cur_auto_data_racket_list = new List<Data_RacketInfo>();

		rare_and_normal_racket_list.ForEach(racket => {
			var racket_info	= DataManager.Instance.GetDataTableOnce<Data_RacketInfo>(x => x.racket_id.Equals(racket.racket_id));
			cur_auto_data_racket_list.Add(racket_info);
		});

        // normal_qty is where the grade 3 block starts and rare_qty its length.
        int normal_qty = cur_auto_data_racket_list.FindAll(x=>x.grade.Equals(2)).Count;
        int rare_qty = cur_auto_data_racket_list.FindAll(x=>x.grade.Equals(3)).Count;

        if(check)
        {
            // Each grade 3 copy adds 3 points, so with need 9 and nothing registered three copies
            // reach 100 %.
            for(int i = normal_qty; i < normal_qty + rare_qty; i++)
            {
                for(int j = 0; j < rare_and_normal_racket_list[i].qty; j++)
                {
                    if((real_regist_racket_qty / regist_racket_slider.maxValue * 100 < 100))
                    {
                        SettingClickRacket(cur_racket.IndexOf(rare_and_normal_racket_list[i]));
                    }
                    else
                    {
						RefreshScrollView();

                        SettingAutoToggle();
                        return;
                    }
                }
            }

            RefreshScrollView();
        }
        else
        {
            // Removal branch for grade 3, same steps as for grade 2.
            this.regist_racket_click_check = true;

            List<Data_RacketInfo> racket_info = DataManager.Instance.GetDataTable<Data_RacketInfo>(x => x.grade.Equals(3));
            int real_qty = 0;

            for(int i = 0; i < racket_info.Count; i++)
            {
                var find_racket = regist_racket.Find(x => x.racket_id.Equals(racket_info[i].racket_id));

                if(find_racket != null)
                {
                    // 국룰파트 그릇부분 보충
                      /* Find_cur_racket_List의 index와 Find_regist_racket의 index가 다를 수 있으므로
                       * cur_racket에서 find_regist_racket과 같은 racket_id를 찾아 그 수만큼 보충 
                      */
                    for(int j = 0; j < cur_racket.Count; j++)
                    {
                        if(cur_racket[j].racket_id.Equals(find_racket.racket_id))
                        {
                            // Owned minus remaining is the count registered; adding it back
                            // restores all owned copies as available.
                            find_racket.qty = cur_racket[j].qty - this.regist_count_list[j];
                            this.regist_count_list[j] += find_racket.qty;
                        }
                    }

                    real_qty += find_racket.qty;

                    for(int j = 0; j < regist_racket.Count; j++)
                    {
                        if(regist_racket[j].racket_id.Equals(find_racket.racket_id))
                        {
                            regist_racket_num.RemoveAt(j);

                            regist_count.RemoveAt(j);

                            break;
                        }
                    }

                    regist_racket.Remove(find_racket);
                }
            }

            // Only grade 3 rows, so each copy taken back removes 3 points.
            real_regist_racket_qty -= (racket_info[0].grade) * real_qty;

            var tween = EANumberTween.Start(regist_racket_slider.value, real_regist_racket_qty, .2f,.2f);

            tween.onUpdate = (e) => {
                regist_racket_slider.value = e.number;
            };

            regist_racket_per = (int)((regist_racket_slider.value / regist_racket_slider.maxValue) * 100);

            if(real_regist_racket_qty / regist_racket_slider.maxValue * 100 >= 100)
            {
                regist_racket_qty.text = "100 %";
            }
            else if(real_regist_racket_qty <= 0)
            {
                real_regist_racket_qty = 0;

                regist_racket_qty.text = "0 %";
            }
            else
            {
                regist_racket_qty.text = ((real_regist_racket_qty / regist_racket_slider.maxValue) * 100).ToString("N1") + " %";
            }

            regist_overlap_num = -1;

            if(real_regist_racket_qty / regist_racket_slider.maxValue * 100 >= 100)
            {
                upgrade_btn.material = null;

                upgrade_btn.GetComponent<UICustomButton>().enabled = true;
            }
            else
            {
                upgrade_btn.material = UILobby.instance.grayScale;

                upgrade_btn.GetComponent<UICustomButton>().enabled = false;
            }
            RefreshScrollView();
        }
        
        SettingAutoToggle();
        
    }
	/// <summary>
	/// Grade 4 toggle. It works like OnClickNormalAuto. Grades 2 and 3 are collected first; the fill
	/// looks each grade 4 candidate up in cur_racket.
	/// </summary>
	public void OnClickEpicAuto()
    {
        // Same early returns, checked on t_grade[2].
        if(real_regist_racket_qty >= regist_racket_slider.maxValue && t_grade[2].isOn)
            return;

        if(regist_racket.Count == 0 && !t_grade[2].isOn)
            return;

		regist_racket_click_check = false;

		auto_regist_popup.SetActive(false);
        
		// Built in grade order 2, 3, 4 so the grade 4 block sits after both lower blocks.
		List<Racket> rare_and_normal_and_epic_racket_list = new List<Racket>();

		List<Data_RacketInfo> normal_racket_list = DataManager.Instance.GetDataTable<Data_RacketInfo>(x=>x.grade.Equals(2));
		List<Data_RacketInfo> rare_racket_list = DataManager.Instance.GetDataTable<Data_RacketInfo>(x=>x.grade.Equals(3));
		List<Data_RacketInfo> epic_racket_list = DataManager.Instance.GetDataTable<Data_RacketInfo>(x=>x.grade.Equals(4));

		// ############ 체크표시 있을 경우 ############
        bool check = false;
		if(t_grade[2].isOn)
		{
			check = true;
			auto_regist = true;
		}

		for(int i = 0; i < normal_racket_list.Count; i++)
		{
            for(int j = 0; j < cur_racket.Count; j++)
            {
                if(normal_racket_list[i].racket_id.Equals(cur_racket[j].racket_id))
				{
                    rare_and_normal_and_epic_racket_list.Add(cur_racket[j]);

					if(!t_grade[0].isOn && !t_grade[1].isOn && !t_grade[2].isOn && !t_grade[3].isOn)
					{
						auto_regist = false;
					}
					else
					{
						auto_regist = true;
					}

                    break;
				}
            }
		}

		for(int i = 0; i < rare_racket_list.Count; i++)
		{
            for(int j = 0; j < cur_racket.Count; j++)
            {
                if(rare_racket_list[i].racket_id.Equals(cur_racket[j].racket_id))
				{
                    rare_and_normal_and_epic_racket_list.Add(cur_racket[j]);

					if(!t_grade[0].isOn && !t_grade[1].isOn && !t_grade[2].isOn && !t_grade[3].isOn)
					{
						auto_regist = false;
					}
					else
					{
						auto_regist = true;
					}

                    break;
				}
            }
		}

		// Grade 4 candidates come last in the list.
		for(int i = 0; i < epic_racket_list.Count; i++)
		{
            for(int j = 0; j < cur_racket.Count; j++)
            {
                if(epic_racket_list[i].racket_id.Equals(cur_racket[j].racket_id))
				{
                    rare_and_normal_and_epic_racket_list.Add(cur_racket[j]);

					if(!t_grade[0].isOn && !t_grade[1].isOn && !t_grade[2].isOn && !t_grade[3].isOn)
					{
						auto_regist = false;
					}
					else
					{
						auto_regist = true;
					}

                    break;
				}
            }
		}

		List<Data_RacketInfo> cur_auto_data_racket_list = new List<Data_RacketInfo>();

		rare_and_normal_and_epic_racket_list.ForEach(racket => {
			var racket_info	= DataManager.Instance.GetDataTableOnce<Data_RacketInfo>(x => x.racket_id.Equals(racket.racket_id));
			cur_auto_data_racket_list.Add(racket_info);
		});

        int normal_qty = cur_auto_data_racket_list.FindAll(x=>x.grade.Equals(2)).Count;
        int rare_qty = cur_auto_data_racket_list.FindAll(x=>x.grade.Equals(3)).Count;
        int epic_qty = cur_auto_data_racket_list.FindAll(x=>x.grade.Equals(4)).Count;

        if(check)
        {
            // With 2 grade 2, 3 grade 3 and 1 grade 4 candidate, only index 5 is filled.
            for(int i = normal_qty + rare_qty; i < normal_qty + rare_qty + epic_qty; i++)
            {
                for(int j = 0; j < rare_and_normal_and_epic_racket_list[i].qty; j++)
                {
                    if((real_regist_racket_qty / regist_racket_slider.maxValue * 100 < 100))
                    {
                        SettingClickRacket(cur_racket.IndexOf(rare_and_normal_and_epic_racket_list[i]));
                    }
                    else
                    {
						RefreshScrollView();

                        SettingAutoToggle();
                        return;
                    }
                }
            }

            RefreshScrollView();
        }
        else
        {
            // Removal branch for grade 4.
            this.regist_racket_click_check = true;

            List<Data_RacketInfo> racket_info = DataManager.Instance.GetDataTable<Data_RacketInfo>(x => x.grade.Equals(4));
            int real_qty = 0;

            for(int i = 0; i < racket_info.Count; i++)
            {
                var find_racket = regist_racket.Find(x => x.racket_id.Equals(racket_info[i].racket_id));

                if(find_racket != null)
                {
                    // 국룰파트 그릇부분 보충
                      /* Find_cur_racket_List의 index와 Find_regist_racket의 index가 다를 수 있으므로
                       * cur_racket에서 find_regist_racket과 같은 racket_id를 찾아 그 수만큼 보충 
                      */
                    for(int j = 0; j < cur_racket.Count; j++)
                    {
                        if(cur_racket[j].racket_id.Equals(find_racket.racket_id))
                        {
                            find_racket.qty = cur_racket[j].qty - this.regist_count_list[j];
                            this.regist_count_list[j] += find_racket.qty;
                        }
                    }

                    real_qty += find_racket.qty;

                    for(int j = 0; j < regist_racket.Count; j++)
                    {
                        if(regist_racket[j].racket_id.Equals(find_racket.racket_id))
                        {
                            regist_racket_num.RemoveAt(j);

                            regist_count.RemoveAt(j);

                            break;
                        }
                    }

                    regist_racket.Remove(find_racket);
                }
            }

            // Only grade 4 rows, so each copy taken back removes 4 points.
            real_regist_racket_qty -= (racket_info[0].grade) * real_qty;

            var tween = EANumberTween.Start(regist_racket_slider.value, real_regist_racket_qty, .2f,.2f);

            tween.onUpdate = (e) => {
                regist_racket_slider.value = e.number;
            };

            regist_racket_per = (int)((regist_racket_slider.value / regist_racket_slider.maxValue) * 100);

            if(real_regist_racket_qty / regist_racket_slider.maxValue * 100 >= 100)
            {
                regist_racket_qty.text = "100 %";
            }
            else if(real_regist_racket_qty <= 0)
            {
                real_regist_racket_qty = 0;

                regist_racket_qty.text = "0 %";
            }
            else
            {
                regist_racket_qty.text = ((real_regist_racket_qty / regist_racket_slider.maxValue) * 100).ToString("N1") + " %";
            }

            regist_overlap_num = -1;

            if(real_regist_racket_qty / regist_racket_slider.maxValue * 100 >= 100)
            {
                upgrade_btn.material = null;

                upgrade_btn.GetComponent<UICustomButton>().enabled = true;
            }
            else
            {
                upgrade_btn.material = UILobby.instance.grayScale;

                upgrade_btn.GetComponent<UICustomButton>().enabled = false;
            }
            RefreshScrollView();
        }
        
        SettingAutoToggle();
        
    }
	/// <summary>
	/// Grade 5 toggle. It works like OnClickNormalAuto. All lower grades are collected first; the
	/// fill looks each grade 5 candidate up in cur_racket.
	/// </summary>
	public void OnClickLegendAuto()
    {
        // Same early returns, checked on t_grade[3].
        if(real_regist_racket_qty >= regist_racket_slider.maxValue && t_grade[3].isOn)
            return;

        if(regist_racket.Count == 0 && !t_grade[3].isOn)
            return;

		regist_racket_click_check = false;

		auto_regist_popup.SetActive(false);

		// Built in grade order 2 to 5, so the grade 5 block comes last.
		List<Racket> rare_and_normal_and_epic_and_legend_racket_list = new List<Racket>();

		List<Data_RacketInfo> normal_racket_list = DataManager.Instance.GetDataTable<Data_RacketInfo>(x=>x.grade.Equals(2));
		List<Data_RacketInfo> rare_racket_list = DataManager.Instance.GetDataTable<Data_RacketInfo>(x=>x.grade.Equals(3));
		List<Data_RacketInfo> epic_racket_list = DataManager.Instance.GetDataTable<Data_RacketInfo>(x=>x.grade.Equals(4));
		List<Data_RacketInfo> legend_racket_list = DataManager.Instance.GetDataTable<Data_RacketInfo>(x=>x.grade.Equals(5));

		// ############ 체크표시 있을 경우 ############
        bool check = false;
		if(t_grade[3].isOn)
		{
			check = true;
			auto_regist = true;
		}

		for(int i = 0; i < normal_racket_list.Count; i++)
		{
            for(int j = 0; j < cur_racket.Count; j++)
            {
                if(normal_racket_list[i].racket_id.Equals(cur_racket[j].racket_id))
				{
                    rare_and_normal_and_epic_and_legend_racket_list.Add(cur_racket[j]);

					if(!t_grade[0].isOn && !t_grade[1].isOn && !t_grade[2].isOn && !t_grade[3].isOn)
					{
						auto_regist = false;
					}
					else
					{
						auto_regist = true;
					}

                    break;
				}
            }
		}

		for(int i = 0; i < rare_racket_list.Count; i++)
		{
            for(int j = 0; j < cur_racket.Count; j++)
            {
                if(rare_racket_list[i].racket_id.Equals(cur_racket[j].racket_id))
				{
                    rare_and_normal_and_epic_and_legend_racket_list.Add(cur_racket[j]);

					if(!t_grade[0].isOn && !t_grade[1].isOn && !t_grade[2].isOn && !t_grade[3].isOn)
					{
						auto_regist = false;
					}
					else
					{
						auto_regist = true;
					}

                    break;
				}
            }
		}

		for(int i = 0; i < epic_racket_list.Count; i++)
		{
            for(int j = 0; j < cur_racket.Count; j++)
            {
                if(epic_racket_list[i].racket_id.Equals(cur_racket[j].racket_id))
				{
                    rare_and_normal_and_epic_and_legend_racket_list.Add(cur_racket[j]);

					if(!t_grade[0].isOn && !t_grade[1].isOn && !t_grade[2].isOn && !t_grade[3].isOn)
					{
						auto_regist = false;
					}
					else
					{
						auto_regist = true;
					}

                    break;
				}
            }
		}

		// Grade 5 candidates are appended after all lower grades.
		for(int i = 0; i < legend_racket_list.Count; i++)
		{
            for(int j = 0; j < cur_racket.Count; j++)
            {
                if(legend_racket_list[i].racket_id.Equals(cur_racket[j].racket_id))
				{
                    rare_and_normal_and_epic_and_legend_racket_list.Add(cur_racket[j]);

					if(!t_grade[0].isOn && !t_grade[1].isOn && !t_grade[2].isOn && !t_grade[3].isOn)
					{
						auto_regist = false;
					}
					else
					{
						auto_regist = true;
					}

                    break;
				}
            }
		}

		List<Data_RacketInfo> cur_auto_data_racket_list = new List<Data_RacketInfo>();

		rare_and_normal_and_epic_and_legend_racket_list.ForEach(racket => {
			var racket_info	= DataManager.Instance.GetDataTableOnce<Data_RacketInfo>(x => x.racket_id.Equals(racket.racket_id));
			cur_auto_data_racket_list.Add(racket_info);
		});

        int normal_qty = cur_auto_data_racket_list.FindAll(x=>x.grade.Equals(2)).Count;
        int rare_qty = cur_auto_data_racket_list.FindAll(x=>x.grade.Equals(3)).Count;
        int epic_qty = cur_auto_data_racket_list.FindAll(x=>x.grade.Equals(4)).Count;
        int legend_qty = cur_auto_data_racket_list.FindAll(x=>x.grade.Equals(5)).Count;

        if(check)
        {
            // The loop starts after the three lower blocks; with 1, 1 and 2 lower candidates and 2
            // grade 5 ones it fills indices 4 and 5.
            for(int i = normal_qty + rare_qty + epic_qty; i < normal_qty + rare_qty + epic_qty + legend_qty; i++)
            {
                for(int j = 0; j < rare_and_normal_and_epic_and_legend_racket_list[i].qty; j++)
                {
                    if((real_regist_racket_qty / regist_racket_slider.maxValue * 100 < 100))
                    {
                        SettingClickRacket(cur_racket.IndexOf(rare_and_normal_and_epic_and_legend_racket_list[i]));
                    }
                    else
                    {
						RefreshScrollView();

                        SettingAutoToggle();
                        return;
                    }
                }
            }

            RefreshScrollView();
        }
        else
        {
            // Removal branch for grade 5.
            this.regist_racket_click_check = true;

            List<Data_RacketInfo> racket_info = DataManager.Instance.GetDataTable<Data_RacketInfo>(x => x.grade.Equals(5));
            int real_qty = 0;

            for(int i = 0; i < racket_info.Count; i++)
            {
                var find_racket = regist_racket.Find(x => x.racket_id.Equals(racket_info[i].racket_id));

                if(find_racket != null)
                {
                    // 국룰파트 그릇부분 보충
                      /* Find_cur_racket_List의 index와 Find_regist_racket의 index가 다를 수 있으므로
                       * cur_racket에서 find_regist_racket과 같은 racket_id를 찾아 그 수만큼 보충 
                      */
                    for(int j = 0; j < cur_racket.Count; j++)
                    {
                        if(cur_racket[j].racket_id.Equals(find_racket.racket_id))
                        {
                            find_racket.qty = cur_racket[j].qty - this.regist_count_list[j];
                            this.regist_count_list[j] += find_racket.qty;
                        }
                    }

                    real_qty += find_racket.qty;

                    for(int j = 0; j < regist_racket.Count; j++)
                    {
                        if(regist_racket[j].racket_id.Equals(find_racket.racket_id))
                        {
                            regist_racket_num.RemoveAt(j);

                            regist_count.RemoveAt(j);

                            break;
                        }
                    }

                    regist_racket.Remove(find_racket);
                }
            }

            // Only grade 5 rows, so each copy taken back removes 5 points.
            real_regist_racket_qty -= (racket_info[0].grade) * real_qty;

            var tween = EANumberTween.Start(regist_racket_slider.value, real_regist_racket_qty, .2f,.2f);

            tween.onUpdate = (e) => {
                regist_racket_slider.value = e.number;
            };

            regist_racket_per = (int)((regist_racket_slider.value / regist_racket_slider.maxValue) * 100);

            if(real_regist_racket_qty / regist_racket_slider.maxValue * 100 >= 100)
            {
                regist_racket_qty.text = "100 %";
            }
            else if(real_regist_racket_qty <= 0)
            {
                real_regist_racket_qty = 0;

                regist_racket_qty.text = "0 %";
            }
            else
            {
                regist_racket_qty.text = ((real_regist_racket_qty / regist_racket_slider.maxValue) * 100).ToString("N1") + " %";
            }

            regist_overlap_num = -1;

            if(real_regist_racket_qty / regist_racket_slider.maxValue * 100 >= 100)
            {
                upgrade_btn.material = null;

                upgrade_btn.GetComponent<UICustomButton>().enabled = true;
            }
            else
            {
                upgrade_btn.material = UILobby.instance.grayScale;

                upgrade_btn.GetComponent<UICustomButton>().enabled = false;
            }
            RefreshScrollView();
        }
        
        SettingAutoToggle();
    }

    //자동 등록 눌렀을 때 체크되는지 안되는지 확인하는 함수
	void SettingAutoToggle()
	{
		// At 100 % or more every toggle that is off is disabled and grayed, so no further grade
		// can be added; toggles already on stay usable so their grade can be taken back.
		if(real_regist_racket_qty / regist_racket_slider.maxValue * 100 >= 100)
		{
			for(int i = 0; i < t_grade.Count; i++)
			{
				if(!t_grade[i].isOn)
				{
					t_grade[i].enabled = false;
					Image[] img = t_grade[i].GetComponentsInChildren<Image>();

					for(int j = 0; j < img.Length; j++)
					{
						img[j].material = UILobby.instance.grayScale;
					}
				}
			}
		}
		else
		{
			// Below 100 % the toggles that are off are enabled and drawn normally; toggles that
			// are on are left alone in both branches.
			for(int i = 0; i < t_grade.Count; i++)
			{
				if(!t_grade[i].isOn)
				{
					t_grade[i].enabled = true;
					Image[] img = t_grade[i].GetComponentsInChildren<Image>();

					for(int j = 0; j < img.Length; j++)
					{
						img[j].material = null;
					}
				}
			}
		}
	}
	/// <summary>
	/// Closes the toggle popup without changing any registration.
	/// </summary>
	public void OnClickAutoRegistPopupBlur()
	{
		auto_regist_popup.SetActive(false);
	}



	/// <summary>
	/// Resets all registration state, then applies the target info again by turning tunning_type
	/// back into its state string, so selected_racket_id must already be set. SettingAutoToggle
	/// runs after the points are zeroed, so the toggles that are off are enabled again.
	/// </summary>
	void Initionlization()
	{
        this.regist_racket.Clear();
        // The register view is drawn with no rows and no handlers.
        this.regist_scrollview.Init(regist_racket.Count, null, null, ()=>{}, 0);


		regist_racket_num.Clear();
		regist_overlap_num = -1;

		real_regist_racket_qty = 0;

		SettingAutoToggle();

		regist_racket_slider.value = 0;
        regist_racket_qty.text = "0 %";

		// Emptied here so the caller can append one entry per new candidate.
		regist_count_list.Clear();

		regist_racket_per = 0;

		regist_count.Clear();
		regist_count_room = -1;

		// Reverse of the state switch in SettingUpgradRacketInfo; SettingUpgradRacketInfo also
		// sets the slider maximum for the target again.
		switch(tunning_type)
		{
		case 0:
			SettingUpgradRacketInfo(this.selected_racket_id, "atk");
			break;

		case 1:
			SettingUpgradRacketInfo(this.selected_racket_id, "health");
			break;

		case 2:
			SettingUpgradRacketInfo(this.selected_racket_id, "chance");
			break;

		case 3:
			SettingUpgradRacketInfo(this.selected_racket_id, "accuracy");
			break;
		
        case 4:
            SettingUpgradRacketInfo(this.selected_racket_id, "special");
            break;
		}

        // Ends in the normal state: upgrade shown, confirm and cancel hidden, predict label shown,
        // back button opaque and enabled, and the buff text reset.
        upgrade_btn.gameObject.SetActive(true);

		cancel_tunnig_btn.SetActive(false);
		confirm_tunning_btn.SetActive(false);


        predict_label.SetActive(true);

        back_img.color = this._my_White;
        back_label.color = this._my_White;
		back_btn.enabled = true;
        regist_racket_cmd.SetText("cmd_racket_changestat");

	}

	#endregion
}
