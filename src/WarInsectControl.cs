/*
 * Drives one fighting insect in a two-sided battle, one instance per side. Orientation "left"
 * marks one side, and any other value is treated as the right. Initialize must run before Update,
 * because it creates the skill engine that Update calls every frame; Start creates the ground
 * shadow. An attack runs as a chain of sprite animation-complete callbacks: ToTargetHandle plays
 * the windup, _OnHited reacts the target once per hit, WaitToHit plays the follow-through,
 * __OnHited applies skills and damage, and OnBeHited settles the target's passive skills. Attacker
 * and target pass turns through BossState, which Update advances on timers and on iTween
 * completion messages.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using InsectsWarGame.ObjectScript;
using Assets.InsectsWarGame.Entity;
using InsectsWarGame.Alt;

public class WarInsectControl : MonoBehaviour {

    /// <summary>
    /// Turn states shared with the opposing control, which writes this insect's value when it is
    /// the target. In this file ToTargetHandle acts only in MoveTo and moves to Hit. __OnHited
    /// moves Hit to ComeBackStay, which becomes ComeBack after half a second and then WaitHit when
    /// the return tween completes. The struck insect is set to Hited, then EndStay, which Update
    /// turns into WaitHit after one second. ShowSkillEffect lasts a single frame before becoming
    /// SkillEffectTime.
    /// </summary>
    public enum FireBossState {
        None,
        WaitHit,
        SetMove,
        ShowSkillEffect,
        SkillEffectTime,
        MoveTo,
        UseProp,
        Hit,
        Hited,
        HitWait,
        ComeBack,
        ComeBackStay,
        EndStay,
        Dead
    }

    /// <summary>
    /// Only the exact string "left" selects the left side; every other value takes the right-side
    /// branches, including the mirrored effect offsets and push directions.
    /// </summary>
    public string Orientation = "left";
    /// <summary>
    /// When set, Update keeps the shadow 50 units to the right of the insect instead of directly
    /// under it.
    /// </summary>
    public bool IsMacheteMonster;

    private PackedSprite _objectPackedSprite;
    private GameObject _insectsShadow;
    private GameObject _skillWordTip;
    private Vector3 _oldTargetPosition;
    private WarInsectSkillEngine _warInsectSkillEngine;

    /// <summary>
    /// Seconds counted in ComeBackStay and EndStay; it is reset to 0 whenever either state expires,
    /// so each timer starts fresh.
    /// </summary>
    private float StayTime = 0;

    /// <summary>
    /// Hit effects for upgraded insects, indexed by PlayActionEffect: 0 Batter, 1 Blow, 2 ordinary
    /// common attack, 3 advanced common attack. Initialize hides every entry.
    /// </summary>
    public GameObject[] ACTIVE_EFFECT = new GameObject[0];

    private FireBossState _state;
    private int _currentActionEffectCount;
    /// <summary>
    /// Extra hits left in the current attack, from 0 to 3, counted down by _OnHited.
    /// </summary>
    private int _targetActionEffectCount;

    private WST _skiWordTip;
    private GameObject _actionEffect;
    private bool TargetReactioned = false;

    public Material UpgradedMaterial;
    private WarInsect _warInsect;

    /// <summary>
    /// When set, Initialize, Start and Update return at once, so the skill engine and the shadow
    /// are never created.
    /// </summary>
    public bool TEST;
    /// <summary>
    /// Destination for strike and dive tweens; ScorpionDefaultVector and LocustDefaultVector hold
    /// where the Scorpion and the Locust go back to after an advanced attack.
    /// </summary>
    public Vector3 TargetVector;
    public Vector3 ScorpionDefaultVector;
    public Vector3 LocustDefaultVector;

    public WarInsectSkillEngine WarInsectSkillEngine {
        get { return _warInsectSkillEngine; }
    }

    public WarInsect WarInsect {
        get {
            return _warInsect;
        }
        set {
            // A null assignment is ignored and the previous insect is kept.
            if (value != null) {
                _warInsect = value;
            }
        }
    }

    /// <summary>
    /// Damage of the current attack. __OnHited lowers it by defence and floors it at 0, so after a
    /// hit it holds the amount actually dealt.
    /// </summary>
    public int CurrentDamage {
        get;
        set;
    }

    public FireBossState BossState {
        get {
            return _state;
        }
        set {
            _state = value;
        }
    }

    public WST SkiWordTip {
        get { return _skiWordTip; }
        set { _skiWordTip = value; }
    }

    public ControlEngine CE {
        get;
        set;
    }
   
    /// <summary>
    /// Suit aura created by Initialize; Update shows it only while this insect is in WaitHit.
    /// </summary>
    public GameObject SuitsEffect {
        get;
        set;
    }

    /// <summary>
    /// Sets the insect up for a battle. Each ACTIVE_EFFECT entry is dereferenced, and CE is read
    /// when a suit aura is made, so both must be in place before the call.
    /// </summary>
    public void Initialize(string orientation) {
        if (TEST) {
            return;
        }
        for (int i = 0; i < ACTIVE_EFFECT.Length; i++) { ACTIVE_EFFECT[i].SetActiveRecursively(false); }

        Orientation = orientation;

        //自身动作图集
        WarInsect.WarInsectSprite = GetComponent<PackedSprite>();

        //初始化位置
        if (Orientation == "left") {
            // Both sides take y from the left-side default table. Only x differs (-55 or 75), and
            // z is -2.
            transform.localPosition = new Vector3(-55,
                GameInfo.LeftWarInsectDefaultVector[WarInsect.WarInsectType].y,
                -2);
        }
        else {
            transform.localPosition = new Vector3(75,
                GameInfo.LeftWarInsectDefaultVector[WarInsect.WarInsectType].y,
                -2);
        }

        //初始化技能引擎
        _warInsectSkillEngine = new WarInsectSkillEngine(this);

        //开始待机
        WarInsect.WarInsectBeAction(WarInsect.WarInsectAction.Ready, 0);

        // b stays true only with at least three equipments that all have IsSuit == 1. Two pieces,
        // or three with one at 0, leave it false.
        bool b = true;
        if (WarInsect.WarInsectEquipments.Count >= 3) {
            for (int k = 0; k < WarInsect.WarInsectEquipments.Count; k++) {
                if (WarInsect.WarInsectEquipments[k].IsSuit != 1) {
                    b = false;
                    break;
                }
            }
        }
        else {
            b = false;
        }

        // Only a full suit re-derives SuiteIndex from the first equipment's name. If no key
        // matches, SuiteIndex keeps its earlier value.
        if (b) {
            // The first key that the name contains decides, so "GuaiSheng" is not taken for
            // "Sheng" nor "Xian" for "Xia".
            if (WarInsect.WarInsectEquipments[0].Name.Contains("Mo")) {
                WarInsect.SuiteIndex = 5;
            }
            else if (WarInsect.WarInsectEquipments[0].Name.Contains("Jing")) {
                WarInsect.SuiteIndex = 4;
            }
            else if (WarInsect.WarInsectEquipments[0].Name.Contains("GuaiSheng")) {
                WarInsect.SuiteIndex = 3;
            }
            else if (WarInsect.WarInsectEquipments[0].Name.Contains("Xian")) {
                WarInsect.SuiteIndex = 0;
            }
            else if (WarInsect.WarInsectEquipments[0].Name.Contains("Xia")) {
                WarInsect.SuiteIndex = 1;
            }
            else if (WarInsect.WarInsectEquipments[0].Name.Contains("Sheng")) {
                WarInsect.SuiteIndex = 2;
            }
        }



        // An insect already flagged HaveSuite gets the aura even without a full suit found here,
        // using its stored SuiteIndex. Indices 0 to 5 pick prefabs SEA to SEF and the same slot of
        // SUITS_EFFECT_MATERIAL.
        if (WarInsect.HaveSuite || b) {
            switch (WarInsect.SuiteIndex) {
                case 0:
                    SuitsEffect = Instantiate(Resources.Load("Prefabs/WarInsects/SuitsEffects/SEA")) as GameObject;
                    break;
                case 1:
                    SuitsEffect = Instantiate(Resources.Load("Prefabs/WarInsects/SuitsEffects/SEB")) as GameObject;
                    break;
                case 2:
                    SuitsEffect = Instantiate(Resources.Load("Prefabs/WarInsects/SuitsEffects/SEC")) as GameObject;
                    break;
                case 3:
                    SuitsEffect = Instantiate(Resources.Load("Prefabs/WarInsects/SuitsEffects/SED")) as GameObject;
                    break;
                case 4:
                    SuitsEffect = Instantiate(Resources.Load("Prefabs/WarInsects/SuitsEffects/SEE")) as GameObject;
                    break;
                case 5:
                    SuitsEffect = Instantiate(Resources.Load("Prefabs/WarInsects/SuitsEffects/SEF")) as GameObject;
                    break;
            }
            TexturesManagerAdvance.LoadAsset(CE.SUITS_EFFECT_MATERIAL[WarInsect.SuiteIndex]);
            // Shrinks x and y to 0.8 and puts the aura 35 units above the insect, the same offset
            // Update keeps while the aura follows it.
            SuitsEffect.transform.localScale = new Vector3(0.8f, 0.8f, SuitsEffect.transform.localScale.z);
            SuitsEffect.transform.localPosition = new Vector3 (transform.localPosition.x, 
                transform.localPosition.y +35,
                transform.localPosition.z);
        }
    }

    /// <summary>
    /// The shadow is made here rather than in Initialize, so Update depends on Start having run.
    /// </summary>
    void Start () {
        if (!TEST) {
            _insectsShadow = Instantiate(Resources.Load("Prefabs/WarInsects/InsectsShadow")) as GameObject;
        }
	}

    /// <summary>
    /// Ticks the skill engine, syncs the aura and the shadow, then advances the timed states.
    /// Initialize must have run first, because _warInsectSkillEngine is null until then.
    /// </summary>
    void Update () {

        if (TEST) {
            return;
        }

        _warInsectSkillEngine.Update();

        // The aura shows only in WaitHit, tracking the insect every frame, and is hidden in all
        // other states. Activation is switched only when it changes.
        if (SuitsEffect != null) {
            if (BossState == FireBossState.WaitHit) {
                if (!SuitsEffect.active) {
                    SuitsEffect.SetActiveRecursively(true);
                }
                SuitsEffect.transform.localPosition = new Vector3(transform.localPosition.x,
                    transform.localPosition.y + 35,
                    transform.localPosition.z);
            }
            else {
                if (SuitsEffect.active) {
                    SuitsEffect.SetActiveRecursively(false);
                }
            }
        }

        // The shadow follows x only and keeps its own y and z, so it stays on the ground line
        // while the insect rises or dives.
        _insectsShadow.transform.position = new Vector3(IsMacheteMonster ? transform.position.x + 50: transform.position.x, _insectsShadow.transform.position.y, _insectsShadow.transform.position.z);
        switch (_state) {
            case FireBossState.None:
                break;
            case FireBossState.WaitHit:
                break;
            case FireBossState.SetMove:
                break;
            case FireBossState.ShowSkillEffect:
                _state = FireBossState.SkillEffectTime;
                break;
            case FireBossState.SkillEffectTime:
                break;
            case FireBossState.MoveTo:
                break;
            case FireBossState.Hit:
                break;
            case FireBossState.HitWait:
                break;
            case FireBossState.Hited:
                break;
            case FireBossState.ComeBackStay:
                // After more than 0.5 s in ComeBackStay the attacker heads home. The target is
                // tweened back to the position recorded when it was pushed, and the attacker plays
                // Backward.
                StayTime += Time.deltaTime;
                if (StayTime > 0.5f) {
                    StayTime = 0;
                    BossState = FireBossState.ComeBack;
                    WarInsectMoveBack(0);
                    WarInsect.WarInsectBeAction(WarInsect.WarInsectAction.Backward, 0);
                    if (Orientation == "left") {
                        // When the 1 s tween ends, iTween sends the ChangeState message to this
                        // object by name, which returns it to WaitHit and Ready. Renaming
                        // ChangeState stops this return.
                        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(GameInfo.LeftWarInsectDefaultVector[WarInsect.WarInsectType].x,
                            GameInfo.LeftWarInsectDefaultVector[WarInsect.WarInsectType].y
                            , transform.localPosition.z), "time", 1f, "oncomplete", "ChangeState"));
                    }
                    else {
                        // In MacheteMonster mode the right insect returns to the fixed point (50,
                        // -29). Otherwise x comes from the right-side table and y from the
                        // left-side table, as in Initialize.
                        if (ControlEngine.Mode == InsectsWarMode.MacheteMonster) {
                            iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(50, -29, transform.localPosition.z), "time", 1f, "oncomplete", "ChangeState"));
                        }
                        else {
                            iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(GameInfo.RightWarInsectDefaultVector[WarInsect.WarInsectType].x,
                            GameInfo.LeftWarInsectDefaultVector[WarInsect.WarInsectType].y
                            , transform.localPosition.z), "time", 1f, "oncomplete", "ChangeState"));
                        }
                    }
                }
                break;
            case FireBossState.ComeBack:
                break;
            case FireBossState.EndStay:
                // Used by the struck insect: one second after OnBeHited sets EndStay, it goes back
                // to WaitHit.
                StayTime += Time.deltaTime;
                if (StayTime > 1.0f) {
                    StayTime = 0;
                    BossState = FireBossState.WaitHit;
                }
                break;
            default:
                break;
        }
    }

    public WarInsect.WarInsectAction HitAction {
        get;
        set;
    }

    public WarInsect.WarInsectAction BeHitedAction {
        get;
        set;
    }

    private WarInsectControl TargetWarInsectControl {
        get;
        set;
    }

    //碰撞检测
    void OnTriggerEnter(Collider collider) {
    }

    //目标对象被打击
    private void TargetWarInsectReaction() {
        // Runs once per hit on the target. It plays the hit reaction, marks the target Hited, and
        // freezes and shakes it when that animation ends. The position recorded below is where
        // WarInsectMoveBack later returns the target, and each call re-records it from wherever
        // the target is at that moment.
        TargetWarInsectControl.WarInsect.WarInsectBeAction(BeHitedAction, -1);
        TargetWarInsectControl.BossState = FireBossState.Hited;

        //被打击后颤动
        TargetWarInsectControl.WarInsect.WarInsectSprite.SetAnimCompleteDelegate(BeHitedAnimCompleteShake);
        _oldTargetPosition = TargetWarInsectControl.gameObject.transform.position;
        // Pushes the target 15 units away from the attacker in 0.3 s: toward +x when the attacker
        // is on the left, toward -x when it is on the right.
        if (Orientation == "left") {
            iTween.MoveTo(TargetWarInsectControl.gameObject, _oldTargetPosition + new Vector3(15, 0, 0), 0.3f);
        }
        else {
            iTween.MoveTo(TargetWarInsectControl.gameObject, _oldTargetPosition + new Vector3(-15, 0, 0), 0.3f);
        }
    }
    private void WarInsectMoveBack(float delay) {
        // Returns the target to the position recorded by the last TargetWarInsectReaction.
        iTween.MoveTo(TargetWarInsectControl.gameObject, iTween.Hash("position", _oldTargetPosition, "delay", delay, "time", 0.3f));
    }
    private void WarInsectiTweenStop() {
        // Stops every tween on the target, which cancels a running push or shake before the final
        // hit reaction.
        iTween.Stop(TargetWarInsectControl.gameObject);
    }
    private void BeHitedAnimCompleteShake(SpriteBase sprit) {
        TargetWarInsectControl.WarInsect.WarInsectSprite.StopAnim();
        // Holds the last frame of the target's default animation (with 8 frames it shows frame 7),
        // then shakes the target vertically by 1 unit for 3 s.
        TargetWarInsectControl.WarInsect.WarInsectSprite.SetCurFrame(TargetWarInsectControl.WarInsect.WarInsectSprite.animations[TargetWarInsectControl.WarInsect.WarInsectSprite.defaultAnim].GetFrameCount() - 1);
        iTween.ShakePosition(TargetWarInsectControl.gameObject, iTween.Hash("amount", new Vector3(0, 1, 0), "time", 3f));
    }
    public void ToTargetHandle(GameObject target) {
        // A call in any state other than MoveTo does nothing, so a second attack cannot start in
        // the middle of a strike.
        if(_state == FireBossState.MoveTo) {
            WarInsectControl warInsectControl = target.GetComponent<WarInsectControl>();
            TargetWarInsectControl = warInsectControl;
                _currentActionEffectCount = 0;

                _state = FireBossState.Hit;
                // Reads this side's own rotary result. Only an Even result grants extra hits.
                RotaryTableResultData rtrd = Orientation == "left" ? CE.RotaryTableEngine.LeftRotaryTableResultData : CE.RotaryTableEngine.RightRotaryTableResultData;
                if (rtrd.ResultType == CardFlop.FlopResultType.Even) {
                    // Extra hits are BatterAndBurstValue - 1, capped at 3: 5 gives 3, 3 gives 2, 1
                    // gives 0. A value of 0 gives -1, which _OnHited treats the same as 0.
                    _targetActionEffectCount = rtrd.BatterAndBurstValue - 1 >= 3 ? 3 
                        : rtrd.BatterAndBurstValue - 1;
                }
                else {
                    _targetActionEffectCount = 0;
                }

                //播放击打动画
                switch (HitAction) {
                    // Plays phase 0 of the attack. An upgraded insect whose side has
                    // AdvanceCommonAttacks set turns a common attack into Nirvana0.
                    case WarInsect.WarInsectAction.CommonAttacks:
                        if (WarInsect.IsUpgradedVersion) {
                            if (Orientation == "left") {
                                if (CE.RotaryTableEngine.LeftRotaryTableResultData.AdvanceCommonAttacks) {
                                    WarInsect.WarInsectBeAction(WarInsect.WarInsectAction.Nirvana0, _targetActionEffectCount);
                                }
                                else {
                                    WarInsect.WarInsectBeAction(WarInsect.WarInsectAction.CommonAttacks0, _targetActionEffectCount);
                                }
                            }
                            else {
                                if (CE.RotaryTableEngine.RightRotaryTableResultData.AdvanceCommonAttacks) {
                                    WarInsect.WarInsectBeAction(WarInsect.WarInsectAction.Nirvana0, _targetActionEffectCount);
                                }
                                else {
                                    WarInsect.WarInsectBeAction(WarInsect.WarInsectAction.CommonAttacks0, _targetActionEffectCount);
                                }
                            }
                        }
                        else {
                            WarInsect.WarInsectBeAction(WarInsect.WarInsectAction.CommonAttacks0, _targetActionEffectCount);
                        }
                        break;
                    case WarInsect.WarInsectAction.Batter:
                        WarInsect.WarInsectBeAction(WarInsect.WarInsectAction.Batter0, _targetActionEffectCount);
                        break;
                    case WarInsect.WarInsectAction.Blow:
                        WarInsect.WarInsectBeAction(WarInsect.WarInsectAction.Blow0, _targetActionEffectCount);
                        break;
                    case WarInsect.WarInsectAction.Nirvana:
                        WarInsect.WarInsectBeAction(WarInsect.WarInsectAction.Nirvana0, _targetActionEffectCount);
                        break;
                    default:
                        break;
                }


                //判断普通攻击的
                //攻击动画播放结束时，等待被打击，
                WarInsect.WarInsectSprite.SetAnimCompleteDelegate(_OnHited);

            // Upgraded insects show their effect at once. For an advanced attack they also move
            // according to type: Mantis rises 50 in 0.8 s and then dives to TargetVector. Scorpion
            // strikes TargetVector in 0.6 s and then backs off 20 units toward its own side.
            // Locust rises 60 and then returns to its start (left side) or dives to TargetVector
            // (right side).
            if (WarInsect.IsUpgradedVersion) {
                PlayActionEffect();

                if (Orientation == "left") {
                    if (CE.RotaryTableEngine.LeftRotaryTableResultData.AdvanceCommonAttacks) {
                        if (WarInsect.WarInsectType == WarInsectType.Mantis) {
                            iTween.MoveTo(gameObject, iTween.Hash("position", gameObject.transform.position + new Vector3(0, 50, 0), "time", 0.8f, "oncomplete", "MantisMoveToTarget"));
                        }
                        if (WarInsect.WarInsectType == WarInsectType.Scorpion) {
                            ScorpionDefaultVector = TargetVector - new Vector3(20, 0, 0);
                            iTween.MoveTo(gameObject, iTween.Hash("position", TargetVector, "time", 0.6f, "oncomplete", "ScorpionMoveToTarget"));
                        }
                        if (WarInsect.WarInsectType == WarInsectType.Locust) {
                            LocustDefaultVector = gameObject.transform.position;
                            iTween.MoveTo(gameObject, iTween.Hash("position", gameObject.transform.position + new Vector3(0, 60, 0), "time", 0.8f, "oncomplete", "LocustMoveToTarget2"));
                        }
                    }
                    // A Locust Blow rises 60 units in 0.3 s and then dives to TargetVector, on
                    // either side.
                    if (HitAction == WarInsect.WarInsectAction.Blow && WarInsect.WarInsectType == WarInsectType.Locust) {
                        iTween.MoveTo(gameObject, iTween.Hash("position", gameObject.transform.position + new Vector3(0, 60, 0), "time", 0.3f, "oncomplete", "LocustMoveToTarget"));
                    }
                }
                else {
                    if (CE.RotaryTableEngine.RightRotaryTableResultData.AdvanceCommonAttacks) {
                        if (WarInsect.WarInsectType == WarInsectType.Mantis) {
                            iTween.MoveTo(gameObject, iTween.Hash("position", gameObject.transform.position + new Vector3(0, 50, 0), "time", 0.8f, "oncomplete", "MantisMoveToTarget"));
                        }
                        if (WarInsect.WarInsectType == WarInsectType.Scorpion) {
                            ScorpionDefaultVector = TargetVector + new Vector3(20, 0, 0);
                            iTween.MoveTo(gameObject, iTween.Hash("position", TargetVector, "time", 0.6f, "oncomplete", "ScorpionMoveToTarget"));
                        }
                        if (WarInsect.WarInsectType == WarInsectType.Locust) {
                            LocustDefaultVector = gameObject.transform.position;
                            iTween.MoveTo(gameObject, iTween.Hash("position", gameObject.transform.position + new Vector3(0, 60, 0), "time", 0.3f, "oncomplete", "LocustMoveToTarget"));
                        }
                    }
                    if (HitAction == WarInsect.WarInsectAction.Blow && WarInsect.WarInsectType == WarInsectType.Locust) {
                        iTween.MoveTo(gameObject, iTween.Hash("position", gameObject.transform.position + new Vector3(0, 60, 0), "time", 0.3f, "oncomplete", "LocustMoveToTarget"));
                    }
                }
            }

                //停止目标动作 
                TargetWarInsectControl.WarInsect.WarInsectSprite.StopAnim();
        }
    }
    //打击移动
    private void MantisMoveToTarget() {
        // These methods run as iTween completion messages named by string in ToTargetHandle, so
        // their names must match those strings.
        iTween.MoveTo(gameObject, iTween.Hash("position", TargetVector, "time", 0.2f));
    }
    private void ScorpionMoveToTarget() {
        iTween.MoveTo(gameObject, iTween.Hash("position", ScorpionDefaultVector, "time", 0.6f));
    }
    private void LocustMoveToTarget() {
        iTween.MoveTo(gameObject, iTween.Hash("position", TargetVector, "time", 0.2f));
    }
    private void LocustMoveToTarget2() {
        // Returns the Locust to the start stored in LocustDefaultVector after waiting 1.5 s.
        iTween.MoveTo(gameObject, iTween.Hash("position", LocustDefaultVector, "delay", 1.5f, "time", 0.2f));
    }
    //玩打击动画特效
    private void PlayActionEffect() {
        // Plays the hit sound on every call. Upgraded insects switch on one ACTIVE_EFFECT object;
        // others spawn a one-shot effect sprite placed with the per-type, per-action offset table.
        Sound.Instance.PlayOneShot("Sounds/War/hit");


        if (WarInsect.IsUpgradedVersion) {
            if (HitAction == WarInsect.WarInsectAction.CommonAttacks) {
                if (Orientation == "left") {
                    if (CE.RotaryTableEngine.LeftRotaryTableResultData.AdvanceCommonAttacks) {
                        ACTIVE_EFFECT[3].active = true;
                    }
                    else {
                        ACTIVE_EFFECT[2].active = true;
                    }
                }
                else {
                    if (CE.RotaryTableEngine.RightRotaryTableResultData.AdvanceCommonAttacks) {
                        ACTIVE_EFFECT[3].active = true;
                    }
                    else {
                        ACTIVE_EFFECT[2].active = true;
                    }
                }
            }

            if (HitAction == WarInsect.WarInsectAction.Batter) {
                ACTIVE_EFFECT[0].active = true;
            }
            if (HitAction == WarInsect.WarInsectAction.Blow) {
                ACTIVE_EFFECT[1].active = true;
            }
        }
        //使用打击特效
        else {
            // The effect destroys itself when animation 0 ends, so each hit can spawn a new one
            // without any cleanup here.
            _actionEffect = ControlEngine.GetInsectWarActionEffectByType(WarInsect.WarInsectType, HitAction, Orientation == "left" ? true : false);

            _actionEffect.GetComponent<PackedSprite>().PlayAnim(0);
            _actionEffect.GetComponent<PackedSprite>().animations[0].onAnimEnd = UVAnimation.ANIM_END_ACTION.Destroy;
            Vector3 scope = GameInfo.InsectWarEffectsVector[WarInsect.WarInsectType][HitAction];
            if (Orientation == "left") {
                _actionEffect.transform.position = transform.position + scope;
            }
            else {
                // The right side mirrors the table offset in x and flips the sprite: an offset of
                // (20, 10, 0) becomes (-20, 10, 0).
                _actionEffect.transform.position = transform.position + new Vector3(-scope.x, scope.y, scope.z);
                _actionEffect.transform.localScale = new Vector3(-_actionEffect.transform.localScale.x, _actionEffect.transform.localScale.y, _actionEffect.transform.localScale.z);
            }
            // Depth is forced to -9.5, whatever z the offset gave.
            _actionEffect.transform.position = new Vector3(_actionEffect.transform.position.x, _actionEffect.transform.position.y, -9.5f);
        }
    }
    //等待被打击动画播放完毕，造成伤害
    private void WaitToHit() {
        // Called once all extra hits are done. Plays phase 1, the follow-through, choosing
        // Nirvana1 by the same AdvanceCommonAttacks test used for phase 0. Nirvana and the
        // non-attack actions start nothing new.
        switch (HitAction) {
            case WarInsect.WarInsectAction.Ready:
                break;
            case WarInsect.WarInsectAction.CommonAttacks:
                if (WarInsect.IsUpgradedVersion) {
                    if (Orientation == "left") {
                        if (CE.RotaryTableEngine.LeftRotaryTableResultData.AdvanceCommonAttacks) {
                            WarInsect.WarInsectBeAction(WarInsect.WarInsectAction.Nirvana1, 0);
                        }
                        else {
                            WarInsect.WarInsectBeAction(WarInsect.WarInsectAction.CommonAttacks1, 0);
                        }
                    }
                    else {
                        if (CE.RotaryTableEngine.RightRotaryTableResultData.AdvanceCommonAttacks) {
                            WarInsect.WarInsectBeAction(WarInsect.WarInsectAction.Nirvana1, 0);
                        }
                        else {
                            WarInsect.WarInsectBeAction(WarInsect.WarInsectAction.CommonAttacks1, 0);
                        }
                    }
                }
                else {
                    WarInsect.WarInsectBeAction(WarInsect.WarInsectAction.CommonAttacks1, 0);
                }
                break;
            case WarInsect.WarInsectAction.Batter:
                WarInsect.WarInsectBeAction(WarInsect.WarInsectAction.Batter1, 0);
                break;
            case WarInsect.WarInsectAction.Blow:
                WarInsect.WarInsectBeAction(WarInsect.WarInsectAction.Blow1, 0);
                break;
            case WarInsect.WarInsectAction.Nirvana:
                break;
            case WarInsect.WarInsectAction.BeHited:
                break;
            case WarInsect.WarInsectAction.Dodge:
                break;
            case WarInsect.WarInsectAction.Block:
                break;
            default:
                break;
        }

        // Both sides' advance flags are cleared after phase 1 starts, so an advance covers a
        // single attack. This must stay after the switch above, which still reads the flags.
        if (CE.RotaryTableEngine.LeftRotaryTableResultData.AdvanceCommonAttacks) {
            CE.RotaryTableEngine.LeftRotaryTableResultData.AdvanceCommonAttacks = false;
        }
        if (CE.RotaryTableEngine.RightRotaryTableResultData.AdvanceCommonAttacks) {
            CE.RotaryTableEngine.RightRotaryTableResultData.AdvanceCommonAttacks = false;
        }

        // The end of phase 1 leads to __OnHited, where damage is dealt.
        WarInsect.WarInsectSprite.SetAnimCompleteDelegate(__OnHited);
    }
    //动作播放环节 播放打击的特效
    private void _OnHited(SpriteBase sprite) {
        // Each end of the phase-0 or Batter0 animation counts as one hit. With 2 extra hits this
        // runs three times: twice it replays Batter0 and re-registers itself, and the third time
        // it calls WaitToHit.
        TargetWarInsectReaction();
            TargetReactioned = true;

            //打击特效 
            if (!WarInsect.IsUpgradedVersion) {
                // Non-upgraded insects spawn their effect here on every hit. Upgraded ones already
                // showed it in ToTargetHandle and repeat it only for the extra hits.
                PlayActionEffect();
            }
            //连续x次打击
            if (_targetActionEffectCount > 0) {
                _targetActionEffectCount--;
                WarInsect.WarInsectBeAction(WarInsect.WarInsectAction.Batter0, 0);
                WarInsect.WarInsectSprite.SetAnimCompleteDelegate(_OnHited);

                if (WarInsect.IsUpgradedVersion) {//黑卡特效
                    PlayActionEffect();
                }
            }
            else {
                WaitToHit();
            }
    }
    //等待被击打环节，等待播放完动作 造成伤害
    void __OnHited(SpriteBase sprite) {
        // Runs at the end of phase 1. A right insect found in WaitHit is moved to Hit so it still
        // deals damage. The rest runs only in Hit, and switching to ComeBackStay starts the return
        // timer in Update.
        if (_state == FireBossState.WaitHit && Orientation == "right") {
            _state = FireBossState.Hit;
        }
        if (_state == FireBossState.Hit) {
            TargetReactioned = false;
            _state = FireBossState.ComeBackStay;
            // Cancels the push and the shake, so the target's BeHitedAction and OnBeHited start
            // from rest.
            WarInsectiTweenStop();
            TargetWarInsectControl.WarInsect.WarInsectBeAction(BeHitedAction, 0);
            TargetWarInsectControl.WarInsect.WarInsectSprite.SetAnimCompleteDelegate(OnBeHited);

            WarInsect.WarInsectBeAction(WarInsect.WarInsectAction.Ready, 0);
            WarInsect warInsect = TargetWarInsectControl.WarInsect;
            //效果:吸血
            if (WarInsectSkillEngine.InitiativeWarSkill.Count > 0) {
                RotaryTableResultData rotaryTableResultData = null;
                if (Orientation == "left") {
                    rotaryTableResultData = CE.RotaryTableEngine.LeftRotaryTableResultData;
                }
                else {
                    rotaryTableResultData = CE.RotaryTableEngine.RightRotaryTableResultData;
                }
                if (WarInsectSkillEngine.InitiativeWarSkill[0] == WST.Vampire && rotaryTableResultData.ResultType == CardFlop.FlopResultType.Even) {
                    print(Orientation + "01:" + WarInsect.Hp);
                    WarInsect.Hp += CurrentDamage;
                    if (WarInsect.Hp >= WarInsect.MaxHp) {
                        WarInsect.Hp = WarInsect.MaxHp;
                    }
                    _warInsectSkillEngine.ShowVampireEffect1();
                    print(Orientation + "02:" + WarInsect.Hp);
                    _warInsectSkillEngine.InitiativeWarSkill.Remove(_warInsectSkillEngine.InitiativeWarSkill[0]);
                }
            }


            // rtrd is the target's side result. Rebound, as the target's first passive skill, hits
            // the attacker with the same undefended CurrentDamage (no floor is applied here) and
            // is then removed.
            RotaryTableResultData rtrd = null;
            if (Orientation == "left") {
                rtrd = CE.RotaryTableEngine.RightRotaryTableResultData;
            }
            else {
                rtrd = CE.RotaryTableEngine.LeftRotaryTableResultData;
            }

            //效果:反弹
            if (TargetWarInsectControl.WarInsectSkillEngine.PassiveWarSkill.Count > 0 &&
                TargetWarInsectControl.WarInsectSkillEngine.PassiveWarSkill[0] == WST.Rebound &&
                rtrd.ResultType == CardFlop.FlopResultType.Even) {
                TargetWarInsectControl.WarInsectSkillEngine.ShowSkillEffects(WST.Rebound);
                WarInsect.Hp -= CurrentDamage;//反弹伤害给攻击方
                print("active rebound!");
                TargetWarInsectControl.WarInsectSkillEngine.PassiveWarSkill.Remove(TargetWarInsectControl.WarInsectSkillEngine.PassiveWarSkill[0]);
            }

            //计算防御减伤
            if (TargetWarInsectControl.Orientation == "left") {
                // A left target draws on the local player and LeftProps, a right target on
                // TargetPlayer and RightProps. Only q[0] is read.
                if (CE.RotaryTableEngine.RightRotaryTableResultData.ResultType == CardFlop.FlopResultType.Even) {
                    float[] q = new float[2];
                    q = TargetWarInsectControl.CE.ExtractPropData(GameInfo.localPlayer,WST.Defense, TargetWarInsectControl.CE.LeftProps, true);
                    // Defence only reduces damage when the attacker's side got an Even result: a
                    // batter, whose damage ControlEngine works out without defence. The absorbed
                    // amount is truncated: Defense 50 with q[0] 0.3 absorbs 15, so a 40-point hit
                    // becomes 25.
                    int absorbedDamage = (int)(warInsect.Defense * q[0]);
                    CurrentDamage -= absorbedDamage;
                }
                //计算受伤
                warInsect.Hp = warInsect.Hp - ((CurrentDamage < 0 ? (CurrentDamage = 0) : CurrentDamage));

                //左受伤提示
                ShowAttackScoresTip(new Vector3(-40, 40, -9.49f), CurrentDamage);
            }
            else {
                if (CE.RotaryTableEngine.LeftRotaryTableResultData.ResultType == CardFlop.FlopResultType.Even) {
                    float[] q = new float[2];
                    q = TargetWarInsectControl.CE.ExtractPropData(TargetWarInsectControl.CE.TargetPlayer, WST.Defense, TargetWarInsectControl.CE.RightProps, false);
                    int absorbedDamage = (int)(warInsect.Defense * q[0]);
                    CurrentDamage -= absorbedDamage;
                }
                // In both branches negative damage is written back as 0 before it is dealt, so the
                // tip shows 0 when defence absorbs the whole hit. A right target still alive
                // starts the star-slice run on the main camera's ControlEngine.
                warInsect.Hp = warInsect.Hp - ((CurrentDamage < 0 ? (CurrentDamage = 0) : CurrentDamage));
                if (warInsect.Hp > 0) {
                    Camera.main.GetComponent<ControlEngine>().StarSliceEngineInstance.StartRun();
                }
                //右受伤提示
                ShowAttackScoresTip(new Vector3(30, 40, -9.49f), CurrentDamage);
            }
        }
    }
    /// <summary>
    /// Empty handler installed by OnBeHited, so later animation ends on the target no longer rerun
    /// OnBeHited.
    /// </summary>
    private void ActionOver(SpriteBase sprite) {
    }
    //被攻击完毕 处理后续
    void OnBeHited(SpriteBase sprite) {
        //播放被击打动画结束后，
        //1.检测是否有防御技能需要播放！防御技能
        //2.被击打动画播放结束后，返回到待机状态，并且改为ready 等待胜负开奖结果
        if (TargetWarInsectControl != null) {
            // The target waits one second in EndStay before returning to WaitHit.
            TargetWarInsectControl.BossState = FireBossState.EndStay;
        }

        //效果:防御
        if (TargetWarInsectControl.WarInsectSkillEngine.PassiveWarSkill.Count > 0) {
            // Shield, as the target's first passive skill with the target's side Even, shows its
            // effect and is consumed; it changes no Hp here. Because Shield is removed first, a
            // Regeneration behind it becomes first and can fire in the same call.
            RotaryTableResultData rtrd = null;
            if (Orientation == "left") {
                rtrd = CE.RotaryTableEngine.RightRotaryTableResultData;
            }
            else {
                rtrd = CE.RotaryTableEngine.LeftRotaryTableResultData;
            }
            if (TargetWarInsectControl.WarInsectSkillEngine.PassiveWarSkill[0] == WST.Shield &&
                rtrd.ResultType == CardFlop.FlopResultType.Even) {
                TargetWarInsectControl.WarInsectSkillEngine.ShowSkillEffects(WST.Shield);
                TargetWarInsectControl.WarInsectSkillEngine.PassiveWarSkill.Remove(TargetWarInsectControl.WarInsectSkillEngine.PassiveWarSkill[0]);
            }
        }
        //效果:重生
        if (TargetWarInsectControl.WarInsectSkillEngine.PassiveWarSkill.Count > 0 &&
            TargetWarInsectControl.WarInsectSkillEngine.PassiveWarSkill[0] == WST.Regeneration && TargetWarInsectControl.WarInsect.Hp == 0) {
            // Regeneration needs the target's Hp to be exactly 0. It restores a tenth of this
            // attacking insect's MaxHp, truncated: 250 gives 25.
            TargetWarInsectControl.WarInsectSkillEngine.ShowSkillEffects(WST.Regeneration);
            TargetWarInsectControl.WarInsectSkillEngine.PassiveWarSkill.Remove(TargetWarInsectControl.WarInsectSkillEngine.PassiveWarSkill[0]);
            TargetWarInsectControl.WarInsect.Hp = (int)(WarInsect.MaxHp * 0.1f);
        }

        // A target with Hp of 0 or more goes back to Ready.
        if (TargetWarInsectControl.WarInsect.Hp >= 0) {
            TargetWarInsectControl.WarInsect.WarInsectBeAction(WarInsect.WarInsectAction.Ready, 0);
        }

        TargetWarInsectControl.WarInsect.WarInsectSprite.SetAnimCompleteDelegate(ActionOver);
    }

    void ChangeState() {
        // Reached by name as the iTween completion message of the return tween started in Update.
        _state = FireBossState.WaitHit;
        WarInsect.WarInsectBeAction(WarInsect.WarInsectAction.Ready,0);
    }

    private void ShowActionTip(Vector3 position, WarInsect.WarInsectAction action) {
    }

    public void ShowSkillWordTip(Vector3 position, WST wst) {
    }

    private void DestroySkillWordTip() {
        if (_skillWordTip != null) {
            Destroy(_skillWordTip);
        }
    }

    //受击伤数量提示DEMO
    public void ShowAttackScoresTip(Vector3 position, int score) {
        // A score of 0 goes to ShowActionTip, whose body is empty, so a fully absorbed hit shows
        // no number.
        if (score == 0) {
            ShowActionTip(transform.position, WarInsect.WarInsectAction.Dodge);
        }
        else {
            // The number appears 18 units above position and drifts 300 units over 3 s with
            // ease-in-out: rightward for a left insect, leftward for a right one. DestoryActionTip
            // is named as the completion message, with the tip as its parameter.
            GameObject attackScoresTip = CE.GetAttackScoresTip(position + new Vector3(0, 18, 0), score, false);
            if (Orientation == "left") {
                iTween.MoveTo(attackScoresTip, iTween.Hash("position", new Vector3(attackScoresTip.transform.position.x + 300, attackScoresTip.transform.position.y, attackScoresTip.transform.position.z),
                    "time", 3f, "easetype", iTween.EaseType.easeInOutQuad, "oncomplete", "DestoryActionTip", "oncompleteparams", attackScoresTip));
            }
            else {
                iTween.MoveTo(attackScoresTip, iTween.Hash("position", new Vector3(attackScoresTip.transform.position.x - 300, attackScoresTip.transform.position.y, attackScoresTip.transform.position.z),
                    "time", 3f, "easetype", iTween.EaseType.easeInOutQuad, "oncomplete", "DestoryActionTip", "oncompleteparams", attackScoresTip));
            }
        }
    }

    public void Dispose() {
        // Destroys the word tip and the shadow made in Start.
        Destroy(_skillWordTip);
        Destroy(_insectsShadow);
    }
}
