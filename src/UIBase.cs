/*
 * Provides shared UI plumbing. It defines button id constants and a parameter object that carries
 * a load-completed callback. It also defines a result object holding the pressed button id and the
 * UI controller, and process-wide static hooks for changes to a UI's enabled state and UiState.
 */
using System;
using UnityEngine;

public class Flags32
{
  /// <summary>
  /// Because -1 has every bit set in a 32-bit int, it serves as an all-flags mask.
  /// </summary>
  public const int All = -1;
}

//====================================================================
// 버튼 ID.
//====================================================================
public class ButtonId {
  public const string Ok = "Ok";
  public const string Cancel = "Cancel";
  public const string Close = "Close";
}

//====================================================================
// UI 관련 식별 정보.
//====================================================================
public class UiParam {
  //----------------------------------------------------------------
  // 생성자.
  //----------------------------------------------------------------
  public UiParam() {}
  public UiParam(Action<UiCtrl> onLoadCompleted) {
    this.onLoadCompleted = onLoadCompleted;
  }

  //----------------------------------------------------------------
  // 초기화.
  //----------------------------------------------------------------
  public virtual void Clear() {
    // Subclasses can override Clear to reset their own fields; this base version drops only the
    // callback.
    onLoadCompleted = null;
  }

  //----------------------------------------------------------------
  // 로딩이 완료되었을 때의 이벤트.
  //----------------------------------------------------------------
  public Action<UiCtrl> onLoadCompleted;
}

//====================================================================
// UI 가 반환하는 결과값 정보.
//====================================================================
public class UiResult {
  /// <summary>
  /// The field is static, so one value is shared by every UiResult, and Clear on any instance
  /// resets it to 10 for all of them.
  /// </summary>
  public static int n = 10;

  //----------------------------------------------------------------
  // 생성자.
  //----------------------------------------------------------------
  public UiResult() {}
  /// <summary>
  /// Only btId is set here; uiCtrl stays null until it is assigned.
  /// </summary>
  public UiResult(string btId) {
    this.btId = btId;
  }

  //----------------------------------------------------------------
  // 초기화.
  //----------------------------------------------------------------
  public virtual void Clear() {
    // This resets the shared static value, not a per-instance one.
    n = 10;
    btId = string.Empty;
    uiCtrl = null;
  }

  //----------------------------------------------------------------
  // 멤버 변수.
  //----------------------------------------------------------------
  public string btId;
  /// <summary>
  /// The controller whose UI produced this result; Clear sets it back to null.
  /// </summary>
  public UiCtrl uiCtrl;
}

//====================================================================
// UI 가 enable, disable 되거나 state 가 바뀌는 이벤트들을 정의한다.
//====================================================================
public class LogicEvents {
  #region underlying_types
  //----------------------------------------------------------------
  // UI enable 상태 변화를 전달할 이벤트의 시그니처.
  //----------------------------------------------------------------
  public delegate void OnUiEnabled(UiCtrl uiCtrl, bool enabled);

  //----------------------------------------------------------------
  // UI state 변화를 전달할 이벤트의 시그니처.
  //----------------------------------------------------------------
  public delegate void OnUiStateChanged(UiCtrl uiCtrl, UiState newState);
  #endregion
  #region UI 관련 이벤트
  /// <summary>
  /// The hook starts as an empty lambda, so it can be raised without a null check even when nothing
  /// has subscribed, and subscribers added with += run after it.
  /// </summary>
  public static OnUiEnabled onUiEnabled
    = (uiCtrl, enabled) => {};
  /// <summary>
  /// This follows the same empty-default pattern, for state changes.
  /// </summary>
  public static OnUiStateChanged onUiStateChanged
    = (uiCtrl, newState) => {};
  #endregion
}

public class PopupText {
}
