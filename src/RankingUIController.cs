/*
 * Requests the province ranking on Start. When the request stored under "request_provinces_rank"
 * reports done, Update passes the parsed list to CreateRanking, which adds one scroll list row per
 * entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankingUIController : MonoBehaviour {
	
	public UIScrollList ScrollList;
	
	public GameObject Prefabs_Selection;
	
	// Use this for initialization
	void Start () {
		
		// The coroutine runs on GameInfo.Instance rather than on this component.
		GameInfo.Instance.StartCoroutine(DBCenterHandler.Home.RequestProvincesRanking("request_provinces_rank"));
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// Checking the key first avoids indexing an entry that has not been registered yet.
		if(DBCenterHandler.Home.JwwwRequests.ContainsKey("request_provinces_rank")){
			if(DBCenterHandler.Home.JwwwRequests["request_provinces_rank"].isDone){
				
				List<ProvincesRanking> data = DBCenterHandler.Home.GetProvincesRankingData("request_provinces_rank");
				
				CreateRanking(data);
			}
		}
		
	}
	
	/// <summary>
	/// 创造排名列表
	/// </summary>
	/// <param name="provinces_ranking">Provinces_ranking.</param>
	public void CreateRanking(List<ProvincesRanking> provinces_ranking){
		
		for(int i = 0; i < provinces_ranking.Count; i++){
			
			UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
			
			item.transform.Find ("RankingInfo").GetComponent<RankingInfo> ().SetRankingInfo (
				provinces_ranking[i].Activity,
				provinces_ranking[i].CombatEffectiveness,
				provinces_ranking[i].CompositeScore,
				provinces_ranking[i].RankingId,
				InformationConvert.Handle.ProvinceCodeTextureNameDict[provinces_ranking[i].ProvinceCode.Replace("\"",string.Empty)]
			);
		}
		
		
	}
	
}
