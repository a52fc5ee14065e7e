/*
 * Static state passed from scene to scene: UI flags, navigation indices and cached server data
 * that one scene sets and a later one reads. Values last for the whole run until reassigned, and
 * nothing in this class resets them.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.InsectsWarGame.Entity;
using System;


namespace Assets.OO.Script_OO.Culture
{
    public class SceneInfo
    {
        #region 界面位置信息
        /// <summary>
        /// Uses the same InsectData type that PlayerDataController fills; null until some caller
        /// assigns it.
        /// </summary>
        public static InsectData CurrentInsect;

        public static int TargetUI = 0;//0->标识returnUI &1->标识穿过returnUI  

        public static int TargetRoleUI = 0;//0->标识returnUI &1->标识穿过returnUI 


        public static bool EnterAdventureUI = false;  //判断当前场景是否位于冒险UI
        public static bool EnterPayUI = false;
        public static bool IsRecharge = false;

        public static bool EnterBossUI = false;  //判断当前场景是否位于BossUI

        public static bool EnterArenaUI = false;   //判断当前场景是否位于ArenaUI

        public static bool EnterDatingUI = false;  //判断当前场景是否位于DatingUI

        public static bool EnterNextTrial = false;  //判断当前是否为下一试练场景
        /// <summary>
        /// Starts at 1, and so does ServerClickIndex below, not 0.
        /// </summary>
        public static int TrialFloor = 1; //当前试练层数

        public static bool EnterMainScene = false;  //判断当前场景是否位于MainScene

        public static bool EnterEquipmentStore = false;    //判断当前场景是否位于EquipmentStore

        public static bool EnterPropsStore = false;         //判断当前场景是否位于PropsStore

        public static bool EnterSkillStore = false;        //判断当前场景是否位于SkillStore

        /// <summary>
        /// This and the record lists below are null until assigned, unlike ListWI and listServer,
        /// which start as empty lists.
        /// </summary>
        public static MacheteMonster Monster;    //砍吧怪
        public static List<UserInfo> FsRequests;//分手记录

        public static List<Player> rcp;//缘分联系名单

        public static List<BattleRecord> BattleRecord;//玩家挑战记录

        public static List<BattleRecord> TodayBattleRecord;//当日玩家挑战记录

        public static List<MacheteMonsterFateFriends> FateFriends;   //单身玩家记录

        public static int BattleAwarded;//当日领奖次数

        public static DateTime ServerTime;//服务器时间

        public static DateTime GameStartTime;//游戏开始时间

        public static List<WorldInfo> ListWI = new List<WorldInfo>();       //获得全服英雄宣言信息

        public static int ServerClickIndex = 1;//当前点击服务器索引

        public static bool isLoad = false;//进入科学家系统

        public static int JumpType = 0;//联服界面跳转类型

        public static bool EnterQH = false;//是否进入过联服界面

        public static List<ServerInfo> listServer = new List<ServerInfo>();//获得服务器信息列表

        public static bool CanSaveLoc = true;//是否可以保存scrollview滑动位置

        public static bool CantDrag = false;//是否禁止拖动scrollview

        public static int winCount = 0;//竞技场胜利次数

        public static bool NeedSave = false; //不再提醒再次进入同样场景
        #endregion
    }
}
