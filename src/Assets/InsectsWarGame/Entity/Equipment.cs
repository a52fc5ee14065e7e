/*
 * Holds one piece of equipment, with its price, level, quality, strengthening counts and combat
 * stats, and offers static helpers that act on the equipment lists of GameInfo.localPlayer's
 * PlayerWarInsects. Adding goes through the player's AddEquipment. Deleting walks the insects,
 * removes the piece matched by LocalEquipmentId and then saves the player to GameInfo.serverUrl.
 * Reading returns the matching insect's list. All three helpers use the shared
 * GameInfo.localPlayer, so it must be set before they are called; the stat properties do no checks
 * and accept any int.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using LuaInterface;
using Pitaya;
using Pitaya.Lua;

namespace Assets.InsectsWarGame.Entity
{
    public class Equipment
    {
        private long _Id;
        public long Id
        {
            get { return _Id; }
            set { _Id = value; }
        }
        private long _PlayerID;
        public long PlayerID
        {
            get { return _PlayerID; }
            set { _PlayerID = value; }
        }
        private long _WarInsectID;
        public long WarInsectID
        {
            get { return _WarInsectID; }
            set { _WarInsectID = value; }
        }
        /// <summary>
        /// Starts as this fixed text rather than null, so reading Name before it is set gives this
        /// text.
        /// </summary>
        private string _Name = "EquipmentName";
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        private decimal _Price;
        public decimal Price
        {
            get { return _Price; }
            set { _Price = value; }
        }
        private int _Type;
        public int Type
        {
            get { return _Type; }
            set { _Type = value; }
        }
        private int _Level;
        public int Level
        {
            get { return _Level; }
            set { _Level = value; }
        }
        private int _UseLevel;
        public int UseLevel
        {
            get { return _UseLevel; }
            set { _UseLevel = value; }
        }
        private int _Quality;
        public int Quality
        {
            get { return _Quality; }
            set { _Quality = value; }
        }
        private int _StrengthenTimes;
        public int StrengthenTimes
        {
            get { return _StrengthenTimes; }
            set { _StrengthenTimes = value; }
        }
        private int _StrengthenCounts;
        public int StrengthenCounts
        {
            get { return _StrengthenCounts; }
            set { _StrengthenCounts = value; }
        }
        private int _StrengthenSucceed;
        public int StrengthenSucceed
        {
            get { return _StrengthenSucceed; }
            set { _StrengthenSucceed = value; }
        }
        /// <summary>
        /// DeleteEquipment matches on this key, not on Id. Only the first piece in a list with a
        /// given value is removed per call, so pieces that share a value within one insect's list
        /// go one at a time.
        /// </summary>
        private long _localEquipmentId;
        public long LocalEquipmentId
        {
            get { return _localEquipmentId; }
            set { _localEquipmentId = value; }
        }
        private int _AttackForce;
        public int AttackForce
        {
            get { return _AttackForce; }
            set { _AttackForce = value; }
        }
        private int _ExplosionKilledForce;
        public int ExplosionKilledForce
        {
            get { return _ExplosionKilledForce; }
            set { _ExplosionKilledForce = value; }
        }
        private int _BatterForce;
        public int BatterForce
        {
            get { return _BatterForce; }
            set { _BatterForce = value; }
        }
        private int _Defense;
        public int Defense
        {
            get { return _Defense; }
            set { _Defense = value; }
        }
        private int _LifeValue;
        public int LifeValue
        {
            get { return _LifeValue; }
            set { _LifeValue = value; }
        }
        private int _SkillsProbability;
        public int SkillsProbability
        {
            get { return _SkillsProbability; }
            set { _SkillsProbability = value; }
        }
        private int _CritProbability;
        public int CritProbability
        {
            get { return _CritProbability; }
            set { _CritProbability = value; }
        }
        private int _BatterProbability;
        public int BatterProbability
        {
            get { return _BatterProbability; }
            set { _BatterProbability = value; }
        }
        private int _Fitted;
        public int Fitted
        {
            get { return _Fitted; }
            set { _Fitted = value; }
        }
        private int _IsSuit;
        public int IsSuit
        {
            get { return _IsSuit; }
            set { _IsSuit = value; }
        }
        private int _RandomSeed;
        public int RandomSeed
        {
            get { return _RandomSeed; }
            set { _RandomSeed = value; }
        }

        /// <summary>
        /// Hands the piece to the local player's AddEquipment and returns true whatever that call
        /// does.
        /// </summary>
        public static bool InsertEquipment(Equipment equipment)
        {
            GameInfo.localPlayer.AddEquipment(equipment);
            
            return true;
        }
        /// <summary>
        /// Walks every insect whose Id equals warInsectID, removes the first equipment in its list
        /// with the given LocalEquipmentId, then saves the whole player and returns the save's
        /// result. The playerID argument is not read; the player is always GameInfo.localPlayer. If
        /// nothing matches, the save still runs. Example: an insect 7 holding pieces with local ids
        /// 3, 5 and 5, called with 5, loses only the first 5.
        /// </summary>
        public static bool DeleteEquipment(long playerID,long warInsectID, long localEquipmentId)
        {
            for (int i = 0; i < GameInfo.localPlayer.PlayerWarInsects.Count; i++)
            {
                if (GameInfo.localPlayer.PlayerWarInsects[i].Id == warInsectID) 
                {
                    for (int j = 0; j < GameInfo.localPlayer.PlayerWarInsects[i].WarInsectEquipments.Count; j++)
                    {
                        if (GameInfo.localPlayer.PlayerWarInsects[i].WarInsectEquipments[j].LocalEquipmentId == localEquipmentId) 
                        {
                            GameInfo.localPlayer.PlayerWarInsects[i].WarInsectEquipments.Remove(GameInfo.localPlayer.PlayerWarInsects[i].WarInsectEquipments[j]);
                            // Leaves the inner loop right after the removal, so the shifted list
                            // is not indexed further and at most one piece goes per matching
                            // insect.
                            break;
                        }
                    }
                }
            }
            return GameInfo.localPlayer.Save(GameInfo.UcID, GameInfo.serverUrl);
        }

        /// <summary>
        /// Gives the equipment list of the first insect whose Id equals warInsectID. The playerID
        /// argument is not read.
        /// </summary>
        public static IList<Equipment> GetPlayerEquipments(long playerID, long warInsectID)
        {
            IList<Equipment> equipments = new List<Equipment>();
            // Find returns null when no fighter has warInsectID; the new List made above is then
            // returned empty.
            var warInsect = GameInfo.localPlayer.PlayerWarInsects.Find(fid => fid.Id == warInsectID);
            if (warInsect != null)
            {
                equipments = warInsect.WarInsectEquipments;
            }
            return equipments;
        }
    }
}
