/*
 * Tests in-app purchases. Awake subscribes to IAPManager's initialization and purchase events, and
 * Start fills each price label from the product_id entry at the same index. The two buttons start
 * purchases of fixed product ids, and a successful store purchase is posted to the server with a
 * market code. Every outcome is written to txtLog.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPTest : MonoBehaviour
{
    public Text txtCoin;
    public Text txtLog;

    public Text[] buttonText;

    public string[] product_id;

    private int nCoin;

	private void Awake()
	{
        Singleton<GameManager>.instance.SingleTonInit();

        nCoin = 0;
        // Each handler is removed before it is added, which keeps at most one subscription from
        // this instance if Awake runs again.
        IAPManager.instance.OnInitialized        -= OnInitialized;
        IAPManager.instance.OnInitialized        += OnInitialized;
        IAPManager.instance.OnInitializeFailed   -= OnInitializeFailed;
        IAPManager.instance.OnInitializeFailed   += OnInitializeFailed;
        IAPManager.instance.OnProcessPurchase    -= OnProcessPurchase;
        IAPManager.instance.OnProcessPurchase    += OnProcessPurchase;
	}

	// Start is called before the first frame update
	void Start()
    {
        // buttonText and product_id are paired by index, so product_id needs at least as many
        // entries; null labels are skipped.
        for( int i = 0; i < buttonText.Length; i ++)
        {
            Text _txtPrice = buttonText[i];
            if ( null != _txtPrice )
            {
                string id = product_id[i];
                _txtPrice.text = IAPManager.instance.FindDesc( id );
            }
                
        }
    }


    public void OnInitialized()
    {
        txtLog.text = "결제 기능 초기화 완료";
    }

    public void OnInitializeFailed(string error)
    {
        txtLog.text = error;
    }

    public void OnProcessPurchase( bool success, string id)
    {
        if ( success == false )
        {
            txtLog.text = id;
            return;
        }
        else
        {
            // The market code is "G" on Android and "W" on any other platform.
            string market = ( Application.platform == RuntimePlatform.Android) ? "G" : "W";
            IAPManager.instance.PostProcessPurchase( id, market,(bool server_success, string result)=> 
            {
                if ( server_success == true )
                {
                    txtLog.text = result;
                }
                else
                {
                    txtLog.text = result;
                }
            
            });
        }
    }

    public void btnClickPurchase1000()
    {
        string coin_id = "g_cash_01";
        IAPManager.instance.IAPReady(coin_id, (bool sucess,string result)=> 
        {
            if ( sucess == true )
            {
                txtLog.text = "구매 진행중 : " + coin_id;
            }
            else
            {
                txtLog.text = result;
            }
        
        });                          
    }

    public void btnClickPurchase5000()
    {
        string coin_id = "g_cash_02";
        IAPManager.instance.IAPReady(coin_id, (bool sucess,string result)=> 
        {
            if ( sucess == true )
            {
                txtLog.text = "구매 진행중 : " + coin_id;
            }
            else
            {
                txtLog.text = result;
            }
        
        });    
    }

    void AddCoin( int value )
    {
        txtLog.text = "AddCoin : " + value;
        nCoin += value;
        // N0 adds group separators and no decimals, so 12500 shows as "12,500" in an English
        // culture.
        txtCoin.text = "Coin : " + nCoin.ToString("N0");
    }
}
