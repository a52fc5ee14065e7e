/*
 * Starts a purchase through UCGameSdk. Buy maps a numeric goods id string to a price, an amount
 * and an event name, logs the event, then opens the SDK payment with that price. The parsed id and
 * the amount stay in the public statics cur_id and cur_type after the call.
 */
using UnityEngine;

using Alt.Security;


public class UCPay : MonoBehaviour
{
	//UC代码
	public const int GOODS_TYPE_ID_0 = 0; // 购买500游戏币；
	public const int GOODS_TYPE_ID_1 = 1; // 购买1000游戏币；
	public const int GOODS_TYPE_ID_2 = 2; // 购买5000游戏币；
	public const int GOODS_TYPE_ID_3 = 3; // 购买10000游戏币；
	public const int GOODS_TYPE_ID_4 = 4; // 购买50游戏元宝；
	public const int GOODS_TYPE_ID_5 = 5; // 购买100游戏元宝；
	public const int GOODS_TYPE_ID_6 = 6; // 购买250游戏元宝；
	public const int GOODS_TYPE_ID_7 = 7; // 购买500游戏元宝；
	public const int GOODS_TYPE_COIN500 = 500;
	public const int GOODS_TYPE_COIN1000 = 1000;
	public const int GOODS_TYPE_COIN5000 = 5000;
	public const int GOODS_TYPE_COIN10000 = 10000;
	public const int GOODS_TYPE_DIAMOND50 = 50;
	public const int GOODS_TYPE_DIAMOND100 = 100;
	public const int GOODS_TYPE_DIAMOND250 = 250;
	public const int GOODS_TYPE_DIAMOND500 = 500;
	/// <summary>
	/// Prices handed to UCGameSdk.pay as the float amount; for example id 3 charges 118f for 10000
	/// coins.
	/// </summary>
	public const float GOODS_TYPE_COIN500_COST = 6f;
	public const float GOODS_TYPE_COIN1000_COST = 12f;
	public const float GOODS_TYPE_COIN5000_COST = 60f;
	public const float GOODS_TYPE_COIN10000_COST = 118f;
	public const float GOODS_TYPE_DIAMOND50_COST = 6f;
	public const float GOODS_TYPE_DIAMOND100_COST = 12f;
	public const float GOODS_TYPE_DIAMOND250_COST = 30f;
	public const float GOODS_TYPE_DIAMOND500_COST = 60f;
	public const string roleId = ""; // 创建角色时受Sdk分配的角色ID，最大长度255字节；
	public const string roleName = ""; // 角色名称，最大长度64字节；
	public const string grade = ""; // 角色等级，最大长度64字节；
	public const string customInfo = ""; // 自定义信息，会在充值的返回结果中返回该字段，若无该参数，可赋值为空字符串；
	
	/// <summary>
	/// cur_type holds the amount chosen by the switch (5000 for id 2), not the id itself.
	/// </summary>
	public static int cur_type;
	public static int cur_id;
	
	private static string type_str = string.Empty;
	/// <summary>
	/// type must parse as an int, or int.Parse throws. An id outside 0–7 matches no case, so fcost
	/// stays 0 and type_str keeps the previous call's value, or empty on the first call.
	/// </summary>
	public static void Buy(string type)
	{
		float fcost = 0f;
		int type_id = int.Parse (type);
		cur_id = type_id;
		switch (type_id) 
		{
		case GOODS_TYPE_ID_0:
			fcost = GOODS_TYPE_COIN500_COST;
			cur_type = GOODS_TYPE_COIN500;
			type_str = "Click_Coin_500";
			break;
		case GOODS_TYPE_ID_1:
			fcost = GOODS_TYPE_COIN1000_COST;
			cur_type = GOODS_TYPE_COIN1000;
			type_str = "Click_Coin_1000";
			break;
		case GOODS_TYPE_ID_2:
			fcost = GOODS_TYPE_COIN5000_COST;
			cur_type = GOODS_TYPE_COIN5000;
			type_str = "Click_Coin_5000";
			break;
		case GOODS_TYPE_ID_3:
			fcost = GOODS_TYPE_COIN10000_COST;
			cur_type = GOODS_TYPE_COIN10000;
			type_str = "Click_Coin_10000";
			break;
		case GOODS_TYPE_ID_4:
			fcost = GOODS_TYPE_DIAMOND50_COST;
			cur_type = GOODS_TYPE_DIAMOND50;
			type_str = "Click_Coin_50";
			break;
		case GOODS_TYPE_ID_5:
			fcost = GOODS_TYPE_DIAMOND100_COST;
			cur_type = GOODS_TYPE_DIAMOND100;
			type_str = "Click_Diamond_100";
			break;
		case GOODS_TYPE_ID_6:
			fcost = GOODS_TYPE_DIAMOND250_COST;
			cur_type = GOODS_TYPE_DIAMOND250;
			type_str = "Click_Diamond_250";
			break;
		case GOODS_TYPE_ID_7:
			fcost = GOODS_TYPE_DIAMOND500_COST;
			cur_type = GOODS_TYPE_COIN500;
			type_str = "Click_Diamond_500";
			break;
		}

		// The event is logged before the payment call is made.
		UCGameSdk.logEvent (type_str, true);

		// UCConfig.serverid identifies the server; the four trailing string arguments are passed
		// empty.
		UCGameSdk.pay (false, fcost, UCConfig.serverid, string.Empty,
			string.Empty,
			string.Empty,
			string.Empty
			);
	}		
	
}
