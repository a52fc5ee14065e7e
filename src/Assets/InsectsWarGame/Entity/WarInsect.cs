/*
 * Holds one war insect's combat stats, gear lists and sprite, and drives its battle animations.
 * InitializeData rebuilds the derived stats from Level, the equipped items, the insect type and
 * the upgrade flag, then sets IsInitialize. WarInsectBeAction selects the sprite animation whose
 * index equals the WarInsectAction value, sets its looping options and plays it. For Dead it also
 * registers DeadAnimCompleteHandle to hold the final frame.
 */
using System;
using System.Collections.Generic;
using Assets.InsectsWarGame.Alt;
using InsectsWarGame.Interface;
using UnityEngine;

namespace Assets.InsectsWarGame.Entity
{
    [Serializable]
    public class WarInsect : AWarInsect
    {
        public WarInsect()
        { }

        /// <summary>
        /// WarInsectBeAction casts these values straight to animation indices on WarInsectSprite,
        /// so the numbering must match the order of that sprite's animations: Ready is animation 0
        /// and Dead is animation 11.
        /// </summary>
        public enum WarInsectAction
        {
            Ready = 0,
            CommonAttacks = 1,
            Batter = 2,
            Blow = 3,
            Nirvana = 4,
            BeHited = 5,
            Dodge = 6,
            Block = 7,
            Forward = 8,
            Backward = 9,
            UseProps = 10,
            Dead = 11,
            CommonAttacks0 = 12,
            CommonAttacks1 = 13,
            Batter0 = 14,
            Batter1 = 15,
            Blow0 = 16,
            Blow1 = 17,
            Nirvana0 = 18,
            Nirvana1 = 19,
        }

        private string _DesignationSurface;
        public string DesignationSurface
        {
            get
            {
                // Decodes Designation on every read and overwrites the cached field each time, so
                // the field holds only the last value returned.
                _DesignationSurface = DesignationsHandler.DesignationsTypeUTF8DeCode(this.Designation);
                return _DesignationSurface;
            }
        }

        public DesignationsType DesignationsType
        {
            get
            {
                // Parses the current Designation text. The setter goes the other way, storing the
                // designations_en entry at the enum's integer position, so that array's order must
                // follow DesignationsType.
                return DesignationsHandler.GetTypeFromText(this.Designation);
            }
            set
            {
                this.Designation = DesignationsHandler.designations_en[(int)value];
            }
        }

        public bool IsUpgradedVersion
        {
            get
            {
                // Only an UpgradedVersion of exactly 1 counts as upgraded; 0, 2 or any other value
                // gives false.
                if (UpgradedVersion == 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// 是否进行数据初始化
        /// </summary>
        public bool IsInitialize { get; set; }
        /// <summary>
        /// 战斗外观类型
        /// </summary>
        public WarInsectType WarInsectType { get { return (WarInsectType)this.Type; } }
        /// <summary>
        /// InitializeData sets this to Hp after base and equipment life are added, so it stays at 0
        /// until then.
        /// </summary>
        private int _maxHp;
        /// <summary>
        /// 最大体力值
        /// </summary>
        public int MaxHp { get { return _maxHp; } set { _maxHp = value; } }

        /// <summary>
        /// 当前等级经验上限
        /// </summary>
        public long CurrentLevelMaxExperience { get; set; }

        /// <summary>
        /// The three equipment values below are plain stored floats; InitializeData uses its own
        /// local level bonus and does not write them.
        /// </summary>
        private float _attackEquipment;
        public float AttackEquipment
        {
            get { return _attackEquipment; }
            set { _attackEquipment = value; }
        }
        private float _firstDefenseEquipment;
        public float FirstDefenseEquipment
        {
            get { return _firstDefenseEquipment; }
            set { _firstDefenseEquipment = value; }
        }
        private float _secondDefenseEquipment;
        public float SecondDefenseEquipment
        {
            get { return _secondDefenseEquipment; }
            set { _secondDefenseEquipment = value; }
        }
        /// <summary>
        /// The defaults of 10 here and 16 for BatterForce match the bases InitializeData resets
        /// them to before adding equipment and level bonuses.
        /// </summary>
        private int _ExplosionKilledForce = 10;
        public int ExplosionKilledForce
        {
            get { return _ExplosionKilledForce;}
            set { _ExplosionKilledForce = value;}
        }

        private int _BatterForce = 16;
        public int BatterForce
        {
            get { return _BatterForce;}
            set { _BatterForce = value;}
        }

        /// <summary>
        /// Set by InitializeData to what remains of 100 after the crit, skill and batter chances,
        /// e.g. 100 − (10 + 10 + 10) = 70 with no equipment.
        /// </summary>
        private int _attackProbability;
        public int AttackProbability
        {
            get { return _attackProbability; }
            set { _attackProbability = value; }
        }
        private int _SkillsProbability;
        public int SkillsProbability
        {
            get { return _SkillsProbability; }
            set { _SkillsProbability = value; }
        }
        private int _CritProbability;
        public int CritProbability
        {
            get { return _CritProbability; }
            set { _CritProbability = value; }
        }
        private int _BatterProbability;
        public int BatterProbability
        {
            get { return _BatterProbability; }
            set { _BatterProbability = value; }
        }

        /// <summary>
        /// WarInsectBeAction reads this sprite for every action; if it is null, the resulting
        /// exception is caught and only logged.
        /// </summary>
        private PackedSprite _warInsectSprite;

        public PackedSprite WarInsectSprite
        {
            get
            {
                return _warInsectSprite;
            }
            set
            {
                _warInsectSprite = value;
            }
        }

        public UVAnimation UVAnimation
        {
            get
            {
                // Returns the animation selected by defaultAnim, which WarInsectBeAction changes
                // on each call, so this follows the latest action; it returns null when no sprite
                // is assigned.
                if (_warInsectSprite != null)
                {
                    return _warInsectSprite.animations[_warInsectSprite.defaultAnim];
                }
                else
                {
                    return null;
                }
            }

        }
        private List<Equipment> _warInsectEquipments;
        public List<Equipment> WarInsectEquipments
        {
            get
            {
                // Created on first read, so this getter never returns null; assigning null makes
                // the next read create a fresh empty list. The props, skills and secret skill
                // lists below work the same way.
                if (_warInsectEquipments == null)
                {
                    _warInsectEquipments = new List<Equipment>();
                }
                return _warInsectEquipments;
            }
            set
            {
                _warInsectEquipments = value;
            }
        }
        private List<Props> _props;

        public List<Props> WarInsectProps
        {
            get
            {
                if (_props == null)
                {
                    _props = new List<Props>();
                }
                return _props;
            }
            set
            {
                _props = value;
            }
        }
        private List<Skills> _skills;
        public List<Skills> WarInsectSkills
        {
            get
            {
                if (_skills == null)
                {
                    _skills = new List<Skills>();
                }
                return _skills;
            }
            set
            {
                _skills = value;
            }
        }

        private List<SecrectSkills> _secrectSkills;
        public List<SecrectSkills> WarInsectSecrectSkills
        {
            get
            {
                if (_secrectSkills == null)
                {
                    _secrectSkills = new List<SecrectSkills>();
                }
                return _secrectSkills;
            }
            set
            {
                _secrectSkills = value;
            }
        }

        /// <summary>
        /// Unlike the lists above, this dictionary and the next one are not created lazily and stay
        /// null until assigned.
        /// </summary>
        private Dictionary<int, int> _insectsTrialsModeMark;//试炼模式闯关信息
        /// <summary>
        /// 试炼模式闯关信息
        /// </summary>
        public Dictionary<int, int> InsectsTrialsModeMark
        {
            get { return _insectsTrialsModeMark; }
            set { _insectsTrialsModeMark = value; }
        }

        private Dictionary<int, int> _insectsTrialsNextMark;//试炼模式闯关信息
        /// <summary>
        /// 试炼模式闯关信息
        /// </summary>
        public Dictionary<int, int> InsectsTrialsNextMark
        {
            get { return _insectsTrialsNextMark; }
            set { _insectsTrialsNextMark = value; }
        }

        public bool HaveSuite { get; set; }

        public int SuiteIndex { get; set; }

        /// <summary>
        /// A public field with three slots, each starting as SAENONE; the property below returns
        /// and replaces this same array.
        /// </summary>
        public SecretAbility.SecretAbilityType[] _secretAbilitys = { SecretAbility.SecretAbilityType.SAENONE, SecretAbility.SecretAbilityType.SAENONE, SecretAbility.SecretAbilityType.SAENONE };
        public SecretAbility.SecretAbilityType[] WarInsectSecretAbilitys
        {
            get
            {
                return _secretAbilitys;
            }
            set { _secretAbilitys = value;  }
        }
        

        /// <summary>
        /// Fixed at three slots, all starting at 0. The property returns the array itself, so a
        /// caller writing an element changes the insect's count.
        /// </summary>
        private int[] _warInsectSuitChips = new int[3];
        /// <summary>
        /// 战虫所拥有的同类芯片数量
        /// </summary>
        public int[] WarInsectSuitChips 
        {
            get { return _warInsectSuitChips; }
            set { _warInsectSuitChips = value; } 
        }

        /// <summary>
        /// Rebuilds the combat stats from scratch. Every value it accumulates is reset first, so a
        /// second call recomputes rather than stacking bonuses. The order is level bases, equipment
        /// bonuses, the level attack bonus, then type percentages, so the percentages apply to the
        /// full total.
        /// </summary>
        public void InitializeData()
        {
            //暴露基本属性值
            Hp = 19 * this.Level + 100;
            // The Hp base is 19 per level plus 100, e.g. 290 at level 10; Defense always starts at
            // 5 whatever the level.
            Defense = 5;
            AttackForce = 0;
            SkillsProbability = 10;
            CritProbability = 10;
            BatterProbability = 10;

            //暴露战虫升级基础攻击加成AttackEquipment
            long attackEquipment = (long)Math.Round(4.3f * this.Level + 20f, 0);
            // The level attack bonus above is 4.3 × Level + 20, rounded, e.g. 63 at level 10. It
            // is added to AttackForce, BatterForce and ExplosionKilledForce after equipment.
            ExplosionKilledForce = 10;
            BatterForce = 16;

            //暴露战虫装备装配属性
            List<Equipment> warInsectEquipments = this.WarInsectEquipments;
            if (warInsectEquipments != null && warInsectEquipments.Count > 0)
            {
                foreach (Equipment wi in warInsectEquipments)
                {
                    // Type 1 items add attack-side forces, type 2 items add life and defense, and
                    // both add to the three chance values; items of any other type are ignored.
                    switch (wi.Type)
                    {
                        case 1:
                            this.AttackForce += wi.AttackForce;
                            BatterForce += wi.BatterForce;
                            ExplosionKilledForce += wi.ExplosionKilledForce;
                            this.SkillsProbability += wi.SkillsProbability;
                            this.CritProbability += wi.CritProbability;
                            this.BatterProbability += wi.BatterProbability;
                            break;
                        case 2://装备liVALUE
                            this.Hp += wi.LifeValue;
                            this.Defense += wi.Defense;
                            this.SkillsProbability += wi.SkillsProbability;
                            this.CritProbability += wi.CritProbability;
                            this.BatterProbability += wi.BatterProbability;
                            break;
                    }
                }
            }

            // At level 10 with no equipment: AttackForce 0 + 63 = 63, BatterForce 16 + 63 = 79,
            // ExplosionKilledForce 10 + 63 = 73.
            this.AttackForce += attackEquipment;
            BatterForce += (int)attackEquipment;
            ExplosionKilledForce += (int)attackEquipment;

            //暴露不同类型战虫[战虫种类；攻击型；防要型；辅助型【强化战虫】；特殊战虫类型；】
            if (IsUpgradedVersion)
            {
                // Upgraded insects gain something here only as Alternatus or Wasp, each getting
                // 20% more attack; the other types pass through unchanged.
                switch (this.WarInsectType)
                {
                    case WarInsectType.Mantis:
                        break;
                    case WarInsectType.Scorpion:
                        break;
                    case WarInsectType.Locust:
                        break;
                    case WarInsectType.Butterfly:
                        break;
                    case WarInsectType.Alternatus:
                        this.AttackForce += (int)(this.AttackForce * 0.2f);
                        break;
                    case WarInsectType.Wasp:
                        this.AttackForce += (int)(this.AttackForce * 0.2f);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // The int cast truncates the percentages. Mantis at 63 attack gains (int)6.3 = 6
                // for 69, Locust defense 5 gains (int)1.0 = 1 for 6, and Butterfly gains (int)0.5
                // = 0, staying at 5.
                switch (this.WarInsectType)
                {
                    case WarInsectType.Mantis:
                        this.AttackForce += (int)(this.AttackForce * 0.1f);
                        break;
                    case WarInsectType.Scorpion:
                        this.Defense += (int)(this.Defense * 0.1f);
                        this.AttackForce += (int)(this.AttackForce * 0.1f);
                        break;
                    case WarInsectType.Locust:
                        this.Defense += (int)(this.Defense * 0.2f);
                        break;
                    case WarInsectType.Butterfly:
                        this.Defense += (int)(this.Defense * 0.1f);
                        break;
                    case WarInsectType.Alternatus:
                        this.AttackForce += (int)(this.AttackForce * 0.3f);
                        break;
                    case WarInsectType.Wasp:
                        this.Defense += (int)(this.Defense * 0.3f);
                        break;
                    default:
                        break;
                }
            }

            //设置战虫出手方式概率
            AttackProbability = 100 - (CritProbability + SkillsProbability + BatterProbability);

            // MaxHp is copied after equipment life has been added. AttackProbability above is not
            // clamped, so equipment chance bonuses totalling more than 70 leave it negative.
            this.MaxHp = this.Hp;
            // The experience cap is 5 × Level² + Level + 200, e.g. 5 × 100 + 10 + 200 = 710 at
            // level 10.
            this.CurrentLevelMaxExperience = (long)(5 * Math.Pow(this.Level, 2.0) + this.Level + 200);
            //初始化数据完成
            IsInitialize = true;
        }

        /// <summary>
        /// 战虫动作
        /// </summary>
        /// <param name="skill">技能索引</param>
        /// <param name="ac">动画类型</param>
        public virtual void WarInsectBeAction(WarInsectAction skill, int ac)
        {
            // Any exception in the switch, such as a null sprite or a missing animation index, is
            // caught and written to the log with the action's index; it is not thrown on to the
            // caller.
            try
            {
                switch (skill)
                {
                    case WarInsectAction.Ready:
                        // defaultAnim is set first because the next lines index animations through
                        // it. Ready is the only action given loopCycles -1; the other configured
                        // actions get 0 or 1.
                        this.WarInsectSprite.defaultAnim = (int)skill;
                        this.WarInsectSprite.animations[this.WarInsectSprite.defaultAnim].loopReverse = false;
                        this.WarInsectSprite.animations[this.WarInsectSprite.defaultAnim].loopCycles = -1;
                        this.WarInsectSprite.PlayAnim((int)skill);
                        break;
                    case WarInsectAction.Blow:
                        this.WarInsectSprite.defaultAnim = (int)skill;
                        this.WarInsectSprite.animations[this.WarInsectSprite.defaultAnim].loopReverse = false;
                        this.WarInsectSprite.animations[this.WarInsectSprite.defaultAnim].loopCycles = 0;
                        this.WarInsectSprite.PlayAnim((int)skill);
                        break;
                    case WarInsectAction.Nirvana:
                        this.WarInsectSprite.defaultAnim = (int)skill;
                        this.WarInsectSprite.animations[this.WarInsectSprite.defaultAnim].loopReverse = false;
                        this.WarInsectSprite.animations[this.WarInsectSprite.defaultAnim].loopCycles = 0;
                        this.WarInsectSprite.PlayAnim((int)skill);
                        break;
                    case WarInsectAction.BeHited:
                        this.WarInsectSprite.defaultAnim = (int)skill;
                        this.WarInsectSprite.animations[this.WarInsectSprite.defaultAnim].loopReverse = false;
                        this.WarInsectSprite.animations[this.WarInsectSprite.defaultAnim].loopCycles = 0;
                        this.WarInsectSprite.PlayAnim((int)skill);
                        break;
                    case WarInsectAction.Dodge:
                        this.WarInsectSprite.defaultAnim = (int)skill;
                        this.WarInsectSprite.animations[this.WarInsectSprite.defaultAnim].loopReverse = false;
                        this.WarInsectSprite.animations[this.WarInsectSprite.defaultAnim].loopCycles = 0;
                        this.WarInsectSprite.PlayAnim((int)skill);
                        break;
                    case WarInsectAction.Block:
                        this.WarInsectSprite.defaultAnim = (int)skill;
                        this.WarInsectSprite.animations[this.WarInsectSprite.defaultAnim].loopReverse = false;
                        this.WarInsectSprite.animations[this.WarInsectSprite.defaultAnim].loopCycles = 0;
                        this.WarInsectSprite.PlayAnim((int)skill);
                        break;
                    // Forward, Backward and UseProps get loopCycles 1, unlike the 0 used for
                    // attacks and reactions.
                    case WarInsectAction.Forward:
                        this.WarInsectSprite.defaultAnim = (int)skill;
                        this.WarInsectSprite.animations[this.WarInsectSprite.defaultAnim].loopReverse = false;
                        this.WarInsectSprite.animations[this.WarInsectSprite.defaultAnim].loopCycles = 1;
                        this.WarInsectSprite.PlayAnim((int)skill);
                        break;
                    case WarInsectAction.Backward:
                        this.WarInsectSprite.defaultAnim = (int)skill;
                        this.WarInsectSprite.animations[this.WarInsectSprite.defaultAnim].loopReverse = false;
                        this.WarInsectSprite.animations[this.WarInsectSprite.defaultAnim].loopCycles = 1;
                        this.WarInsectSprite.PlayAnim((int)skill);
                        break;
                    case WarInsectAction.UseProps:
                        this.WarInsectSprite.defaultAnim = (int)skill;
                        this.WarInsectSprite.animations[this.WarInsectSprite.defaultAnim].loopReverse = false;
                        this.WarInsectSprite.animations[this.WarInsectSprite.defaultAnim].loopCycles = 1;
                        this.WarInsectSprite.PlayAnim((int)skill);
                        break;
                    case WarInsectAction.Dead:
                        this.WarInsectSprite.defaultAnim = (int)skill;
                        this.WarInsectSprite.animations[this.WarInsectSprite.defaultAnim].loopReverse = false;
                        this.WarInsectSprite.animations[this.WarInsectSprite.defaultAnim].loopCycles = 0;
                        // Only Dead also registers DeadAnimCompleteHandle below, which holds the
                        // sprite on the animation's last frame.
                        this.WarInsectSprite.animations[this.WarInsectSprite.defaultAnim].onAnimEnd = UVAnimation.ANIM_END_ACTION.Do_Nothing;
                        this.WarInsectSprite.PlayAnim((int)skill);

                        this.WarInsectSprite.SetAnimCompleteDelegate(DeadAnimCompleteHandle);                        
                        break;

                    // CommonAttacks and CommonAttacks0 share one branch, with the same settings as
                    // CommonAttacks1.
                    case WarInsectAction.CommonAttacks:
                    case WarInsectAction.CommonAttacks0:
                        this.WarInsectSprite.defaultAnim = (int)skill;
                        this.WarInsectSprite.animations[this.WarInsectSprite.defaultAnim].loopReverse = false;
                        this.WarInsectSprite.animations[this.WarInsectSprite.defaultAnim].loopCycles = 0;
                        this.WarInsectSprite.animations[this.WarInsectSprite.defaultAnim].onAnimEnd = UVAnimation.ANIM_END_ACTION.Do_Nothing;

                        this.WarInsectSprite.PlayAnim((int)skill);
                        break;
                        
                    case WarInsectAction.CommonAttacks1:
                        this.WarInsectSprite.defaultAnim = (int)skill;
                        this.WarInsectSprite.animations[this.WarInsectSprite.defaultAnim].loopReverse = false;
                        this.WarInsectSprite.animations[this.WarInsectSprite.defaultAnim].loopCycles = 0;
                        this.WarInsectSprite.animations[this.WarInsectSprite.defaultAnim].onAnimEnd = UVAnimation.ANIM_END_ACTION.Do_Nothing;

                        this.WarInsectSprite.PlayAnim((int)skill);
                        break;

                    // These batter, blow and nirvana variants only set defaultAnim and turn
                    // loopReverse off; loopCycles and onAnimEnd keep whatever values the animation
                    // already had.
                    case WarInsectAction.Batter:
                    case WarInsectAction.Batter0:
                        this.WarInsectSprite.defaultAnim = (int)skill;
                        this.WarInsectSprite.animations[this.WarInsectSprite.defaultAnim].loopReverse = false;

                        this.WarInsectSprite.PlayAnim((int)skill);
                        break;

                    case WarInsectAction.Batter1:
                        this.WarInsectSprite.defaultAnim = (int)skill;
                        this.WarInsectSprite.animations[this.WarInsectSprite.defaultAnim].loopReverse = false;

                        this.WarInsectSprite.PlayAnim((int)skill);
                        break;

                    case WarInsectAction.Blow0:
                        this.WarInsectSprite.defaultAnim = (int)skill;
                        this.WarInsectSprite.animations[this.WarInsectSprite.defaultAnim].loopReverse = false;

                        this.WarInsectSprite.PlayAnim((int)skill);
                        break;

                    case WarInsectAction.Blow1:
                        this.WarInsectSprite.defaultAnim = (int)skill;
                        this.WarInsectSprite.animations[this.WarInsectSprite.defaultAnim].loopReverse = false;

                        this.WarInsectSprite.PlayAnim((int)skill);
                        break;

                    case WarInsectAction.Nirvana0:
                        this.WarInsectSprite.defaultAnim = (int)skill;
                        this.WarInsectSprite.animations[this.WarInsectSprite.defaultAnim].loopReverse = false;

                        this.WarInsectSprite.PlayAnim((int)skill);
                        break;

                    case WarInsectAction.Nirvana1:
                        this.WarInsectSprite.defaultAnim = (int)skill;
                        this.WarInsectSprite.animations[this.WarInsectSprite.defaultAnim].loopReverse = false;

                        this.WarInsectSprite.PlayAnim((int)skill);
                        break;
                        
                    // Values with no case, such as an int cast outside the enum's range, do
                    // nothing.
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex.Message+" Index"+(int)skill);
            }
        }

        /// <summary>
        /// Stops playback and jumps to frame count − 1, e.g. frame 7 of an 8-frame animation. It
        /// reads defaultAnim, so it acts on whichever animation was set last.
        /// </summary>
        private void DeadAnimCompleteHandle(SpriteBase sprite)
        {            
            this.WarInsectSprite.StopAnim();
            this.WarInsectSprite.SetCurFrame(this.WarInsectSprite.animations[this.WarInsectSprite.defaultAnim].GetFrameCount() - 1);            
        }

        public Texture GetHeaderTexture(WarInsectType type, bool isLeft)
        {
            // Builds the path from the side and the enum name, e.g. Mantis on the left gives
            // InsectsWarUI/InsectHeadUI/leftMantis. The as cast yields null if the asset is not a
            // Texture, and no instance state is used.
            if (isLeft)
            {
                // Path is relative to a Resources folder and uses forward slashes; returns
                // null if nothing is found there.
                return Resources.Load("InsectsWarUI/InsectHeadUI/left" + type.ToString()) as Texture;
            }
            else
            {
                return Resources.Load("InsectsWarUI/InsectHeadUI/right" + type.ToString()) as Texture;
            }
        }

    }
}
