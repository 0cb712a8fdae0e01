/*
 * Models one purchasable charge item and a Unity component holding private fields for an item
 * list, amount and item ID.
 */
using System;
using System.Collections.Generic;
using ClientTools;
using UnityEngine;


public class ChargeGoodInfo
{
    public string _goodID;            //商品ID
    public int _platID;               //平台ID
    public string _goodName;          //商品名称
    public string _coinType;          //货币类型
    public float _price;              //货币价格
    public int _gameCoin;             //兑换货币
    public int _send;                 //赠送
    public int _discount;             //折扣
}


public class PayManager : MonoBehaviour
{
    private List<ChargeGoodInfo> _currentGoodList;
    private float _curMoney = 0;
    private String _goodID = String.Empty;

    /// <summary>
    /// Returns null, so callers must check for null, not just for an empty list.
    /// </summary>
    public List<ChargeGoodInfo> GetChargeGoodList()
    {
        return null;
    }

    public static void GetOrder()
    {
    }
}
