/*
 * Holds one prop record: its name, price, level, type and use state, plus long PlayerID and
 * WarInsectID values of the same type as the ids on APlayer and AWarInsect. Every setter stores
 * what it is given with no check, and none of them go through APlayer's shared check value.
 */
using System;

namespace Assets.InsectsWarGame
{
    public class AProps
    {
        private string _name;
        /// <summary>
        /// Price is decimal, so amounts stay exact in base ten with no binary float rounding.
        /// </summary>
        private decimal _price;
        private int _level;
        private int _type;
        private long _playerID;
        private long _warInsectID;
        private bool _isUsed;
        private long _localPropsId;
        private int _Fitted;

        /// <summary>
        /// Id is an auto-property, while every other property has an explicit backing field above.
        /// </summary>
        public long Id { get; set; }
        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }
        public decimal Price
        {
            get { return this._price; }
            set { this._price = value; }
        }
        public int Level
        {
            get { return this._level; }
            set { this._level = value; }
        }
        public int Type
        {
            get { return this._type; }
            set { this._type = value; }
        }
        public long PlayerID
        {
            get { return this._playerID; }
            set { this._playerID = value; }
        }
        public long WarInsectID
        {
            get { return this._warInsectID; }
            set { this._warInsectID = value; }
        }
        public bool IsUsed
        {
            get { return this._isUsed; }
            set { this._isUsed = value; }
        }
        public long LocalPropsId
        {
            get { return this._localPropsId; }
            set { this._localPropsId = value; }
        }
        public int Fitted
        {
            get { return this._Fitted; }
            set { this._Fitted = value; }
        }
    }
}
