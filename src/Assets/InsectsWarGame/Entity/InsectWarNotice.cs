/*
 * Plain data holder for one insect-battle notice. It has seven string properties, each a direct
 * get/set over its own private field. There is no parsing, validation or default value, so every
 * value stays null until something assigns it.
 */
using System;
using LitJson;
using UnityEngine;

namespace Assets.InsectsWarGame.Entity
{
    /// <summary>
    /// 昆虫战消息通知
    /// </summary>
    public class InsectWarNotice
    {
        /// <summary>
        /// Each field here is a string, including the id, time and points, so callers must convert
        /// any numeric or time value themselves.
        /// </summary>
        private string _id;
        /// <summary>
        /// 自增ID
        /// </summary>
        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }
        private string _time;
        /// <summary>
        /// 时间
        /// </summary>
        public string Time
        {
            get { return _time; }
            set { _time = value; }
        }
        private string _warType;
        /// <summary>
        /// 战斗类型
        /// </summary>
        public string WarType
        {
            get { return _warType; }
            set { _warType = value; }
        }
        private string _winorlose;
        /// <summary>
        /// 输赢
        /// </summary>
        public string Winorlose
        {
            get { return _winorlose; }
            set { _winorlose = value; }
        }
        private string _type;
        /// <summary>
        /// 进攻还是防守
        /// </summary>
        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }
        private string _result;
        /// <summary>
        /// 结果
        /// </summary>
        public string Result
        {
            get { return _result; }
            set { _result = value; }
        }
        /// <summary>
        /// Points are held as text, so any arithmetic on them needs the caller to parse the string
        /// first.
        /// </summary>
        private string _integration;
        /// <summary>
        /// 积分
        /// </summary>
        public string Integration
        {
            get { return _integration; }
            set { _integration = value; }
        }
    }
}
