/*
 * Payload classes for every popup kind, each nested here and deriving from PopupData. A caller
 * fills a payload's texts, format parameters and sprites, then calls its Popup method, which sets
 * the matching PopupType and stores the result callback. The controller registered with
 * PopupManager under that type casts the data given to its Build back to this class. Controllers
 * choose a SetText overload for Message by which of S_First_Param and S_Second_Param are non-null.
 */
using UnityEngine;
using System;

public class Popup
{
	public class ScrollPopup : PopupData
	{
		public string Title { get; set; }
		public string Message { get; set; }    		
		public string S_First_Param { get; set; }    		
		public string S_Second_Param { get; set; }    		
		public string FirstBtn_Txt { get; set; }    		
		public Sprite Monetary { get; set; }

        /// <summary>
        /// The setter is private, so only Popup assigns it and it is null until Popup runs; the
        /// controllers invoke it with true from OK and false from Cancel.
        /// </summary>
        public Action<bool> Callback { get; private set; }

        /// <summary>
        /// Call this before handing the payload over, because the parameterless constructor leaves
        /// Type at its default and this is where the kind is stamped; a second call replaces the
        /// callback.
        /// </summary>
        public void Popup(Action<bool> callback = null)
        {
            Type = PopupType.ScrollPopup;

            Callback = callback;
        }
	}	

	/// <summary>
	/// Carries only a message: the NoButton controller closes itself after its effect, and that
	/// path pops without invoking Callback.
	/// </summary>
	public class NoButton : PopupData
	{
		public string Message { get; set; }

        public Action<bool> Callback { get; private set; }

        public void Popup(Action<bool> callback = null)
        {
            Type = PopupType.NoButton;

            Callback = callback;
        }
	}

	public class OneButton : PopupData
	{
		public string Title { get; set; }
		public string Message { get; set; }    		
		public string S_First_Param { get; set; }    		
		public string S_Second_Param { get; set; }
		public string FirstBtn_Txt { get; set; }
		public Sprite Monetary { get; set; }

        public Action<bool> Callback { get; private set; }

        public void Popup(Action<bool> callback = null)
        {
            Type = PopupType.OneButton;

            Callback = callback;
        }
	}

	public class TwoButton : PopupData
	{

		public string Title { get; set; }
		public string Message { get; set; }    		
		public string S_First_Param { get; set; }    		
		public string S_Second_Param { get; set; }
		public string FirstBtn_Txt { get; set; }
		public string SecondBtn_Txt { get; set; }

        public Action<bool> Callback { get; private set; }

        public void Popup(Action<bool> callback = null)
        {
            Type = PopupType.TwoButton;

            Callback = callback;
        }
	}

	public class InfoShop : PopupData
	{
		public string Title { get; set; }
		public string S_First_Param { get; set; }    		
		public string S_Second_Param { get; set; }		
		public string FirstBtn_Txt { get; set; }		
		public Sprite BG_Out { get; set; }		
		public Sprite BG_In { get; set; }		
		public Sprite Icon { get; set; }		
		public Sprite Monetary { get; set; }
		
		/// <summary>
		/// Become the shop controller's slider maxValue and value, and Unity's Slider keeps the
		/// value inside that range.
		/// </summary>
		public float Gage_MaxValue;
		public float Gage_Value;
		public string Cur_Qty;
		public string Get_Qty;
		/// <summary>
		/// Icon scale factor for the shop controller: 0 leaves the icon untouched, and any other
		/// value sets native size and scales by it, e.g. 1.5 gives one and a half times native
		/// size.
		/// </summary>
		[HideInInspector]  
		public float Inc_value = 0;

        public Action<bool> Callback { get; private set; }

        public void Popup(Action<bool> callback = null)
        {
            Type = PopupType.InfoShop;

            Callback = callback;
        }
	}

	public class ShortageMonetary : PopupData
	{
		public string Title { get; set; }
		public string Title_Param { get; set; }    		
		public string Message { get; set; }    		
		public string S_First_Param { get; set; }    		
		public string S_Second_Param { get; set; }    		
		public string FirstBtn_Txt { get; set; }    		
		public string SecondBtn_Txt { get; set; }
		public Sprite Monetary_Sprite { get; set; }
		public string MonetaryKind { get; set; }

		public int Gage_MaxValue;
		public int Gage_Value;
		public string Qty;

        public Action<bool> Callback { get; private set; }

        public void Popup(Action<bool> callback = null)
        {
            Type = PopupType.ShortageMonetary;

            Callback = callback;
        }
	}

	public class InfoElement : PopupData
	{
		public string Title { get; set; }
		public string Message { get; set; }    		
		public string S_First_Param { get; set; }    		
		public string S_Second_Param { get; set; }		
		public string FirstBtn_Txt { get; set; }		
		public Sprite BG_Out { get; set; }		
		public Sprite BG_In { get; set; }		
		public Sprite Icon { get; set; }		
		public Sprite Monetary { get; set; }
		/// <summary>
		/// The element controller only compares this with 0: any nonzero value resets the icon
		/// scale to 1, whatever the number.
		/// </summary>
		[HideInInspector]  
		public float Inc_value = 0;

        public Action<bool> Callback { get; private set; }

        public void Popup(Action<bool> callback = null)
        {
            Type = PopupType.InfoElement;

            Callback = callback;
        }
	}	

	public class EnterLive : PopupData
	{
		public string Message { get; set; }    		
		public string S_First_Param { get; set; }    		
		public string S_Second_Param { get; set; }    		
		/// <summary>
		/// Written straight into a Text label, so it must already be formatted for display;
		/// EnterCount_Txt is used the same way.
		/// </summary>
		public string Price { get; set; }    		
		public string FirstBtn_Txt { get; set; }    		
		public string EnterCount_Txt { get; set; }    		
		public string SecondBtn_Txt { get; set; }    		
        		
        public Action<bool> Callback { get; private set; }

        public void Popup(Action<bool> callback = null)
        {
            Type = PopupType.EnterLive;

            Callback = callback;
        }
	}           

	public class NickName : PopupData
	{
		public string Title { get; set; }
		public string Message { get; set; }    		
		public string S_First_Param { get; set; }    		
		public string S_Second_Param { get; set; }    		
		public string FirstBtn_Txt { get; set; }    		
		public Sprite Monetary { get; set; }    	
		public string ChangeNickName { get; set; }
		
        public Action<bool> Callback { get; private set; }

        public void Popup(Action<bool> callback = null)
        {
            Type = PopupType.NickName;

            Callback = callback;
        }
	}

	public class ErrorCode : PopupData
	{
		/// <summary>
		/// Selects the ErrorCode controller's layout: EC_NOT_ENOUGH_MONETARY shows the shortage
		/// gauge, quantity and sprite fields below, while any other code shows a default text
		/// looked up by code and leaves those fields unused.
		/// </summary>
		public Network.Protocols.ENET_ERRORCODE Error_code { get; set; }
		/// <summary>
		/// Read by the controller's go-shop button: if it is the shop section, the shop's tab is
		/// switched; otherwise that UI is closed and the shop opened.
		/// </summary>
		public UiId Cur_ui { get; set; }
		public string Message { get; set; }
		public string DefaultContent { get; set; }    	
		public string S_First_Param { get; set; }    		
		public string S_Second_Param { get; set; }
		public int Gage_MaxValue { get; set; }    		
		public int Gage_Value { get; set; }
		public string Qty { get; set; }
		public Sprite Monetary_Sprite { get; set; }
		/// <summary>
		/// Copied to the controller on Build; "gold" and "cash" choose which shop tab the OK button
		/// leads to, and any other value chooses none.
		/// </summary>
		public string MonetaryKind { get; set; }

        public Action<bool> Callback { get; private set; }

        public void Popup(Action<bool> callback = null)
        {
            Type = PopupType.ErrorCode;

            Callback = callback;
        }
	}

	public class QuitButton : PopupData
	{
		public string Title { get; set; }
		public string Message { get; set; }    		
		public string S_First_Param { get; set; }    		
		public string S_Second_Param { get; set; }    		
		public string FirstBtn_Txt { get; set; }    		
		public string SecondBtn_Txt { get; set; }    		
      
        public Action<bool> Callback { get; private set; }

        public void Popup(Action<bool> callback = null)
        {
            Type = PopupType.QuitButton;

            Callback = callback;
        }
	}
}
