using System;
using System.Collections.Generic;
using Network.Packet;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Token: 0x0200003F RID: 63
[RequireComponent(typeof(ScrollRect))]
public class ChatScrollView : UIBehaviour
{
	// Token: 0x060001DA RID: 474 RVA: 0x0000E2CC File Offset: 0x0000C4CC
	public ChatScrollView()
	{
	}

	// Token: 0x060001DB RID: 475 RVA: 0x0000E366 File Offset: 0x0000C566
	protected override void Awake()
	{
		// Without a prototype, base Awake is skipped.
		if (this.itemPrototype == null)
		{
			return;
		}
		base.Awake();
	}

	// Token: 0x060001DC RID: 476 RVA: 0x0000E380 File Offset: 0x0000C580
	public void Init(float pre_content_y, bool upCheck = false)
	{
		this.ResetScrollView();
		ScrollRect component = base.GetComponent<ScrollRect>();
		float num = 0f;
		if (component.GetComponent<ContentSizeFitter>() != null)
		{
			// The fitter is turned off so it does not override the content size set by hand below.
			component.GetComponent<ContentSizeFitter>().enabled = false;
		}
		List<ChatData> chat_data = Singleton<GameInstance>.instance.mySocialInfo.chat_data;
		for (int i = 0; i < chat_data.Count; i++)
		{
			// Offsets add up, and each gap uses the current item's category: 110 for chat, 60
			// otherwise. For example, chat, other, chat gives 0, 60, 170.
			if (i == 0)
			{
				this.Settingitem(num, i);
			}
			else
			{
				if (chat_data[i].ctg.Equals("chat"))
				{
					num += this.chat_spacing;
				}
				else
				{
					num += this.not_chat_spacing;
				}
				this.Settingitem(num, i);
			}
			// Content height is the last offset plus 200 of padding. An empty list leaves the size
			// unchanged.
			component.content.sizeDelta = new Vector2(0f, num + 200f);
		}
		if (upCheck)
		{
			// Slides the content over 0.5 s from (num - pre_content_y + 330) to (num -
			// pre_content_y + 110), a travel of two chat gaps.
			EANumberTween eanumberTween = EANumberTween.Start(num - pre_content_y + this.chat_spacing * 3f, num - pre_content_y + this.chat_spacing, 0.5f, 0.75f, new object[0]);
			eanumberTween.onUpdate = delegate(EANumberTween.Event e)
			{
				component.content.localPosition = new Vector2(component.content.localPosition.x, e.number);
			};
		}
		else
		{
			// Without upCheck the content jumps straight to its height minus 250.
			component.content.localPosition = new Vector2(component.content.localPosition.x, component.content.getSize().y - 250f);
		}
	}

	// Token: 0x060001DD RID: 477 RVA: 0x0000E52C File Offset: 0x0000C72C
	private void ResetScrollView()
	{
		// Items from the previous Init are destroyed first, so a rebuild never duplicates
		// messages.
		foreach (GameObject gameObject in this.remove_list)
		{
			UnityEngine.Object.DestroyImmediate(gameObject.gameObject);
		}
		this.remove_list.Clear();
	}

	// Token: 0x060001DE RID: 478 RVA: 0x0000E590 File Offset: 0x0000C790
	private void Settingitem(float scrollRect_y_spacing, int idx)
	{
		ScrollRect component = base.GetComponent<ScrollRect>();
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.itme_element);
		this.remove_list.Add(gameObject);
		UIClubChatElement component2 = gameObject.GetComponent<UIClubChatElement>();
		component2.transform.SetParent(component.content);
		// Items sit 100 to the right and 91 below their offset, with y negated so later messages
		// go lower.
		component2.transform.localPosition = new Vector3(100f, -scrollRect_y_spacing - 91f, 0f);
		component2.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		component2.transform.localScale = Vector3.one;
		component2.gameObject.SetActive(true);
		component2.SettingChat(Singleton<GameInstance>.instance.mySocialInfo.chat_data[idx]);
	}

	// Token: 0x04000108 RID: 264
	public RectTransform itemPrototype;

	// Token: 0x04000109 RID: 265
	public GameObject itme_element;

	// Token: 0x0400010A RID: 266
	private float contentAnchoredPosition;

	// Token: 0x0400010B RID: 267
	private List<GameObject> remove_list = new List<GameObject>();

	// Token: 0x0400010C RID: 268
	private float chat_spacing = 110f;

	// Token: 0x0400010D RID: 269
	private float not_chat_spacing = 60f;
}
