/*
 * Drives the skill visuals of one war insect: it sorts granted skills into status, active and
 * passive lists, and plays each skill's sprite effect as a chain of prefab stages.
 * ShowSkillEffects loads the skill's material, spawns a first stage beside the insect and
 * registers an animation-complete callback. Those callbacks destroy the stage, often spawn a
 * second stage over the opposing insect, and set the owner's BossState to WaitHit. _effectDict
 * holds the current instance per skill type, and every stage of a skill writes into that same
 * slot. Unity does not call Update on this type because it is not a MonoBehaviour, so the owner
 * must call it each frame; it keeps tracked effects following their insects, ends the poison stage
 * and finishes the final-crit timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using InsectsWarGame.ObjectScript;
using InsectsWarGame.Alt;

namespace InsectsWarGame.ObjectScript
{
    /// <summary>
    /// Derives from UnityEngine.Object, which supplies the static Instantiate and Destroy calls
    /// used throughout. It is created with new and has no scene presence of its own.
    /// </summary>
    public class WarInsectSkillEngine : UnityEngine.Object
    {
        /// <summary>
        /// When set, Update keeps it centred horizontally on the insect, half the insect's sprite
        /// height below it.
        /// </summary>
        private GameObject _skeObj;
        /// <summary>
        /// Lightning spawned alongside the first final-crit stage. It outlives that stage and is
        /// destroyed when the three-second timer in Update expires.
        /// </summary>
        private GameObject _thunder;
        private WarInsectControl _warInsectControl;
        private WST _wst;
        private List<WST> _statusWarSkills;     //吸附性技能数组
        private List<WST> _initiativeWarSkill;  //主动性技能数组
        private List<WST> _passiveWarSkill;     //被动性技能数组
        /// <summary>
        /// Set when the first poison stage completes; while true, Update moves the second poison
        /// stage onto the opposing insect each frame. A first-time AddSkill(HighlyToxic) and
        /// DestroyHighlyToxic1 clear it.
        /// </summary>
        private bool _updateHighlyToxicEffect;  //更新效果

        private Stack<WST> wsk_stack = new Stack<WST>();    //行为标记优先级堆栈
        public Dictionary<WST, GameObject> _effectDict;     //技能效果字典  key:技能类型  value:技能效果实例
        /// <summary>
        /// Set by SupperCritEmit; while true, Update adds Time.deltaTime to
        /// _supperCritEmitHoldTime.
        /// </summary>
        private bool _startTiming;                          //计时开始
        /// <summary>
        /// Seconds accumulated since the final-crit bullets were launched; compared against 3.0 and
        /// reset to 0 both at launch and at expiry.
        /// </summary>
        private float _supperCritEmitHoldTime;              //终极暴击持续时间

        /// <summary>
        /// Starts with empty skill lists and IsShowDemonicPossessioned false. HighlyToxicCount and
        /// TargetHighlyToxicCount keep their default of 0.
        /// </summary>
        public WarInsectSkillEngine(WarInsectControl warInsectControl)
        {
            IsShowDemonicPossessioned = false;
            _warInsectControl = warInsectControl;
            _statusWarSkills = new List<WST>();
            _initiativeWarSkill = new List<WST>();
            _passiveWarSkill = new List<WST>();

            // Pre-seeds a null slot for each of the nine skill types that have effects. This lets
            // the indexer reads in ShowSkillEffects, the Destroy callbacks and Update find their
            // key instead of throwing KeyNotFoundException.
            _effectDict = new Dictionary<WST, GameObject>();
            _effectDict.Add(WST.Heal, null);
            _effectDict.Add(WST.HighlyToxic, null);
            _effectDict.Add(WST.Disperse, null);
            _effectDict.Add(WST.Shield, null);
            _effectDict.Add(WST.Regeneration, null);
            _effectDict.Add(WST.Rebound, null);
            _effectDict.Add(WST.DemonicPossession, null);
            _effectDict.Add(WST.Vampire, null);
            _effectDict.Add(WST.SupperCrit, null);
        }

        /// <summary>
        /// 读取被动性技能
        /// </summary>
        public List<WST> PassiveWarSkill
        {
            get { return this._passiveWarSkill; }
        }

        /// <summary>
        /// 读取主动性技能
        /// </summary>
        public List<WST> InitiativeWarSkill
        {
            get { return _initiativeWarSkill; }
        }

        /// <summary>
        /// 读取吸附性技能
        /// </summary>
        public List<WST> StatusWarSkills
        {
            get { return this._statusWarSkills; }
        }

        /// <summary>
        /// 行为标记优先级堆栈
        /// </summary>
        public Stack<WST> WskStack
        {
            get { return this.wsk_stack; }
        }

        /// <summary>
        /// 检查恶魔附身
        /// </summary>
        public bool IsShowDemonicPossessioned { get; set; }

        /// <summary>
        /// 剧毒发作计数
        /// </summary>
        public int HighlyToxicCount { get; set; }

        /// <summary>
        /// 剧毒发作计数目标
        /// </summary>
        public int TargetHighlyToxicCount { get; set; }

        /// <summary>
        /// 显示剧毒效果
        /// </summary>
        public bool ShowHighlyToxicEffect { get; set; }

        /// <summary>
        /// 添加技能
        /// </summary>
        public void AddSkill(WST wst)
        {
            // Routes a skill into one list by kind. DemonicPossession and HighlyToxic go to the
            // status list and are added at most once. Vampire, Disperse, Heal and SupperCrit go to
            // the active list, and Rebound, Regeneration and Shield go to the passive list. These
            // last two groups are appended without a duplicate check, so granting Heal twice
            // leaves two Heal entries. Any other value, including None, changes nothing.
            switch (wst)
            {
                case WST.None:
                    break;
                case WST.DemonicPossession:
                    if (!_statusWarSkills.Contains(wst))
                    {
                        _statusWarSkills.Add(wst);
                    }
                    break;
                case WST.HighlyToxic:
                    if (!_statusWarSkills.Contains(wst))
                    {
                        _statusWarSkills.Add(wst);
                        // Cleared only on the first add, so a repeated HighlyToxic grant does not
                        // stop a second poison stage that Update is already tracking.
                        _updateHighlyToxicEffect = false;
                    }
                    break;
                case WST.Vampire:
                    _initiativeWarSkill.Add(wst);
                    break;
                case WST.Disperse:
                    _initiativeWarSkill.Add(wst);
                    break;
                case WST.Heal:
                    _initiativeWarSkill.Add(wst);
                    break;
                case WST.Rebound:
                    _passiveWarSkill.Add(wst);
                    break;
                case WST.Regeneration:
                    _passiveWarSkill.Add(wst);
                    break;
                case WST.SupperCrit:
                    _initiativeWarSkill.Add(wst);
                    break;
                case WST.Shield:
                    _passiveWarSkill.Add(wst);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 显示技能效果
        /// </summary>
        public void ShowSkillEffects(WST wst)
        {
            // Plays the first effect stage for a skill; types without a visual fall through to
            // break. Most cases follow one pattern. Load the skill's material through
            // TexturesManagerAdvance, instantiate the stage-0 prefab, and mirror it when the
            // insect faces right. Then store it in _effectDict, register the callback for the end
            // of its animation, and show the skill's word tip. Material indices run 0 to 8 in
            // alphabetical order of the skill names.
            switch (wst)
            {
                case WST.None:
                    break;
                case WST.Anger:
                    break;
                case WST.Behind:
                    break;
                case WST.Thorns:
                    break;
                case WST.DemonicPossession:
                    TexturesManagerAdvance.LoadAsset(_warInsectControl.CE.SKILL_EFFECT_MATERIAL[0]);
                    // Destroys any instance from an earlier cast, including a lingering second
                    // stage, before the new first stage takes the slot.
                    Destroy(_effectDict[WST.DemonicPossession]);
                    _effectDict[WST.DemonicPossession] = null;
                    var demonicPossession0 = Instantiate(Resources.Load("Prefabs/UI/NewSkillEffects/DemonicPossession/DemonicPossession0")) as GameObject;
                    // Effects are placed 0.5 units right of the insect's position, keeping its y
                    // and z.
                    demonicPossession0.transform.position = new Vector3(_warInsectControl.transform.position.x + 0.5f, _warInsectControl.transform.position.y, _warInsectControl.transform.position.z);
                    if (_warInsectControl.Orientation == "right")
                    {
                        // Mirrors and enlarges in one step: x becomes -(x + 0.5), so a prefab
                        // scale x of 1 becomes -1.5. Every right-facing first stage in this method
                        // uses the same formula.
                        demonicPossession0.transform.localScale = new Vector3(-(demonicPossession0.transform.localScale.x + 0.5f), demonicPossession0.transform.localScale.y, demonicPossession0.transform.localScale.z);
                    }
                    _effectDict[WST.DemonicPossession] = demonicPossession0;
                    // When this animation ends, DestroyDemonicPossession0 swaps in the second
                    // stage, which Update then keeps above the insect.
                    demonicPossession0.GetComponent<PackedSprite>().SetAnimCompleteDelegate(DestroyDemonicPossession0);
                    _warInsectControl.ShowSkillWordTip(_warInsectControl.gameObject.transform.position, WST.DemonicPossession);
                    //震动
                    if (_warInsectControl.Orientation == "left")
                    {
                        // The camera's StarSliceEngineInstance runs only when the casting insect
                        // faces left; right-facing casts show the effect without it.
                        Camera.main.GetComponent<ControlEngine>().StarSliceEngineInstance.StartRun();
                    }
                    break;
                case WST.Strong:
                    break;
                case WST.Boiling:
                    break;
                case WST.Capture:
                    break;
                case WST.Giddy:
                    break;
                case WST.HighlyToxic:
                    {
                        TexturesManagerAdvance.LoadAsset(_warInsectControl.CE.SKILL_EFFECT_MATERIAL[3]);
                        // Resets the poison tick counter that Update compares with
                        // TargetHighlyToxicCount to end the second stage.
                        HighlyToxicCount = 0;
                        Destroy(_effectDict[WST.HighlyToxic]);
                        _effectDict[WST.HighlyToxic] = null;
                        var highlyToxic0 = Instantiate(Resources.Load("Prefabs/UI/NewSkillEffects/HighlyToxic/HighlyToxic0")) as GameObject;
                        highlyToxic0.transform.position = new Vector3(_warInsectControl.transform.position.x + 0.5f, _warInsectControl.transform.position.y, _warInsectControl.transform.position.z);
                        if (_warInsectControl.Orientation == "right")
                        {
                            highlyToxic0.transform.localScale = new Vector3(-(highlyToxic0.transform.localScale.x + 0.5f), highlyToxic0.transform.localScale.y, highlyToxic0.transform.localScale.z);
                        }
                        _effectDict[WST.HighlyToxic] = highlyToxic0;
                        // When this animation ends, DestroyHighlyToxic0 creates the second poison
                        // stage over the opponent.
                        highlyToxic0.GetComponent<PackedSprite>().SetAnimCompleteDelegate(DestroyHighlyToxic0);
                        _warInsectControl.ShowSkillWordTip(_warInsectControl.gameObject.transform.position, WST.HighlyToxic);
                        //震动
                        if (_warInsectControl.Orientation == "left")
                        {
                            Camera.main.GetComponent<ControlEngine>().StarSliceEngineInstance.StartRun();
                        }
                    }
                    break; 
                case WST.Sacrifice:
                    break;
                case WST.Vampire:
                    // No camera effect here. The second Vampire stage is not chained from this
                    // one; it is started separately through ShowVampireEffect1.
                    TexturesManagerAdvance.LoadAsset(_warInsectControl.CE.SKILL_EFFECT_MATERIAL[8]);
                    var vampire0 = Instantiate(Resources.Load("Prefabs/UI/NewSkillEffects/Vampire/Vampire0")) as GameObject;
                    vampire0.transform.position = new Vector3(_warInsectControl.transform.position.x + 0.5f, _warInsectControl.transform.position.y, _warInsectControl.transform.position.z);
                    if (_warInsectControl.Orientation == "right")
                    {
                        vampire0.transform.localScale = new Vector3(-(vampire0.transform.localScale.x + 0.5f), vampire0.transform.localScale.y, vampire0.transform.localScale.z);
                    }
                    _effectDict[WST.Vampire] = vampire0;
                    // DestroyVampire0 only removes this stage and sets WaitHit.
                    vampire0.GetComponent<PackedSprite>().SetAnimCompleteDelegate(DestroyVampire0);
                    _warInsectControl.ShowSkillWordTip(_warInsectControl.gameObject.transform.position, WST.Vampire);
                    break;
                case WST.StrayBullet:
                    break;
                case WST.Disperse:
                    TexturesManagerAdvance.LoadAsset(_warInsectControl.CE.SKILL_EFFECT_MATERIAL[1]);
                    var disperse0 = Instantiate(Resources.Load("Prefabs/UI/NewSkillEffects/Disperse/Disperse0")) as GameObject;
                    disperse0.transform.position = new Vector3(_warInsectControl.transform.position.x + 0.5f, _warInsectControl.transform.position.y, _warInsectControl.transform.position.z);
                    if (_warInsectControl.Orientation == "right")
                    {
                        disperse0.transform.localScale = new Vector3(-(disperse0.transform.localScale.x + 0.5f), disperse0.transform.localScale.y, disperse0.transform.localScale.z);
                    }
                    _effectDict[WST.Disperse] = disperse0;
                    // DestroyDisperse0 replaces this stage with a second one over the opposing
                    // insect. WaitHit is set only after that second stage ends.
                    disperse0.GetComponent<PackedSprite>().SetAnimCompleteDelegate(DestroyDisperse0);
                    _warInsectControl.ShowSkillWordTip(_warInsectControl.gameObject.transform.position, WST.Disperse);
                    //震动
                    if (_warInsectControl.Orientation == "left")
                    {
                        Camera.main.GetComponent<ControlEngine>().StarSliceEngineInstance.StartRun();
                    }
                    break;
                case WST.Attack:
                    break;
                case WST.DoubleAttack:
                    break;
                case WST.TripleAttack:
                    break;
                case WST.Thump:
                    break;

                case WST.Madness:
                    break;
                case WST.Outbreak:
                    break;
                case WST.Heal:
                    //治愈
                    Debug.Log("check clone");
                    // Unity names instantiated copies with a (Clone) suffix, so this finds an
                    // existing heal effect by name, on either insect, and destroys it before a new
                    // one is made. Find returns at most one active object, so only one leftover is
                    // removed per cast.
                    GameObject heal = GameObject.Find("Heal(Clone)");
                    if (heal != null)
                    {
                        Destroy(heal);
                    }
                    TexturesManagerAdvance.LoadAsset(_warInsectControl.CE.SKILL_EFFECT_MATERIAL[2]);
                    var heal2 = Instantiate(Resources.Load("Prefabs/UI/NewSkillEffects/Heal/Heal")) as GameObject;
                    heal2.transform.position = new Vector3(_warInsectControl.transform.position.x + 0.5f, _warInsectControl.transform.position.y, _warInsectControl.transform.position.z);
                    if (_warInsectControl.Orientation == "right")
                    {
                        heal2.transform.localScale = new Vector3(-(heal2.transform.localScale.x + 0.5f), heal2.transform.localScale.y, heal2.transform.localScale.z);
                    }
                    else
                    {
                        // Left-facing heals are also enlarged without mirroring: x becomes x +
                        // 0.5, so 1 becomes 1.5. Other effects keep the prefab scale on that side.
                        heal2.transform.localScale = new Vector3((heal2.transform.localScale.x + 0.5f), heal2.transform.localScale.y, heal2.transform.localScale.z);
                    }
                    _effectDict[WST.Heal] = heal2;
                    // DestroyHealEffect also removes one Heal entry from the active list, so each
                    // played heal consumes one grant.
                    heal2.GetComponent<PackedSprite>().SetAnimCompleteDelegate(DestroyHealEffect);
                    _warInsectControl.ShowSkillWordTip(_warInsectControl.gameObject.transform.position, WST.Heal);
                    //震动
                    if (_warInsectControl.Orientation == "left")
                    {
                        Camera.main.GetComponent<ControlEngine>().StarSliceEngineInstance.StartRun();
                    }
                    break;
                case WST.Shadowmeld:
                    break;
                case WST.Stealth:
                    break;
                case WST.Rebound:
                    // Rebound, Regeneration and Shield effects play on the insect itself, with no
                    // camera effect and no second stage.
                    TexturesManagerAdvance.LoadAsset(_warInsectControl.CE.SKILL_EFFECT_MATERIAL[4]);
                    var rebound0 = Instantiate(Resources.Load("Prefabs/UI/NewSkillEffects/Rebound/Rebound")) as GameObject;
                    rebound0.transform.position = new Vector3(_warInsectControl.transform.position.x + 0.5f, _warInsectControl.transform.position.y, _warInsectControl.transform.position.z);
                    if (_warInsectControl.Orientation == "right")
                    {
                        rebound0.transform.localScale = new Vector3(-(rebound0.transform.localScale.x + 0.5f), rebound0.transform.localScale.y, rebound0.transform.localScale.z);
                    }
                    _effectDict[WST.Rebound] = rebound0;
                    rebound0.GetComponent<PackedSprite>().SetAnimCompleteDelegate(DestroyRebound);
                    _warInsectControl.ShowSkillWordTip(_warInsectControl.gameObject.transform.position, WST.Rebound);
                    break;
                case WST.Regeneration:
                    {
                        TexturesManagerAdvance.LoadAsset(_warInsectControl.CE.SKILL_EFFECT_MATERIAL[5]);
                        var regeneration0 = Instantiate(Resources.Load("Prefabs/UI/NewSkillEffects/Regeneration/Regeneration")) as GameObject;
                        regeneration0.transform.position = new Vector3(_warInsectControl.transform.position.x + 0.5f, _warInsectControl.transform.position.y, _warInsectControl.transform.position.z);
                        if (_warInsectControl.Orientation == "right")
                        {
                            regeneration0.transform.localScale = new Vector3(-(regeneration0.transform.localScale.x + 0.5f), regeneration0.transform.localScale.y, regeneration0.transform.localScale.z);
                        }
                        _effectDict[WST.Regeneration] = regeneration0;
                        regeneration0.GetComponent<PackedSprite>().SetAnimCompleteDelegate(DestroyRegeneration);
                        _warInsectControl.ShowSkillWordTip(_warInsectControl.gameObject.transform.position, WST.Regeneration);
                    }
                    break;
                case WST.Crit:
                    break;
                case WST.SupperCrit:
                    TexturesManagerAdvance.LoadAsset(_warInsectControl.CE.SKILL_EFFECT_MATERIAL[7]);
                    var supperCrit0 = Instantiate(Resources.Load("Prefabs/UI/NewSkillEffects/SupperCrit/SupperCrit0")) as GameObject;
                    // The lightning object is not stored in _effectDict and has no animation
                    // callback. It stays until Update's three-second timer ends.
                    _thunder = Instantiate(Resources.Load("Prefabs/UI/NewSkillEffects/SupperCrit/SupperCrit4")) as GameObject;
                    supperCrit0.transform.position = new Vector3(_warInsectControl.transform.position.x + 0.5f, _warInsectControl.transform.position.y, _warInsectControl.transform.position.z);
                    if (_warInsectControl.Orientation == "right")
                    {
                        supperCrit0.transform.localScale = new Vector3(-(supperCrit0.transform.localScale.x + 0.5f), supperCrit0.transform.localScale.y, supperCrit0.transform.localScale.z);
                    }
                    _effectDict[WST.SupperCrit] = supperCrit0;
                    // When the charge animation ends, SupperCritEmit launches the bullets and
                    // starts the timer. The change to WaitHit waits for that timer rather than
                    // this callback.
                    supperCrit0.GetComponent<PackedSprite>().SetAnimCompleteDelegate(SupperCritEmit);
                    _warInsectControl.ShowSkillWordTip(_warInsectControl.gameObject.transform.position, WST.SupperCrit);
                    //震动
                    if (_warInsectControl.Orientation == "left")
                    {
                        Camera.main.GetComponent<ControlEngine>().StarSliceEngineInstance.StartRun();
                    }
                    break;
                case WST.Shield:
                    TexturesManagerAdvance.LoadAsset(_warInsectControl.CE.SKILL_EFFECT_MATERIAL[6]);
                    var shield0 = Instantiate(Resources.Load("Prefabs/UI/NewSkillEffects/Shield/Shield")) as GameObject;
                    shield0.transform.position = new Vector3(_warInsectControl.transform.position.x + 0.5f, _warInsectControl.transform.position.y, _warInsectControl.transform.position.z);
                    if (_warInsectControl.Orientation == "right")
                    {
                        shield0.transform.localScale = new Vector3(-(shield0.transform.localScale.x + 0.5f), shield0.transform.localScale.y, shield0.transform.localScale.z);
                    }
                    _effectDict[WST.Shield] = shield0;
                    // DestroyShield does not change BossState, unlike the Rebound and Regeneration
                    // callbacks.
                    shield0.GetComponent<PackedSprite>().SetAnimCompleteDelegate(DestroyShield);
                    _warInsectControl.ShowSkillWordTip(_warInsectControl.gameObject.transform.position, WST.Shield);
                    break;
                case WST.Batter:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 摧毁治愈效果
        /// </summary>
        public void DestroyHealEffect(SpriteBase sprite)
        {
            // Callback for the heal animation: removes the effect and consumes one Heal grant.
            Destroy(_effectDict[WST.Heal]);
            _effectDict[WST.Heal] = null;
            // Removes only the first Heal found; the break leaves any further Heal grants in
            // place. Remove deletes the first equal value, which is the entry at i.
            for (int i = 0; i < InitiativeWarSkill.Count; i++)
            {
                if (InitiativeWarSkill[i] == WST.Heal)
                {
                    InitiativeWarSkill.Remove(InitiativeWarSkill[i]);
                    break;
                }
            }
            // Hands control back to the battle flow by setting WaitHit; most effect chains end
            // this way.
            _warInsectControl.BossState = WarInsectControl.FireBossState.WaitHit;
        }

        /// <summary>
        /// 摧毁剧毒阶段1
        /// </summary>
        public void DestroyHighlyToxic0(SpriteBase sprite)
        {
            // Callback for the first poison stage: swaps it for a second stage placed over the
            // opposing insect.
            Destroy(_effectDict[WST.HighlyToxic]);
            _effectDict[WST.HighlyToxic] = null;
            GameObject opposite;
            if (_warInsectControl.Orientation == "right")
            {
                // Precondition: CE.GetWarInsect must return the opposing insect for the other
                // orientation string, since its transform is read right after.
                opposite = _warInsectControl.CE.GetWarInsect("left");
            }
            else
            {
                opposite = _warInsectControl.CE.GetWarInsect("right");
            }
            // The second stage gets no animation callback. It ends when Update sees
            // HighlyToxicCount reach TargetHighlyToxicCount, or when the next poison cast destroys
            // it.
            _effectDict[WST.HighlyToxic] = Instantiate(Resources.Load("Prefabs/UI/NewSkillEffects/HighlyToxic/HighlyToxic1")) as GameObject;
            _effectDict[WST.HighlyToxic].transform.position = new Vector3(opposite.transform.position.x + 0.5f, opposite.transform.position.y, opposite.transform.position.z);
            if (_warInsectControl.Orientation == "right")
            {
                // Second stages mirror with x = -x + 0.5 instead of the first stage's -(x + 0.5),
                // so a scale x of 1 becomes -0.5 here.
                _effectDict[WST.HighlyToxic].transform.localScale = new Vector3(-_effectDict[WST.HighlyToxic].transform.localScale.x + 0.5f, _effectDict[WST.HighlyToxic].transform.localScale.y, _effectDict[WST.HighlyToxic].transform.localScale.z);
            }
            // Enables per-frame tracking so the effect follows the opponent if it moves.
            _updateHighlyToxicEffect = true;
            ChangeState();
            //剧毒
            ShowHighlyToxicEffect = true;
            _warInsectControl.BossState = WarInsectControl.FireBossState.WaitHit;
        }

        /// <summary>
        /// 摧毁剧毒阶段2
        /// </summary>
        public void DestroyHighlyToxic1(SpriteBase sprite)
        {
            // Ends the poison effect. It clears both flags so Update stops moving the effect, then
            // destroys the instance. Update calls it with a null sprite, which this method does
            // not read.
            ShowHighlyToxicEffect = false;
            _updateHighlyToxicEffect = false;
            Destroy(_effectDict[WST.HighlyToxic]);
            _effectDict[WST.HighlyToxic] = null;
        }

        /// <summary>
        /// 摧毁分散阶段1
        /// </summary>
        public void DestroyDisperse0(SpriteBase sprite)
        {
            // Callback for the first disperse stage: replaces it with the second stage over the
            // opposing insect and chains DestroyDisperse1.
            Destroy(_effectDict[WST.Disperse]);
            _effectDict[WST.Disperse] = null;
            GameObject opposite;
            if (_warInsectControl.Orientation == "right")
            {
                opposite = _warInsectControl.CE.GetWarInsect("left");
            }
            else
            {
                opposite = _warInsectControl.CE.GetWarInsect("right");
            }
            _effectDict[WST.Disperse] = Instantiate(Resources.Load("Prefabs/UI/NewSkillEffects/Disperse/Disperse1")) as GameObject;
            _effectDict[WST.Disperse].transform.position = new Vector3(opposite.transform.position.x + 0.5f, opposite.transform.position.y, opposite.transform.position.z);
            if (_warInsectControl.Orientation == "right")
            {
                _effectDict[WST.Disperse].transform.localScale = new Vector3(-_effectDict[WST.Disperse].transform.localScale.x + 0.5f, _effectDict[WST.Disperse].transform.localScale.y, _effectDict[WST.Disperse].transform.localScale.z);
            }
            // Chains the final callback; BossState stays unchanged until this stage's animation
            // ends.
            _effectDict[WST.Disperse].GetComponent<PackedSprite>().SetAnimCompleteDelegate(DestroyDisperse1);
        }

        /// <summary>
        /// 摧毁分散阶段2
        /// </summary>
        public void DestroyDisperse1(SpriteBase sprite)
        {
            Destroy(_effectDict[WST.Disperse]);
            _effectDict[WST.Disperse] = null;
            // The disperse chain sets WaitHit only here, after both stages have played.
            _warInsectControl.BossState = WarInsectControl.FireBossState.WaitHit;
        }

        /// <summary>
        /// 摧毁盾牌
        /// </summary>
        public void DestroyShield(SpriteBase sprite)
        {
            // Removes the shield effect and leaves BossState as it is.
            Destroy(_effectDict[WST.Shield]);
            _effectDict[WST.Shield] = null;
        }

        /// <summary>
        /// 摧毁再生
        /// </summary>
        public void DestroyRegeneration(SpriteBase sprite)
        {
            // Removes the regeneration effect and returns the battle flow to WaitHit.
            Destroy(_effectDict[WST.Regeneration]);
            _effectDict[WST.Regeneration] = null;
            _warInsectControl.BossState = WarInsectControl.FireBossState.WaitHit;
        }

        /// <summary>
        /// 摧毁反弹
        /// </summary>
        public void DestroyRebound(SpriteBase sprite)
        {
            Destroy(_effectDict[WST.Rebound]);
            _effectDict[WST.Rebound] = null;
            _warInsectControl.BossState = WarInsectControl.FireBossState.WaitHit;
        }

        /// <summary>
        /// 摧毁恶魔附身阶段1
        /// </summary>
        public void DestroyDemonicPossession0(SpriteBase sprite)
        {
            // Callback for the first demonic-possession stage: swaps it for a second stage on the
            // insect itself.
            Destroy(_effectDict[WST.DemonicPossession]);
            _effectDict[WST.DemonicPossession] = null;
            // The second stage has no animation callback. It stays until Dispose runs or a new
            // DemonicPossession cast destroys it, and Update repositions it every frame meanwhile.
            var demonicPossession1 = Instantiate(Resources.Load("Prefabs/UI/NewSkillEffects/DemonicPossession/DemonicPossession1")) as GameObject;
            demonicPossession1.transform.position = new Vector3(_warInsectControl.transform.position.x + 0.5f, _warInsectControl.transform.position.y, _warInsectControl.transform.position.z);
            if (_warInsectControl.Orientation == "right")
            {
                demonicPossession1.transform.localScale = new Vector3(-demonicPossession1.transform.localScale.x + 0.5f, demonicPossession1.transform.localScale.y, demonicPossession1.transform.localScale.z);
            }
            _effectDict[WST.DemonicPossession] = demonicPossession1;
            // Turns on the per-frame tracking in Update that keeps this stage above the insect.
            IsShowDemonicPossessioned = true;
            _warInsectControl.BossState = WarInsectControl.FireBossState.WaitHit;
        }

        /// <summary>
        /// 摧毁恶魔附身阶段2
        /// </summary>
        public void DestroyDemonicPossession1(SpriteBase sprite)
        {

        }

        /// <summary>
        /// 吸血阶段2
        /// </summary>
        public void ShowVampireEffect1()
        {
            // Starts the second vampire stage over the opposing insect. Callers start it directly;
            // it is not chained from DestroyVampire0, and it writes into the same slot the first
            // stage uses.
            GameObject opposite;
            if (_warInsectControl.Orientation == "right")
            {
                opposite = _warInsectControl.CE.GetWarInsect("left");
            }
            else
            {
                opposite = _warInsectControl.CE.GetWarInsect("right");
            }
            _effectDict[WST.Vampire] = Instantiate(Resources.Load("Prefabs/UI/NewSkillEffects/Vampire/Vampire1")) as GameObject;
            _effectDict[WST.Vampire].transform.position = new Vector3(opposite.transform.position.x + 0.5f, opposite.transform.position.y, opposite.transform.position.z);
            if (_warInsectControl.Orientation == "right")
            {
                _effectDict[WST.Vampire].transform.localScale = new Vector3(-_effectDict[WST.Vampire].transform.localScale.x + 0.5f, _effectDict[WST.Vampire].transform.localScale.y, _effectDict[WST.Vampire].transform.localScale.z);
            }
            // Sets the first animation's loopCycles to 1 so it is bounded and its completion can
            // trigger DestroyVampire1.
            _effectDict[WST.Vampire].GetComponent<PackedSprite>().animations[0].loopCycles = 1;
            _effectDict[WST.Vampire].GetComponent<PackedSprite>().SetAnimCompleteDelegate(DestroyVampire1);
        }

        /// <summary>
        /// 摧毁吸血阶段1
        /// </summary>
        public void DestroyVampire0(SpriteBase sprite)
        {
            // Removes the first vampire stage and sets WaitHit; it does not start the second
            // stage.
            Destroy(_effectDict[WST.Vampire]);
            _effectDict[WST.Vampire] = null;
            _warInsectControl.BossState = WarInsectControl.FireBossState.WaitHit;
        }

        /// <summary>
        /// 摧毁吸血阶段2
        /// </summary>
        public void DestroyVampire1(SpriteBase sprite)
        {
            // Removes the second vampire stage without changing BossState.
            Destroy(_effectDict[WST.Vampire]);
            _effectDict[WST.Vampire] = null;
        }

        /// <summary>
        /// Empties all three skill lists. Live effects, flags and the crit timer are left as they
        /// are, so effects already playing still finish through their callbacks.
        /// </summary>
        public void ClearBuff()
        {
            _statusWarSkills.Clear();
            _initiativeWarSkill.Clear();
            _passiveWarSkill.Clear();
        }

        /// <summary>
        /// 改变状态
        /// </summary>
        private void ChangeState()
        {
            // Sets the WaitHit state used by both the poison callback and the final-crit timer.
            _warInsectControl.BossState = WarInsectControl.FireBossState.WaitHit;
        }

        /// <summary>
        /// 终极暴击释放
        /// </summary>
        private void SupperCritEmit(SpriteBase sprite)
        {
            // Arms the three-second timer in Update; resetting the counter here restarts it if a
            // previous cast was still counting.
            _startTiming = true;
            _supperCritEmitHoldTime = 0;
            // Four bullets fly to the same target with tween times of 0.3, 0.6, 1.0 and 1.2
            // seconds, so they arrive staggered, the last well before the 3-second timer ends.
            CreateSupperCritBullet(0.3f);
            CreateSupperCritBullet(0.6f);
            CreateSupperCritBullet(1.0f);
            CreateSupperCritBullet(1.2f);
            // The charge stage is removed once its bullets are out; the lightning in _thunder
            // remains.
            Destroy(_effectDict[WST.SupperCrit]);
            _effectDict[WST.SupperCrit] = null;
        }

        /// <summary>
        /// 生成终极暴击子弹
        /// </summary>
        private void CreateSupperCritBullet(float time)
        {
            // Each bullet starts 0.5 units right of the insect, like the other effects, and is not
            // tracked in _effectDict.
            var supperCrit1 = Instantiate(Resources.Load("Prefabs/UI/NewSkillEffects/SupperCrit/SupperCrit1")) as GameObject;
            supperCrit1.transform.position = new Vector3(_warInsectControl.transform.position.x + 0.5f, _warInsectControl.transform.position.y, _warInsectControl.transform.position.z);
            if (_warInsectControl.Orientation == "right")
            {
                // Same second-stage mirroring as the chained effects: x = -x + 0.5.
                supperCrit1.transform.localScale = new Vector3(-supperCrit1.transform.localScale.x + 0.5f, supperCrit1.transform.localScale.y, supperCrit1.transform.localScale.z);
            }
            GameObject opposite;
            if (_warInsectControl.Orientation == "right")
            {
                opposite = _warInsectControl.CE.GetWarInsect("left");
            }
            else
            {
                opposite = _warInsectControl.CE.GetWarInsect("right");
            }
            // Tweens the bullet over the given time, with cubic ease in and out, to a point 15
            // units left of the opponent's position. iTween sends the DestroySupperCritBullet
            // message to the tweened object by default, with the bullet passed as its parameter.
            iTween.MoveTo(supperCrit1, iTween.Hash("position", opposite.transform.position - new Vector3(15.0f, 0, 0), "time", time, "easetype", iTween.EaseType.easeInOutCubic, "oncomplete", "DestroySupperCritBullet", "oncompleteparams", supperCrit1));
        }

        public WST Wst
        {
            get { return _wst; }
            set { _wst = value; }
        }

        public void Update()
        {
            // The insect's height comes from its PackedSprite read as a SpriteRoot, looked up by
            // this insect's own orientation; the object sits 0.2 lower on z than the insect.
            if (_skeObj != null)
            {
                GameObject myself = _warInsectControl.CE.GetWarInsect(_warInsectControl.Orientation);
                float myHeight = (myself.GetComponent<PackedSprite>() as SpriteRoot).height;
                _skeObj.transform.position = new Vector3(_warInsectControl.transform.position.x, _warInsectControl.transform.position.y - myHeight / 2.0f, _warInsectControl.transform.position.z - 0.2f);
            }
            // Ends the second poison stage once the tick count reaches its target. Both values
            // start at 0, so the condition holds until TargetHighlyToxicCount is set above
            // HighlyToxicCount. It is checked every frame, so DestroyHighlyToxic1 runs again on
            // each frame the condition still holds.
            if (HighlyToxicCount >= TargetHighlyToxicCount)
            {
                DestroyHighlyToxic1(null);
            }
            // Keeps the second demonic-possession stage centred on the insect, half its sprite
            // height above it and 0.2 lower on z.
            if ((IsShowDemonicPossessioned) && (_effectDict[WST.DemonicPossession] != null))
            {
                GameObject myself = _warInsectControl.CE.GetWarInsect(_warInsectControl.Orientation);
                float myHeight = (myself.GetComponent<PackedSprite>() as SpriteRoot).height;
                _effectDict[WST.DemonicPossession].transform.position = new Vector3(_warInsectControl.transform.position.x, _warInsectControl.transform.position.y + myHeight / 2.0f, _warInsectControl.transform.position.z - 0.2f);
            }
            // Keeps the second poison stage over the opponent each frame, at the same 0.5 x offset
            // used when it was created.
            if ((_updateHighlyToxicEffect) && (_effectDict[WST.HighlyToxic] != null))
            {
                GameObject opposite;
                if (_warInsectControl.Orientation == "right")
                {
                    opposite = _warInsectControl.CE.GetWarInsect("left");
                }
                else
                {
                    opposite = _warInsectControl.CE.GetWarInsect("right");
                }
                _effectDict[WST.HighlyToxic].transform.position = new Vector3(opposite.transform.position.x + 0.5f, opposite.transform.position.y, opposite.transform.position.z);
                if (_warInsectControl.Orientation == "right")
                {
                    // This runs every frame while the second poison stage is tracked. Each call
                    // applies x = -x + 0.5 to the prefab's scale, so x stays at the value set in
                    // DestroyHighlyToxic0 (1 → -0.5).
                    _effectDict[WST.HighlyToxic].transform.localScale = new Vector3(-(Resources.Load("Prefabs/UI/NewSkillEffects/HighlyToxic/HighlyToxic1") as GameObject).transform.localScale.x + 0.5f, _effectDict[WST.HighlyToxic].transform.localScale.y, _effectDict[WST.HighlyToxic].transform.localScale.z);
                }
            }
            
            // Final-crit timer: after 3 seconds of accumulated frame time the battle returns to
            // WaitHit, the lightning is removed and the opponent's HP is capped.
            if (_startTiming)
            {
                _supperCritEmitHoldTime += Time.deltaTime;
                // Compares accumulated seconds, so expiry lands on the first frame at or after 3.0
                // seconds. Any overshoot is dropped when the counter resets.
                if (_supperCritEmitHoldTime >= 3.0f)
                {
                    ChangeState();
                    // The null check lets the timer finish even when no lightning is held.
                    if (_thunder != null)
                    {
                        //去除终结一击效果：闪电
                        Destroy(_thunder);
                        _thunder = null;
                    }
                    GameObject opposite;
                    if (_warInsectControl.Orientation == "right")
                    {
                        opposite = _warInsectControl.CE.GetWarInsect("left");
                    }
                    else
                    {
                        opposite = _warInsectControl.CE.GetWarInsect("right");
                    }

                    // Precondition: the opposing object carries a WarInsectControl with a
                    // WarInsect, whose HP is edited directly.
                    WarInsectControl oppositeControl = opposite.GetComponent<WarInsectControl>();

                    // Caps the opponent's HP at 20% of max without raising it, and the float casts
                    // make the ratio a float division. With MaxHp 500 and Hp 300, the ratio 0.6
                    // exceeds 0.2, so Hp becomes (int)(500 * 0.2) = 100. With Hp 80, the ratio
                    // 0.16 keeps Hp at 80.
                    oppositeControl.WarInsect.Hp = ((float)oppositeControl.WarInsect.Hp / (float)oppositeControl.WarInsect.MaxHp > 0.2f) ? (int)(oppositeControl.WarInsect.MaxHp * 0.2f) : oppositeControl.WarInsect.Hp;
                    // Disarms the timer so the cap and state change happen once per
                    // SupperCritEmit.
                    _startTiming = false;
                    _supperCritEmitHoldTime = 0;
                }
            }
        }

        public void Dispose()
        {
            // Destroys every live effect instance in _effectDict, whichever stage currently
            // occupies each slot. The lightning in _thunder and the crit bullets are held outside
            // the dictionary and are not reached by this loop.
            foreach (var info in _effectDict)
            {
                if (info.Value != null)
                {
                    Destroy(info.Value);
                }
            }
        }
    }
}
