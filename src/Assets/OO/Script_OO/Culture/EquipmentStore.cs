/*
 * Holds a store entry's name, its int price and three flags (IsGold, IsDiamond, IsUse) as plain
 * get/set properties over private fields. No property checks or changes the value it is given.
 */
namespace Assets.OO.Script_OO.Culture
{
    public class EquipmentStore
    {
        public EquipmentStore()
        {
        }
        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        private int _price;

        public int Price
        {
            get { return _price; }
            set { _price = value; }
        }
        private bool _isGold;

        public bool IsGold
        {
            get { return _isGold; }
            set { _isGold = value; }
        }
        private bool _isDiamond;

        public bool IsDiamond
        {
            get { return _isDiamond; }
            set { _isDiamond = value; }
        }
        private bool _isUse;

        public bool IsUse
        {
            get { return _isUse; }
            set { _isUse = value; }
        }

    }
}
