/*
 * Holds one notice record as plain get/set properties over fields, with no checks on any value.
 * BIsReader is the only derived member, and nothing here loads, saves or changes a notice on its
 * own.
 */
using System;
using LuaInterface;
using Pitaya;
using Pitaya.Lua;

namespace Assets.InsectsWarGame.Entity
{
    public class ANotice
    {
        private int _Id;
        public int Id
        {
            get { return _Id; }
            set { _Id = value; }
        }
        private int _PlayerID;
        public int PlayerID
        {
            get { return _PlayerID; }
            set { _PlayerID = value; }
        }
        private string _Message;
        public string Message
        {
            get { return  _Message; }
            set { _Message = value; }
        }
        private int _IsReader;
        public int IsReader
        {
            get { return _IsReader; }
            set { _IsReader = value; }
        }

        /// <summary>
        /// Reads the int flag as a bool: 0 gives false, and any other value, such as 1 or 2, gives
        /// true.
        /// </summary>
        public bool BIsReader
        {
            get { return _IsReader == 0 ? false : true; }
        }
        private DateTime _SendDate;
        public DateTime SendDate
        {
            get { return _SendDate; }
            set { _SendDate = value; }
        }
        private int _Type;
        public int Type
        {
            get { return _Type; }
            set { _Type = value; }
        }
        /// <summary>
        /// This field is public, so code can change it directly without going through UpdateType;
        /// both reach the same storage.
        /// </summary>
        public int _updateType;
        public int UpdateType
        {
            get { return _updateType; }
            set { _updateType = value; }
        }
    }
}
