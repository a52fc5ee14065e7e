using UnityEngine;
using Assets.OO.Script_OO.Culture;

/// <summary>
/// Sits on the adventure scene's UIPanelManager and brings in the panel SceneInfo.TargetUI names
/// (10 trials, 20 boss, 30 treasures, 40 arena, 50 titles), as set by AdventureUIController.GoToLv10..50
/// and kept on the way back from a fight; then fills it from the player and the data the loading
/// scene fetched.
/// </summary>
public class TargetUIController : MonoBehaviour
{
    void Start()
    {
        UIPanelManager mainUI = GetComponent<UIPanelManager>();
        switch (SceneInfo.TargetUI)
        {
            case 10:
                mainUI.BringIn("TrialsUI");
                TrialsUIController trials = transform.Find("TrialsUI/TrialsUIController").GetComponent<TrialsUIController>();
                trials.SetTrialsBar();
                trials.SetConditions();
                break;
            case 20:
                mainUI.BringIn("BossUI");
                BossUIController boss = transform.Find("BossUI/BossUIController").GetComponent<BossUIController>();
                boss.SetBossInfo(SceneInfo.Monster);
                boss.Initial(SceneInfo.ServerTime);
                break;
            case 30:
                mainUI.BringIn("TreasuresUI");
                transform.Find("TreasuresUI/TreasuresUIController").GetComponent<TreasuresUIController>().Initial();
                break;
            case 40:
                mainUI.BringIn("ArenaUI");
                ArenaUIController arena = transform.Find("ArenaUI/ArenaUIController").GetComponent<ArenaUIController>();
                arena.SetPlayerInfo(SceneInfo.rcp);
                arena.SetPlayerRecord();
                break;
            case 50:
                mainUI.BringIn("TitleUI");
                transform.Find("TitleUI/TitleUIController").GetComponent<TitleUIController>().GetTittle();
                break;
        }
    }
}
