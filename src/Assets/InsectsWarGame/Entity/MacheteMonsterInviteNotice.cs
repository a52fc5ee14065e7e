/*
 * Minimal data holder for a machete-monster invitation notice: an id and a time, both strings with
 * plain get/set and no defaults, so each is null until assigned.
 */
using LitJson;
using UnityEngine;

namespace Assets.InsectsWarGame.Entity
{
    /// <summary>
    /// 砍刀怪受邀通知
    /// </summary>
    public class MacheteMonsterInviteNotice
    {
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
    }
}
