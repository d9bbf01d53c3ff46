/*
 * Shows one racket as an upgrade material, with its icon, grade background, level and a
 * registered-count gauge. SetRacket first applies the lock state through SettingLock, then looks
 * up the racket's level data and item data and fills the display. SettingLock grays out and
 * disables the row's images and Buttons, or restores them, depending on the registration flag and
 * count.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIMaterialElement : DynamicScrollViewItem
{
	/// <summary>
	/// Not read or written by the methods here. SetRacket uses its p_regist_count argument instead.
	/// </summary>
	public int regist_count = 0;

	[Header("element_info")]
	public Image element_icon;
	public Image synastry;
	public Image out_bg;
	public Image in_bg;
	public Text level;
	public Slider gauge;
	public Text qty;

	protected override void Awake()
	{
		base.Awake();
    }

	public void SetRacket(Network.Packet.Racket my_racket, int p_regist_count = 0, bool p_regist_check = true)
	{
		SettingLock(p_regist_check, p_regist_count);

		// The level row matching the racket's level supplies need_qty, and the racket row supplies
		// the icon and grade.
		Data_Racket_levelInfo racket_lv = DataManager.Instance.GetDataTableOnce<Data_Racket_levelInfo>(x => x.current_level.Equals(my_racket.level));
		Data_RacketInfo my_racket_info = DataManager.Instance.GetDataTableOnce<Data_RacketInfo>(x => x.racket_id.Equals(my_racket.racket_id));

		element_icon.sprite = Resources.Load<Sprite>(my_racket_info.res_icon);

		// 재료의 경우 궁합이 정해져 있지 않음. (미리 궁합이 정해지는 로직 제외 : 라켓강화 일때는 적용**)
		synastry.gameObject.SetActive(false);

		SettingResources.SettingRewardGrade(my_racket_info.grade, out_bg, in_bg);

		level.text = "Lv " + my_racket.level;
		gauge.maxValue = racket_lv.need_qty;
		// For example, 2 registered with a need_qty of 5 gives a gauge at 2 of 5 and the text "2 /
		// 5".
		gauge.value = p_regist_count;

		qty.text = p_regist_count + " / " + racket_lv.need_qty;
	}

	/// <summary>
	/// Gray and disabled when p_regist_check is false, or when it is true and the count is 0 or
	/// less. Only a true check with a positive count restores the default material and enables the
	/// buttons. UICustomButton components are not touched.
	/// </summary>
	private void SettingLock(bool p_regist_check = true, int p_regist_count = 0)
	{
		// Collected once for both paths. Only active children and the object itself are included.
		Transform[] _childs = gameObject.GetComponentsInChildren<Transform>();

		if (p_regist_check)
        {
            if (p_regist_count <= 0)
            {
				for (int child_type = 0; child_type < _childs.Length; child_type++)
				{
					if (_childs[child_type].GetComponent<Image>() != null)
					{
						_childs[child_type].GetComponent<Image>().material = UILobby.instance.grayScale;
					}

					if (_childs[child_type].GetComponent<Button>() != null)
					{
						_childs[child_type].GetComponent<Button>().enabled = false;
					}
				}
			}
            else
            {
				for (int child_type = 0; child_type < _childs.Length; child_type++)
				{
					if (_childs[child_type].GetComponent<Image>() != null)
					{
						_childs[child_type].GetComponent<Image>().material = null;
					}

					if (_childs[child_type].GetComponent<Button>() != null)
					{
						_childs[child_type].GetComponent<Button>().enabled = true;
					}
				}
			}
		}

		else
        {
            for (int child_type = 0; child_type < _childs.Length; child_type++)
            {
                if (_childs[child_type].GetComponent<Image>() != null)
                {
                    _childs[child_type].GetComponent<Image>().material = UILobby.instance.grayScale;
                }

                if (_childs[child_type].GetComponent<Button>() != null)
                {
                    _childs[child_type].GetComponent<Button>().enabled = false;
                }
            }
        }
	}
}
