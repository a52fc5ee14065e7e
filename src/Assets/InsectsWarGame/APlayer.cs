/*
 * Holds a player's account and profile data, and guards some numeric setters with a shared check
 * value. To make a guarded assignment count, a caller stores the expected value with Encrypt under
 * that field's slot id and sets isEncrypt. The setter then calls Decrypt, which compares the
 * incoming value with the stored one and disarms the check. On a mismatch isEx is set and Coin or
 * Diamond keep their old value, while Power still stores the new one. All check state is static,
 * so every APlayer and AWarInsect instance shares it.
 */
using System;
using UnityEngine;


namespace Assets.InsectsWarGame
{
    public class APlayer
    {
        /// <summary>
        /// Multiplier for the stored check value; Encrypt and Decrypt must use the same one, or
        /// every armed check would fail.
        /// </summary>
        public const int MD = 2;

        /// <summary>
        /// Slot indexes into MDNum, one per guarded field; AWarInsect uses LEVEL_ID and EXP_ID, and
        /// every id must stay below MDNum's length of 5.
        /// </summary>
        public const int POWER_ID = 0;
        public const int COIN_ID = 1;
        public const int DIAMOND_ID = 2;
        public const int LEVEL_ID = 3;
        public const int EXP_ID = 4;

        private long _id;
        private string _uniqueNumber;
        private string _name;
        private string _Designation;
        private string _password;
        private int _coin;
        private int _diamond;
        private int _power;
        private string _ip;
        private string _province;
        private string _address;
        private int _UserAvatarID;
        private int _Sex;
        private string _Summary;
        private DateTime _LoginTime;
        private int _Integration;
        private int _WinCount;
        private int _LoseCount;
        private int _AthleticsRank;
        private int _secrectChip;
        private int _AutoComputerUser;

        public APlayer()
        {
        }

        /// <summary>
        /// Debug trail: each Encrypt call appends the value and the slot's previous check value,
        /// because the append runs before the slot is overwritten.
        /// </summary>
        public static string Mssage = string.Empty;

        /// <summary>
        /// One check value per slot id, stored as -(value * MD).
        /// </summary>
        public static long[] MDNum = new long[5];
        /// <summary>
        /// Set when an armed check fails; Decrypt sets it but never clears it.
        /// </summary>
        public static bool isEx = false;
        /// <summary>
        /// Arms a single check: the next Decrypt call clears it, whichever setter, slot or instance
        /// makes that call.
        /// </summary>
        public static bool isEncrypt = false;
        public static bool isSaveMDNum = false;
            
        public static void Encrypt(long data, int i)
        {
            Mssage = Mssage + "data" + data + " MDNum:" + MDNum[i] + "\n";

            // Example: Encrypt(100, COIN_ID) stores -200 in MDNum[1].
            MDNum[i] = data * MD * -1;
        }

        /// <summary>
        /// Returns true when no check is armed; otherwise it disarms and accepts only a value whose
        /// doubled form equals the negated slot. With MDNum[1] = -200, data 100 passes (200 == 200)
        /// and 99 fails (198 != 200).
        /// </summary>
        public static bool Decrypt(long data, int i)
        {
            if (isEncrypt)
            {
                isEncrypt = false;

                if (-MDNum[i] == data * MD)
                {
                    return true;
                }
                else
                {
                    isEx = true;

                    return false;
                }
            }
            else
            {
                return true;
            }
        }

        public long Id
        {
            get { return this._id; }
            set { this._id = value; }
        }
        /// <summary>
        /// 唯一编号（UDID）
        /// </summary>
        public string UniqueNumber
        {
            get { return this._uniqueNumber; }
            set { this._uniqueNumber = value; }
        }
        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }
        /// <summary>
        /// 玩家称谓
        /// </summary>
        public string Designation
        {
            get { return this._Designation; }
            set { this._Designation = value; }
        }
        public string Password
        {
            get { return this._password; }
            set { this._password = value; }
        }
        public int Coin
        {
            get { return this._coin; }
            set 
            {
                // A failed check leaves _coin unchanged, so the rejected value only shows up in
                // the log.
                if (Decrypt(value, COIN_ID))
                {
                    this._coin = value; 
                }
                else
                {
                    Debug.Log("@@@@@set Coin is ex " + value + "@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@");

                    //温柔一刀操作
                    this._coin = this._coin; 
                }
            }
        }
        public int Diamond
        {
            get { return this._diamond; }
            set 
            {
                if (Decrypt(value, DIAMOND_ID))
                {
                    this._diamond = value;
                }
                else
                {
                    Debug.Log("@@@@@set diamond is ex " + value + "@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@");

                    //温柔一刀操作
                    this._diamond = this._diamond;
                } 
            }
        }
        public int Power
        {
            get { return this._power; }
            set 
            {
                // Zero skips Decrypt entirely, so an armed check stays armed for whichever guarded
                // setter runs next.
                if (value == 0)
                {
                    this._power = value; 
                }
                else if (Decrypt(value, POWER_ID))
                {
                    this._power = value; 
                }
                else
                {
                    // Unlike Coin and Diamond, a failed check here still stores the value; its
                    // only effects are this log line and isEx being set.
                    Debug.Log("@@@@@set power is ex " + value + "@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@");

                    this._power = value; 
                }
            }
        }
        public string Ip
        {
            get { return this._ip; }
            set { this._ip = value; }
        }
        public string Province
        {
            get { return this._province; }
            set { this._province = value; }
        }
        public string Address
        {
            get { return this._address; }
            set { this._address = value; }
        }
        public int UserAvatarID
        {
            get { return this._UserAvatarID; }
            set { this._UserAvatarID = value; }
        }
        public int Sex
        {
            get { return this._Sex; }
            set { this._Sex = value; }
        }
        public string Summary
        {
            get { return this._Summary; }
            set { this._Summary = value; }
        }
        /// <summary>
        /// 登录时间
        /// </summary>
        public DateTime LoginTime
        {
            get { return this._LoginTime; }
            set { this._LoginTime = value; }
        }
        public int Integration
        {
            get { return this._Integration; }
            set { this._Integration = value; }
        }
        public int WinCount
        {
            get { return this._WinCount; }
            set { this._WinCount = value; }
        }
        public int LoseCount
        {
            get { return this._LoseCount; }
            set { this._LoseCount = value; }
        }
        public int AthleticsRank
        {
            get { return this._AthleticsRank; }
            set { this._AthleticsRank = value; }
        }
        public int SecrectChip
        {
            get { return this._secrectChip; }
            set { this._secrectChip = value; }
        }
        public int AutoComputerUser
        {
            get { return this._AutoComputerUser; }
            set { this._AutoComputerUser = value; }
        }
    }
}
