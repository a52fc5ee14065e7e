using UnityEngine;
using Assets.InsectsWarGame;

/// <summary>
/// Receives the UC SDK's answers on the login screen's UcInit object: init marks the SDK ready,
/// a sign-in hands its sid to UcInit.GetUcid and starts the game's loading, and a pay result
/// ends the purchase the pay screen waits for and credits the pack UCPay.Buy asked for, only
/// when it was paid.
/// </summary>
public class UcSdkCallback : MonoBehaviour
{
	void OnUCGameSdkCallback(string message)
	{
		string type = Json_Self.GetVal(message, "callbackType");
		bool ok = Json_Self.GetVal(message, "code") == "0";
		switch (type)
		{
		case "init":
			UCConfig.inited = ok;
			break;
		case "login":
			if (ok)
			{
				UcInit.GetUcid(Json_Self.GetVal(message, "data"));
				UcInit.initState = UcInit.INITSTATE.Loading;
			}
			break;
		case "pay":
			Assets.OO.Script_OO.Culture.SceneInfo.IsRecharge = false;
			GameInfo.IsDestroy = true;
			if (ok && GameInfo.localPlayer != null)
			{
				// Ids 0-3 are coin packs, 4-7 diamond packs; cur_type holds the pack size.
				if (UCPay.cur_id < UCPay.GOODS_TYPE_ID_4)
				{
					APlayer.Encrypt(GameInfo.localPlayer.Coin + UCPay.cur_type, APlayer.COIN_ID);
					GameInfo.localPlayer.Coin += UCPay.cur_type;
				}
				else
				{
					APlayer.Encrypt(GameInfo.localPlayer.Diamond + UCPay.cur_type, APlayer.DIAMOND_ID);
					GameInfo.localPlayer.Diamond += UCPay.cur_type;
				}
			}
			break;
		}
	}
}
