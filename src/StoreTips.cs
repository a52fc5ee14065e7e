/*
 * Finishes a store refresh after the refresh tip appears, for the equipment, props and skill
 * stores. Each method zeroes that store's ConsumedSeconds and SleepSeconds and sets its countdown
 * start to the current time of day. It then calls HideRefreshTip on the store's controller, which
 * it finds through fixed object paths.
 */
using UnityEngine;
using Assets.OO.Script_OO.Culture;

public class StoreTips:MonoBehaviour
{//商城的提示基类
	public void SendToEquipmentStore()
	{//按钮点击刷新装备商城
		CountdownController.EqStore.StartTime=System.DateTime.Now.TimeOfDay;		//将倒计时开始时间设为当前时间
		CountdownController.EqStore.ConsumedSeconds=0;
		CountdownController.EqStore.SleepSeconds=0;
		transform.parent.FindChild("EquipmentStoreUIController").GetComponent<EquipmentStoreUIController>().HideRefreshTip();	//设置刷新按钮的状态
	}
	
	public void SendToPropsStore()
	{//按钮点击刷新药品商城
		CountdownController.PrStore.SleepSeconds=0;
		CountdownController.PrStore.ConsumedSeconds=0;
		CountdownController.PrStore.StartTime=System.DateTime.Now.TimeOfDay;
		GameObject.Find("Parent").transform.Find("OtherUI").transform.Find("PropsStore_UI").transform.Find("PropsStoreController").GetComponent<PropsStoreController>().HideRefreshTip();
	}
	
	/// <summary>
	/// In the skill store, iTween's oncomplete calls this method after ClickRefresh, and
	/// HideRefreshTip then invokes Refresh 1 s later. The controller is found by name under
	/// Parent/OtherUI/SkillStore_UI.
	/// </summary>
	public void SendToSkillStore()
	{//按钮点击刷新技能商城
		CountdownController.SkStore.SleepSeconds=0;
		CountdownController.SkStore.ConsumedSeconds=0;
		CountdownController.SkStore.StartTime=System.DateTime.Now.TimeOfDay;
		GameObject.Find("Parent").transform.Find("OtherUI").transform.Find("SkillStore_UI").transform.Find("SkillStoreUIController").GetComponent<SkillStoreController>().HideRefreshTip();
	}
}
