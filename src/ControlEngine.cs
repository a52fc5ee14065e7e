using UnityEngine;
using System.Collections;
using System;
using System.Security;
using Assets.InsectsWarGame;
using Assets.InsectsWarGame.Entity;
using System.Collections.Generic;
using LitJson;
using InsectsWarGame.ObjectScript;
using Assets.OO.Script_OO.Culture;
using InsectsWarGame.Alt;
public class ControlEngine : MonoBehaviour {
	/// <summary>
	/// States of the timed Carnage match. Update calls MatchCheck only while the state is
	/// CarnageStart. InitializeMatch enters CarnageStart, MatchCheck moves on to ShowResult so its
	/// panel logic runs once, and QuitCarnageMode sets Over. Duel modes leave it at
	/// InitializeMatch, where Update does nothing.
	/// </summary>
	public enum MatchState{
		InitializeMatch,
		CarnageStart,
		ShowResult,
		Over
	}
	//控制war场景状态
	public enum WarState {
		/// <summary>
		/// Duel states stepped by Update. The usual cycle is WarStart after entry, then WaitStart,
		/// then War when StartWarAdvance runs half a second later. From War the code goes back to
		/// WaitStart either directly or through ShowStarSlice, and WINHANDLE or LOSEHANDLE move it
		/// to ShowResult. ShowOOUI and InitializeWar are idle states while the map UI or the
		/// loading delay is showing.
		/// </summary>
		ShowOOUI,
		ShowStarSlice,
		ShowRoulette,
		InitializeWar,
		WarStart,
		War,
		WaitStart,
		ShowResult,
		Over
	}
	
	/// <summary>
	/// Found by name in Start. Its LeftRotaryTableResultData and RightRotaryTableResultData carry
	/// each side's drawn result, skill and hit count, which StartWarAdvance and ExtractPropData
	/// read when a round is resolved.
	/// </summary>
	private RotaryTableEngine _rotaryTableEngine;
	/// <summary>
	/// Screen aspect ratio divided by 1.5, set in Start and used as the x scale of WarUi, MatchUi
	/// and the background. A 3:2 screen gives 1 and a 16:9 screen gives about 1.19.
	/// </summary>
	private float _space;           //y = 2/3 x
	private GameObject _bg;			//背景对象
	
	private GameObject _leftBoss;	    // 玩家
	private GameObject _rightBoss;      // 敌人
	/// <summary>
	/// Round schedule built by InitializeRoundData. Entry i says which side attacks (MoveTo) and
	/// which waits (WaitHit) in round i, and StartWarAdvance also writes each round's actions and
	/// damage into it. _hitCount is the index of the next round to play.
	/// </summary>
	private List<RoundData> _rds ;    
	
	private GameObject _leftUI;
	private GameObject _rightUI;
	private GameObject _win;
	private GameObject _lose;

	/// <summary>
	/// LoadBackground uses one random index both here and in BGMATERIAL, so the prefab names and
	/// the materials must stay in the same order.
	/// </summary>
	private string[] _bgNameArr = new string[]{"BGA", "BGB", "BGC", "BGD"};

	/// <summary>
	/// Prop slot objects Prop0 to Prop2 for each side, filled by ShowPropUI. Slot i shows
	/// WarInsectProps[i] of that side's insect, and ExtractPropData fades slot i when prop i is
	/// used, so the two lists must share indexes.
	/// </summary>
	private List<GameObject> _leftProps = new List<GameObject>();
	private List<GameObject> _rightProps = new List<GameObject>();

	/// <summary>
	/// Opponent data taken from InsectsWarDataInterface in InitializeWar. Its ActiveInsect is the
	/// same object as the right control's WarInsect and _rwi.
	/// </summary>
	private Player _targetPlayer;

	/// <summary>
	/// Counts scheduled advances. Each path that Invokes StartWarAdvance increments it first, and
	/// the War state folds it back to 0 once it reaches 2. StartWarAdvance pushes rotary table
	/// skills onto the skill stacks only when it is exactly 1, which always holds for the first
	/// advance after WarStart.
	/// </summary>
	private uint rc = 0;
	private float _srTime = 0;

	public GameObject OOUI;
	public GameObject WarUi;
	public GameObject MatchUi;

	public GameObject LeftPropsPanel;
	public GameObject RightPropsPanel;
	
	public GameObject loading;
	/// <summary>
	/// Carnage countdown read by getStringTime. FixedUpdate lowers milliSecond once per fixed step;
	/// when it reaches 0 it is set to 50 and second drops by one. So the first second lasts 15
	/// steps and later ones 50, which is one second at a 0.02 s fixed step. At second 0 both are
	/// held at 0 and isEnd is set.
	/// </summary>
	int milliSecond = 15;
	int second = 20;

	public GameObject Battle_MapUI;

	public GameObject SecretAbility;

	/// <summary>
	/// Number of rounds played, which is also the index of the next _rds entry. StartWarAdvance
	/// increments it at the end of each round, so code in the War state reads the finished round as
	/// _rds[_hitCount - 1]. Trial limits and trial marks compare against it.
	/// </summary>
	private int _hitCount = 0;

	/// <summary>
	/// How many more attacks a HighlyToxic status deals its extra damage for. StartWarAdvance
	/// resets each one to 3 plus the prop bonus when the skill is cast.
	/// </summary>
	private int _leftHighlyToxicCount = 3;
	private int _rightHighlyToxicCount = 3;

	/// <summary>
	/// Time since entering WarStart; the first round starts once it passes 0.1 s. Both entry paths
	/// reset it.
	/// </summary>
	private float _spaceTime = 0;
	private float _readyTime = 0;
	private float _gameTime = 0;
	/// <summary>
	/// Time spent in ShowResult in Athletics mode. A win jumps out only after 4 s and only once the
	/// battle record request has completed.
	/// </summary>
	private float _athletics_delaytime = 0;

	public Material MapMaterial;
	public Material WarUiMaterial;
	public Material[] BGMATERIAL = new Material[0];
	/// <summary>
	/// Indexed by insect type in LoadWarInsectEffectTexture and UnloadWarInsectEffectTexture: 0
	/// Alternatus, 1 Butterfly, 2 Locust, 3 Mantis, 4 Scorpion, 5 Wasp. This order differs from
	/// WARINSECT_MATERIAL.
	/// </summary>
	public Material[] EFFECT_MATERIAL = new Material[0];
	public Material SliceMaterial;
	public Material[] SKILL_EFFECT_MATERIAL = new Material[0];
	public Material[] SENIOR_REWARDS_MATERIAL = new Material[0];
	public Material[] SUITS_EFFECT_MATERIAL = new Material[0];

	public Material AwardsPanelMaterial;
	public Material AwardsPanel2Material;
	public Material GameOverPanelMaterial;

	/// <summary>
	/// Indexed by insect type in LoadWarInsectTexture and UnloadWarInsectTexture: 0 Mantis, 1
	/// Scorpion, 2 Locust, 3 Butterfly, 4 Alternatus, 5 Wasp. UPGRADED_WARINSECT_MATERIAL uses the
	/// same slots for upgraded insects.
	/// </summary>
	public Material[] WARINSECT_MATERIAL = new Material[0];
	public Material[] UPGRADED_WARINSECT_MATERIAL = new Material[0];

	public Material MacheteMonsterMaterial;
	public Material GameOverHelpMaterial;
	public Material MatchMaterial;

	/// <summary>
	/// When set, Start and Update return at once, so no engines are looked up and no battle runs.
	/// </summary>
	public bool TESTMODE = false;

	/// <summary>
	/// Starts at ShowOOUI, so an Ordinary battle waits on the map UI until StartBattle is called.
	/// Other duel modes move to WarStart inside Start.
	/// </summary>
	private WarState _warState = WarState.ShowOOUI;
	private MatchState _matchState = MatchState.InitializeMatch;

	private GameObject _mask;

	/// <summary>
	/// Static, so it carries the mode chosen before the scene load. Awake, Start, InitializeWar and
	/// most handlers branch on it, and Jump's final branch sets it back to Ordinary.
	/// </summary>
	private static InsectsWarMode _mode = InsectsWarMode.Ordinary; 
	public static GameType OrdinaryGameType;
	/// <summary>
	/// Shown on the Fate label, in Ordinary mode only.
	/// </summary>
	public static int FateValue = 0;
	private static DesignationsType _targetChallengeDesignationsType;
	/// <summary>
	/// Slot in PlayerChallengerPushInformationMark that both WINHANDLE and LOSEHANDLE set to true
	/// after an Athletics battle.
	/// </summary>
	public static int AthleticsPlayerIndex = 0;

	public GameObject SeniorRewardsObject;
	public GameObject DesignationsAwardsPanel;
	public GameObject PeruCanChipAwardsPanel;
	public GameObject SoulShardAwardsPanel;
	public GameObject MacheteMonsterResultPanel;
	public GameObject GameOverPanel;
	public GameObject SetDebrisAwardsPanel;
	public GameObject GameOverHelpPanel;
	public GameObject MatchEndPanel;
	public GameObject MatchReward;


	private System.Random _rnd;

	/// <summary>
	/// Result of the last battle, set by WINHANDLE or LOSEHANDLE. FlyCoin uses it to pick which
	/// insect the coins leave from, and the ShowResult state uses it to pick which panel to wait
	/// on.
	/// </summary>
	private bool _iswin;
	/// <summary>
	/// Set when InitializeWar has no opponent data. Update then returns at once every frame.
	/// </summary>
	private bool _initializeError = false;

	/// <summary>
	/// Number of calls made in the current FlyCoin chain. ShowSeniorRewards, LOSEHANDLE and Jump
	/// reset it.
	/// </summary>
	int sum_coin_count;

	private WarInsect _lwi;
	private WarInsect _rwi;

	WarInsectControl _leftWarInsectControl;
	WarInsectControl _rightWarInsectControl;

	/// <summary>
	/// WarCheck does nothing until one of the entry paths sets this.
	/// </summary>
	private bool _isStarted = false;

	/// <summary>
	/// Set once the Athletics battle record request reports done. ShowResult will not Jump in
	/// Athletics mode before that.
	/// </summary>
	private bool _haveInsertOrUpdateBattleRecord = false;

	//被击中数值
	int _machetemonster_hurt = 0;
	//挑战老司机帮助
	public static bool MacheteMonsterHelper = false;

    /// <summary>
    /// Coins earned per star slice in Carnage mode, set by InitializeMatch. FixedUpdate recomputes
    /// coinCount as slices times varCoin on every fixed step, and CalculateCoin adds coinCount to
    /// the player's coins.
    /// </summary>
    int varCoin = 0;
    int coinCount = 0;

	/// <summary>
	/// Lets SetPlayerWarInsectLevel send at most one level-up notice per call. It is set at the
	/// start of the call and cleared by the first level reached that is a multiple of 10.
	/// </summary>
	private static bool isSaveLvUp = false;
	
	public RotaryTableEngine RotaryTableEngine
	{
		get{ return _rotaryTableEngine;}
	}

	public List<GameObject> LeftProps 
	{
		get{ return _leftProps;}
	}

	public List<GameObject> RightProps
	{
		get{ return _rightProps;}
	}

	public WarInsectControl RightWarInsectControl
	{
		get{return _rightWarInsectControl;}
		set{_rightWarInsectControl = value;}
	}

	public WarInsectControl LeftWarInsectControl
	{
		get{return _leftWarInsectControl;}
		set{_leftWarInsectControl = value;}
	}

	public Player TargetPlayer
	{
		get{return _targetPlayer;}
	}

	public static InsectsWarMode Mode
	{
		get{return _mode;}
		set{_mode = value;}
	}

	public static DesignationsType TargetChallengeDesignationsType 
	{
		get{return _targetChallengeDesignationsType;}
		set{_targetChallengeDesignationsType = value;}
	}

	/// <summary>
	/// Trial number of the current TrialsMode battle. It drives the round limits in Update, the
	/// result rules in WarCheck, the opponent's draw, and the marks and rewards in WINHANDLE. The
	/// default 201 falls into cases that do nothing in Update, WarCheck and the mark switch.
	/// </summary>
	private static int _trialsMode = 201;
	public static int TrialsMode
	{
		get{return _trialsMode;}
		set{_trialsMode = value;}
	}

	float time = 0;
	/// <summary>
	/// Copied from the star slice engine's isOver by MatchCheck. While it is true, the Carnage
	/// countdown in FixedUpdate stops.
	/// </summary>
	bool isOver = false;
	// The side that cast the super crit that SupperCritHandle carries out two seconds later.
	bool _supperCritByLeft = false;
	
	/// <summary>
	/// Carnage timer flags, static so other scripts can read them. InitializeMatch sets isStart and
	/// ShowMatchResult clears it; FixedUpdate sets isEnd when the time runs out and QuitCarnageMode
	/// clears it.
	/// </summary>
	public static bool isStart = false;
	public static bool isEnd = false;
    /// <summary>
    /// InitializeMatch uses these to split the level's coin value across slices; see varCoin.
    /// </summary>
    public static int MAXSLICECOUNT = 20;
    public static int MAXTIMECOUMT = 3;
	
	/// <summary>
	/// Trial round limits reached, recomputed from _hitCount on each frame of the War state. Either
	/// one ends the battle in WarCheck and holds back the next round.
	/// </summary>
	private bool round_04 = false;
	private bool round_10 = false;
	/// <summary>
	/// Read only by InitializeTargetRoundData. While it is 0, trials 70, 150 and 200 give the
	/// opponent a SupperCrit skill draw.
	/// </summary>
	private static int trials_mode_superskcount = 0;

	public StarSliceEngine StarSliceEngineInstance { get; set;}

	/// <summary>
	/// Must run before StarSliceEngineInstance is used; both InitializeMatch and InitializeWar call
	/// it first.
	/// </summary>
	private void InitializeData(){
		StarSliceEngineInstance = GameObject.Find("StarSlice").GetComponent<StarSliceEngine>();
	}
	
	/// <summary>
	/// Fills _rds with 999 rounds in which exactly one side attacks. p sets the chance that the
	/// player attacks in an even round. Random.Range(0, 10) gives 0 to 9, so the test &lt;= p
	/// succeeds for p + 1 of 10 values. p starts at 5 (6 in 10) and moves up or down by one when
	/// exactly one insect is upgraded, so an upgraded player facing a plain opponent attacks first
	/// 7 times in 10. Needs both controls' WarInsect set, so InitializeWar calls it after wiring
	/// them.
	/// </summary>
	private void InitializeRoundData() {
		if(_rds == null) {
			_rds = new List<RoundData>();
		}
		else {
			_rds.Clear();
		}
		int p = 5;
		int p1 = 5;
		if(_leftWarInsectControl.WarInsect.IsUpgradedVersion && !_rightWarInsectControl.WarInsect.IsUpgradedVersion) {
			p ++;
			p1 --;
		}
		if(!_leftWarInsectControl.WarInsect.IsUpgradedVersion && _rightWarInsectControl.WarInsect.IsUpgradedVersion) {
			p --;
			p1 ++;
		}
		// 999 rounds; StartWarAdvance stops resolving rounds once _hitCount reaches the list's
		// count.
		for(int i = 0; i < 999; i++) {
			RoundData rd = new RoundData();
			
			// Even rounds are drawn at random and odd rounds swap the roles of the round before.
			// In the usual modes each pair of rounds therefore gives each side one attack.
			if(i % 2 == 0) {
				if(_mode == InsectsWarMode.TrialsMode) {
					rd.LeftState = UnityEngine.Random.Range(0, 10) <= p ? WarInsectControl.FireBossState.MoveTo : WarInsectControl.FireBossState.WaitHit;
				}
				else {
					rd.LeftState = UnityEngine.Random.Range(0, 10) <= p ? WarInsectControl.FireBossState.MoveTo : WarInsectControl.FireBossState.WaitHit;
				}
				
				
				// Against the monster, every round is drawn on its own. Range(0, 100) gives 0 to
				// 99, and 0 to 40 (41 values) makes the player wait, so the player attacks in 59
				// of 100 rounds.
				if(_mode == InsectsWarMode.MacheteMonster) {

					int ss = UnityEngine.Random.Range(0, 100);
					if(ss <= 40) {
						rd.LeftState = WarInsectControl.FireBossState.WaitHit;
					}
					else {
						rd.LeftState = WarInsectControl.FireBossState.MoveTo;
					}
				}
				
				if(rd.LeftState == WarInsectControl.FireBossState.WaitHit) {
					rd.RightState = WarInsectControl.FireBossState.MoveTo;
				} else {
					rd.RightState = WarInsectControl.FireBossState.WaitHit;
				}
			}
			else {
				if(_mode == InsectsWarMode.MacheteMonster) {

					int ss = UnityEngine.Random.Range(0, 100);
					if(ss <= 40) {
						rd.LeftState = WarInsectControl.FireBossState.WaitHit;
					}
					else {
						rd.LeftState = WarInsectControl.FireBossState.MoveTo;
					}
					if(rd.LeftState == WarInsectControl.FireBossState.WaitHit) {
						rd.RightState = WarInsectControl.FireBossState.MoveTo;
					} else {
						rd.RightState = WarInsectControl.FireBossState.WaitHit;
					}
				}
				else {
					// i is odd here, so i - 1 is at least 0 and that round is already in the list.
					if(_rds[i-1].LeftState == WarInsectControl.FireBossState.MoveTo) {
						rd.LeftState = WarInsectControl.FireBossState.WaitHit;
						rd.RightState = WarInsectControl.FireBossState.MoveTo;
					} else {
						rd.LeftState = WarInsectControl.FireBossState.MoveTo;
						rd.RightState = WarInsectControl.FireBossState.WaitHit;
					}
				}
			}
			_rds.Add(rd);
		}
		
	}
	
	/// <summary>
	/// Picks the opponent's result for the next round by rolling 0 to 99 against the insect's
	/// probability bands. The bands are laid end to end in the order attack, crit, batter, and the
	/// rest goes to skill. With AttackProbability 50, CritProbability 20 and BatterProbability 10,
	/// rolls 0 to 49 give Attack, 50 to 69 Burst, 70 to 79 Even and 80 to 99 Skill. Mode and trial
	/// rules then override the pick, and the switch fills in the matching WST and hit count. The
	/// War state calls it before any advance in which the player did not just attack.
	/// </summary>
	public void InitializeTargetRoundData(){
		int rn = 0;
		int rndProbabilityValue =  UnityEngine.Random.Range(0, 100);

		WarInsect warInsect = _rwi;

		int attackProbability = warInsect.AttackProbability;
		int critProbability = warInsect.CritProbability;
		int batterProbability = warInsect.BatterProbability;
		if(rndProbabilityValue>= 0 && rndProbabilityValue < attackProbability ){
			rn = 0;
		}else if(rndProbabilityValue >= attackProbability && rndProbabilityValue < (attackProbability + critProbability)){
			rn = 1;
		}else if(rndProbabilityValue >= (attackProbability + critProbability) && rndProbabilityValue < (attackProbability + critProbability + batterProbability)){
			rn = 2;
		}else{
			rn = 3;
		}

		bool skill = false;
		bool skill2 = false;
		bool skill3 = false;
		// Index rn selects from this list, so crit maps to Burst and batter maps to Even.
		List<CardFlop.FlopResultType> FlopResultTypeArray = new List<CardFlop.FlopResultType>();
		FlopResultTypeArray.Add(CardFlop.FlopResultType.Attack);
		FlopResultTypeArray.Add(CardFlop.FlopResultType.Burst);
		FlopResultTypeArray.Add(CardFlop.FlopResultType.Even);
		FlopResultTypeArray.Add(CardFlop.FlopResultType.Skill);

		_rotaryTableEngine.RightRotaryTableResultData.ResultType = FlopResultTypeArray[rn];
		// The monster always draws a plain attack.
		if(Mode == InsectsWarMode.MacheteMonster){
			_rotaryTableEngine.RightRotaryTableResultData.ResultType = CardFlop.FlopResultType.Attack;
		}
		// Trial overrides run in order, and a later match replaces an earlier one. Each flag
		// chooses the skill that the Skill case will set; a Skill result without a flag becomes
		// Heal.
		if(Mode == InsectsWarMode.TrialsMode){
			if(TrialsMode == 10 || TrialsMode == 80) {
				_rotaryTableEngine.RightRotaryTableResultData.ResultType = CardFlop.FlopResultType.Burst;
			}
			if(TrialsMode == 20) {
				_rotaryTableEngine.RightRotaryTableResultData.ResultType = CardFlop.FlopResultType.Even;
			}
			if(TrialsMode == 30 || TrialsMode == 90) {
				skill2 = true;
				_rotaryTableEngine.RightRotaryTableResultData.ResultType = CardFlop.FlopResultType.Skill;
			}
			if(TrialsMode == 130 || TrialsMode == 190) {
				var wi = _rwi;
				// Heals only at or below 20% of max HP, after rounding the ratio to two places. 21
				// of 100 is 0.21 and does not qualify; 20 of 100 does.
				if(Math.Round((float)wi.Hp / (float)wi.MaxHp, 2) <= 0.2f) {
					skill = true;
					_rotaryTableEngine.RightRotaryTableResultData.ResultType = CardFlop.FlopResultType.Skill;
				}
			}
			
			if(TrialsMode == 60 || TrialsMode == 140) {
				_rotaryTableEngine.RightRotaryTableResultData.ResultType = CardFlop.FlopResultType.Skill;
			}
			if(TrialsMode == 70 || TrialsMode == 150 || TrialsMode == 200) {
				// The opponent gets the super crit only while trials_mode_superskcount is 0.
				if(trials_mode_superskcount == 0) {
					skill3 = true;
					_rotaryTableEngine.RightRotaryTableResultData.ResultType = CardFlop.FlopResultType.Skill;
				}
			}
			if(TrialsMode == 160) {
				skill = true;
				_rotaryTableEngine.RightRotaryTableResultData.ResultType = CardFlop.FlopResultType.Skill;
			}
		}
		
		switch(_rotaryTableEngine.RightRotaryTableResultData.ResultType) {
			case CardFlop.FlopResultType.Attack:
				_rotaryTableEngine.RightRotaryTableResultData.ResultType = CardFlop.FlopResultType.Attack;
				// GetBatCount sets how many hits the attack counts as. StartWarAdvance scales
				// damage by it, and ExtractPropData spends attack, crit or batter props only when
				// it is 4 or more.
				_rotaryTableEngine.RightRotaryTableResultData.BatterAndBurstValue = GetBatCount();
				_rotaryTableEngine.RightRotaryTableResultData.WST = WST.Attack;
				for(int i = 0; i < TargetPlayer.ActiveInsect.WarInsectProps.Count; i++) {
					Props props = TargetPlayer.ActiveInsect.WarInsectProps[i];
					if(!props.IsUsed) {
						PropData propData = PropsConsequentEngine.Instance.GetPropData(TargetPlayer.ActiveInsect.WarInsectProps[i].Name);
						if(propData.WarInsectSkillType == WST.Attack) {
							Vector3 v = RightProps[i].transform.position;
							break;
						}
					}
				}
				
				break;
			case CardFlop.FlopResultType.Burst:
				_rotaryTableEngine.RightRotaryTableResultData.WST = WST.Crit;
				_rotaryTableEngine.RightRotaryTableResultData.BatterAndBurstValue = GetBatCount();
				for(int i = 0; i < TargetPlayer.ActiveInsect.WarInsectProps.Count; i++) {
					Props props = TargetPlayer.ActiveInsect.WarInsectProps[i];
					if(!props.IsUsed) {
						PropData propData = PropsConsequentEngine.Instance.GetPropData(TargetPlayer.ActiveInsect.WarInsectProps[i].Name);
						if(propData.WarInsectSkillType == WST.Crit) {
							Vector3 v = RightProps[i].transform.position;
							break;
						}
					}
				}
				break;
			case CardFlop.FlopResultType.Even:
				_rotaryTableEngine.RightRotaryTableResultData.WST = WST.Batter;
				_rotaryTableEngine.RightRotaryTableResultData.BatterAndBurstValue = GetBatCount();
				for(int i = 0; i < TargetPlayer.ActiveInsect.WarInsectProps.Count; i++) {
					Props props = TargetPlayer.ActiveInsect.WarInsectProps[i];
					if(!props.IsUsed) {
						PropData propData = PropsConsequentEngine.Instance.GetPropData(TargetPlayer.ActiveInsect.WarInsectProps[i].Name);
						if(propData.WarInsectSkillType == WST.Batter) {
							Vector3 v = RightProps[i].transform.position;
							break;
						}
					}
				}
				
				break;
			// Skill draws default to Heal; skill2 chooses Vampire and skill3 chooses SupperCrit,
			// with skill3 checked last. The hit count is 0 because no strike is made.
			case CardFlop.FlopResultType.Skill:
				_rotaryTableEngine.RightRotaryTableResultData.WST = WST.Heal;
				if(skill) {
					_rotaryTableEngine.RightRotaryTableResultData.WST = WST.Heal;
				}
				if(skill2) {
					_rotaryTableEngine.RightRotaryTableResultData.WST = WST.Vampire;
				}
				if(skill3) {
					_rotaryTableEngine.RightRotaryTableResultData.WST = WST.SupperCrit;
				}
				_rotaryTableEngine.RightRotaryTableResultData.BatterAndBurstValue =0;
				break;
		}
		return;
	}
	
	
	/// <summary>
	/// Adds experience to the local player's active insect and carries it over into levels. Each
	/// change to Experience and Level is first passed to APlayer.Encrypt with the matching id and
	/// then written to the field; keep each Encrypt call next to its assignment, with the same
	/// value. After the loop the insect's data is rebuilt and the player is saved with
	/// GameInfo.UcID.
	/// </summary>
	public static void SetPlayerWarInsectLevel(long experience) {

		GameInfo.localPlayer.ActiveInsect.Experience= GameInfo.localPlayer.ActiveInsect.Experience;
		
		APlayer.Encrypt(GameInfo.localPlayer.ActiveInsect.Experience + experience, APlayer.EXP_ID);
		GameInfo.localPlayer.ActiveInsect.Experience += experience;
		isSaveLvUp = true;
		// Carries over the surplus per level. For example, Experience 90 + 50 = 140 at a threshold
		// of 100 gives Level+1 with 40 left, and the loop repeats while 40 still meets the next
		// level's threshold. LevelExperienceDict holds levels 1 to 100, so the carry stops at 100
		// and any more experience is kept there.
		while(GameInfo.localPlayer.ActiveInsect.Level < 100 && GameInfo.localPlayer.ActiveInsect.Experience >=GameInfo.LevelExperienceDict[GameInfo.localPlayer.ActiveInsect.Level]) {
			APlayer.Encrypt(GameInfo.localPlayer.ActiveInsect.Experience - GameInfo.LevelExperienceDict[GameInfo.localPlayer.ActiveInsect.Level], APlayer.EXP_ID);
			GameInfo.localPlayer.ActiveInsect.Experience = GameInfo.localPlayer.ActiveInsect.Experience - GameInfo.LevelExperienceDict[GameInfo.localPlayer.ActiveInsect.Level];
			APlayer.Encrypt(GameInfo.localPlayer.ActiveInsect.Level + 1, APlayer.LEVEL_ID);
			GameInfo.localPlayer.ActiveInsect.Level += 1;
			// Reaching level 10 or above marks the LevelReached achievement once.
			if(GameInfo.localPlayer.ActiveInsect.Level >= 10) {
				//英雄宏图
				if(GameInfo.localPlayer.PlayerAchievement.LevelReached == 0) {
					GameInfo.localPlayer.PlayerAchievement.LevelReached = 1;
				}
			}
			DialogsController.activeInsectLevel = GameInfo.localPlayer.ActiveInsect.Level;
			// A level-up notice is sent at levels 10, 20, 30 and so on. isSaveLvUp limits it to
			// the first such level in one call, so going from 9 to 21 sends a notice for 10 only.
			if(GameInfo.localPlayer.ActiveInsect.Level % 10 == 0){
				if(isSaveLvUp ){
					isSaveLvUp = false;
					GameInfo.Instance.StartCoroutine( DBCenterHandler.Home.SaveLvUpNotice( GameInfo.localPlayer.Id.ToString() , GameInfo.localPlayer.Name , GameInfo.localPlayer.ActiveInsect.Level ) );
				}
			}
		}

		GameInfo.localPlayer.ActiveInsect.InitializeData();
		GameInfo.localPlayer.SaveHere(GameInfo.UcID);
	}
	
	public WarState State {
		get {
			return _warState;
		}
		set { _warState = value;}
	}

	/// <summary>
	/// Shows both insects' props. All three slots of each side are first found and faded to
	/// transparent; then slot k gets the texture of prop k and fades in, and slots without a prop
	/// stay hidden. Each side's insect must carry at most three props, since slot k is indexed
	/// directly.
	/// </summary>
	private void ShowPropUI(){
		for(int i = 0; i < 3; i++) {
			GameObject p = LeftPropsPanel.gameObject.transform.FindChild("Prop" + i).gameObject;
			iTween.FadeUpdate(p,0, 0);
			_leftProps.Add(p);
		}

		for(int j = 0; j < 3; j++) {
			GameObject p = RightPropsPanel.gameObject.transform.FindChild("Prop" + j).gameObject;
			iTween.FadeUpdate(p,0, 0);
			_rightProps.Add(p);
		}
		
		for(int k = 0; k < GameInfo.localPlayer.ActiveInsect.WarInsectProps.Count; k ++) {
			_leftProps[k].renderer.material.mainTexture = GetPropUITexture(GameInfo.localPlayer.ActiveInsect.WarInsectProps[k].Name);
			iTween.FadeUpdate(_leftProps[k],1, 0);
		}

		for(int k = 0; k < _targetPlayer.ActiveInsect.WarInsectProps.Count; k ++) {
			_rightProps[k].renderer.material.mainTexture = GetPropUITexture(_targetPlayer.ActiveInsect.WarInsectProps[k].Name);
			iTween.FadeUpdate(_rightProps[k],1, 0);
		}
	}

	/// <summary>
	/// Below level 100, creates the SeniorRewards object, gives it the experience from
	/// CalculateExperience, and slides it in after 1 s through ShowWinningAwards. At level 100 no
	/// experience is awarded: the win banner drops in and Jump follows after 1 s. Called from the
	/// TrialsMode win paths.
	/// </summary>
	private void ShowSeniorRewards(){
        if (GameInfo.localPlayer.ActiveInsect.Level < 100)
        {
            SeniorRewardsObject = Instantiate(Resources.Load("Prefabs/SeniorRewards/SeniorRewards")) as GameObject;
            SeniorRewardsObject.GetComponent<SeniorRewards>().exp = CalculateExperience();
            Invoke("ShowWinningAwards", 1.0f);
        }
        else {
            Invoke("Jump", 1.0f);
            iTween.MoveTo(_win, iTween.Hash("position", new Vector3(0, -30, _win.transform.position.z), "delay", 0.2f, "time",0.4f, "easetype", iTween.EaseType.easeInOutExpo));
        }

        sum_coin_count = 0;
	}

	#region 赢家飞币效果

	/// <summary>
	/// Coin burst between the two insects, run as a chain of calls 0.01 s apart. The counter is
	/// raised first, so calls 1 to 4 each spawn a coin and schedule the next call, and call 5
	/// spawns nothing. Coins start below the losing insect (the player's on a loss, the opponent's
	/// on a win), hop to a random point above it, and carry the winner's position in TV.
	/// </summary>
	private void FlyCoin() {
		Sound.Instance.PlayOneShot("Sounds/War/CoinFly");
		sum_coin_count += 1;

		// After a loss, the fifth call schedules Jump; after a win, WINHANDLE has already
		// scheduled it.
		if(!_iswin && sum_coin_count == 5) {

			Invoke("Jump", 5.0f);
		}

        
		if(sum_coin_count<5) {
			// A new Random, seeded from StarControl.GetRandomSeed, is made on each call.
			System.Random rnd = new System.Random(StarControl.GetRandomSeed());
			Invoke("FlyCoin", 0.01f);
			GameObject coin = Instantiate(Resources.Load("Prefabs/Effects/Coin")) as GameObject;
			if(!_iswin) {
				coin.transform.position = _leftBoss.transform.position - new Vector3(0, 30, 0);
				// Random scale factor from 0.40 to 0.99. The hop point is 10 up plus 0 to 44 more,
				// and 0 to 39 to the left or right with even odds.
				coin.transform.localScale *= (float)(rnd.Next(40, 100) * 0.01f);
				bool b = false;
				if(rnd.Next(0, 100) < 50) {
					b = false;
				}
				else {
					b = true;
				}
				Vector3 tv =  _rightBoss.transform.position - new Vector3(0, 40, 0);
				Vector3 v = _leftBoss.transform.position + new Vector3(0, 10, 0);
				if(b) {
					v += new Vector3(rnd.Next(0, 40), 0, 0);
				}
				else {
					v -= new Vector3(rnd.Next(0, 40), 0, 0);
				}
				v += new Vector3(0, rnd.Next(0, 45), 0);
				coin.GetComponent<Coin>().TV = tv;

				// Hop time is 0.5 to 0.9 s. iTween sends the JumpOver callback to the coin itself.
				iTween.MoveTo(coin, iTween.Hash("position", v, "delay",0, "time",0.5f + (float)(0.1f * rnd.Next(0, 5)), "easetype", iTween.EaseType.easeInOutExpo, "oncomplete", "JumpOver")); //坐标动画序列
			}
			else {
				coin.transform.position = _rightBoss.transform.position - new Vector3(0, 30, 0);
				coin.transform.localScale *= (float)(rnd.Next(40, 100) * 0.01f);
				
				bool b = false;
				if(rnd.Next(0, 100) < 50) {
					b = false;
				}
				else {
					b = true;
				}
				Vector3 tv =  _leftBoss.transform.position - new Vector3(0, 40, 0);
				Vector3 v = _rightBoss.transform.position + new Vector3(0, 10, 0);
				
				if(b) {
					v += new Vector3(rnd.Next(0, 40), 0, 0);
				}
				else {
					v -= new Vector3(rnd.Next(0, 40), 0, 0);
				}
				
				v += new Vector3(0, rnd.Next(0, 45), 0);
				coin.GetComponent<Coin>().TV = tv;
				
				iTween.MoveTo(coin, iTween.Hash("position", v, "delay",0, "time",0.5f + (float)(0.1f * rnd.Next(0, 5)), "easetype", iTween.EaseType.easeInOutExpo, "oncomplete", "JumpOver")); //坐标动画序列
				
			}
		}
	}
	#endregion

	/// <summary>
	/// Loads the materials each mode needs before Start. Ordinary mode loads only the map and slice
	/// materials here, because OrdinaryModeEnter loads WarUiMaterial when the battle begins.
	/// Carnage loads the match materials instead of the war UI.
	/// </summary>
	private void Awake() {
		TexturesManagerAdvance.LoadAsset(MapMaterial);
		TexturesManagerAdvance.LoadAsset(SliceMaterial);
		
		switch(_mode) {
		case InsectsWarMode.Ordinary:
			
			break;
		case InsectsWarMode.TrialsMode:

			for(int i=0; i<SENIOR_REWARDS_MATERIAL.Length; i++){
				TexturesManagerAdvance.LoadAsset(SENIOR_REWARDS_MATERIAL[i]);
			}
			TexturesManagerAdvance.LoadAsset(WarUiMaterial);
			TexturesManagerAdvance.LoadAsset(AwardsPanelMaterial);
			TexturesManagerAdvance.LoadAsset(GameOverPanelMaterial);
            TexturesManagerAdvance.LoadAsset(GameOverHelpMaterial);
			break;
		case InsectsWarMode.Challenge:

			TexturesManagerAdvance.LoadAsset(WarUiMaterial);
			TexturesManagerAdvance.LoadAsset(AwardsPanelMaterial);
			TexturesManagerAdvance.LoadAsset(GameOverPanelMaterial);
            TexturesManagerAdvance.LoadAsset(GameOverHelpMaterial);
			break;
		case InsectsWarMode.Athletics:

			TexturesManagerAdvance.LoadAsset(WarUiMaterial);
			TexturesManagerAdvance.LoadAsset(GameOverPanelMaterial);
            TexturesManagerAdvance.LoadAsset(GameOverHelpMaterial);
			break;
		case InsectsWarMode.Swordfight:

			TexturesManagerAdvance.LoadAsset(WarUiMaterial);
			TexturesManagerAdvance.LoadAsset(AwardsPanel2Material);
			TexturesManagerAdvance.LoadAsset(GameOverPanelMaterial);
            TexturesManagerAdvance.LoadAsset(GameOverHelpMaterial);
			break;
		case InsectsWarMode.MacheteMonster:

			TexturesManagerAdvance.LoadAsset(WarUiMaterial);
			TexturesManagerAdvance.LoadAsset(AwardsPanelMaterial);
			TexturesManagerAdvance.LoadAsset(GameOverPanelMaterial);
            TexturesManagerAdvance.LoadAsset(GameOverHelpMaterial);
			TexturesManagerAdvance.LoadAsset(MacheteMonsterMaterial);
			break;
		case InsectsWarMode.Carnage:
			
			TexturesManagerAdvance.LoadAsset ( MatchMaterial );
			TexturesManagerAdvance.LoadAsset ( GameOverPanelMaterial );
			break;
		}
	}

	/// <summary>
	/// Loads the body material for one insect type, using the WARINSECT_MATERIAL slot order or the
	/// upgraded array. Types outside these six load nothing.
	/// </summary>
	private void LoadWarInsectTexture(WarInsectType WT, bool IsUpgraded){
		switch(WT){
		
		case WarInsectType.Mantis:
		    if(!IsUpgraded){
				TexturesManagerAdvance.LoadAsset(WARINSECT_MATERIAL[0]);
			}else{
				TexturesManagerAdvance.LoadAsset(UPGRADED_WARINSECT_MATERIAL[0]);
			}
			break;
		case WarInsectType.Scorpion:
		    if(!IsUpgraded){
				TexturesManagerAdvance.LoadAsset(WARINSECT_MATERIAL[1]);
			}else{
				TexturesManagerAdvance.LoadAsset(UPGRADED_WARINSECT_MATERIAL[1]);
			}
			break;
		case WarInsectType.Locust:
		    if(!IsUpgraded){
				TexturesManagerAdvance.LoadAsset(WARINSECT_MATERIAL[2]);
			}else{
				TexturesManagerAdvance.LoadAsset(UPGRADED_WARINSECT_MATERIAL[2]);
			}
			break;
		case WarInsectType.Butterfly:
		    if(!IsUpgraded){
				TexturesManagerAdvance.LoadAsset(WARINSECT_MATERIAL[3]);
			}else{
				TexturesManagerAdvance.LoadAsset(UPGRADED_WARINSECT_MATERIAL[3]);
			}
			break;
		case WarInsectType.Alternatus:
		    if(!IsUpgraded){
				TexturesManagerAdvance.LoadAsset(WARINSECT_MATERIAL[4]);
			}else{
				TexturesManagerAdvance.LoadAsset(UPGRADED_WARINSECT_MATERIAL[4]);
			}
			break;
		case WarInsectType.Wasp:
		    if(!IsUpgraded){
				TexturesManagerAdvance.LoadAsset(WARINSECT_MATERIAL[5]);
			}else{
				TexturesManagerAdvance.LoadAsset(UPGRADED_WARINSECT_MATERIAL[5]);
			}
			break;
		}
	}
	
	/// <summary>
	/// Mirror of LoadWarInsectTexture with the same indexes; Jump calls it for both insects when an
	/// Ordinary battle ends.
	/// </summary>
	private void UnloadWarInsectTexture(WarInsectType WT, bool IsUpgraded){
		switch(WT){
		
		case WarInsectType.Mantis:
		    if(!IsUpgraded){
				TexturesManagerAdvance.UnloadAssets(WARINSECT_MATERIAL[0]);
			}else{
				TexturesManagerAdvance.UnloadAssets(UPGRADED_WARINSECT_MATERIAL[0]);
			}
			break;
		case WarInsectType.Scorpion:
		    if(!IsUpgraded){
				TexturesManagerAdvance.UnloadAssets(WARINSECT_MATERIAL[1]);
			}else{
				TexturesManagerAdvance.UnloadAssets(UPGRADED_WARINSECT_MATERIAL[1]);
			}
			break;
		case WarInsectType.Locust:
		    if(!IsUpgraded){
				TexturesManagerAdvance.UnloadAssets(WARINSECT_MATERIAL[2]);
			}else{
				TexturesManagerAdvance.UnloadAssets(UPGRADED_WARINSECT_MATERIAL[2]);
			}
			break;
		case WarInsectType.Butterfly:
		    if(!IsUpgraded){
				TexturesManagerAdvance.UnloadAssets(WARINSECT_MATERIAL[3]);
			}else{
				TexturesManagerAdvance.UnloadAssets(UPGRADED_WARINSECT_MATERIAL[3]);
			}
			break;
		case WarInsectType.Alternatus:
		    if(!IsUpgraded){
				TexturesManagerAdvance.UnloadAssets(WARINSECT_MATERIAL[4]);
			}else{
				TexturesManagerAdvance.UnloadAssets(UPGRADED_WARINSECT_MATERIAL[4]);
			}
			break;
		case WarInsectType.Wasp:
		    if(!IsUpgraded){
				TexturesManagerAdvance.UnloadAssets(WARINSECT_MATERIAL[5]);
			}else{
				TexturesManagerAdvance.UnloadAssets(UPGRADED_WARINSECT_MATERIAL[5]);
			}
			break;
		}
	}

	/// <summary>
	/// Sets up a Carnage match: it sets the timer flag, starts the star slice carnage, then finds
	/// the row in Adventure/Data/AdvData whose Level equals the active insect's level and reads its
	/// Coin value. If no row matches, nCoin stays 0 and every slice is worth 0. A non-numeric Level
	/// or Coin text makes int.Parse throw.
	/// </summary>
	void InitializeMatch ()
	{
		int nCoin = 0;
		isStart = true;
		
		InitializeData ();
		
		// The StarSliceEngine is reached through the ControlEngine on the object named Camera.
		GameObject.Find ("Camera").GetComponent<ControlEngine>().StarSliceEngineInstance.StartCarnage();

		_matchState = MatchState.CarnageStart;

        Mono.Xml.SecurityParser xd = new Mono.Xml.SecurityParser();
        xd.LoadXml(Resources.Load("Adventure/Data/AdvData").ToString());
        SecurityElement se = xd.ToXml();

        foreach (SecurityElement s in se.Children)
        {
            if (int.Parse(s.SearchForChildByTag("Level").Text) == GameInfo.localPlayer.ActiveInsect.Level)
            {
                nCoin = int.Parse(s.SearchForChildByTag("Coin").Text);
                break;
            }
        }

        // Integer steps: a Coin of 400 gives 1200, then 1200 / 20 = 60 and 60 / 4 = 15 coins per
        // slice. The remainder of each division is dropped.
        nCoin *= 3;
        varCoin = nCoin / MAXSLICECOUNT / (MAXTIMECOUMT + 1);

		print ( "MAXSLICECOUNT"+MAXSLICECOUNT+" MAXTIMECOUMT"+MAXTIMECOUMT+" NCoin"+nCoin+" varCoin"+varCoin );
	}

	/// <summary>
	/// Builds a duel, and the order matters. First come the background and result banners, then the
	/// opponent (a missing one stops here with _initializeError), then both insect objects and
	/// their textures. Each control then gets its WarInsect and this engine before Initialize,
	/// followed by mode-specific stat setup. Only then come the round schedule, positions, UI and
	/// player info, since those read the finished stats.
	/// </summary>
	void InitializeWar ()
	{
		InitializeData ();
		LoadBackground ();
		
		_win = Instantiate (Resources.Load ("Prefabs/UI/win")) as GameObject;
		_lose = Instantiate (Resources.Load ("Prefabs/UI/lose")) as GameObject;
		
		_targetPlayer = InsectsWarDataInterface.Instance.TargetPlayerInfo;

		if(_targetPlayer == null) {
			_initializeError = true;
			return;
		}

		AVGManager.level = _targetPlayer.ActiveInsect.Level;

		// The opponent's upgraded flag is a coin flip on each battle, made before its prefab and
		// textures are chosen.
		if(UnityEngine.Random.value > 0.5) {
			_targetPlayer.ActiveInsect.UpgradedVersion = 1;
		}else{
			_targetPlayer.ActiveInsect.UpgradedVersion = 0;
		}
		
		_rnd = new System.Random();
		
		_leftBoss = GetInsectByType (GameInfo.localPlayer.ActiveInsect,true);
		LoadWarInsectTexture ( GameInfo.localPlayer.ActiveInsect.WarInsectType, GameInfo.localPlayer.ActiveInsect.IsUpgradedVersion);
		
		// Upgraded insects load the prefab's UpgradedMaterial; plain ones load the effect material
		// for their type.
		if(GameInfo.localPlayer.ActiveInsect.IsUpgradedVersion){
			TexturesManagerAdvance.LoadAsset(_leftBoss.GetComponent<WarInsectControl>().UpgradedMaterial);
		}else{
			LoadWarInsectEffectTexture ( GameInfo.localPlayer.ActiveInsect.WarInsectType );
		}
		// In monster battles the right object is the monster prefab, while the textures still
		// follow the opponent's insect type.
		_rightBoss = _mode == InsectsWarMode.MacheteMonster ? GetMacheteMonster () : GetInsectByType ( _targetPlayer.ActiveInsect ,false );
		LoadWarInsectTexture ( _targetPlayer.ActiveInsect.WarInsectType ,  _targetPlayer.ActiveInsect.IsUpgradedVersion);
		
		if(_targetPlayer.ActiveInsect.IsUpgradedVersion){
			TexturesManagerAdvance.LoadAsset(_rightBoss.GetComponent<WarInsectControl>().UpgradedMaterial);
		}else{
			LoadWarInsectEffectTexture ( _targetPlayer.ActiveInsect.WarInsectType );
		}
		
		_leftWarInsectControl = _leftBoss.GetComponent<WarInsectControl>();
		_rightWarInsectControl = _rightBoss.GetComponent<WarInsectControl>();
		_leftBoss.GetComponent<WarInsectControl>().WarInsect = GameInfo.localPlayer.ActiveInsect;
		_leftBoss.GetComponent<WarInsectControl>().CE = this;
		_leftBoss.GetComponent<WarInsectControl>().Initialize ( "left" );
		_leftBoss.GetComponent<WarInsectControl>().WarInsect.InitializeData();

		_rightBoss.GetComponent<WarInsectControl>().WarInsect = _targetPlayer.ActiveInsect;
		_rightBoss.GetComponent<WarInsectControl>().CE = this;
		_rightBoss.GetComponent<WarInsectControl>().Initialize ( "right" );


		// Every mode except the monster calls InitializeData on the opponent's insect. When
		// AutoComputerUser is 0, and always in TrialsMode, InitializeAutoComputer then randomizes
		// its equipment, HP and draw odds.
		switch(Mode) {
			case InsectsWarMode.Ordinary :
				_rightBoss.GetComponent<WarInsectControl>().WarInsect.InitializeData();
				if(_targetPlayer.AutoComputerUser == 0) {
					InitializeAutoComputer( _rightBoss.GetComponent<WarInsectControl>().WarInsect);
				}
				break;

			case InsectsWarMode.TrialsMode :
				_rightBoss.GetComponent<WarInsectControl>().WarInsect.InitializeData();
				InitializeAutoComputer( _rightBoss.GetComponent<WarInsectControl>().WarInsect);
				break;

			case InsectsWarMode.Challenge :
				_rightBoss.GetComponent<WarInsectControl>().WarInsect.InitializeData();
				if(_targetPlayer.AutoComputerUser == 0) {
					InitializeAutoComputer( _rightBoss.GetComponent<WarInsectControl>().WarInsect );
				}
				break;

			case InsectsWarMode.Athletics :
				_rightBoss.GetComponent<WarInsectControl>().WarInsect.InitializeData();
				if(_targetPlayer.AutoComputerUser == 0) {
					InitializeAutoComputer( _rightBoss.GetComponent<WarInsectControl>().WarInsect );
				}
				break;

			case InsectsWarMode.Swordfight :
				 _rightBoss.GetComponent<WarInsectControl>().WarInsect.InitializeData();
				if(_targetPlayer.AutoComputerUser == 0) {
					InitializeAutoComputer( _rightBoss.GetComponent<WarInsectControl>().WarInsect );
				}
				break;
			case InsectsWarMode.MacheteMonster :
				break;
		}
		
		// Cached for the HP checks in Update and WarCheck; they are the same objects as the two
		// players' active insects.
		_lwi = _leftWarInsectControl.WarInsect;
		_rwi = _rightWarInsectControl.WarInsect;
		
		InitializeRoundData();
		
		// The insects start in the roles of round 0.
		_leftBoss.GetComponent<WarInsectControl>().BossState = _rds[0].LeftState;
		_rightBoss.GetComponent<WarInsectControl>().BossState = _rds[0].RightState;
		
		_leftBoss.transform.position = new Vector3 ( GameInfo.LeftWarInsectDefaultVector[GameInfo.localPlayer.ActiveInsect.WarInsectType].x, GameInfo.LeftWarInsectDefaultVector[GameInfo.localPlayer.ActiveInsect.WarInsectType].y,_leftBoss.transform.position.z );
		if(_mode == InsectsWarMode.MacheteMonster) {
			// The monster stands at a fixed point.
			_rightBoss.transform.position = new Vector3 ( 50, -29,_rightBoss.transform.position.z );
		}else{
			// The right insect's x comes from the right-side table and its y from the left-side
			// table, both for the target's type.
			_rightBoss.transform.position = new Vector3 ( GameInfo.RightWarInsectDefaultVector[_targetPlayer.ActiveInsect.WarInsectType].x, GameInfo.LeftWarInsectDefaultVector[_targetPlayer.ActiveInsect.WarInsectType].y,_rightBoss.transform.position.z );
		}
		
		_leftUI = GameObject.Find ("WarUi").gameObject.transform.FindChild ( "leftArticleBlood" ).gameObject;
		_rightUI = GameObject.Find ("WarUi").gameObject.transform.FindChild ( "rightArticleBlood" ).gameObject;
		_leftUI.GetComponent<UIProgressBar>().Value = 1.0f;
		// Mirrors the opponent's HP bar horizontally; WarCheck sets the same scale again whenever
		// it updates the bar.
		_rightUI.transform.localScale = new Vector3 ( -1, 1, 1 );
		_rightUI.GetComponent<UIProgressBar>().Value = 1.0f;
		
		iTween.ScaleTo ( _leftUI, new Vector3 ( 1, _leftUI.transform.localScale.y, _leftUI.transform.localScale.z), 0.1f );
		iTween.ScaleTo ( _rightUI, new Vector3 ( 1, _rightUI.transform.localScale.y, _rightUI.transform.localScale.z), 0.1f );
		
		GameObject LeftUI_Level = GameObject.Find ("WarUi").gameObject.transform.FindChild ("leftLevel").gameObject;
		GameObject RightUI_Level = GameObject.Find("WarUi").gameObject.transform.FindChild ("rightLevel").gameObject;
		
		LeftUI_Level.GetComponent<SpriteText>().Text = GameInfo.localPlayer.ActiveInsect.Level.ToString();
		RightUI_Level.GetComponent<SpriteText>().Text = _targetPlayer.ActiveInsect.Level.ToString();
		
		InsectHeaderHandle();
		ShowPropUI();
		
		// Fixed depths for the two insects, set again every round in StartWarAdvance.
		_leftBoss.transform.position = new Vector3(_leftBoss.transform.position.x, _leftBoss.transform.position.y, -8.5f);
		_rightBoss.transform.position = new Vector3(_rightBoss.transform.position.x, _rightBoss.transform.position.y, -8f);
		
		// Trial 100 doubles the opponent's HP after any randomizing, so a 400 HP opponent starts
		// at 800 of 800.
		if(_mode == InsectsWarMode.TrialsMode) {
			if(TrialsMode == 100) {
				_rightBoss.GetComponent<WarInsectControl>().WarInsect.Hp *= 2;
				_rightBoss.GetComponent<WarInsectControl>().WarInsect.MaxHp *= 2;
			}
		}

		SetPlayerInfo ();
	}

	/// <summary>
	/// Randomizes an opponent that has no real player behind it. AttackEquipment becomes
	/// AttackForce times a factor from -0.35 up to (Level - 1) / 100 - 0.35, so a level 20 insect
	/// gets -0.35 to -0.16 and its attack is lowered. MaxHp is scaled by 1.00 to 1.49, and HP is
	/// refilled.
	/// </summary>
	private void InitializeAutoComputer(WarInsect warInsect ){
		float f1 = UnityEngine.Random.Range(0, warInsect.Level) * 0.01f - 0.35f;
		warInsect.AttackEquipment = warInsect.AttackForce * f1;
		
		float f2 = UnityEngine.Random.Range(100, 150) * 0.01f;
		warInsect.MaxHp = (int)(warInsect.MaxHp * f2);
		warInsect.Hp = warInsect.MaxHp;
		
		int _type = 0;
		// Both bounds are ints, so the roll is an integer from 0 to 298. 0 to 99 keeps the odds as
		// they are, 100 to 199 favours crit and 200 to 298 favours batter.
		float rnd = UnityEngine.Random.Range(0, 299);
		if(rnd < 100) {
			_type = 0;
		}else if(rnd >=100 && rnd < 200) {
			_type = 1;
		}else{
			_type = 2;
		}
		
		switch(_type) {
			case 0: 
				break;
			case 1:
				if(warInsect.Level < 5) {
					warInsect.CritProbability = 0;
					warInsect.AttackProbability = 100;
				}else{
					// From level 5, the chosen kind gets 10 to 39 percent and attack gets 70 minus
					// that, 31 to 60; the other probability is left as it was. Below level 5, the
					// chosen kind is 0 and attack is 100.
					warInsect.CritProbability = 10 + UnityEngine.Random.Range(0, 30); //10,40
					warInsect.AttackProbability = 70 - warInsect.CritProbability;
				}
				break;
			case 2:
				if(warInsect.Level < 5) {
					warInsect.BatterProbability = 0;
					warInsect.AttackProbability = 100;
				}else{
					warInsect.BatterProbability = 10 + UnityEngine.Random.Range(0, 30);
					warInsect.AttackProbability = 70 - warInsect.BatterProbability;
				}
				break;
		}
	}


	/// <summary>
	/// Entry for an Ordinary battle. Setting InitializeWar keeps Update idle while the loading
	/// screen shows. The coroutine, run on GameInfo.Instance, waits 1 s, then builds the battle and
	/// sets WarStart.
	/// </summary>
	public void StartBattle(){
		State = WarState.InitializeWar;
		ShowLoading ( true, string.Empty);

		GameInfo.Instance.StartCoroutine ( OrdinaryModeEnter ());
	}

	/// <summary>
	/// Works out the screen scale, creates the hidden mask and finds the rotary table, then enters
	/// the battle for the current mode. Ordinary mode only shows the map UI and waits for
	/// StartBattle; the other duel modes enter at once through OtherModeEnter, and Carnage enters
	/// through CarnageModeEnter.
	/// </summary>
	private void Start() {

		if(TESTMODE) {
			return;
		}

		LOADING.CurrentSceneCamera = GameObject.Find ("Camera").GetComponent<Camera>();
		float width = Camera.main.GetScreenWidth();
		float height = Camera.main.GetScreenHeight();
		_space = width/height / 1.5f;

		_mask = Instantiate(Resources.Load("Prefabs/BG/Mask")) as GameObject;
		_mask.SetActiveRecursively(false);
		
		if(!TESTMODE) {
			_rotaryTableEngine = GameObject.Find("RotaryTableEngine").GetComponent<RotaryTableEngine>();
		}

		switch(_mode) {
			case InsectsWarMode.Ordinary:
				Battle_MapUI.SetActiveRecursively(true);
				break;
			case InsectsWarMode.TrialsMode:
				OtherModeEnter();
				break;
			case InsectsWarMode.Challenge: 
				OtherModeEnter();
				break;
			case InsectsWarMode.Athletics:
				OtherModeEnter();
				break;
			case InsectsWarMode.Swordfight:
				OtherModeEnter();
				break;
			case InsectsWarMode.MacheteMonster:
				OtherModeEnter();
				break;
			case InsectsWarMode.Carnage:
				Debug.Log ( "sectsWarMode.Carnage" );
				CarnageModeEnter ();
				break;
		}
	}

	/// <summary>
	/// Shows the match UI and starts the Carnage match.
	/// </summary>
	void CarnageModeEnter ()
	{
		print ( "CarnageModeEnter" );
		
		ActiveMatchUi ( true );
		
		InitializeMatch ();
	}

	/// <summary>
	/// Called when the B_Yes button is clicked. It adds the match's coinCount to the player's
	/// coins, passing the new total to APlayer.Encrypt with id 1 first, then leaves the match.
	/// </summary>
	void CalculateCoin (  )
	{
		GameInfo.CheckData ();
		APlayer.Encrypt ( GameInfo.localPlayer.Coin+coinCount,1);
		GameInfo.localPlayer.Coin += coinCount;
		QuitCarnageMode ();
	}

	/// <summary>
	/// Clears the static timer flag and marks the match over, then loads scene 4 with
	/// GameInfo.LoadLevel 1 and the adventure UI flag. isEnd must be cleared here because statics
	/// keep their values into the next match.
	/// </summary>
	void QuitCarnageMode ()
	{
		isEnd = false;
		isOver = false;
		_matchState = MatchState.Over;
		SceneInfo.EnterAdventureUI = true;
		GameInfo.LoadLevel = 1;
		Application.LoadLevelAsync(4);
	}

	/// <summary>
	/// Resets per-battle counters and _jump, which would otherwise stop Update after an earlier
	/// Jump. It then builds the battle synchronously and goes to WarStart.
	/// </summary>
	private void OtherModeEnter() {
		rc = 0;
		_srTime = 0.0f;
		_hitCount = 0;
		
		_gameTime = 0;
		
		_isStarted = true;
		_machetemonster_hurt = 0;
		_jump = false;
		ActiveWarUi(true);
		InitializeWar();

		_warState = WarState.WarStart;
	}

	/// <summary>
	/// Ordinary mode battle entry, run after a 1 s wait so the loading screen is up. It resets the
	/// same counters as OtherModeEnter, clears the map UI's input flags and loads the war UI
	/// material. It then builds the battle, closes the map UI panel and unloads the map material
	/// before WarStart.
	/// </summary>
	private IEnumerator OrdinaryModeEnter() {

		yield return new WaitForSeconds(1.0f);

		rc = 0;
		_srTime = 0.0f;
		_hitCount = 0;

		_gameTime = 0;

		_isStarted = true;
		_jump = false;

		OOUIControl.IsEnter = false;
		OOUIControl.IsButtonDown = false;
		OOUIControl.IsHelpButtonDown = false;

		TexturesManagerAdvance.LoadAsset(WarUiMaterial);

		ActiveWarUi(true);
		InitializeWar();

		(OOUI.transform.Find("Main_UI_Panel").transform.Find("Battle_MapUI").transform.Find("BattleController").GetComponent<OOUIControl>()).DismissHelpUI();
		(OOUI.transform.Find("Main_UI_Panel").transform.Find("Battle_MapUI").transform.Find("BattleController").GetComponent<OOUIControl>()).State = OOUIControl.XCST.Normal;


		(OOUI.transform.FindChild("Main_UI_Panel").GetComponent<UIPanelManager>()).Dismiss();
		TexturesManagerAdvance.UnloadAssets(MapMaterial);

		_warState = WarState.WarStart;
	}
	/// <summary>
	/// Drives the Carnage countdown and coin display while a match is running. In every mode it
	/// also checks left clicks by raycast: a collider whose name contains B_Yes collects the coins,
	/// and QuitBt ends the match early while isStart is set.
	/// </summary>
	void FixedUpdate() {
		if(isStart && !isEnd && !isOver)
		{
				milliSecond--;
			if(milliSecond <= 0)
			{
				milliSecond = 50;
				second--;
			}
			if(second <=0)
			{
				second = 0;
				milliSecond = 0;
				isEnd = true;
			}
			MatchUi.transform.Find("MainUI").transform.Find("Time").GetComponent<SpriteText>().Text = getStringTime();
            // Recomputed every step, so the shown total is always slices so far times varCoin: 37
            // slices at 15 gives 555.
            coinCount = StarSliceEngineInstance.sliceTotalCount * varCoin;
            MatchUi.transform.Find("MainUI").transform.Find("Coin").GetComponent<SpriteText>().Text = coinCount.ToString();
		}

		if (Input.GetMouseButtonDown (0)) {
			Ray ray = Camera.mainCamera.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;

			if (Physics.Raycast(ray, out hit))
			{
				if(hit.collider.name.Contains("B_Yes")){
					CalculateCoin();
				}

				if(isStart && hit.collider.name.Contains("QuitBt"))
				{
					ShowMatchResult ();
				}
			}
		}
	}
	/// <summary>
	/// Formats the countdown as 00.SS.MM with two-digit fields, so second 7 and milliSecond 3 give
	/// 00.07.03. The local time shadows the float field of the same name.
	/// </summary>
	string getStringTime()
	{
		string ms = string.Empty;
		string sec = string.Empty;
		string time = "00";
		if(second<10)
		{
			sec = "0"+second;
		}
		else
		{
			sec = second.ToString();
		}
		if(milliSecond<10)
		{
			ms = "0"+milliSecond;
		}
		else
		{
			ms = milliSecond.ToString();
		}
		return time+"."+sec+"."+ms;
	}

	/// <summary>
	/// Checks for the end of a Carnage match once per frame in CarnageStart. If the slice engine
	/// reports over, the game over panel slides in; if only the timer ran out, the match end panel
	/// does. Either way, ShowMatchResult is scheduled in 4 s and the state moves to ShowResult, so
	/// this runs once.
	/// </summary>
	void MatchCheck ()
	{
		isOver = GameObject.Find ("Camera").GetComponent<ControlEngine> ().StarSliceEngineInstance.isOver;
		if(isEnd && !(isOver))
		{
			MatchEndPanel.SetActiveRecursively(true);
			iTween.MoveTo(MatchEndPanel, iTween.Hash("y", 0, "time", 1,  "easetype", iTween.EaseType.easeInOutExpo));
			Invoke("ShowMatchResult",4);
			_matchState = MatchState.ShowResult;
		}
		if(isOver)
		{
			this.GameOverPanel.SetActiveRecursively(true);
			iTween.MoveTo(this.GameOverPanel, iTween.Hash("y", 0, "time", 1,  "easetype", iTween.EaseType.easeInOutExpo));
			Invoke("ShowMatchResult",4);
			_matchState = MatchState.ShowResult;
		}
	}
	
	/// <summary>
	/// Shows the coin reward panel. Clearing isStart stops the countdown and turns off the QuitBt
	/// click.
	/// </summary>
	void ShowMatchResult ()
	{
		isStart = false;
		this.GameOverPanel.SetActiveRecursively(false);
		MatchEndPanel.SetActiveRecursively(false);
		MatchReward.SetActiveRecursively(true);
		MatchReward.transform.Find("F_Coin").GetComponent<SpriteText>().Text = coinCount.ToString();
		iTween.MoveTo(MatchReward, iTween.Hash("y", 0, "time", 1,  "easetype", iTween.EaseType.easeInOutExpo));
	}
	/// <summary>
	/// Runs both state machines every frame. In duel modes the match state stays InitializeMatch,
	/// and in Carnage the war state stays ShowOOUI, so only one of them does work. _jump stops all
	/// of it once Jump has run, until an entry path clears it.
	/// </summary>
	private void Update() {

		if(TESTMODE || _jump) {
			return;
		}
		
		if(_initializeError) {
			return;
		}

		switch( _matchState )
		{
			case MatchState.InitializeMatch:
				break;
			case MatchState.CarnageStart:
				MatchCheck ();
				break;
			case MatchState.ShowResult:
				break;
		}
		switch(_warState) {
			case WarState.ShowOOUI:
				
				break;
			case WarState.InitializeWar:
				break;
			case WarState.WarStart:
				
				// After 0.1 s in WarStart the first round starts: rc becomes 1, the loading screen
				// hides, the rotary table starts and StartWarAdvance is scheduled. Moving to
				// WaitStart at once keeps this from repeating while the 0.5 s Invoke is pending.
				_gameTime += Time.deltaTime;
				if(_gameTime > 0.1f) {
					rc ++;
					ShowLoading(false, string.Empty);
					Invoke("StartWarAdvance", 0.5f);
					_rotaryTableEngine.GetComponent<RotaryTableEngine>().StartRun();
					_warState = WarState.WaitStart;
				}
				break;
			case WarState.ShowStarSlice:
				// Waits for the star slice engine's result, then schedules the next advance.
				if(StarSliceEngineInstance.State == StarSliceEngineState.StarSliceResult) {
					rc ++;
					Invoke("StartWarAdvance", 0.5f);
					_warState = WarState.WaitStart;
				}
				break;
			case WarState.ShowRoulette:
				// Waits for the rotary table to stop, then schedules the next advance.
				if(_rotaryTableEngine.State == RotaryTableEngine.RotaryTableEngineState.Stop) {
					rc ++;
					Invoke("StartWarAdvance", 0.5f);
					_warState = WarState.WaitStart;
				}
				break;
			case WarState.War:
				
				// The limit flags are rebuilt from _hitCount on every frame before WarCheck reads
				// them. Trials 10 and 20 end after 8 rounds, trials 30 to 70 after 20, and trials
				// 160 to 200 after 16.
				round_04 = false;
				round_10 = false;
				if(_mode == InsectsWarMode.TrialsMode) {
					switch(_trialsMode) {
						case 10:
						case 20:
							if(_hitCount >= 8) {
								round_04 = true;
							}
							break;
						case 30:
						case 40:
						case 50:
						case 60:
						case 70:
							if(_hitCount >= 20) {
								round_10 = true;
							}
						    break;
						case 200:
						case 160:
						case 170:
						case 180:
						case 190:
							if(_hitCount >= 16) {
								round_10 = true;
							}
							break;
						case 201:
							break;
						default:
							break;
					}
				}
				
				WarCheck();
				
				// The next round starts only when both insects are alive, no trial limit is
				// reached, and both have returned to WaitHit, meaning the last round's animations
				// are done. This also keeps the battle from going on after WarCheck has ended it.
				if(_lwi.Hp > 0 && _rwi.Hp > 0 && !round_04 && !round_10 && _leftWarInsectControl.BossState == WarInsectControl.FireBossState.WaitHit && _rightWarInsectControl.BossState == WarInsectControl.FireBossState.WaitHit) {
					
					if(_mask != null) {
						_mask.SetActiveRecursively(false);
					}
					
					_warState = WarState.WaitStart;
					
					// _hitCount is at least 1 here, because StartWarAdvance has run and raised it,
					// so this reads the round just played. If the player attacked in it, the star
					// slice step comes next and schedules the advance when its result is ready.
					// Otherwise the opponent's draw is rolled now and the advance is scheduled
					// directly.
					if(_rds[_hitCount - 1].LeftState == WarInsectControl.FireBossState.MoveTo) {
						_warState = WarState.ShowStarSlice;
					}
					else {
						InitializeTargetRoundData();
						rc ++;
						Invoke("StartWarAdvance", 0.5f);
					}
					
					// Folds rc back to 0 once it reaches 2, in the same frame as the Invoke above,
					// so the pending advance sees the folded value. Starting from WarStart's 1,
					// the next direct advance runs with 0 and the one after with 1, so table
					// skills are pushed on alternate advances.
					if(rc >= 2) {
						rc = 0;
					}
				}
				break;
			case WarState.WaitStart:
				break;
			case WarState.ShowResult:
			
				// Once a SeniorRewards object exists and reports Over, the battle ends.
				if(SeniorRewardsObject != null) {
					SeniorRewards sr = SeniorRewardsObject.GetComponent<SeniorRewards>();
					if(sr.State == SeniorRewards.SeniorRewardsState.Over) {
						Jump();
					}
				}
				
				if(_mode == InsectsWarMode.Athletics) {
					_athletics_delaytime += Time.deltaTime; 
					// Polls the battle record request each frame. Once it is done, its result is
					// confirmed and the flag allows the jump.
					if(DBCenterHandler.Home.JwwwRequests.ContainsKey("RequestInsertOrUpdateBattleRecord")) {
						if(DBCenterHandler.Home.JwwwRequests["RequestInsertOrUpdateBattleRecord"].isDone) {
							var f1 = DBCenterHandler.Home.ComfirmInsertOrUpdateBattleRecord("RequestInsertOrUpdateBattleRecord");
							_haveInsertOrUpdateBattleRecord = true;
						}
						
					};
					if(_iswin) {
						if(_athletics_delaytime > 4.0f && _haveInsertOrUpdateBattleRecord) {
							Jump();
						}
					}
					else {
						if(GameOverPanel.GetComponent<GameOverPanel>().Over && _haveInsertOrUpdateBattleRecord) {
							Jump ();
						}
					}
				}
				
				if(_mode == InsectsWarMode.Challenge) {
					if(_iswin) {
						if(DesignationsAwardsPanel.GetComponent<DesignationsAwardsPanel>().Over) {
							Jump();
						}
					}
					else {
						if(GameOverPanel.GetComponent<GameOverPanel>().Over) {
							Jump ();
						}
					}
				}
				
				if(_mode == InsectsWarMode.Swordfight) {
					if(_iswin) {
						if(SetDebrisAwardsPanel.GetComponent<AwardsPanel>().Over) {
							Jump();
						}
					}
					else {
						if(GameOverPanel.GetComponent<GameOverPanel>().Over) {
							Jump ();
						}
					}
				}
				
				// After a trial win, the chip or shard panel is reset and hidden once it reports
				// Over, and then the senior rewards are shown. Their Over state then triggers the
				// Jump above.
				if(_mode == InsectsWarMode.TrialsMode) {
					if(_iswin) {
						if(PeruCanChipAwardsPanel.GetComponent<AwardsPanel>().Over) {
							PeruCanChipAwardsPanel.GetComponent<AwardsPanel>().Over = false;
							PeruCanChipAwardsPanel.gameObject.SetActiveRecursively(false);
							ShowSeniorRewards();
						}
						if(SoulShardAwardsPanel.GetComponent<AwardsPanel>().Over) {
							SoulShardAwardsPanel.GetComponent<AwardsPanel>().Over = false;
							SoulShardAwardsPanel.gameObject.SetActiveRecursively(false);
							ShowSeniorRewards();
						}
					}
					else {
						
						if(GameOverPanel.GetComponent<GameOverPanel>().Over) {
							Jump ();
						}

					}
				}
				
				if(_mode == InsectsWarMode.MacheteMonster) {
					if(MacheteMonsterResultPanel.GetComponent<MacheteMonsterResultPanel>().Over) {
						Jump();
					}
				}
				break;
			case WarState.Over:
				break;
		}

	}
	/// <summary>
	/// Ends the battle when an insect is dead or a trial limit is reached, but only once both
	/// insects are back in WaitHit, so the last blow has finished playing. Otherwise, while the
	/// battle runs, it refreshes both HP bars from Hp / MaxHp, so 30 of 120 HP shows 0.25.
	/// </summary>
	private void WarCheck() {

	
		if(_isStarted) {
			if(_lwi.Hp <= 0 || _rwi.Hp <= 0 || round_10 || round_04) {

				if(_leftWarInsectControl.BossState == WarInsectControl.FireBossState.WaitHit && _rightWarInsectControl.BossState == WarInsectControl.FireBossState.WaitHit) {
					print("_mode" + _mode);
					switch(_mode) {
						case InsectsWarMode.TrialsMode:
							switch(_trialsMode) {
							case 10:
							case 20:
								// && binds before ||, so this reads (limit reached and player
								// alive) or (opponent dead). A player killed in the same round as
								// the opponent still wins.
								if(round_04 && _lwi.Hp > 0 || _rwi.Hp <= 0) {
									WINHANDLE();
								}
								else {
									LOSEHANDLE();
								}
								break;
							case 30:
							case 40:
							case 50:
							case 60:
							case 70:
								// Same rule as above, with the 20-round limit.
								if(round_10 && _lwi.Hp > 0 || _rwi.Hp <= 0) {
									WINHANDLE();
								}
								else {
									LOSEHANDLE();
								}
								break;
							case 200:
							case 160:
							case 170:
							case 180:
							case 190:
								// Reads (left alive within 16 hits) or (right dead).
								if(_hitCount <= 16 && _lwi.Hp > 0 || _rwi.Hp <= 0) {
									WINHANDLE();
								}
								else {
									LOSEHANDLE();
								}
								break;
							case 201:
								
								break;
							default:
								// Other trials and the plain modes: the player wins if alive, so
								// if both insects are dead the player loses.
								if(_lwi.Hp > 0) {
									WINHANDLE();
								}
								else {
									LOSEHANDLE();
								}
								break;
							}
							break;
						case InsectsWarMode.Ordinary:
						case InsectsWarMode.Challenge:
						case InsectsWarMode.Athletics:
						case InsectsWarMode.Swordfight:
						case InsectsWarMode.MacheteMonster:
							if(_lwi.Hp > 0) {
								WINHANDLE();
							}
							else {
								LOSEHANDLE();
							}
							break;
					}
					return;
				}
			}
			
			var leftp = 1.0f * ((float)_lwi.Hp / (float)_lwi.MaxHp);
			var rightp = 1.0f * ((float)_rwi.Hp / (float)_rwi.MaxHp);
			_leftUI.GetComponent<UIProgressBar>().Value = leftp;
			_rightUI.transform.localScale = new Vector3(-1, 1, 1); 
			_rightUI.GetComponent<UIProgressBar>().Value = rightp;
		}
	}
	
	
	
	/// <summary>
	/// Shows or hides the war UI and scales it to the screen. Each activation creates a new left
	/// secret ability object and keeps only the newest reference; deactivation destroys that one.
	/// </summary>
	private void ActiveWarUi(bool active) {
		//激活战斗场景UI
		WarUi.SetActiveRecursively(active);
		WarUi.transform.localScale = new Vector3 ( _space, 1, 1 );

		if(active) {
            
			SecretAbility = Instantiate(Resources.Load("Prefabs/UI/leftSecretAbility")) as GameObject;
		}
		else {
			Destroy(SecretAbility);
		}
	}

	/// <summary>
	/// Shows the match UI, scales it to the screen and sets the coin label to 0.
	/// </summary>
	private void ActiveMatchUi(bool active) {
		//激活战斗场景UI
		MatchUi.SetActiveRecursively(true);
		MatchUi.transform.localScale = new Vector3 ( _space, 1, 1 );

		MatchUi.transform.Find("MainUI").transform.Find("Coin").GetComponent<SpriteText>().Text = 0 + string.Empty;
	}

	/// <summary>
	/// 设置玩家信息
	/// </summary>
	private void SetPlayerInfo() {
		// Ordinary mode shows the fate value and both players' province, ranking and designation.
		// Athletics hides the fate label and shows arena ranks. Other modes hide the fate label,
		// the opponent panel and the opponent's prop slots, and show only the player's info.
		GameObject leftPanel = GameObject.Find("WarUi").transform.FindChild("localPlayerInfo").gameObject;
		GameObject rightPanel = GameObject.Find("WarUi").transform.FindChild("targetPlayerInfo").gameObject;

		if(Mode == InsectsWarMode.Ordinary) {
			WarUi.transform.FindChild("Fate").transform.FindChild("text").GetComponent<SpriteText>().Text = "缘分：" + FateValue;
			rightPanel.GetComponent<PlayerInfo>().SetPlayerInfo(InformationConvert.Handle.ProvinceChineseCharacters(_targetPlayer.Province)
			                                    ,"排名：" + _targetPlayer.ProvinceRanking, DesignationsHandler.DesignationsTypeUTF8DeCode(_targetPlayer.ActiveInsect.Designation) );
			leftPanel.GetComponent<PlayerInfo>().SetPlayerInfo(InformationConvert.Handle.ProvinceChineseCharacters(GameInfo.localPlayer.Province)
			                                    , "排名：" + GameInfo.localPlayer.ProvinceRanking, DesignationsHandler.DesignationsTypeUTF8DeCode(GameInfo.localPlayer.ActiveInsect.Designation));
		}else if(Mode == InsectsWarMode.Athletics) {
			GameObject.Find("WarUi").transform.FindChild("Fate").gameObject.SetActiveRecursively(false);
			rightPanel.GetComponent<PlayerInfo>().SetPlayerInfo(InformationConvert.Handle.ProvinceChineseCharacters(_targetPlayer.Province)
			                                    , "竞技：" + _targetPlayer.AthleticsRank, DesignationsHandler.DesignationsTypeUTF8DeCode(_targetPlayer.ActiveInsect.Designation));
			leftPanel.GetComponent<PlayerInfo>().SetPlayerInfo(InformationConvert.Handle.ProvinceChineseCharacters(GameInfo.localPlayer.Province)
			                                    , "竞技：" + GameInfo.localPlayer.AthleticsRank, DesignationsHandler.DesignationsTypeUTF8DeCode(GameInfo.localPlayer.ActiveInsect.Designation));
		} else{
			rightPanel.SetActiveRecursively(false);
			GameObject.Find("WarUi").transform.FindChild("Fate").gameObject.SetActiveRecursively(false);
			leftPanel.GetComponent<PlayerInfo>().SetPlayerInfo(InformationConvert.Handle.ProvinceChineseCharacters(GameInfo.localPlayer.Province)
			                                    , "排名：" + GameInfo.localPlayer.ProvinceRanking, DesignationsHandler.DesignationsTypeUTF8DeCode(GameInfo.localPlayer.ActiveInsect.Designation));
			RightPropsPanel.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Spends one prop matching the given skill type and returns its two values from
	/// PropsConsequentEngine, or {0, 0} when none is spent. Attack, batter and crit props are spent
	/// only when that side's table result counts 4 or more hits; other types are always eligible.
	/// The first unused matching prop is marked used and its slot in propsObj is faded to 0.28, so
	/// each prop works once per battle. Callers use index 0 as an added fraction, so {0, 0} adds
	/// nothing.
	/// </summary>
	public float[] ExtractPropData(Player player, WST wst, List<GameObject> propsObj, bool left) {
		
		float[] ff = new float[2];
		bool isUsed = false;
		if(wst == WST.Attack || wst == WST.Batter || wst == WST.Crit ) {
			if(left) {
				if(_rotaryTableEngine.LeftRotaryTableResultData.BatterAndBurstValue >= 4 ) {
					isUsed = true;
				}
			}else{
				if(_rotaryTableEngine.RightRotaryTableResultData.BatterAndBurstValue >= 4) {
					isUsed = true;
				}
			}
		}else{
			isUsed = true;
		}
		
		
		if(isUsed)
		{
			for(int i = 0; i < player.ActiveInsect.WarInsectProps.Count; i++) {
				if(!player.ActiveInsect.WarInsectProps[i].IsUsed) {
					PropData propData = PropsConsequentEngine.Instance.GetPropData(player.ActiveInsect.WarInsectProps[i].Name);
					if(propData.WarInsectSkillType == wst) {
						ff =  PropsConsequentEngine.Instance.PropConsequentValue(player.ActiveInsect, propData.WarInsectSkillType, propData.PropInnerType);
						player.ActiveInsect.WarInsectProps[i].IsUsed = true;
						iTween.FadeTo(propsObj[i], 0.28f, 1);  
						break;
					}
				}
			}
		}
		
		return ff;
		
	}

	/// <summary>
	/// 显示加载
	/// </summary>
	/// <param name="show">If set to <c>true</c> show.</param>
	/// <param name="text">Text.</param>
	public void ShowLoading(bool show, string text) {
		loading.SetActiveRecursively(show);
		loading.transform.FindChild("text").gameObject.GetComponent<SpriteText>().Text = text;
	}

	/// <summary>
	/// 判断是否是超暴状态
	/// </summary>
	/// 
	void SupperCritHandle() {
		// Runs 2 s after a SupperCrit skill, for the side given by _supperCritByLeft. When both
		// insects have the same level, the other insect's HP is set to 20% of its max; otherwise
		// this happens with a 5 in 100 chance. The tip shows the HP removed: 400 of 500 HP becomes
		// 100 and the tip shows 300. An insect already below 20% is raised to that level, and the
		// tip shows a negative number.
		if(_supperCritByLeft) {
			int _1 = _targetPlayer.ActiveInsect.Hp;
			//需要根据等级 使小强剩余血量=20% 
			if(GameInfo.localPlayer.ActiveInsect.Level == _targetPlayer.ActiveInsect.Level) {
				_targetPlayer.ActiveInsect.Hp = (int)(_targetPlayer.ActiveInsect.MaxHp * 0.2f);
				
				_rightWarInsectControl.ShowAttackScoresTip(new Vector3(30, 40, -9.49f), _1 - _targetPlayer.ActiveInsect.Hp);
			}else{
				System.Random rnd = new System.Random(StarControl.GetRandomSeed());
				if(rnd.Next(0, 100) < 5) {
					_targetPlayer.ActiveInsect.Hp = (int)(_targetPlayer.ActiveInsect.MaxHp*0.2f);
					
					_rightWarInsectControl.ShowAttackScoresTip(new Vector3(-40, 40, -9.49f), _1 - _targetPlayer.ActiveInsect.Hp);
				}
			}
		}else{
			int _1 = GameInfo.localPlayer.ActiveInsect.Hp;
			//需要根据等级 使小强剩余血量=20%
			if(GameInfo.localPlayer.ActiveInsect.Level == _targetPlayer.ActiveInsect.Level) {
				GameInfo.localPlayer.ActiveInsect.Hp = (int)(GameInfo.localPlayer.ActiveInsect.MaxHp*0.2f);
				
				_leftWarInsectControl.ShowAttackScoresTip(new Vector3(30, 40, -9.49f), _1 - GameInfo.localPlayer.ActiveInsect.Hp);
			}else{
				System.Random rnd = new System.Random(StarControl.GetRandomSeed());
				if(rnd.Next(0, 100) < 5) {
					GameInfo.localPlayer.ActiveInsect.Hp = (int)(GameInfo.localPlayer.ActiveInsect.MaxHp*0.2f);
					
					_leftWarInsectControl.ShowAttackScoresTip(new Vector3(30, 40, -9.49f), _1 - GameInfo.localPlayer.ActiveInsect.Hp);
				}
			}
			
		}
	}
	/// <summary>
	/// Plays round _rds[_hitCount] 0.5 s after it is scheduled, then advances _hitCount. It sets
	/// War, dims the screen with the mask and puts both insects in the round's roles; when rc is 1
	/// it pushes each side's table skill. The attacking side, taken from the schedule, pops one
	/// skill, and its damage is built from its table result, its own skills and props, and the
	/// defender's passive skill. The attack is then animated, and the controls take over and return
	/// to WaitHit, which the War state waits for.
	/// </summary>
	private void StartWarAdvance() {

		_warState = WarState.War;

		_mask.SetActiveRecursively(true);
		iTween.FadeUpdate(_mask, 0.8f, 0);

		if(_hitCount < _rds.Count) {
			WarInsectControl left = _leftBoss.GetComponent<WarInsectControl>();
			left.BossState = _rds[_hitCount].LeftState;
			WarInsectControl right = _rightBoss.GetComponent<WarInsectControl>();
			right.BossState = _rds[_hitCount].RightState;
			if(rc == 1) {

				if(_rotaryTableEngine.LeftRotaryTableResultData.ResultType == CardFlop.FlopResultType.Skill) {

					left.WarInsectSkillEngine.WskStack.Push(_rotaryTableEngine.LeftRotaryTableResultData.WST);
				}
				
				if(_rotaryTableEngine.RightRotaryTableResultData.ResultType == CardFlop.FlopResultType.Skill) {

					right.WarInsectSkillEngine.WskStack.Push(_rotaryTableEngine.RightRotaryTableResultData.WST);
				}
			}
			
			// The attack action follows the table result: Even becomes Batter, Burst becomes Blow,
			// and Attack or Skill stay CommonAttacks.
			if(_rds[_hitCount].LeftState == WarInsectControl.FireBossState.MoveTo) {
				_rds[_hitCount].LeftAction = WarInsect.WarInsectAction.CommonAttacks;
				if(_rotaryTableEngine.LeftRotaryTableResultData.ResultType == CardFlop.FlopResultType.Even) {
					_rds[_hitCount].LeftAction = WarInsect.WarInsectAction.Batter;
				}
				if(_rotaryTableEngine.LeftRotaryTableResultData.ResultType == CardFlop.FlopResultType.Burst) {
					_rds[_hitCount].LeftAction = WarInsect.WarInsectAction.Blow;
				}
				

				
				
				
				// One stacked skill is used per attack.
				if(left.WarInsectSkillEngine.WskStack.Count > 0) {

					
					WST wst = left.WarInsectSkillEngine.WskStack.Pop();
					
					// Disperse clears the opponent's buffs and removes one Disperse from the
					// caster's active skill list.
					if(wst == WST.Disperse) {
						right.WarInsectSkillEngine.ClearBuff();
						left.WarInsectSkillEngine.ShowSkillEffects(WST.Disperse);
						for(int i=0; i<left.WarInsectSkillEngine.InitiativeWarSkill.Count; i++ ){
							if(left.WarInsectSkillEngine.InitiativeWarSkill[i] == WST.Disperse) {
								left.WarInsectSkillEngine.InitiativeWarSkill.Remove ( left.WarInsectSkillEngine.InitiativeWarSkill[i]);
								break;
							}
						}
					}
					
					// SupperCrit plays the Nirvana action and leaves the HP cut to
					// SupperCritHandle 2 s later.
					if(wst == WST.SupperCrit) {
						_mask.SetActiveRecursively(true);
						iTween.FadeUpdate(_mask, 1, 0);
						left.WarInsectSkillEngine.ShowSkillEffects(WST.SupperCrit);
						_rds[_hitCount].LeftAction = WarInsect.WarInsectAction.Nirvana;
						_supperCritByLeft = true;
						Invoke("SupperCritHandle", 2.0f);
					}
					
					if(wst == WST.Heal) {
						float[] f = new float[2];
						f = ExtractPropData(GameInfo.localPlayer, WST.Heal, _leftProps , true );
						
						// Heals 20% of max HP plus the prop fraction of max HP, capped at max.
						// MaxHp 1000 with a 0.1 prop heals 300.
						int ss1 = (int)(left.WarInsect.MaxHp * 0.2f) + (int)(f[0] * left.WarInsect.MaxHp);
						left.WarInsect.Hp += ss1;
						
						if(left.WarInsect.Hp > left.WarInsect.MaxHp) {
							left.WarInsect.Hp = left.WarInsect.MaxHp;
						}
						
						GameObject attackScoresTip =  GetAttackScoresTip(new Vector3(-40, 40, -9.49f), ss1 ,true);
						iTween.MoveTo (attackScoresTip, iTween.Hash("position", new Vector3(attackScoresTip.transform.position.x , attackScoresTip.transform.position.y + 50, attackScoresTip.transform.position.z) , "time", 1.0f, "easetype", iTween.EaseType.easeOutExpo, 
						                                           "oncomplete", "DestoryActionTip", "oncompleteparams", attackScoresTip) );
						left.WarInsectSkillEngine.ShowSkillEffects(WST.Heal);
					}
					
					if(wst == WST.Shield) {
						left.WarInsectSkillEngine.AddSkill(WST.Shield);
						left.WarInsectSkillEngine.ShowSkillEffects(WST.Shield);
						StarSliceEngineInstance.StartRun();
					}
					
					if(wst == WST.Rebound) {
						left.WarInsectSkillEngine.AddSkill(WST.Rebound);
						left.WarInsectSkillEngine.ShowSkillEffects(WST.Rebound);
						StarSliceEngineInstance.StartRun();
					}
					
					if(wst == WST.Vampire) {
						left.WarInsectSkillEngine.AddSkill(WST.Vampire);
						left.WarInsectSkillEngine.ShowSkillEffects(WST.Vampire);
						StarSliceEngineInstance.StartRun();
					}
					
					// HighlyToxic lasts 3 attacks plus the prop's first value, and it is not
					// recast while its effect is showing.
					if(wst == WST.HighlyToxic && ! left.WarInsectSkillEngine.ShowHighlyToxicEffect) {
						_leftHighlyToxicCount = 3;
						float[] f = new float[2];
						f = ExtractPropData(GameInfo.localPlayer, WST.HighlyToxic, _leftProps , true );
						_leftHighlyToxicCount += (int)f[0];
						left.WarInsectSkillEngine.TargetHighlyToxicCount = _leftHighlyToxicCount;
						left.WarInsectSkillEngine.AddSkill(WST.HighlyToxic);
						left.BossState = WarInsectControl.FireBossState.SkillEffectTime;
						left.WarInsectSkillEngine.ShowSkillEffects(WST.HighlyToxic);
					}
					// This else belongs only to the DemonicPossession test, so StartRun also runs
					// after every other skill popped here, including Shield, Rebound and Vampire.
					if(wst == WST.DemonicPossession && ! left.WarInsectSkillEngine.IsShowDemonicPossessioned) {
						left.WarInsectSkillEngine.AddSkill(WST.DemonicPossession);
						left.WarInsectSkillEngine.ShowSkillEffects(WST.DemonicPossession);
						left.BossState = WarInsectControl.FireBossState.SkillEffectTime;
					} else {
						StarSliceEngineInstance.StartRun();
					}
				}
				
				if(right.WarInsectSkillEngine.PassiveWarSkill.Count > 0 && right.WarInsectSkillEngine.PassiveWarSkill[0] == WST.Rebound ) {
					_rds[_hitCount].RightAction = WarInsect.WarInsectAction.Block;
				} 
				
				
				// The defender's action and the damage are reset before the switch fills them in.
				_rds[_hitCount].RightAction = WarInsect.WarInsectAction.BeHited;
				_rds[_hitCount].CurrentDamage = 0;

				switch(_rotaryTableEngine.LeftRotaryTableResultData.ResultType) {
					case CardFlop.FlopResultType.Attack:
						
						WarInsect attackWi = GameInfo.localPlayer.ActiveInsect;
						
						// Attack damage is attack plus equipment minus the defender's defense,
						// times a quarter per counted hit, then truncated. For 100 + 10 - 30 = 80,
						// 4 hits deal 80 and 2 hits deal 40.
						_rds[_hitCount].CurrentDamage = attackWi.AttackForce + attackWi.AttackEquipment - _targetPlayer.ActiveInsect.Defense;
						
						_rds[_hitCount].CurrentDamage = (int)(_rds[_hitCount].CurrentDamage * (_rotaryTableEngine.LeftRotaryTableResultData.BatterAndBurstValue * 0.25f));
						// Only the first passive skill is checked. Shield multiplies the damage by
						// 0.5 minus the defender's shield prop; Rebound halves it.
						if(right.WarInsectSkillEngine.PassiveWarSkill.Count > 0) {
							if(right.WarInsectSkillEngine.PassiveWarSkill[0] == WST.Shield) {
								float[] f = new float[2];
								f = ExtractPropData(_targetPlayer, WST.Shield, _rightProps , false );
								_rds[_hitCount].CurrentDamage *= 0.5f - f[0]; 
							}
							
							if(right.WarInsectSkillEngine.PassiveWarSkill[0] == WST.Rebound) {
								_rds[_hitCount].CurrentDamage *= 0.5f; 
							}
						}
						
						// Vampire multiplies this attack's damage by 0.4 plus the prop value.
						if(left.WarInsectSkillEngine.InitiativeWarSkill.Count > 0 && left.WarInsectSkillEngine.InitiativeWarSkill[0] == WST.Vampire) {
							float[] f = new float[2];
							f = ExtractPropData(GameInfo.localPlayer, WST.Vampire, _leftProps , true );
							
							
							_rds[_hitCount].CurrentDamage *= 0.4f + f[0];
							print("Vampire Used!");
						}
						
						if(left.WarInsectSkillEngine.StatusWarSkills.Count > 0) {
							
							if(left.WarInsectSkillEngine.StatusWarSkills.Contains(WST.DemonicPossession)) {

								
								float[] f = new float[2];
								f = ExtractPropData(GameInfo.localPlayer, WST.DemonicPossession, _leftProps , true ); 

								// Demonic possession adds damage in proportion to the attacker's
								// missing HP plus the prop value. At 50 of 200 HP with no prop the
								// fraction is 0.75, so 80 becomes 140.
								float pp = (float)(left.WarInsect.MaxHp - left.WarInsect.Hp) / (float)left.WarInsect.MaxHp + f[0];
								_rds[_hitCount].CurrentDamage += _rds[_hitCount].CurrentDamage * pp;
							}
							
							if(left.WarInsectSkillEngine.StatusWarSkills.Contains(WST.HighlyToxic)) {
								


								// While the count is below the limit, each attack raises it and
								// takes half the defender's max HP directly. On reaching the
								// limit, the status and both counters are cleared.
								if(left.WarInsectSkillEngine.HighlyToxicCount >= _leftHighlyToxicCount) {
									for(int i=0; i<left.WarInsectSkillEngine.StatusWarSkills.Count; i++ ){
										if(left.WarInsectSkillEngine.StatusWarSkills[i] == WST.HighlyToxic) {
											_leftHighlyToxicCount = 0;
											left.WarInsectSkillEngine.HighlyToxicCount = 0;
											left.WarInsectSkillEngine.DestroyHighlyToxic1(null);
											left.WarInsectSkillEngine.StatusWarSkills.Remove ( left.WarInsectSkillEngine.StatusWarSkills[i]);
											break;
										}
									}
								}
								else {
									
									print("ht times:" + left.WarInsectSkillEngine.HighlyToxicCount);
									left.WarInsectSkillEngine.HighlyToxicCount ++;
									print("WarInsect.Hp0" + right.WarInsect.Hp);
									right.WarInsect.Hp -= (int)(right.WarInsect.MaxHp * 0.5f);
									print("WarInsect.Hp1" + right.WarInsect.Hp);
								}
							}
						}

						float[] f1 = new float[2];
						f1 = ExtractPropData(GameInfo.localPlayer, WST.Attack, _leftProps , true );

						// Attack props add their fraction of the damage, truncated.
						_rds[_hitCount].CurrentDamage += (int)(f1[0] * _rds[_hitCount].CurrentDamage);
						break;
					case CardFlop.FlopResultType.Burst:
						
						WarInsect burstWi = GameInfo.localPlayer.ActiveInsect;
						// Crit damage uses ExplosionKilledForce and 0.7 per counted hit, then a
						// random factor of 0.50 to 1.49. A base of 100 with 2 hits gives 140 and
						// then 70 to 208.6. Shield and Rebound each halve it, with no prop.
						_rds[_hitCount].CurrentDamage = burstWi.AttackForce + burstWi.ExplosionKilledForce  - _targetPlayer.ActiveInsect.Defense;
						_rds[_hitCount].CurrentDamage = (int)(_rds[_hitCount].CurrentDamage * (_rotaryTableEngine.LeftRotaryTableResultData.BatterAndBurstValue * 0.7f));
						System.Random _rnd = new System.Random(StarControl.GetRandomSeed());
						_rds[_hitCount].CurrentDamage = _rds[_hitCount].CurrentDamage * _rnd.Next(50, 150) * 0.01f;
						
						if(right.WarInsectSkillEngine.PassiveWarSkill.Count > 0) {
							if(right.WarInsectSkillEngine.PassiveWarSkill[0] == WST.Shield) {
								_rds[_hitCount].CurrentDamage *= 0.5f;
							}
							
							if(right.WarInsectSkillEngine.PassiveWarSkill[0] == WST.Rebound) {
								_rds[_hitCount].CurrentDamage *= 0.5f;
							}
						}
						
						
						if(left.WarInsectSkillEngine.StatusWarSkills.Count > 0) {
							
							if(left.WarInsectSkillEngine.StatusWarSkills.Contains(WST.DemonicPossession)) {
								_rds[_hitCount].CurrentDamage += _rds[_hitCount].CurrentDamage * ((float)(left.WarInsect.MaxHp - left.WarInsect.Hp) / (float)left.WarInsect.MaxHp);
							}
							
						}
						
						float[] _f3 = new float[2];
						_f3 = ExtractPropData(GameInfo.localPlayer, WST.Crit, _leftProps , true );
						_rds[_hitCount].CurrentDamage += (int)(_f3[0] * _rds[_hitCount].CurrentDamage);
						break;
					case CardFlop.FlopResultType.Even:
						
						WarInsect evenWi = GameInfo.localPlayer.ActiveInsect;
						// Batter damage ignores defense and uses a quarter per hit, capped at 3,
						// so 12 or more hits triple it. For example, 16 hits would give 4, which
						// is held to 3.
						_rds[_hitCount].CurrentDamage = evenWi.AttackForce + evenWi.BatterForce;
						
						float tmpValue = _rotaryTableEngine.LeftRotaryTableResultData.BatterAndBurstValue * 0.25f;
						_rds[_hitCount].CurrentDamage = (int)(_rds[_hitCount].CurrentDamage * (tmpValue > 3 ? 3 : tmpValue));
						if(right.WarInsectSkillEngine.PassiveWarSkill.Count > 0) {
							if(right.WarInsectSkillEngine.PassiveWarSkill[0] == WST.Shield) {
								_rds[_hitCount].CurrentDamage *= 0.5f;
							}
							
							if(right.WarInsectSkillEngine.PassiveWarSkill[0] == WST.Rebound) {
								_rds[_hitCount].CurrentDamage *= 0.5f;
							}
						}

						if(left.WarInsectSkillEngine.StatusWarSkills.Count > 0) {
							if(left.WarInsectSkillEngine.StatusWarSkills.Contains(WST.DemonicPossession)) {
								_rds[_hitCount].CurrentDamage += _rds[_hitCount].CurrentDamage * ((float)(left.WarInsect.MaxHp - left.WarInsect.Hp) / (float)left.WarInsect.MaxHp);
							}
						}

						float[] f2 = new float[2];
						f2 = ExtractPropData(GameInfo.localPlayer, WST.Batter, _leftProps , true );
						_rds[_hitCount].CurrentDamage += (int)(f2[0] * _rds[_hitCount].CurrentDamage);
						break;
					case CardFlop.FlopResultType.Skill:
						break;
				}


				_leftBoss.transform.position = new Vector3(_leftBoss.transform.position.x, _leftBoss.transform.position.y, -8.5f);
				_rightBoss.transform.position = new Vector3(_rightBoss.transform.position.x, _rightBoss.transform.position.y, -8f);
				
				// Non-skill results animate the strike, and the control receives the actions and
				// the damage. Mantis, Scorpion and Locust with an advanced common attack strike at
				// once from where they stand. The others move to the target point, and iTween
				// calls ToTargetHandle on the insect's object when they arrive.
				if(_rotaryTableEngine.LeftRotaryTableResultData.ResultType != CardFlop.FlopResultType.Skill) {
					left.HitAction = _rds[_hitCount].LeftAction;
					left.BeHitedAction = _rds[_hitCount].RightAction;
					left.CurrentDamage = (int)_rds[_hitCount].CurrentDamage;
					
					// The x comes from the per-type target table and the y from the attacker's
					// default position.
					Vector3 targetVector = new Vector3(GameInfo.LeftWarInsectTargetVector[GameInfo.localPlayer.ActiveInsect.WarInsectType][GameInfo.localPlayer.ActiveInsect.WarInsectType].x,
					                                   GameInfo.LeftWarInsectDefaultVector[GameInfo.localPlayer.ActiveInsect.WarInsectType].y,
					                                   _leftBoss.transform.position.z);
					if(_rotaryTableEngine.LeftRotaryTableResultData.AdvanceCommonAttacks) {
						 
						if(left.WarInsect.WarInsectType == WarInsectType.Mantis || left.WarInsect.WarInsectType == WarInsectType.Scorpion || left.WarInsect.WarInsectType == WarInsectType.Locust) {
							left.TargetVector = targetVector;
							left.ToTargetHandle(_rightBoss);
							if(left.HitAction == WarInsect.WarInsectAction.CommonAttacks) {
								left.WarInsect.WarInsectBeAction(WarInsect.WarInsectAction.Nirvana, 0);
							}
							
						}else{
							left.WarInsect.WarInsectBeAction(WarInsect.WarInsectAction.Forward, 0);
							iTween.MoveTo(_leftBoss, iTween.Hash("position", targetVector, "time", 0.5f,
						                                    "easeType", iTween.EaseType.easeOutExpo, "oncomplete", "ToTargetHandle", "oncompleteparams", _rightBoss));
						}
					}else{
						left.WarInsect.WarInsectBeAction(WarInsect.WarInsectAction.Forward, 0);
						iTween.MoveTo(_leftBoss, iTween.Hash("position", targetVector, "time", 0.5f,
						                                     "easeType", iTween.EaseType.easeOutExpo, "oncomplete", "ToTargetHandle", "oncompleteparams", _rightBoss));
					}
					
					
					// A Locust crit strikes at once and plays the Blow action.
					if(left.HitAction == WarInsect.WarInsectAction.Blow && left.WarInsect.WarInsectType == WarInsectType.Locust) {
						left.TargetVector = targetVector;
						left.ToTargetHandle(_rightBoss);

						left.WarInsect.WarInsectBeAction(WarInsect.WarInsectAction.Blow, 0);
					}
				}
				else
				{
					// Skill results do not strike. The insect shows a skill effect if one is
					// pending, and otherwise returns to WaitHit so the next round can begin.
					if(left.WarInsectSkillEngine.InitiativeWarSkill.Count > 0) {
						left.BossState = WarInsectControl.FireBossState.ShowSkillEffect;
					} else  if(left.WarInsectSkillEngine.StatusWarSkills.Count > 0) {
						if(left.WarInsectSkillEngine.StatusWarSkills.Contains(WST.HighlyToxic) && ! left.WarInsectSkillEngine.ShowHighlyToxicEffect) {
							left.BossState = WarInsectControl.FireBossState.ShowSkillEffect;
						}else if(left.WarInsectSkillEngine.StatusWarSkills.Contains(WST.DemonicPossession) && ! left.WarInsectSkillEngine.IsShowDemonicPossessioned) {
							left.BossState = WarInsectControl.FireBossState.ShowSkillEffect;
						} else {
							left.BossState = WarInsectControl.FireBossState.WaitHit;
						}
					}else {
						left.BossState = WarInsectControl.FireBossState.WaitHit;
					}
				}
				
				ShowWordsEngine.ShowWordTip(ShowWordsEngine.Direction.Left, _rotaryTableEngine.LeftRotaryTableResultData);
			}
			
			// The opponent's attack mirrors the player's, with player and opponent swapped.
			if(_rds[_hitCount].RightState == WarInsectControl.FireBossState.MoveTo) {
				_rds[_hitCount].RightAction = WarInsect.WarInsectAction.CommonAttacks;

				// The monster always makes a common attack and uses no stacked skills.
				if(_mode==InsectsWarMode.MacheteMonster){
				}else{
					if(_rotaryTableEngine.RightRotaryTableResultData.ResultType == CardFlop.FlopResultType.Even) {
						_rds[_hitCount].RightAction = WarInsect.WarInsectAction.Batter;
					}
					if(_rotaryTableEngine.RightRotaryTableResultData.ResultType == CardFlop.FlopResultType.Burst) {
						_rds[_hitCount].RightAction = WarInsect.WarInsectAction.Blow;
					}
					
					
					if(right.WarInsectSkillEngine.WskStack.Count > 0) {
						
						WST wst = right.WarInsectSkillEngine.WskStack.Pop();
						
						if(wst == WST.Disperse) {
							left.WarInsectSkillEngine.ClearBuff();
							right.WarInsectSkillEngine.ShowSkillEffects(WST.Disperse);
							for(int i=0; i<right.WarInsectSkillEngine.InitiativeWarSkill.Count; i++ ){
								if(right.WarInsectSkillEngine.InitiativeWarSkill[i] == WST.Disperse) {
									right.WarInsectSkillEngine.InitiativeWarSkill.Remove ( right.WarInsectSkillEngine.InitiativeWarSkill[i]);
									break;
								}
							}
						}
						
						if(wst == WST.SupperCrit) {
							_mask.SetActiveRecursively(false);
							iTween.FadeUpdate(_mask, 1, 0);
							right.WarInsectSkillEngine.ShowSkillEffects(WST.SupperCrit);
							_rds[_hitCount].RightAction = WarInsect.WarInsectAction.Nirvana;
							_supperCritByLeft = false;
							Invoke("SupperCritHandle", 2.0f);
						}
						
						if(wst == WST.Heal) {
							float[] f = new float[2];
							f = ExtractPropData(_targetPlayer, WST.Heal, _rightProps , false );

							int ss2 = (int)(right.WarInsect.MaxHp * 0.2f) + (int)(f[0]* right.WarInsect.MaxHp);
							right.WarInsect.Hp += ss2;
							if(right.WarInsect.Hp > right.WarInsect.MaxHp) {
								right.WarInsect.Hp = right.WarInsect.MaxHp;
							}
							
							GameObject attackScoresTip =  GetAttackScoresTip(new Vector3(30, 40, -9.49f), ss2, true);
							iTween.MoveTo (attackScoresTip, iTween.Hash("position", new Vector3(attackScoresTip.transform.position.x , attackScoresTip.transform.position.y + 50, attackScoresTip.transform.position.z ), "time", 1.0f, "easetype", iTween.EaseType.easeOutExpo, 
							                                            "oncomplete", "DestoryActionTip", "oncompleteparams", attackScoresTip) );
							right.WarInsectSkillEngine.ShowSkillEffects(WST.Heal);
						}
						
						if(wst == WST.Shield) {
							right.WarInsectSkillEngine.AddSkill(WST.Shield);
							right.WarInsectSkillEngine.ShowSkillEffects(WST.Shield);
							StarSliceEngineInstance.StartRun();
						}
						
						if(wst == WST.Rebound) {
							right.WarInsectSkillEngine.AddSkill(WST.Rebound);
							right.WarInsectSkillEngine.ShowSkillEffects(WST.Rebound);
							StarSliceEngineInstance.StartRun();
						}
						
						if(wst == WST.Vampire) {
							right.WarInsectSkillEngine.AddSkill(WST.Vampire);
							right.WarInsectSkillEngine.ShowSkillEffects(WST.Vampire);
							StarSliceEngineInstance.StartRun();
						}
						
						if(wst == WST.HighlyToxic && ! right.WarInsectSkillEngine.ShowHighlyToxicEffect) {
							_rightHighlyToxicCount = 3;
							float[] f = new float[2];
							f = ExtractPropData(_targetPlayer, WST.HighlyToxic, _rightProps , false );
							_rightHighlyToxicCount += (int)f[0];
							right.WarInsectSkillEngine.TargetHighlyToxicCount = _rightHighlyToxicCount;
							right.WarInsectSkillEngine.AddSkill(WST.HighlyToxic);
							right.BossState = WarInsectControl.FireBossState.SkillEffectTime;
							right.WarInsectSkillEngine.ShowSkillEffects(WST.HighlyToxic);
						}
						if(wst == WST.DemonicPossession && ! right.WarInsectSkillEngine.IsShowDemonicPossessioned) {
							right.WarInsectSkillEngine.AddSkill(WST.DemonicPossession);
							right.WarInsectSkillEngine.ShowSkillEffects(WST.DemonicPossession);
							right.BossState = WarInsectControl.FireBossState.SkillEffectTime;
						} else {
							StarSliceEngineInstance.StartRun();
						}
					}
					
					if(left.WarInsectSkillEngine.PassiveWarSkill.Count > 0 && left.WarInsectSkillEngine.PassiveWarSkill[0] == WST.Rebound ) {
						_rds[_hitCount].LeftAction = WarInsect.WarInsectAction.Block;
					} 

				}
				
				_rds[_hitCount].LeftAction = WarInsect.WarInsectAction.BeHited;
				_rds[_hitCount].CurrentDamage = 0;
				switch(_rotaryTableEngine.RightRotaryTableResultData.ResultType) {
					case CardFlop.FlopResultType.Attack:
						WarInsect attackWi = _targetPlayer.ActiveInsect;
						
						// The same damage steps as the player's attack, with the opponent's stats
						// and props against the player's defense and passive skills.
						_rds[_hitCount].CurrentDamage = attackWi.AttackForce + attackWi.AttackEquipment - GameInfo.localPlayer.ActiveInsect.Defense;
						
						_rds[_hitCount].CurrentDamage = (int)(_rds[_hitCount].CurrentDamage * (_rotaryTableEngine.RightRotaryTableResultData.BatterAndBurstValue * 0.25f));
						if(left.WarInsectSkillEngine.PassiveWarSkill.Count > 0) {
							if(left.WarInsectSkillEngine.PassiveWarSkill[0] == WST.Shield) {
								
								float[] f = new float[2];
								f = ExtractPropData(GameInfo.localPlayer, WST.Shield, _leftProps , false );
								_rds[_hitCount].CurrentDamage *= 0.5f - f[0];
								print("触发防护罩技能！");
							}
							
							if(left.WarInsectSkillEngine.PassiveWarSkill[0] == WST.Rebound) {
								_rds[_hitCount].CurrentDamage *= 0.5f; 
							}
						}
						
						if(right.WarInsectSkillEngine.InitiativeWarSkill.Count > 0 && right.WarInsectSkillEngine.InitiativeWarSkill[0] == WST.Vampire) {
							
							float[] f = new float[2];
							f = ExtractPropData(_targetPlayer, WST.Vampire, _rightProps , false );
							
							_rds[_hitCount].CurrentDamage *= 0.4f + f[0];
						}
						
						if(right.WarInsectSkillEngine.StatusWarSkills.Count > 0) {
							
							if(right.WarInsectSkillEngine.StatusWarSkills.Contains(WST.DemonicPossession)) {
								
								float[] f = new float[2];
								f = ExtractPropData(_targetPlayer, WST.DemonicPossession, _rightProps , false );
								
								float pp = (float)(right.WarInsect.MaxHp - right.WarInsect.Hp) / (float)right.WarInsect.MaxHp + f[0];
								_rds[_hitCount].CurrentDamage += _rds[_hitCount].CurrentDamage * pp;
							}
							
							if(right.WarInsectSkillEngine.StatusWarSkills.Contains(WST.HighlyToxic)) {
								
								if(right.WarInsectSkillEngine.HighlyToxicCount >= _rightHighlyToxicCount) {
									for(int i=0; i<right.WarInsectSkillEngine.StatusWarSkills.Count; i++ ){
										if(right.WarInsectSkillEngine.StatusWarSkills[i] == WST.HighlyToxic) {
											right.WarInsectSkillEngine.HighlyToxicCount = 0;
											
											right.WarInsectSkillEngine.StatusWarSkills.Remove ( right.WarInsectSkillEngine.StatusWarSkills[i]);
											break;
										}
									}
								}
								else {
									
									right.WarInsectSkillEngine.HighlyToxicCount ++;
									left.WarInsect.Hp -= (int)(left.WarInsect.MaxHp * 0.5f);
								}
							}
						}

						float[] f1 = new float[2];
						f1 = ExtractPropData(_targetPlayer, WST.Attack, _rightProps , false );

						_rds[_hitCount].CurrentDamage += (int)(f1[0] * _rds[_hitCount].CurrentDamage);
						break;
					case CardFlop.FlopResultType.Burst:
						
						WarInsect burstWi = _targetPlayer.ActiveInsect;
						_rds[_hitCount].CurrentDamage = burstWi.AttackForce + burstWi.ExplosionKilledForce  - GameInfo.localPlayer.ActiveInsect.Defense;
						
						_rds[_hitCount].CurrentDamage = (int)(_rds[_hitCount].CurrentDamage * (_rotaryTableEngine.RightRotaryTableResultData.BatterAndBurstValue * 0.7f));
						System.Random _rnd = new System.Random(StarControl.GetRandomSeed());
						_rds[_hitCount].CurrentDamage = _rds[_hitCount].CurrentDamage * _rnd.Next(50, 150) * 0.01f;
						
						if(left.WarInsectSkillEngine.PassiveWarSkill.Count > 0) {
							if(left.WarInsectSkillEngine.PassiveWarSkill[0] == WST.Shield) {
								_rds[_hitCount].CurrentDamage *= 0.5f;
							}
							
							if(left.WarInsectSkillEngine.PassiveWarSkill[0] == WST.Rebound) {
								_rds[_hitCount].CurrentDamage *= 0.5f;
							}
						}
						
						
						if(right.WarInsectSkillEngine.StatusWarSkills.Count > 0) {
							
							if(right.WarInsectSkillEngine.StatusWarSkills.Contains(WST.DemonicPossession)) {
								_rds[_hitCount].CurrentDamage += _rds[_hitCount].CurrentDamage * ((float)(right.WarInsect.MaxHp - right.WarInsect.Hp) / (float)right.WarInsect.MaxHp);
							}
							
						}
						
						float[] _f3 = new float[2];
						_f3 = ExtractPropData(_targetPlayer, WST.Crit, _rightProps , false );
						_rds[_hitCount].CurrentDamage += (int)(_f3[0] * _rds[_hitCount].CurrentDamage);
						break;
					case CardFlop.FlopResultType.Even:
						WarInsect evenWi = _targetPlayer.ActiveInsect;
						_rds[_hitCount].CurrentDamage = evenWi.AttackForce + evenWi.BatterForce;

						float tmpValue = _rotaryTableEngine.RightRotaryTableResultData.BatterAndBurstValue * 0.25f;
						_rds[_hitCount].CurrentDamage = (int)(_rds[_hitCount].CurrentDamage * (tmpValue > 3 ? 3 : tmpValue));
						if(left.WarInsectSkillEngine.PassiveWarSkill.Count > 0) {
							if(left.WarInsectSkillEngine.PassiveWarSkill[0] == WST.Shield) {
								_rds[_hitCount].CurrentDamage *= 0.5f;
							}

							if(left.WarInsectSkillEngine.PassiveWarSkill[0] == WST.Rebound) {
								_rds[_hitCount].CurrentDamage *= 0.5f;
							}
						}

						if(right.WarInsectSkillEngine.StatusWarSkills.Count > 0) {
							if(right.WarInsectSkillEngine.StatusWarSkills.Contains(WST.DemonicPossession)) {
								_rds[_hitCount].CurrentDamage += _rds[_hitCount].CurrentDamage * ((float)(right.WarInsect.MaxHp - right.WarInsect.Hp) / (float)right.WarInsect.MaxHp);
							}
						}

						float[] f2 = new float[2];
						f2 = ExtractPropData(_targetPlayer, WST.Batter, _rightProps , false );
						_rds[_hitCount].CurrentDamage += (int)(f2[0] * _rds[_hitCount].CurrentDamage);
						break;
					case CardFlop.FlopResultType.Skill:
						break;
				}
				
				
				_leftBoss.transform.position = new Vector3(_leftBoss.transform.position.x, _leftBoss.transform.position.y, -8.5f);
				_rightBoss.transform.position = new Vector3(_rightBoss.transform.position.x, _rightBoss.transform.position.y, -8f);
				
				// The monster's result is forced to Attack, so it always takes the moving strike
				// below, to the fixed point (-58, -29).
				if(_mode == InsectsWarMode.MacheteMonster) {
					_rotaryTableEngine.RightRotaryTableResultData.ResultType = CardFlop.FlopResultType.Attack;
				}
				
				if(_rotaryTableEngine.RightRotaryTableResultData.ResultType != CardFlop.FlopResultType.Skill) {
					right.HitAction = _rds[_hitCount].RightAction;
					right.BeHitedAction = _rds[_hitCount].LeftAction;
					right.CurrentDamage = (int)(_rds[_hitCount].CurrentDamage * 1);
					Vector3 targetVector = new Vector3(GameInfo.RightWarInsectTargettVector[_targetPlayer.ActiveInsect.WarInsectType][_targetPlayer.ActiveInsect.WarInsectType].x,
				                                   GameInfo.LeftWarInsectDefaultVector[_targetPlayer.ActiveInsect.WarInsectType].y,
				                                   _leftBoss.transform.position.z);
					if(_mode == InsectsWarMode.MacheteMonster) {
						right.WarInsect.WarInsectBeAction(WarInsect.WarInsectAction.Forward, 0);
						iTween.MoveTo(_rightBoss, iTween.Hash("position", new Vector3(-58, -29 , _leftBoss.transform.position.z), "time", 0.5f, "easeType", iTween.EaseType.easeOutExpo, 
						                                      "oncomplete", "ToTargetHandle", "oncompleteparams", _leftBoss));
					} else {

						if(_rotaryTableEngine.RightRotaryTableResultData.AdvanceCommonAttacks) {
							
							if(right.WarInsect.WarInsectType == WarInsectType.Mantis || right.WarInsect.WarInsectType == WarInsectType.Scorpion || right.WarInsect.WarInsectType == WarInsectType.Locust) {
								right.TargetVector = targetVector;
								right.ToTargetHandle(_leftBoss);
								if(right.HitAction == WarInsect.WarInsectAction.CommonAttacks) {
									right.WarInsect.WarInsectBeAction(WarInsect.WarInsectAction.Nirvana, 0);
								}
								
							}else{
								right.WarInsect.WarInsectBeAction(WarInsect.WarInsectAction.Forward, 0);
								iTween.MoveTo(_rightBoss, iTween.Hash("position", targetVector, "time", 0.5f, "easeType", iTween.EaseType.easeOutExpo, 
								                                      "oncomplete", "ToTargetHandle", "oncompleteparams", _leftBoss));
							}
						}else{
							right.WarInsect.WarInsectBeAction(WarInsect.WarInsectAction.Forward, 0);
							iTween.MoveTo(_rightBoss, iTween.Hash("position", targetVector, "time", 0.5f, "easeType", iTween.EaseType.easeOutExpo, 
							                                      "oncomplete", "ToTargetHandle", "oncompleteparams", _leftBoss));
						}
						
						if(right.HitAction == WarInsect.WarInsectAction.Blow && right.WarInsect.WarInsectType == WarInsectType.Locust) {
							right.TargetVector = targetVector;
							right.ToTargetHandle(_leftBoss);
							right.WarInsect.WarInsectBeAction(WarInsect.WarInsectAction.Blow, 0);
						}
						
						
						
					}
				}
				else
				{
					if(right.WarInsectSkillEngine.InitiativeWarSkill.Count > 0) {
						right.BossState = WarInsectControl.FireBossState.ShowSkillEffect;
					} else  if(right.WarInsectSkillEngine.StatusWarSkills.Count > 0) {
						if(right.WarInsectSkillEngine.StatusWarSkills.Contains(WST.HighlyToxic) && ! right.WarInsectSkillEngine.ShowHighlyToxicEffect) {
							right.BossState = WarInsectControl.FireBossState.ShowSkillEffect;
						}else if(right.WarInsectSkillEngine.StatusWarSkills.Contains(WST.DemonicPossession) && ! right.WarInsectSkillEngine.IsShowDemonicPossessioned) {
							right.BossState = WarInsectControl.FireBossState.ShowSkillEffect;
						} else {
							right.BossState = WarInsectControl.FireBossState.WaitHit;
						}
					}else {
						right.BossState = WarInsectControl.FireBossState.WaitHit;
					}
				}

				ShowWordsEngine.ShowWordTip(ShowWordsEngine.Direction.Right, _rotaryTableEngine.RightRotaryTableResultData);
			}


			// Advanced once per round, after both sides' parts.
			_hitCount ++;
		}
		

	}
	
	/// <summary>
	/// Any direction other than left returns the opponent's object.
	/// </summary>
	public GameObject GetWarInsect(string direction) {
		if(direction == "left") {
			return _leftBoss;
		}
		else {
			return _rightBoss;
		}
	}
	
	
	private bool _jump = false;
	/// <summary>
	/// Shrinks the win banner over 1 s and brings in the senior rewards at 0.8 s.
	/// </summary>
	public void ScaleWin() {

		iTween.ScaleTo(_win, new Vector3(0, 0, _win.transform.localScale.z), 1);
		Invoke("ShowWinningAwards", 0.8f);
	}

	/// <summary>
	/// Slides SeniorRewardsObject in. The object must exist, so this follows ShowSeniorRewards, and
	/// iTween calls DownStart on it when it arrives.
	/// </summary>
	public void ShowWinningAwards(){
		iTween.MoveTo (SeniorRewardsObject, iTween.Hash("position", new Vector3(0, -15, SeniorRewardsObject.transform.position.z), "delay", 0.2f, "time",0.4f, "easetype", iTween.EaseType.easeInOutExpo, "oncomplete", "DownStart"));
	}
	/// <summary>
	/// Experience for a win below level 100. Dividing the level's threshold by 80 * (1 + Level /
	/// 5), with Level / 5 in whole numbers, and rounding gives a divisor. Dividing the threshold by
	/// that divisor and rounding gives about 80 * (1 + Level / 5). For a threshold of 2400 at level
	/// 12: 2400 / 240 = 10, 2400 / 10 = 240, and 10 to 19 is added, giving 250 to 259. At level 100
	/// the result is 0.
	/// </summary>
	private int CalculateExperience() {
        double result = 0;
        if (GameInfo.localPlayer.ActiveInsect.Level < 100)
        {
            double lOooFive = (GameInfo.LevelExperienceDict[GameInfo.localPlayer.ActiveInsect.Level]) / (80 * (1 + ((int)GameInfo.localPlayer.ActiveInsect.Level / 5)));

            double moFive = Math.Round(lOooFive, 0);
            result = (GameInfo.LevelExperienceDict[GameInfo.localPlayer.ActiveInsect.Level] /moFive);
            result = Math.Round(result, 0);
            result += _rnd.Next(10, 20);
        }
        print("lexp:" + result);
        // result holds a whole number here, so its text parses as an int.
        return int.Parse(result.ToString());
		
	}

	/// <summary>
	/// Ordinary mode only: settles coins and Integration and sends the opponent a notice. The
	/// winner is whoever has more HP. A loss costs 10% of the opponent's coins (coins never go
	/// below 0) and 10% of the player's own Integration. A win gains 5% of the opponent's coins and
	/// 10% of the opponent's Integration. The result is saved with GameInfo.UcID and serverUrl.
	/// </summary>
	private void SendMail() {
		print("SendMail");
		InsectWarNotice iwn = new InsectWarNotice();
		iwn.Id = GameInfo.localPlayer.Id.ToString();
		iwn.Time = DateTime.Now.ToString("yyyy-MM-dd hh：mm");
		switch(OrdinaryGameType) {
			case GameType.Auto:
				iwn.WarType = "自由";
				break;
			case GameType.Friend:
				iwn.WarType = "好友";
				break;
			case GameType.Housework:
				iwn.WarType = "家务";
				break;
			case GameType.Pay:
				iwn.WarType = "买单";
				break;
			case GameType.Dispute:
				iwn.WarType = "争议";
				break;
		}
		
		iwn.Winorlose = _leftBoss.GetComponent<WarInsectControl>().WarInsect.Hp > _rightBoss.GetComponent<WarInsectControl>().WarInsect.Hp ? "胜利！" : "失败！";
		
		if(iwn.Winorlose.Equals("失败！")) {
			print("ChineseCharactersStore.LOSESIGH失败！");
			iwn.Type = "0";
			print("_targetPlayer.Coin" +_targetPlayer.Coin);
			float value1 = _targetPlayer.Coin * 0.1f;
			iwn.Result = Convert.ToInt32(value1).ToString();
			int value2 = (int)(GameInfo.localPlayer.Integration * 0.1f);
			iwn.Integration = value2.ToString();
			print("bat:"+value1);
			// A value that is not a multiple of 10 is raised by 1 before the charge, while the
			// notice shows the amount before that. 1234 coins gives 123.4, shown as 123 and
			// charged as 124 after Convert.ToInt32 rounds 124.4.
			if(value1 % 10 != 0) {
				value1 += 1;
			}
			print("bat1:"+value1);
			if(GameInfo.localPlayer.Coin - Convert.ToInt32(value1)<0) {
				APlayer.Encrypt(0,APlayer.COIN_ID);
				GameInfo.localPlayer.Coin = 0;
			}else{
				APlayer.Encrypt(GameInfo.localPlayer.Coin - Convert.ToInt32(value1),APlayer.COIN_ID);
				GameInfo.localPlayer.Coin -= Convert.ToInt32(value1);
			}

			GameInfo.localPlayer.Integration -= value2;
		}else{
			print("iwn.Winorlose"+iwn.Winorlose);
			
			iwn.Type = "0";
			print("_targetPlayer.Coin" +_targetPlayer.Coin);
			// On a win, 1234 coins gives 61.7, shown as 62, raised to 62.7 and paid as 63.
			double value1 = _targetPlayer.Coin * 0.05d;
			iwn.Result = Convert.ToInt32(value1).ToString();
			print("bat:"+value1);
			if(value1 % 10 != 0) {
				value1 += 1;
			}
			print("bat1:"+value1);
			GameInfo.localPlayer.Coin += Convert.ToInt32(value1);

			int value2 = (int)(_targetPlayer.Integration * 0.1f);
			iwn.Integration = "-" + value2.ToString();

			GameInfo.localPlayer.Integration += value2;
		}

		// The notice is the JSON of iwn converted to UTF-8, addressed to the opponent's id.
		Notice.Add(new ANotice{IsReader = 0, Message = TextConverter.ConvertToUTF8(LitJson.JsonMapper.ToJson(iwn)), PlayerID = (int)_targetPlayer.Id, SendDate = DateTime.Now, UpdateType = 0});
		
		GameInfo.localPlayer.Save(GameInfo.UcID, GameInfo.serverUrl);
	}
	
	/// <summary>
	/// Handles a player win, setting ShowResult first so the War state stops. Ordinary mode sends
	/// coins flying, schedules Jump in 5 s, settles through SendMail and plays the opponent's
	/// death. Challenge grants the target designation. The other modes set their records and show a
	/// result panel, which the ShowResult state waits on before Jump.
	/// </summary>
	void WINHANDLE() {
		_iswin = true;
		_warState = WarState.ShowResult;
		
		if(_mode == InsectsWarMode.Ordinary) {
			Invoke("Jump", 5.0f);
			FlyCoin();
			//初露头角
			if(GameInfo.localPlayer.PlayerAchievement.Initialforay == 0) {
				GameInfo.localPlayer.PlayerAchievement.Initialforay = 1;
			}
		}
		
		WarInsect oppoInsect = _rwi;
		
		if(_mode == InsectsWarMode.Challenge) {
			GameInfo.localPlayer.PlayerDesignations[TargetChallengeDesignationsType] = true;
			GameInfo.localPlayer.DesignationsType = TargetChallengeDesignationsType;
		}
		
		
		if(_mode == InsectsWarMode.Ordinary) {
			
			print("my god");
			SendMail();
			oppoInsect.WarInsectBeAction(WarInsect.WarInsectAction.Dead, 0);
		}
		else {
			
			switch(_mode) {
				case InsectsWarMode.TrialsMode: 
					//初露头角
					if(GameInfo.localPlayer.PlayerAchievement.Initialforay == 0) {
						GameInfo.localPlayer.PlayerAchievement.Initialforay = 1;
					}
					//卫冕冠军
					if(GameInfo.localPlayer._playerAchievement.UpTheVictory == 0 && SceneInfo.winCount < 2) {
						SceneInfo.winCount ++;
						if(SceneInfo.winCount == 2) {
							GameInfo.localPlayer._playerAchievement.UpTheVictory = 1;
						}
					}
					UnityEngine.Debug.Log(_trialsMode);
					switch(_trialsMode) {
						case 1:
						case 2:
						case 3:
						case 4:
						case 5:
						case 6:
						case 7:
						case 8:
						case 9:
							// HP percent after rounding the ratio to two places: 452 of 1000
							// becomes 0.45, so 45, giving mark 2, and above 70 gives 3. A win at 0
							// HP sets no mark.
							float hper = (float)Math.Round((float)_lwi.Hp / (float)_lwi.MaxHp, 2) * 100;
							print("hper:" + hper + " _trialsMode:" + _trialsMode);
							if(hper > 0 && hper <= 30) {
								GameInfo.localPlayer.ActiveInsect.InsectsTrialsModeMark[_trialsMode] = 1;
							}
							
							if(hper > 30 && hper <= 70) {
								GameInfo.localPlayer.ActiveInsect.InsectsTrialsModeMark[_trialsMode] = 2;
							}
							
							if(hper > 70) {
								GameInfo.localPlayer.ActiveInsect.InsectsTrialsModeMark[_trialsMode] = 3;
							}
							break;
						case 10:
						case 20:
						case 30:
						case 40:
						case 50:
						case 60:
						case 70:
							float hper2 = (float)Math.Round((float)_lwi.Hp / (float)_lwi.MaxHp, 2) * 100;
							print("hper:" + hper2 + " _trialsMode:" + _trialsMode);
							if(hper2 > 0 && hper2 <= 30) {
								GameInfo.localPlayer.ActiveInsect.InsectsTrialsModeMark[_trialsMode] = 1;
							}
							
							if(hper2 > 30 && hper2 <= 70) {
								GameInfo.localPlayer.ActiveInsect.InsectsTrialsModeMark[_trialsMode] = 2;
							}
							
							if(hper2 > 70) {
								GameInfo.localPlayer.ActiveInsect.InsectsTrialsModeMark[_trialsMode] = 3;
							}
							break;
						case 80:
						case 90:
						case 100:
						case 110:
						case 120:
						case 130:
						case 140:
						case 150:
							// These trials need at least 30% HP for mark 1, 50% for mark 2 and 70%
							// for mark 3; below 30% no mark is set.
							float _hper = (float)Math.Round((float)_lwi.Hp / (float)_lwi.MaxHp, 2) * 100;
							if(_hper >= 30) {
								GameInfo.localPlayer.ActiveInsect.InsectsTrialsModeMark[_trialsMode] = 1;
							}
							if(_hper >= 50) {
								GameInfo.localPlayer.ActiveInsect.InsectsTrialsModeMark[_trialsMode] = 2;
							}
							if(_hper >= 70) {
								GameInfo.localPlayer.ActiveInsect.InsectsTrialsModeMark[_trialsMode] = 3;
							}
							break;
						case 200:
						case 160:
						case 170:
						case 180:
						case 190:
							// Marks by rounds used: up to 16 gives 1, up to 12 gives 2, and up to
							// 8 gives 3.
							if(_hitCount <= 16) {
								GameInfo.localPlayer.ActiveInsect.InsectsTrialsModeMark[_trialsMode] = 1;
							}
							if(_hitCount <= 12) {
								GameInfo.localPlayer.ActiveInsect.InsectsTrialsModeMark[_trialsMode] = 2;
							}
							if(_hitCount <= 8) {
								GameInfo.localPlayer.ActiveInsect.InsectsTrialsModeMark[_trialsMode] = 3;
							}
							
							break;
						case 201:
							break;
						default:
							// Other trial numbers: more than 8 rounds gives 1, 5 to 8 gives 2, and
							// 4 or fewer gives 3.
							if(_hitCount > 8) {
								GameInfo.localPlayer.ActiveInsect.InsectsTrialsModeMark[_trialsMode] = 1;
							}
							if(_hitCount <= 8) {
								GameInfo.localPlayer.ActiveInsect.InsectsTrialsModeMark[_trialsMode] = 2;
							}
							if(_hitCount <= 4) {
								GameInfo.localPlayer.ActiveInsect.InsectsTrialsModeMark[_trialsMode] = 3;
							}
							break;
					}
					
					
					// Trials that are multiples of 10 give a random reward; 201 is not one. Rolls
					// 0 to 90 of 0 to 99 give 1 to 4 chips, added to the secret skill picked by
					// the trial group; the other 9 in 100 give one soul shard. Other trials go
					// straight to senior rewards.
					if(_trialsMode % 10 == 0) {
						int rnd = UnityEngine.Random.Range(0, 100);
						if(rnd <= 90) {
							int num = UnityEngine.Random.Range(1, 5);
							PeruCanChipAwardsPanel.GetComponent<AwardsPanel>().ChipCount = num;
							GameInfo.localPlayer.SecrectChip += num;
							switch(_trialsMode) {
								case 10:
								case 20:
								case 30:
									GameInfo.localPlayer.SecrectSkills[2].StarCount += num;
									break;
								case 40:
								case 50:
								case 60:
									GameInfo.localPlayer.SecrectSkills[4].StarCount += num;
									break;
								case 70:
								case 80:
								case 90:
									GameInfo.localPlayer.SecrectSkills[5].StarCount += num;
									break;
								case 100:
								case 110:
								case 120:
									GameInfo.localPlayer.SecrectSkills[3].StarCount += num;
									break;
								case 130:
								case 140:
									GameInfo.localPlayer.SecrectSkills[6].StarCount += num;
									break;
								case 150:
								case 160:
									GameInfo.localPlayer.SecrectSkills[7].StarCount += num;
									break;
								case 170:
								case 180:
									GameInfo.localPlayer.SecrectSkills[1].StarCount += num;
									break;
								case 200:
								case 190:
									GameInfo.localPlayer.SecrectSkills[0].StarCount += num;
									break;
								case 201:
									break;
								default:
									GameInfo.localPlayer.SecrectSkills[2].StarCount += num;
									break;
							}
							PeruCanChipAwardsPanel.SetActiveRecursively(true);
							//强者证明
							if(GameInfo.localPlayer.PlayerAchievement.FindSecretary == 0) {
								GameInfo.localPlayer.PlayerAchievement.FindSecretary = 1;
							}
						}
						else {
							GameInfo.localPlayer.ActiveInsect.SoulShard ++;
							UnityEngine.Debug.Log("SoulShard" + GameInfo.localPlayer.ActiveInsect.SoulShard);
							SoulShardAwardsPanel.GetComponent<AwardsPanel>().ChipCount = 1;
							SoulShardAwardsPanel.SetActiveRecursively(true);
							//走出阴影
							if(GameInfo.localPlayer.PlayerAchievement.SoulShard == 0) {
								GameInfo.localPlayer.PlayerAchievement.SoulShard = 1;
							}
						}
					}
					else {
						ShowSeniorRewards();
					}
					break;
				case InsectsWarMode.Challenge: 
					DesignationsAwardsPanel.GetComponent<DesignationsAwardsPanel>().DT = GameInfo.localPlayer.DesignationsType;
					DesignationsAwardsPanel.SetActiveRecursively(true);
					break;
				case InsectsWarMode.Athletics:
					GameInfo.localPlayer.PlayerChallengerPushInformationMark[AthleticsPlayerIndex] = true;
					GameInfo.Instance.StartCoroutine(DBCenterHandler.Home.RequestInsertOrUpdateBattleRecord("RequestInsertOrUpdateBattleRecord", true));
					iTween.MoveTo (_win, iTween.Hash("position", new Vector3(0, -30, _win.transform.position.z), "delay", 0.2f, 
					                                 "time",0.4f, "easetype", iTween.EaseType.easeInOutExpo));
					break;
				case InsectsWarMode.Swordfight:
					SetDebrisAwardsPanel.GetComponent<AwardsPanel>().ChipCount = 1;
					
					// One suit chip goes into a random slot from 0 to 2, unless that slot is
					// already at 10; then the first slot below 10 gets it. If every slot is at 10,
					// nothing is added.
					System.Random rnd_1 = new System.Random(StarControl.GetRandomSeed());
					int n_1 = rnd_1.Next(0, 3);
					
					if(GameInfo.localPlayer.ActiveInsect.WarInsectSuitChips[n_1] < 10) {
						GameInfo.localPlayer.ActiveInsect.WarInsectSuitChips[n_1] ++;
					}else{
						for(int i = 0; i < GameInfo.localPlayer.ActiveInsect.WarInsectSuitChips.Length; i++){
							if(GameInfo.localPlayer.ActiveInsect.WarInsectSuitChips[i] < 10) {
								GameInfo.localPlayer.ActiveInsect.WarInsectSuitChips[i] ++;
								break;
							}
						}
					}
					SetDebrisAwardsPanel.SetActiveRecursively(true);
					break;
				case InsectsWarMode.MacheteMonster:
					// Reports the damage dealt to the monster (its max HP minus its HP) and shows
					// it on the result panel.
					_machetemonster_hurt = _targetPlayer.ActiveInsect.MaxHp - _targetPlayer.ActiveInsect.Hp;
					GameInfo.Instance.StartCoroutine(DBCenterHandler.Home.UpdatePlayerMacheteMonsterCurrentLife("update_machetemonster_hurt", _machetemonster_hurt, _targetPlayer.Id));
					MacheteMonsterResultPanel.SetActiveRecursively(true);
					MacheteMonsterResultPanel.GetComponent<MacheteMonsterResultPanel>().TotalDamage = _machetemonster_hurt;
					MacheteMonsterResultPanel.GetComponent<MacheteMonsterResultPanel>().MacheteMonsterBlood = _targetPlayer.ActiveInsect.Hp;
					break;
				// Modes without a case here end after 2 s.
				default:
					_warState = WarState.Over;
					Invoke("Jump", 2.0f);
					break;
			}
		}
		
	}

	
	/// <summary>
	/// Handles a player loss and sets ShowResult. Ordinary mode settles through SendMail, plays the
	/// player's death, drops the lose banner and sends coins from the player to the opponent. The
	/// other modes show the game over and help panels; Athletics also files the battle record, and
	/// monster battles report damage as on a win.
	/// </summary>
	void LOSEHANDLE() {
		_iswin = false;
		_warState = WarState.ShowResult;
		switch(_mode) {
			case InsectsWarMode.Ordinary: 
				SendMail();
				_lwi.WarInsectBeAction(WarInsect.WarInsectAction.Dead, 0);
				iTween.MoveTo (_lose, iTween.Hash("position", new Vector3(0, -30 , _lose.transform.position.z), "delay", 0.5f, 
				                                  "time",0.5f, "easetype", iTween.EaseType.easeInOutExpo));
				FlyCoin();
				// Resetting the counter right after the first FlyCoin call lets the chain run five
				// more calls. So a loss spawns five coins, and the last call schedules Jump.
				sum_coin_count = 0;
				break;
			
			case InsectsWarMode.TrialsMode:
				SceneInfo.winCount = 0;
				GameOverPanel.SetActiveRecursively(true);
				GameOverHelpPanel.SetActiveRecursively(true);
				break;
			case InsectsWarMode.Challenge:
				GameOverPanel.SetActiveRecursively(true);
				GameOverHelpPanel.SetActiveRecursively(true);
				break;
			case InsectsWarMode.Athletics:
				GameInfo.localPlayer.PlayerChallengerPushInformationMark[AthleticsPlayerIndex] = true;
				GameOverPanel.SetActiveRecursively(true);
				GameOverHelpPanel.SetActiveRecursively(true);
				GameInfo.Instance.StartCoroutine(DBCenterHandler.Home.RequestInsertOrUpdateBattleRecord("RequestInsertOrUpdateBattleRecord", false));
				break;
			case InsectsWarMode.Swordfight:
				GameOverPanel.SetActiveRecursively(true);
				GameOverHelpPanel.SetActiveRecursively(true);
				break;
			case InsectsWarMode.MacheteMonster:
				_machetemonster_hurt = _targetPlayer.ActiveInsect.MaxHp - _targetPlayer.ActiveInsect.Hp;
				GameInfo.Instance.StartCoroutine(DBCenterHandler.Home.UpdatePlayerMacheteMonsterCurrentLife("update_machetemonster_hurt", _machetemonster_hurt, _targetPlayer.Id));
				MacheteMonsterResultPanel.SetActiveRecursively(true);
				MacheteMonsterResultPanel.GetComponent<MacheteMonsterResultPanel>().TotalDamage = _machetemonster_hurt;
				MacheteMonsterResultPanel.GetComponent<MacheteMonsterResultPanel>().MacheteMonsterBlood = _targetPlayer.ActiveInsect.Hp;
				break;
		}
	}
	
	/// <summary>
	/// Head icons use an animation index equal to the insect type's enum value, plus 6 for upgraded
	/// insects; the monster uses 12.
	/// </summary>
	private void InsectHeaderHandle() {
		GameObject playerHead = (GameObject.Find ("WarUi").transform.Find("leftInsectHead")).gameObject;
		GameObject targetHead = (GameObject.Find ("WarUi").transform.Find("rightInsectHead")).gameObject;
		if(!GameInfo.localPlayer.ActiveInsect.IsUpgradedVersion) {
			playerHead.GetComponent<PackedSprite>().PlayAnim(((int)GameInfo.localPlayer.ActiveInsect.WarInsectType));
		} else {
			playerHead.GetComponent<PackedSprite>().PlayAnim(((int)GameInfo.localPlayer.ActiveInsect.WarInsectType) + 6);
		}
		
		if(_mode == InsectsWarMode.MacheteMonster) {
			targetHead.GetComponent<PackedSprite>().PlayAnim(12);
		} else if(!_targetPlayer.ActiveInsect.IsUpgradedVersion) {
			targetHead.GetComponent<PackedSprite>().PlayAnim(((int)_targetPlayer.ActiveInsect.WarInsectType));
		} else {
			targetHead.GetComponent<PackedSprite>().PlayAnim(((int)_targetPlayer.ActiveInsect.WarInsectType) + 6);
		}
	}
	
	
	/// <summary>
	/// Loads the insect prefab Prefabs/WarInsects/&lt;Type&gt;/left&lt;Type&gt;, with Advanced
	/// appended for upgraded insects, so an upgraded Mantis loads
	/// Prefabs/WarInsects/Mantis/leftMantisAdvanced. Each type then splits its sprite animations
	/// with its own frame counts. The opponent uses the same left-facing prefab, flipped by a
	/// negative x scale.
	/// </summary>
	private GameObject GetInsectByType(WarInsect warInsect , bool isLeft) {
		string itype = string.Empty;
		string version = warInsect.IsUpgradedVersion ? "Advanced" : string.Empty;
		itype = "Prefabs/WarInsects/" + warInsect.WarInsectType.ToString() + "/left" + warInsect.WarInsectType.ToString() + version;
		GameObject o = Instantiate(Resources.Load(itype)) as GameObject;
		
		if(!warInsect.IsUpgradedVersion){
			switch(warInsect.WarInsectType) {
				case WarInsectType.Mantis:
				{
					PackedSprite ps = o.GetComponent<PackedSprite>();
					int[] splitIndex = new int[]{2, 8, 9, 13};
					
					AddWarInsectUVAnimation(ref ps, splitIndex);
					break;
				}
				case WarInsectType.Scorpion:
				{
					PackedSprite ps = o.GetComponent<PackedSprite>();
					int[] splitIndex = new int[]{6, 6, 5, 9};
					
					AddWarInsectUVAnimation(ref ps, splitIndex);
					break;
				}
				case WarInsectType.Locust:
				{
					PackedSprite ps = o.GetComponent<PackedSprite>();
					int[] splitIndex = new int[]{4, 5, 8, 9};
					AddWarInsectUVAnimation(ref ps, splitIndex);
					break;
				}
				case WarInsectType.Alternatus:
				{
					PackedSprite ps = o.GetComponent<PackedSprite>();
					int[] splitIndex = new int[]{6, 5, 9, 15};
					AddWarInsectUVAnimation(ref ps, splitIndex);
					break;
				}
				case WarInsectType.Wasp:
				{
					PackedSprite ps = o.GetComponent<PackedSprite>();
					int[] splitIndex = new int[]{5, 4, 3, 12};
					AddWarInsectUVAnimation(ref ps, splitIndex);
					break;
				}
				case WarInsectType.Butterfly:
				{
					PackedSprite ps = o.GetComponent<PackedSprite>();
					int[] splitIndex = new int[]{9, 5, 7, 8};
					AddWarInsectUVAnimation(ref ps, splitIndex);
					break;
				}
			}
		}else{
			switch(warInsect.WarInsectType) {
				case WarInsectType.Mantis:
				{
					PackedSprite ps = o.GetComponent<PackedSprite>();
					int[] splitIndex = new int[]{11, 4, 7, 10};
					
					AddWarInsectUVAnimation(ref ps, splitIndex);
					break;
				}
				case WarInsectType.Scorpion:
				{
					PackedSprite ps = o.GetComponent<PackedSprite>();
					int[] splitIndex = new int[]{6, 3, 6, 9};
					
					AddWarInsectUVAnimation(ref ps, splitIndex);
					break;
				}
				case WarInsectType.Locust:
				{
					PackedSprite ps = o.GetComponent<PackedSprite>();
					int[] splitIndex = new int[]{7, 10, 8, 9};
					AddWarInsectUVAnimation(ref ps, splitIndex);
					break;
				}
				case WarInsectType.Alternatus:
				{
					PackedSprite ps = o.GetComponent<PackedSprite>();
					int[] splitIndex = new int[]{7, 7, 8, 10};
					AddWarInsectUVAnimation(ref ps, splitIndex);
					break;
				}
				case WarInsectType.Wasp:
				{
					PackedSprite ps = o.GetComponent<PackedSprite>();
					int[] splitIndex = new int[]{6, 6, 8, 17};
					AddWarInsectUVAnimation(ref ps, splitIndex);
					break;
				}
				case WarInsectType.Butterfly:
				{
					PackedSprite ps = o.GetComponent<PackedSprite>();
					int[] splitIndex = new int[]{10, 10, 13, 5};
					AddWarInsectUVAnimation(ref ps, splitIndex);
					break;
				}
			}
		}
		
		if(!isLeft) {
			o.transform.localScale = new Vector3(-o.transform.localScale.x, o.transform.localScale.y, o.transform.localScale.z);
		}

		return o;
	}
	/// <summary>
	/// The monster prefab has one animation to split, at frame 4.
	/// </summary>
	private GameObject GetMacheteMonster(){
		string itype = string.Empty;
		itype = "Prefabs/WarInsects/MacheteMonster/MacheteMonster";
		GameObject o = Instantiate(Resources.Load(itype)) as GameObject;
		PackedSprite ps = o.GetComponent<PackedSprite>();
		int[] splitIndex = new int[]{4};
		AddWarInsectUVAnimation(ref ps, splitIndex);
		return o;
	}
	
	/// <summary>
	/// Splits each of the sprite's animations 1 to splitIndex.Length into two new animations
	/// appended to the sprite: the frames before splitIndex[k], then the rest. With 12 frames and a
	/// split of 2, the new animations have 2 and 10 frames. Each split must not exceed that
	/// animation's frame count, and the new animations are added in pairs in the order of k.
	/// </summary>
	private void AddWarInsectUVAnimation(ref PackedSprite ps , int[] splitIndex){
		for(int k = 0; k < splitIndex.Length; k ++) {
			UVAnimation pdefend = new UVAnimation();
			SPRITE_FRAME[] sfs = new SPRITE_FRAME[splitIndex[k]];
			for(int j = 0; j < splitIndex[k]; j++) {
				sfs[j] = ps.animations[k + 1].GetFrame(j); 
			}
			pdefend.AppendAnim(sfs);  
			
			ps.AddAnimation(pdefend);
			
			UVAnimation pattack = new UVAnimation();
			
			int temp_1 = ps.animations[k + 1].GetFrameCount();
			SPRITE_FRAME[] sfs2 = new SPRITE_FRAME[temp_1 - splitIndex[k]];
			int free2 = 0;
			for(int j = splitIndex[k]; j < temp_1; j++) {
				sfs2[free2] = ps.animations[k + 1].GetFrame(j);
				free2 ++;
			}
			pattack.AppendAnim(sfs2);  
			ps.AddAnimation(pattack);
		}
	}
	
	
	/// <summary>
	/// Loads Prefabs/InsectsWarEffect/&lt;type&gt;/&lt;type&gt;&lt;action&gt;, so Mantis with Blow
	/// loads Prefabs/InsectsWarEffect/Mantis/MantisBlow.
	/// </summary>
	public static GameObject GetInsectWarActionEffectByType(WarInsectType type , WarInsect.WarInsectAction warInsectAction, bool isLeft) {
		string prefab = "Prefabs/InsectsWarEffect/" + type  + "/" + type +  warInsectAction;
		GameObject o = Instantiate(Resources.Load(prefab)) as GameObject;
		return o;
	}
	
	/// <summary>
	/// Loads Prefabs/TipEffects/&lt;action&gt;Tip.
	/// </summary>
	public static GameObject GetInsectWarActionTipEffect(WarInsect.WarInsectAction warInsectAction) {
		string prefab = "Prefabs/TipEffects/" + warInsectAction + "Tip";
		
		GameObject old = Instantiate(Resources.Load(prefab)) as GameObject;
		return old;
	}

	/// <summary>
	/// Creates a score tip from the plus or reduce prefab, enlarges it by 0.5 on x and y, places it
	/// at the given x and y at depth -9.5, and writes the score.
	/// </summary>
	public GameObject GetAttackScoresTip(Vector3 position , int score, bool plus) {
		GameObject geto = null;
		
		if(plus) {
			geto = Instantiate(Resources.Load("Prefabs/TipEffects/PlusAttackScoresTip")) as GameObject;
		}
		else {
			geto = Instantiate(Resources.Load("Prefabs/TipEffects/ReduceAttackScoresTip")) as GameObject;
		}
		
		geto.transform.localScale += new Vector3(0.5f, 0.5f, 0);
		geto.transform.position = new Vector3(position.x, position.y, -9.5f);
		
		geto.transform.Find("ScoresTip").GetComponent<SpriteText>().Text = score.ToString();
		
		return geto;
	}
	
	/// <summary>
	/// Prop icon loaded by name from Resources/PropsTex; null when no texture has that name.
	/// </summary>
	public static Texture GetPropUITexture(string name) {
		Texture t = Resources.Load("PropsTex/" + name) as Texture;
		return t;
	}
	
	/// <summary>
	/// Leaves the battle. Setting _jump first stops Update, so the ShowResult checks call this
	/// once. It removes every used prop from the player's inventory and the insect and disposes the
	/// skill engines, then picks a route. JumpType 1 or 2 loads scene 4 with the requested target.
	/// Ordinary mode stays in this scene, destroying the battle objects, unloading textures and
	/// returning to the map. Other modes load scene 4 with LoadLevel 5 and reset Mode to Ordinary.
	/// </summary>
	public void Jump() {
		_jump = true;
		sum_coin_count = 0;
		_mask.SetActiveRecursively(false);
		
		StarSliceEngineInstance.Dispose();
		
		for(int i=0; i<GameInfo.localPlayer.ActiveInsect.WarInsectProps.Count; i++) {
			if(GameInfo.localPlayer.ActiveInsect.WarInsectProps[i].IsUsed) {
				GameInfo.localPlayer.Props.Remove(GameInfo.localPlayer.Props.Find(f => f.LocalPropsId == GameInfo.localPlayer.ActiveInsect.WarInsectProps[i].LocalPropsId ));
				GameInfo.localPlayer.ActiveInsect.WarInsectProps.Remove(GameInfo.localPlayer.ActiveInsect.WarInsectProps[i]);
				// Stepping i back after a removal keeps the next prop from being skipped.
				i--;
			}
		}
		
		_leftWarInsectControl.WarInsectSkillEngine.Dispose();
		_rightWarInsectControl.WarInsectSkillEngine.Dispose();
		if(SceneInfo.JumpType == 1) {
			SceneInfo.JumpType = 0;
			if(_mode == InsectsWarMode.Athletics) {
				SceneInfo.EnterArenaUI = true;
			}else if(_mode == InsectsWarMode.TrialsMode){
				SceneInfo.EnterNextTrial = false;
			}
			SceneInfo.EnterQH = true;
			GameInfo.LoadLevel = 1;
			Application.LoadLevelAsync(4);
		}
		else if(SceneInfo.JumpType == 2) {
			SceneInfo.JumpType = 0;
			if(_mode == InsectsWarMode.Athletics) {
				SceneInfo.EnterArenaUI = true;
			}else if(_mode == InsectsWarMode.TrialsMode){
				SceneInfo.EnterNextTrial = false;
			}
			
			SceneInfo.EnterAdventureUI = true;
			SceneInfo.EnterEquipmentStore = true;
			SceneInfo.TargetRoleUI = 2;
			
			GameInfo.LoadLevel = 6;
			Application.LoadLevelAsync(4);
		}
		else if(_mode == InsectsWarMode.Ordinary) {
			ActiveWarUi(false);
			_leftWarInsectControl.Dispose();
			_rightWarInsectControl.Dispose();
			Destroy(_leftBoss);
			Destroy(_rightBoss);
			Destroy(_bg);
			Destroy(_win);
			Destroy(_lose);
			Destroy(SeniorRewardsObject);
            MapController.timeSpace = 0;
			UnloadWarInsectTexture(_targetPlayer.ActiveInsect.WarInsectType,_targetPlayer.ActiveInsect.IsUpgradedVersion);
			UnloadWarInsectTexture(GameInfo.localPlayer.ActiveInsect.WarInsectType,GameInfo.localPlayer.ActiveInsect.IsUpgradedVersion);
			if(_leftWarInsectControl.SuitsEffect != null){
				Destroy(_leftWarInsectControl.SuitsEffect);
			}
			if(_rightWarInsectControl.SuitsEffect != null){
				Destroy(_rightWarInsectControl.SuitsEffect);
			}
			UnloadWarInsectEffectTexture ( _targetPlayer.ActiveInsect.WarInsectType );
			
			UnloadWarInsectEffectTexture ( GameInfo.localPlayer.ActiveInsect.WarInsectType );
			TexturesManagerAdvance.UnloadAssets(WarUiMaterial);
			
			_warState = WarState.ShowOOUI;
			
			TexturesManagerAdvance.LoadAsset(MapMaterial);
			
			(OOUI.transform.FindChild("Main_UI_Panel").GetComponent<UIPanelManager>()).BringIn("Battle_MapUI");

			(Battle_MapUI.transform.Find("MapController")).gameObject.GetComponent<MapController>().ReSet();

			// A ranking request is started only if none with that key is pending.
			if(!DBCenterHandler.Home.JwwwRequests.ContainsKey("request_province_rank")) {
				GameInfo.Instance.StartCoroutine(DBCenterHandler.Home.RequestProvinceRanking("request_province_rank", GameInfo.localPlayer.Id, GameInfo.localPlayer.Province));
			}
		}else {
			switch(_mode) {
				case InsectsWarMode.Ordinary :
					GameInfo.LoadLevel = 5;
					Application.LoadLevelAsync(4);
					break;
				case InsectsWarMode.TrialsMode : 
					GameInfo.LoadLevel = 5;
					Application.LoadLevelAsync(4);
					break;
				case InsectsWarMode.Challenge : 
					GameInfo.LoadLevel = 5;
					Application.LoadLevelAsync(4);
					break;
				case InsectsWarMode.Athletics : 
				SceneInfo.EnterArenaUI = true;
					GameInfo.LoadLevel = 5;
					Application.LoadLevelAsync(4);
					break;
				case InsectsWarMode.Swordfight : 
					GameInfo.LoadLevel = 5;
					Application.LoadLevelAsync(4);
					break;
				case InsectsWarMode.MacheteMonster : 
					if(MacheteMonsterHelper) {
						SceneInfo.TargetRoleUI = 1;
						GameInfo.LoadLevel = 6;
						Application.LoadLevelAsync(4);
						MacheteMonsterHelper = false;
					}else{
						SceneInfo.EnterBossUI = true;
						GameInfo.LoadLevel = 5;
						Application.LoadLevelAsync(4);
					}
					break;
			}
			_mode = InsectsWarMode.Ordinary;
		}
	}
	
	/// <summary>
	/// Picks a random background, loads its material and scales the prefab to the screen.
	/// </summary>
	private void LoadBackground() {
		System.Random ram = new System.Random();
		int index = ram.Next(0, 3);
		
		string bgName = _bgNameArr[index];
		TexturesManagerAdvance.LoadAsset(BGMATERIAL[index]);

		_bg = Instantiate(Resources.Load("Prefabs/BG/" + bgName)) as GameObject;
		_bg.transform.localScale = new Vector3(_space , 1 , 1);
	}
	
	/// <summary>
	/// Effect material per type, in the EFFECT_MATERIAL order noted on that field.
	/// </summary>
	private void LoadWarInsectEffectTexture(WarInsectType wt) {
		switch(wt) {
		case WarInsectType.Mantis:
			TexturesManagerAdvance.LoadAsset(EFFECT_MATERIAL[3]);
			break;
		case WarInsectType.Scorpion:
			TexturesManagerAdvance.LoadAsset(EFFECT_MATERIAL[4]);
			break;
		case WarInsectType.Locust:
			TexturesManagerAdvance.LoadAsset(EFFECT_MATERIAL[2]);
			break;
		case WarInsectType.Butterfly:
			TexturesManagerAdvance.LoadAsset(EFFECT_MATERIAL[1]);
			break;
		case WarInsectType.Alternatus:
			TexturesManagerAdvance.LoadAsset(EFFECT_MATERIAL[0]);
			break;
		case WarInsectType.Wasp:
			TexturesManagerAdvance.LoadAsset(EFFECT_MATERIAL[5]);
			break;
		}
	}
	
	private void UnloadWarInsectEffectTexture(WarInsectType wt) {
		switch(wt) {
		case WarInsectType.Mantis:
			TexturesManagerAdvance.UnloadAssets(EFFECT_MATERIAL[3]);
			break;
		case WarInsectType.Scorpion:
			TexturesManagerAdvance.UnloadAssets(EFFECT_MATERIAL[4]);
			break;
		case WarInsectType.Locust:
			TexturesManagerAdvance.UnloadAssets(EFFECT_MATERIAL[2]);
			break;
		case WarInsectType.Butterfly:
			TexturesManagerAdvance.UnloadAssets(EFFECT_MATERIAL[1]);
			break;
		case WarInsectType.Alternatus:
			TexturesManagerAdvance.UnloadAssets(EFFECT_MATERIAL[0]);
			break;
		case WarInsectType.Wasp:
			TexturesManagerAdvance.UnloadAssets(EFFECT_MATERIAL[5]);
			break;
		}
	}
	
	/// <summary>
	/// Hit count for the opponent's draw, growing with the opponent's level. Range with ints
	/// excludes the upper bound. 60 in 100 rolls give 1 to 2 + Level / 30, 20 give 1 to 4 + Level /
	/// 20, and 20 give 1 to 6 + Level / 10, all in whole numbers. At level 45 that is 1 to 3, 1 to
	/// 6 and 1 to 10.
	/// </summary>
	private int GetBatCount() {
		int batNumber = 0;
		int value = UnityEngine.Random.Range(0, 100);
		if(value < 60) {
			batNumber = UnityEngine.Random.Range(1, 3 + _targetPlayer.ActiveInsect.Level / 30);
		} else if(value >= 60 && value < 80) {
			batNumber = UnityEngine.Random.Range(1, 5 + _targetPlayer.ActiveInsect.Level / 20);
		} else {
			batNumber = UnityEngine.Random.Range(1, 7 + _targetPlayer.ActiveInsect.Level / 10);
		}
		
		return batNumber;
	}
}
