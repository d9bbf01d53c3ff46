using System;
using UnityEngine;

//====================================================================
// 모든 UI 화면의 기반 클래스.
//====================================================================
/// <summary>
/// Base of every screen that UIManager opens. On each open UIManager relays the param, then this
/// calls OnCreate (first open only), OnInit and OnEnableUI. Closing calls OnDisableUI, hides the
/// screen and hands the result to the callback set with SetResultCb. The callback stays set until
/// it is replaced, so a screen opened again without a new SetResultCb still reports to it.
/// </summary>
public class UiCtrl : MonoBehaviour
{
	public		UiId					uiId;

	protected	UiParam					_uiParamBase;
	protected	UiResult				_uiResultInternal;
	protected	Delegate				_resultCbD;

	private		bool					_isCreated;
	private		bool					_isEnabledUi;

	/// <summary>
	/// The result of the current opening, created on first read with _CreateDefaultResult.
	/// </summary>
	protected	UiResult				uiResult
	{
		get
		{
			if (_uiResultInternal == null)
			{
				_uiResultInternal = _CreateDefaultResult();
			}

			return _uiResultInternal;
		}
	}

	/// <summary>
	/// True from OnEnableUI until OnDisableUI.
	/// </summary>
	internal	bool					isEnabledUi						{ get { return _isEnabledUi; } }

	internal	UiParam					uiParamBase						{ get { return _uiParamBase; } }

	#region overridables
	protected virtual void OnCreate() {}
	protected virtual void OnInit() {}
	protected virtual void OnUpdate() {}
	protected virtual void OnEnableUI() {}
	protected virtual void OnDisableUI() {}

	/// <summary>
	/// Closes with the Cancel button id. If the result callback opens no other screen, UIManager
	/// goes back to the screen that was current before this one.
	/// </summary>
	public virtual void OnCancelClick()
	{
		SendCloseClick(ButtonId.Cancel);
		UIManager.instance._Back(this);
	}

	/// <summary>
	/// Typed subclasses take their param from _uiParamBase here.
	/// </summary>
	protected virtual void _RelayUiParam() {}

	public virtual Type GetResultType()
	{
		return typeof(UiResult);
	}

	/// <summary>
	/// A new instance of GetResultType(), so the callback gets the result type it was set with.
	/// </summary>
	protected virtual UiResult _CreateDefaultResult()
	{
		return Activator.CreateInstance(GetResultType()) as UiResult;
	}
	#endregion

	#region 닫기와 결과
	/// <summary>
	/// Hides the screen, then passes the result to the result callback. With no result a new
	/// default result (no button id) is passed.
	/// </summary>
	public void Close(UiResult result = null)
	{
		if (result == null)
		{
			result = _CreateDefaultResult();
		}
		result.uiCtrl = this;
		_uiResultInternal = null;

		_Hide();

		if (_resultCbD != null)
		{
			_resultCbD.DynamicInvoke(result);
		}
	}

	/// <summary>
	/// Hides the screen without calling the result callback.
	/// </summary>
	public void NoResultClose()
	{
		_uiResultInternal = null;
		_Hide();
	}

	/// <summary>
	/// Closes with a default result carrying the given button id.
	/// </summary>
	protected void SendCloseClick(string btId)
	{
		UiResult result = _CreateDefaultResult();
		result.btId = btId;
		Close(result);
	}

	/// <summary>
	/// Replaces the result callback. T must be the screen's result type or a base of it.
	/// </summary>
	public void SetResultCb<T>(Action<T> cb) where T : UiResult
	{
		_resultCbD = cb;
	}
	#endregion

	#region UIManager 에서 호출
	/// <summary>
	/// Shows the screen with a new param. A screen that is already shown is closed first (without a
	/// result), so OnInit and OnEnableUI run again.
	/// </summary>
	internal void _Open(UiParam param)
	{
		if (_isEnabledUi)
		{
			_Hide();
		}

		_uiParamBase = param;
		_RelayUiParam();
		_uiResultInternal = null;

		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}

		if (!_isCreated)
		{
			_isCreated = true;
			OnCreate();
			LogicEvents.onUiStateChanged(this, UiState.Created);
		}

		OnInit();
		LogicEvents.onUiStateChanged(this, UiState.Initialized);

		_isEnabledUi = true;
		OnEnableUI();
		LogicEvents.onUiEnabled(this, true);
		LogicEvents.onUiStateChanged(this, UiState.Enabled);
	}

	internal void _Hide()
	{
		if (!_isEnabledUi)
		{
			return;
		}

		_isEnabledUi = false;
		OnDisableUI();
		gameObject.SetActive(false);
		LogicEvents.onUiEnabled(this, false);
		LogicEvents.onUiStateChanged(this, UiState.Disabled);
	}
	#endregion

	void Update()
	{
		if (_isEnabledUi)
		{
			OnUpdate();
		}
	}
}
