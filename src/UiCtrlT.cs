/*
 * Layers UiCtrl with typed parameter and result access. The one- and zero-argument forms fill the
 * missing type arguments with UiParam and UiResult.
 */
using System;
using UnityEngine;

public class UiCtrlT : UiCtrlT<UiParam, UiResult>
{
}

public class UiCtrlT<TParamType> : UiCtrlT<TParamType, UiResult>
	where TParamType : UiParam
{
}

public class UiCtrlT<TParamType, TResultType> : UiCtrl
	where TParamType : UiParam
	where TResultType : UiResult
{
	public		TParamType				_uiParam						{ get; protected set; }
	/// <summary>
	/// Built lazily by _CreateDefaultResult on first read; the "as" cast yields null when the
	/// stored result is not a TResultType.
	/// </summary>
	private		TResultType				_uiResult
	{
		get
		{
			if (_uiResultInternal == null)
			{
				_uiResultInternal = _CreateDefaultResult();
			}

			return _uiResultInternal as TResultType;
		}

		set
		{
			_uiResultInternal = value;
		}
	}

	/// <summary>
	/// Sealed here; it casts the base parameter with "as", so a parameter of another type leaves
	/// _uiParam null.
	/// </summary>
	protected sealed override void _RelayUiParam()
	{
		// 타입을 변환
		_uiParam = _uiParamBase as TParamType;
	}

	/// <summary>
	/// Reports the generic result type, e.g. UiResult for the non-generic UiCtrlT.
	/// </summary>
	public sealed override System.Type GetResultType()
	{
		return typeof(TResultType);
	}
}
