/*
 * Defines two data holders. One is a monster tied to a player, with its level, rewards, attack,
 * life, daily attack counts, cooling and refresh times and several int flags. The other links a
 * local player to a target player, with a friend name and a help-or-assistance value. Both are
 * plain get/set properties over fields, with no checks, no derived values and no behavior, so
 * callers must keep any rule that holds between fields.
 */
using System;
using LuaInterface;
using Pitaya;
using Pitaya.Lua;

namespace Assets.InsectsWarGame.Entity
{
    public class MacheteMonster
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
        private int _Level;
        public int Level
        {
            get { return _Level; }
            set { _Level = value; }
        }
        private string _Name;
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        private string _Description;
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }
        private int _Gold;
        public int Gold
        {
            get { return _Gold; }
            set { _Gold = value; }
        }
        private int _Experience;
        public int Experience
        {
            get { return _Experience; }
            set { _Experience = value; }
        }
        private int _Power;
        public int Power
        {
            get { return _Power; }
            set { _Power = value; }
        }
        private int _Atk;
        public int Atk
        {
            get { return _Atk; }
            set { _Atk = value; }
        }
        /// <summary>
        /// Neither MaxLife nor CurrentLife clamps the other, so CurrentLife can be set above
        /// MaxLife or below zero. For example, MaxLife 100 with CurrentLife 150 is stored as given.
        /// </summary>
        private int _MaxLife;
        public int MaxLife
        {
            get { return _MaxLife; }
            set { _MaxLife = value; }
        }
        private int _CurrentLife;
        public int CurrentLife
        {
            get { return _CurrentLife; }
            set { _CurrentLife = value; }
        }
        /// <summary>
        /// Nothing here resets DayAttacked or FriendsDayAttacked; each keeps whatever value was
        /// last set.
        /// </summary>
        private int _DayAttacked;
        public int DayAttacked
        {
            get { return _DayAttacked; }
            set { _DayAttacked = value; }
        }
        private int _FriendsDayAttacked;
        public int FriendsDayAttacked
        {
            get { return _FriendsDayAttacked; }
            set { _FriendsDayAttacked = value; }
        }
        /// <summary>
        /// CoolingTime and RefreshTime both stay DateTime.MinValue until they are set.
        /// </summary>
        private DateTime _CoolingTime;
        public DateTime CoolingTime
        {
            get { return _CoolingTime; }
            set { _CoolingTime = value; }
        }
        private DateTime _RefreshTime;
        public DateTime RefreshTime
        {
            get { return _RefreshTime; }
            set { _RefreshTime = value; }
        }
        /// <summary>
        /// Locked, Cooling, Awarded and SendGift are ints, not bools, and each takes any value.
        /// </summary>
        private int _Locked;
        public int Locked
        {
            get { return _Locked; }
            set { _Locked = value; }
        }
        private int _Cooling;
        public int Cooling
        {
            get { return _Cooling; }
            set { _Cooling = value; }
        }
        /// <summary>
        /// Stays null until set, like Name and Description.
        /// </summary>
        private string _HelperName;
        public string HelperName
        {
            get { return _HelperName; }
            set { _HelperName = value; }
        }
        private int _awarded;
        public int Awarded
        {
            get { return _awarded; }
            set { _awarded = value; }
        }
        private int _SendGift;
        public int SendGift
        {
            get { return _SendGift; }
            set { _SendGift = value; }
        }
    }
    /// <summary>
    /// Holds only ids, a name and one int. LocalPlayerID and TargetPlayerID are independent of each
    /// other and may be equal.
    /// </summary>
    public class MacheteMonsterFateFriends
    {
        private long id;
        public long Id 
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// This field is public, so the name can be written without going through FirendName; both
        /// share one store.
        /// </summary>
        public string _firendName;
        public string FirendName
        {
            get { return _firendName; }
            set { _firendName = value; }
        }

        private long _localPlayerID;
        public long LocalPlayerID
        {
            get { return _localPlayerID; }
            set { _localPlayerID = value; }
        }

        private long _targetPlayerID;
        public long TargetPlayerID
        {
            get { return _targetPlayerID; }
            set { _targetPlayerID = value; }
        }

        /// <summary>
        /// No fixed set of values applies here; any int is stored.
        /// </summary>
        private int _helpOrAssistance;
        public int HelpOrAssistance
        {
            get { return _helpOrAssistance; }
            set { _helpOrAssistance = value; }
        }
    }
}
