/*
 * Shared string keys for game user, server, token and payment values, so that every writer and
 * reader of a value uses the same text.
 */
using UnityEngine;
public class GameInfoField   {

    /// <summary>
    /// Casing is mixed, e.g. "ExchangeRate" and "CallbackUrl" beside camelCase "roleId" and
    /// lowercase "paymoney", so keep each text exactly as written.
    /// </summary>
    public static string GAME_USER_ROLEID = "roleId";
    public static string GAME_USER_ROLE_NAME = "roleName";
    public static string GAME_USER_LV = "lv";
    public static string GAME_USER_SERVER_NAME = "serverName";
    public static string GAME_USER_SERVER_ID = "serverId";
    public static string GAME_USER_BALANCE = "balance";
    public static string GAME_USER_GAMER_VIP = "vip";
    public static string GAME_USER_PARTY_NAME = "partyName";
    public static string GAME_TOKEN = "token";
    public static string GAME_EXCHANGE_RATE = "ExchangeRate";
    public static string GAME_PAY_MONEY = "paymoney";
    /// <summary>
    /// "platuid" and "userId" are separate keys, as are "token" and "platToken".
    /// </summary>
    public static string GAME_PLAT_UID = "platuid";
    public static string GAME_GOOD_NAME = "goodName";
    public static string GAME_GOOD_ID = "goodId";
    public static string GAME_PAY_ORDER = "orderId";
    public static string GAME_PAY_UERINFO = "userInfo";
    public static string GAME_PRODUCT_ID = "productId";
    public static string GAME_PAY_CALLBACK = "CallbackUrl";
    public static string GAME_UID = "userId";
    public static string GAME_PLAT_TOKEN = "platToken";
    public static string GAME_CURRENCY = "currency";

}
