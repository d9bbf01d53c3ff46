using System;
using UnityEngine;

// EntityData 클래스 정의
public class Data_ShopDataHolder : ScriptableObject
{
	/// <summary>
	/// Rows keyed by the integer id field, not by the shop_id string.
	/// </summary>
	public Data_ShopInfo[] arrayData;

    public Data_ShopInfo FindByKey(int key)
    {
        // Matches on id only; a row with the wanted shop_id but a different id is not found, and
        // null comes back when nothing matches.
        return Array.Find(arrayData, d => d.id == key);
    }

    // 초기에 전체 데이터가 없다면, 전체 데이터를 초기화 한다. 데이터 타입이 String 인 경우, 초기값은 null 이다.
    void OnEnable()
    {
        // Only a null array is replaced, so existing shop rows are kept.
        if (arrayData == null)
            arrayData = new Data_ShopInfo[0];
    }
}

// 헤더에 Serializable을 선언해주어야 Unity의 Inspector에서 표시된다.
[System.Serializable]
public class Data_ShopInfo
{
    public int id;
    public string shop_id;
    public string name_code;
    public string shop_category;
    public int product_grade;
    public int product_tier;
    public string currency;
    public int price;
    public float sale_discount;
    public float sale_new;
    public float sale_hot;
    public int config_qty;
    public float sell_count;
    public string icon_res;
    public string prod_id;
    public string iap_id;
    public string app_market;
    public string fr_dt;
    public string to_dt;
}
