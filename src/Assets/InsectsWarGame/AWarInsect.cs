/*
 * Holds one war insect's stats and state. Hp clamps negative values to zero. Level and Experience
 * go through APlayer's shared static check, using the LEVEL_ID and EXP_ID slots, and keep their
 * old value when an armed check fails. All other properties store whatever is assigned.
 */
using System;
using UnityEngine;

namespace Assets.InsectsWarGame
{
    public class AWarInsect
    {
        private int _type;
        private int _hp;
        private long _attackForce;
        private long _defense;
        private long _speed;
        private long _wisdom;
        private long _power;
        private int _level;
        private long _experience;
        private bool _locked;
        private bool _active;
        private int _UpgradeID;
        private int _UpgradedVersion;
        private string _Designation;
        private string _TrialsModeMark;
        private int _SoulShard;
        private int _SecretariatEnergyDebris;
        private string _warInsectSecretAbilitysText;
        private string _warInsectSuitChipText;

        /// <summary>
        /// Id and PlayerID are auto-properties with no backing field; PlayerID is a long, the same
        /// type as APlayer.Id.
        /// </summary>
        public long Id { get; set; }
        public long PlayerID { get; set; }
        public int Type
        {
            get { return this._type; }
            set { this._type = value; }
        }
        public int Hp
        {
            get { return this._hp; }
            set 
            {
                // Example: assigning -15 stores 0, so this setter never stores a negative hit
                // point value.
                if (value < 0)
                {
                    this._hp = 0;
                }
                else 
                {
                    this._hp = value;
                }
            }
        }
        public long AttackForce
        {
            get { return this._attackForce; }
            set { this._attackForce = value; }
        }
        public long Defense
        {
            get { return this._defense; }
            set { this._defense = value; }
        }
        public long Speed
        {
            get { return this._speed; }
            set { this._speed = value; }
        }
        public long Wisdom
        {
            get { return this._wisdom; }
            set { this._wisdom = value; }
        }
        public long Power
        {
            get { return this._power; }
            set { this._power = value; }
        }
        /// <summary>
        /// isEncrypt is one flag shared by all slots. If a caller arms a check for EXP_ID and then
        /// assigns Level first, Level's setter uses up that check against MDNum[3] instead.
        /// </summary>
        public int Level
        {
            get { return this._level; }
            set 
            {
                // The int value widens to long for Decrypt. If no check is armed the value is
                // accepted outright; if one is armed, it must match the value passed to
                // APlayer.Encrypt with LEVEL_ID.
                if (APlayer.Decrypt(value, APlayer.LEVEL_ID))
                {
                    this._level = value;
                }
                else
                {
                    Debug.Log("@@@@@set Level is ex " + value + "@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@");

                    //温柔一刀操作
                    this._level = this._level;
                }
            }
        }
        public long Experience
        {
            get { return this._experience; }
            set 
            {
                // Experience is already a long and is compared with MDNum[4]. A failed armed check
                // keeps the previous experience, and APlayer.isEx stays set.
                if (APlayer.Decrypt(value, APlayer.EXP_ID))
                {
                    this._experience = value;
                }
                else
                {
                    Debug.Log("@@@@@set _experience is ex " + value + "@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@");

                    //温柔一刀操作
                    this._experience = this._experience;
                }
            }
        }
        public bool Locked
        {
            get { return this._locked; }
            set { this._locked = value; }
        }
        public bool Active
        {
            get { return this._active; }
            set { this._active = value; }
        }
        public int UpgradeID
        {
            get { return this._UpgradeID; }
            set { this._UpgradeID = value; }
        }
        public int UpgradedVersion
        {
            get { return this._UpgradedVersion; }
            set { this._UpgradedVersion = value; }
        }
        public string Designation
        {
            get { return this._Designation; }
            set { this._Designation = value; }
        }
        public string TrialsModeMark
        {
            get { return this._TrialsModeMark; }
            set { this._TrialsModeMark = value; }
        }
        public int SoulShard
        {
            get { return this._SoulShard; }
            set { this._SoulShard = value; }
        }
        public int SecretariatEnergyDebris
        {
            get { return this._SecretariatEnergyDebris; }
            set { this._SecretariatEnergyDebris = value; }
        }
        public string WarInsectSecretAbilitysText
        {
            get { return this._warInsectSecretAbilitysText; }
            set { this._warInsectSecretAbilitysText = value; }
        }
        public string WarInsectSuitChipText
        {
            get { return this._warInsectSuitChipText; }
            set { this._warInsectSuitChipText = value; }
        }
    }
}
