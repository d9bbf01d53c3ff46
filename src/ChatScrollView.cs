/*
 * Rebuilds a chat list inside a ScrollRect from the chat_data list on the shared GameInstance
 * social info, placing each spawned element by hand rather than through a layout. Init clears
 * earlier elements, stacks one per entry with a gap chosen by entry type, sizes the content to
 * fit, then either tweens the view or jumps it near the end. Spawned elements are kept in
 * remove_list so the next Init can destroy them.
 */
using System;
using System.Collections.Generic;
using Network.Packet;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class ChatScrollView : UIBehaviour
{
	public ChatScrollView()
	{
	}

	protected override void Awake()
	{
		if (this.itemPrototype == null)
		{
			return;
		}
		base.Awake();
	}

	public void Init(float pre_content_y, bool upCheck = false)
	{
		// Clears the previous build so repeated Init calls do not stack elements.
		this.ResetScrollView();
		ScrollRect scrollRect = base.GetComponent<ScrollRect>();
		float offset = 0f;
		// An active fitter would resize the content itself and override the sizeDelta set below.
		if (scrollRect.GetComponent<ContentSizeFitter>() != null)
		{
			scrollRect.GetComponent<ContentSizeFitter>().enabled = false;
		}
		List<ChatData> chat_data = Singleton<GameInstance>.instance.mySocialInfo.chat_data;
		for (int i = 0; i < chat_data.Count; i++)
		{
			if (i == 0)
			{
				this.Settingitem(offset, i);
			}
			else
			{
				// The gap depends on the current entry's ctg: entries chat, other, chat land at
				// offsets 0, 60 and 170.
				if (chat_data[i].ctg.Equals("chat"))
				{
					offset += this.chat_spacing;
				}
				else
				{
					offset += this.not_chat_spacing;
				}
				this.Settingitem(offset, i);
			}
			// Height ends as the last offset plus 200; an empty list leaves the size unchanged.
			scrollRect.content.sizeDelta = new Vector2(0f, offset + 200f);
		}
		if (upCheck)
		{
			// Slides the content over 0.5 s from (offset - pre_content_y + 330) to (offset -
			// pre_content_y + 110), a travel of two chat gaps.
			EANumberTween eanumberTween = EANumberTween.Start(offset - pre_content_y + this.chat_spacing * 3f, offset - pre_content_y + this.chat_spacing, 0.5f, 0.75f, new object[0]);
			eanumberTween.onUpdate = delegate(EANumberTween.Event e)
			{
				scrollRect.content.localPosition = new Vector2(scrollRect.content.localPosition.x, e.number);
			};
		}
		else
		{
			scrollRect.content.localPosition = new Vector2(scrollRect.content.localPosition.x, scrollRect.content.getSize().y - 250f);
		}
	}

	private void ResetScrollView()
	{
		foreach (GameObject gameObject in this.remove_list)
		{
			UnityEngine.Object.DestroyImmediate(gameObject.gameObject);
		}
		this.remove_list.Clear();
	}

	private void Settingitem(float scrollRect_y_spacing, int idx)
	{
		ScrollRect scrollRect = base.GetComponent<ScrollRect>();
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.itme_element);
		this.remove_list.Add(gameObject);
		UIClubChatElement chatElement = gameObject.GetComponent<UIClubChatElement>();
		chatElement.transform.SetParent(scrollRect.content);
		// Items sit at x 100 and y equal to minus offset minus 91, so offset 170 gives y -261.
		chatElement.transform.localPosition = new Vector3(100f, -scrollRect_y_spacing - 91f, 0f);
		chatElement.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		chatElement.transform.localScale = Vector3.one;
		chatElement.gameObject.SetActive(true);
		chatElement.SettingChat(Singleton<GameInstance>.instance.mySocialInfo.chat_data[idx]);
	}

	public RectTransform itemPrototype;

	public GameObject itme_element;

	private float contentAnchoredPosition;

	private List<GameObject> remove_list = new List<GameObject>();

	private float chat_spacing = 110f;

	private float not_chat_spacing = 60f;
}
