/*
 * Holds a player's achievement record: a long Id, the owning PlayerID, and twenty int fields, one
 * per named achievement. Every setter stores what it is given, with no range check and no link
 * between fields. No setter here calls APlayer.Decrypt, so an armed check is left for the next
 * guarded setter elsewhere.
 */
namespace Assets.InsectsWarGame
{
    public class Achievement
    {
        private long _Id;
        private long _PlayerID;
        /// <summary>
        /// Each int field accepts any int, negatives included; this class itself does not decide
        /// whether a value counts as a flag, a count or a stage.
        /// </summary>
        private int _StartWar;
        private int _Initialforay;
        private int _AbilityUpgrade;
        private int _FriendsAccompanied;
        private int _SecondLogined;
        private int _ReceiveAwards;
        private int _UpTheVictory;
        private int _SetOfPersonalData;
        private int _UnityAndCourage;
        private int _TestTask;
        private int _EnhancedEsoteric;
        private int _LevelReached;
        private int _MagicStart;
        /// <summary>
        /// This SoulShard is separate storage from AWarInsect.SoulShard and
        /// GameInfoSettings.SoulShard; setting one does not change the others.
        /// </summary>
        private int _SoulShard;
        private int _FriendsOfThanks;
        private int _FindSecretary;
        private int _AthleticHotshots;
        private int _SoulEvolution;
        private int _ExtremeDesignation;
        private int _IndianaJones;

        /// <summary>
        /// Id and PlayerID are plain longs with no validation. PlayerID has the same type as
        /// APlayer.Id, but nothing in this class checks that such a player exists.
        /// </summary>
        public long Id
        {
            get {return this._Id;}
            set {this._Id = value;}
        }
        public long PlayerID
        {
            get {return this._PlayerID;}
            set {this._PlayerID = value;}
        }
        /// <summary>
        /// Each property below is a straight get and set pair on its own backing field, so reading
        /// one after a set returns exactly the value stored.
        /// </summary>
        public int StartWar
        {
            get {return this._StartWar;}
            set {this._StartWar = value;}
        }
        public int Initialforay
        {
            get {return this._Initialforay;}
            set {this._Initialforay = value;}
        }
        public int AbilityUpgrade
        {
            get {return this._AbilityUpgrade;}
            set {this._AbilityUpgrade = value;}
        }
        public int FriendsAccompanied
        {
            get {return this._FriendsAccompanied;}
            set {this._FriendsAccompanied = value;}
        }
        public int SecondLogined
        {
            get {return this._SecondLogined;}
            set {this._SecondLogined = value;}
        }
        public int ReceiveAwards
        {
            get {return this._ReceiveAwards;}
            set {this._ReceiveAwards = value;}
        }
        public int UpTheVictory
        {
            get {return this._UpTheVictory;}
            set {this._UpTheVictory = value;}
        }
        public int SetOfPersonalData
        {
            get {return this._SetOfPersonalData;}
            set {this._SetOfPersonalData = value;}
        }
        public int UnityAndCourage
        {
            get {return this._UnityAndCourage;}
            set {this._UnityAndCourage = value;}
        }
        public int TestTask
        {
            get { return this._TestTask; }
            set { this._TestTask = value; }
        }
        public int EnhancedEsoteric
        {
            get { return this._EnhancedEsoteric; }
            set { this._EnhancedEsoteric = value; }
        }
        public int LevelReached
        {
            get { return this._LevelReached; }
            set { this._LevelReached = value; }
        }
        public int MagicStart
        {
            get { return this._MagicStart; }
            set { this._MagicStart = value; }
        }
        public int SoulShard
        {
            get { return this._SoulShard; }
            set { this._SoulShard = value; }
        }
        public int FriendsOfThanks
        {
            get { return this._FriendsOfThanks; }
            set { this._FriendsOfThanks = value; }
        }
        public int FindSecretary
        {
            get { return this._FindSecretary; }
            set { this._FindSecretary = value; }
        }
        public int AthleticHotshots
        {
            get { return this._AthleticHotshots; }
            set { this._AthleticHotshots = value; }
        }
        public int SoulEvolution
        {
            get { return this._SoulEvolution; }
            set { this._SoulEvolution = value; }
        }
        public int ExtremeDesignation
        {
            get { return this._ExtremeDesignation; }
            set { this._ExtremeDesignation = value; }
        }
        public int IndianaJones
        {
            get { return this._IndianaJones; }
            set { this._IndianaJones = value; }
        }
    }
}
