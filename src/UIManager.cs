using System;
using System.Collections.Generic;
using UnityEngine;

//====================================================================
// UI 화면 관리자.
//====================================================================
/// <summary>
/// Opens screens by UiId and keeps track of the current one. A screen is taken from the scene if
/// one is there (a UiCtrl of that uiId or class name, also inactive ones under the "MainCanvas"
/// tagged object), else from the prefab "UI/&lt;UiId&gt;" in Resources, else a new GameObject named after
/// the UiId with the UiCtrl class of that name is made under the main canvas. Each screen is made
/// once and reused.
/// </summary>
public class UIManager : Singleton<UIManager>
{
	private const string	mainCanvasTag		= "MainCanvas";
	private const string	prefabPath			= "UI/";

	private Dictionary<UiId, UiCtrl>	_uiMap		= new Dictionary<UiId, UiCtrl>();
	/// <summary>
	/// Screens that were current before the current one, oldest first. Opening one of them drops
	/// it and everything after it.
	/// </summary>
	private List<UiCtrl>				_history	= new List<UiCtrl>();
	private UiCtrl						_currUi;

	/// <summary>
	/// Forgets the screens of the previous scene; they are looked up again on the next use.
	/// </summary>
	public override void SingleTonInit()
	{
		_uiMap.Clear();
		_history.Clear();
		_currUi = null;
	}

	/// <summary>
	/// Opens the screen of id and makes it current. With hideCurrentSection the current screen is
	/// hidden first (without a result). The param is relayed before OnInit, and its onLoadCompleted
	/// is called once the screen is open.
	/// </summary>
	public UiCtrl ActiveUi(UiId id, UiParam initializeParam = null, bool hideCurrentSection = true, bool willChangeSectionBg = true)
	{
		UiCtrl ui = GetUi(id);
		if (ui == null)
		{
			Debug.LogError("UIManager.ActiveUi: no screen for " + id);
			return null;
		}

		if (_currUi != null && _currUi != ui)
		{
			if (hideCurrentSection)
			{
				_currUi._Hide();
			}
			_history.Remove(_currUi);
			_history.Add(_currUi);
		}

		int idx = _history.IndexOf(ui);
		if (idx >= 0)
		{
			_history.RemoveRange(idx, _history.Count - idx);
		}

		_currUi = ui;

		if (willChangeSectionBg)
		{
			UI_SectionBgChang bg = FindObjectOfType<UI_SectionBgChang>();
			if (bg != null)
			{
				bg.ChangSectionBG(id);
			}
		}

		ui._Open(initializeParam);

		if (initializeParam != null && initializeParam.onLoadCompleted != null)
		{
			initializeParam.onLoadCompleted(ui);
		}

		return ui;
	}

	/// <summary>
	/// The screen of id, loaded (hidden) if it was not used yet. Null if there is none.
	/// </summary>
	public UiCtrl GetUi(UiId id)
	{
		if (id == UiId.Invalid)
		{
			return null;
		}

		UiCtrl ui;
		if (_uiMap.TryGetValue(id, out ui) && ui != null)
		{
			return ui;
		}

		ui = _FindInScene(id);
		if (ui == null)
		{
			ui = _Load(id);
		}

		if (ui != null)
		{
			ui.uiId = id;
			_uiMap[id] = ui;
		}

		return ui;
	}

	public UiCtrl GetCurrUi()
	{
		return _currUi != null ? _currUi : null;
	}

	public UiId GetCurrUiId()
	{
		return _currUi != null ? _currUi.uiId : UiId.Invalid;
	}

	/// <summary>
	/// Called after ui closed itself by cancel: if ui is still current, the screen before it opens
	/// again with its last param (or stays as it is when it is still shown).
	/// </summary>
	internal void _Back(UiCtrl ui)
	{
		if (_currUi != ui)
		{
			return;
		}

		while (_history.Count > 0)
		{
			UiCtrl prev = _history[_history.Count - 1];
			_history.RemoveAt(_history.Count - 1);
			if (prev == null)
			{
				continue;
			}

			_currUi = null;
			if (prev.isEnabledUi)
			{
				_currUi = prev;
			}
			else
			{
				ActiveUi(prev.uiId, prev.uiParamBase);
			}
			return;
		}
	}

	#region 화면 찾기
	private static bool _IsFor(UiCtrl ui, UiId id)
	{
		return ui.uiId == id || ui.GetType().Name == id.ToString();
	}

	private UiCtrl _FindInScene(UiId id)
	{
		foreach (UnityEngine.Object o in FindObjectsOfType(typeof(UiCtrl)))
		{
			UiCtrl ui = o as UiCtrl;
			if (ui != null && _IsFor(ui, id))
			{
				return ui;
			}
		}

		GameObject canvas = GameObject.FindGameObjectWithTag(mainCanvasTag);
		if (canvas != null)
		{
			foreach (UiCtrl ui in canvas.GetComponentsInChildren<UiCtrl>(true))
			{
				if (_IsFor(ui, id))
				{
					return ui;
				}
			}
		}

		return null;
	}

	private UiCtrl _Load(UiId id)
	{
		GameObject canvas = GameObject.FindGameObjectWithTag(mainCanvasTag);
		Transform parent = canvas != null ? canvas.transform : null;

		GameObject go;
		GameObject prefab = Resources.Load<GameObject>(prefabPath + id.ToString());
		if (prefab != null)
		{
			go = parent != null ? Instantiate(prefab, parent) : Instantiate(prefab);
		}
		else
		{
			// No prefab: the UiCtrl class named like the UiId on an empty object.
			Type type = Type.GetType(id.ToString());
			if (type == null || !typeof(UiCtrl).IsAssignableFrom(type))
			{
				return null;
			}

			go = new GameObject(id.ToString());
			go.SetActive(false);
			if (parent != null)
			{
				go.transform.SetParent(parent, false);
			}
			go.AddComponent(type);
		}

		go.SetActive(false);
		return go.GetComponent<UiCtrl>();
	}
	#endregion
}
