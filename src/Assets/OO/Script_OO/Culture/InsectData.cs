/*
 * Plain record for one insect: its stats and the name and portrait textures for its type.
 * PlayerDataController fills it, and it holds no logic.
 */
using UnityEngine;
using Assets.InsectsWarGame.Entity;

namespace Assets.OO.Script_OO.Culture
{
    public class InsectData
    {
        public long ID;
        public int Level;
        public long CurrentLevelMaxExperience;
        public long Experience;
        public long AttackForce;
        public long Defense;
        public int Hp;
        /// <summary>
        /// Zero for unlocked insects. Locked ones get 60, 40, 20 and so on, counted from the end of
        /// LockInsect.
        /// </summary>
        public int UnlockLevel;
        public WarInsectType Type;
        public string Address;
        public int UpgradedVersion;

        public Texture RoleName;
        public Texture Begin_RoleImage;
        public Texture GBegin_RoleImage;
        public Texture OldBegin_RoleImage;
        public Texture Upgraded_RoleImage;
        public Texture UpgradedOld_RoleImage;

    }

}
