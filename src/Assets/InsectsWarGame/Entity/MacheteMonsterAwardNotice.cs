/*
 * Plain data holder for one reward notice from the machete monster. It has five string properties,
 * each a direct get/set over a private field, with no conversion or checks, so any unset value
 * reads as null.
 */
using System;
using LitJson;
using UnityEngine;

namespace Assets.InsectsWarGame.Entity
{
    /// <summary>
    /// 砍刀怪奖励通知
    /// </summary>
    public class MacheteMonsterAwardNotice
    {
        private string _time;
        /// <summary>
        /// 时间
        /// </summary>
        public string Time
        {
            get { return _time; }
            set { _time = value; }
        }
        private string _firendID;
        /// <summary>
        /// 获取奖励的注入打败砍刀怪的玩家ID
        /// </summary>
        public string FirendID
        {
            get { return _firendID; }
            set { _firendID = value; }
        }
        private string _giftType;
        /// <summary>
        /// 砍刀怪赠送的物品类型
        /// </summary>
        public string GiftType
        {
            get { return _giftType; }
            set { _giftType = value; }
        }
        /// <summary>
        /// The outcome is stored as text rather than a bool or enum, so callers decide it by
        /// comparing strings.
        /// </summary>
        private string _type;
        /// <summary>
        /// 判断比较是赢还是输
        /// </summary>
        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }
        private string _result;
        /// <summary>
        /// 赠送奖励的情况
        /// 不同时间 比较时的情况分类
        /// </summary>
        public string Result
        {
            get { return _result; }
            set { _result = value; }
        }
    }
}
