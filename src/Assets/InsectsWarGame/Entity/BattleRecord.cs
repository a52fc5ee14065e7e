/*
 * Holds one record of win and loss counts for a player at a given time, as plain get/set
 * properties over fields. No member checks or derives anything, so counts may be set negative and
 * Awarded takes any int.
 */
using System;
using InsectsWarGame.Alt;
using LuaInterface;
using Pitaya;
using Pitaya.Lua;

namespace Assets.InsectsWarGame.Entity
{
    public class BattleRecord
    {
        /// <summary>
        /// Id and PlayerID are long here, while ANotice uses int for both.
        /// </summary>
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
        /// <summary>
        /// Stays DateTime.MinValue until it is set.
        /// </summary>
        private DateTime _Time;
        public DateTime Time
        {
            get { return _Time; }
            set { _Time = value; }
        }
        private int _WinCount;
        public int WinCount
        {
            get { return _WinCount; }
            set { _WinCount = value; }
        }
        private int _LoseCount;
        public int LoseCount
        {
            get { return _LoseCount; }
            set { _LoseCount = value; }
        }
        private int _Awarded;
        public int Awarded
        {
            get { return _Awarded; }
            set { _Awarded = value; }
        }
    }
}
