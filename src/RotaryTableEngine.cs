/*
 * Runs one round of a card-flop roulette as a state machine driven by Update, which switches on
 * _state. Most states wait on a timer, a tween, a CardFlop, BurstFlop or ShowWordsEngine state, or
 * player input, and then set the next state. The left entry (index 0) of _rotaryTableResultData is
 * filled from the local player's flop. The right entry (index 1) comes from a weighted roll on the
 * opponent insect's probabilities, with per-mode overrides. Both are then shown by two
 * ShowWordsEngine objects before the round's objects are destroyed and the machine parks in Stop.
 * Invoke callbacks (go-button pulse, apertures, ShowWords) run alongside Update and share its
 * fields, and with SLICEMODEON set StartRun only fills both entries with a default Attack result
 * and leaves _state alone.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 转盘引擎
/// CircleOne在(0.4f, 0.4f)处所占的比重
/// </summary>
public class RotaryTableEngine : MonoBehaviour {
	/// <summary>
	/// The circleonexy.
	/// </summary>
	private const float CIRCLEONEXY = 0.4f;
	/// <summary>
	/// The circletwoxy.
	/// </summary>
	private const float CIRCLETWOXY = 0.5f;
	
	/// <summary>
	/// The circle one.
	/// </summary>
	private GameObject _circleOne;
	
	/// <summary>
	/// The circle two.
	/// </summary>
	private GameObject _circleTwo;
	
	/// <summary>
	/// The go go go.
	/// </summary>
	private GameObject _goGoGo;
	
	/// <summary>
	/// The addition panel.
	/// </summary>
	private GameObject _additionPanel;
	
	/// <summary>
	/// The question.
	/// </summary>
	private GameObject _question;
	
	/// <summary>
	/// The bonus content.
	/// </summary>
	private GameObject _bonusContent;
	
	/// <summary>
	/// The select skill effect.
	/// </summary>
	private GameObject _selectSkillEffect;
    
	/// <summary>
	/// The target card.
	/// </summary>
	private GameObject _targetCard;
	
	/// <summary>
	/// The left fire ball.
	/// </summary>
	private GameObject _leftFireBall;

    /// <summary>
    /// Used here only as a tween driver: it is reset to the origin and tweened to x = 100, and
    /// Update maps its x onto the addition panel's texture offset, so x 50 gives an offset of 0.5
    /// whichever way the panel slides.
    /// </summary>
    public GameObject MoveMark;
	/// <summary>
	/// The have click go.
	/// </summary>
	private bool _haveClickGo = false;
	
	/// <summary>
	/// RotaryTableEngine引擎状态
	/// </summary>
	public enum RotaryTableEngineState
	{
		/// <summary>
		/// First member, so it is the enum's default value 0; a fresh component sits here and
		/// Update's default case does nothing until StartRun or the State setter picks another
		/// state.
		/// </summary>
		XX,
		/// <summary>
		/// Entered from non-slice StartRun; Update spends exactly one frame here, building the
		/// circles and two fresh result entries.
		/// </summary>
		Start,
		/// <summary>
		/// Waits for 1 second of accumulated frame time before the panel and cards come in.
		/// </summary>
		CircleWhirlAppear,
		CardAndPanelAppear,
		/// <summary>
		/// The flop starts on a click of the go button or on a device shake.
		/// </summary>
		WaitGoClick,
		/// <summary>
		/// Polls CardFlop each frame until it reports Result, then branches on the flop type.
		/// </summary>
		Flop,
		/// <summary>
		/// Burst and Even only: a 0.13 s pause, then BurstFlop.Run, then BonusContentTurn waits for
		/// its RunState.C.
		/// </summary>
		BonusContentAppear,
		BonusContentTurn,
		/// <summary>
		/// Reached from the Attack branch, the end of BonusContentTurn or the end of
		/// SkillCardsEffectWait; slides the panel out, then rolls the opponent's result.
		/// </summary>
		CardAndPanelDisappear,
		/// <summary>
		/// Skill only; Update does nothing here, and CardEffectAnimCompleteHandle moves on to
		/// SkillCardsEffectWait when the effect animation ends.
		/// </summary>
		SkillCardsEffectAppear,
		SkillCardsEffectWait,
		/// <summary>
		/// Idle while the circles fly off; the ShowWords call scheduled on entry is what leaves it.
		/// </summary>
		CircleDisappear,
		ShowWords,
		Stop
	}
	
	/// <summary>
	/// The state.
	/// </summary>
	private RotaryTableEngineState _state;
	
	/// <summary>
	/// 转盘出现所用的时间
	/// </summary>
	private float _circleWhirlAppearTime = 0f;
	
	/// <summary>
	/// 游戏时间，根据是否需要而定
	/// </summary>
	private float _gameTime = 0f;
	
	/// <summary>
	/// The burst result value.
	/// </summary>
	private int _burstResultValue = 0;
	
	/// <summary>
	/// The batter result value.
	/// </summary>
	private int _batterResultValue = 0;
	
	/// <summary>
	/// The skns.
	/// </summary>
	private List<string> _skns;

	/// <summary>
	/// The name of the target.
	/// </summary>
	private string _targetName;
	
	/// <summary>
	/// The left show words engine.
	/// </summary>
	private GameObject _leftShowWordsEngine;
	
	/// <summary>
	/// The right show words engine.
	/// </summary>
	private GameObject _rightShowWordsEngine;
	
	/// <summary>
	/// The rotary table result data.
	/// </summary>
	private List<RotaryTableResultData> _rotaryTableResultData;
	
	/// <summary>
	/// The Left/Right result data, Left is players' Right is opponent player.
	/// </summary>
	public List<RotaryTableResultData> RotaryTableResultData
	{
		get
		{
			// Returns the live list, not a copy; non-slice InitStartData replaces it with a new
			// list, so a reference taken before StartRun no longer follows this engine.
			return _rotaryTableResultData;
		}
	}
	
	/// <summary>
	/// Gets the left rotary table result data.
	/// </summary>
	/// <value>
	/// The left rotary table result data.
	/// </value>
	public RotaryTableResultData LeftRotaryTableResultData
	{
		get
		{
			// Needs at least one entry: after non-slice InitStartData the list stays empty until
			// Update runs the Start state, and the List indexer throws ArgumentOutOfRangeException
			// in that gap.
			return _rotaryTableResultData[0];
		}
	}
	
	/// <summary>
	/// Gets the right rotary table result data.
	/// </summary>
	/// <value>
	/// The right rotary table result data.
	/// </value>
	public RotaryTableResultData RightRotaryTableResultData
	{
		get 
		{
			// Needs two entries; both the slice branch of InitStartData and the Start state add
			// exactly two.
			return _rotaryTableResultData[1];
		}
	}
	
	/// <summary>
	/// The frtv.
	/// </summary>
	private List<CardFlop.FlopResultType> _frtv;
	
	/// <summary>
	/// The is test.
	/// </summary>
	private bool _isTest = false;

	/// <summary>
	/// Source of the ControlEngine fetched in non-slice InitStartData, whose LeftProps and
	/// RightProps positions are the fireball and aperture targets.
	/// </summary>
	public GameObject ControlEngineObject;

    /// <summary>
    /// Static, so it switches every instance at once; when true, StartRun fills default results and
    /// no animation sequence starts.
    /// </summary>
    public static bool SLICEMODEON = true;
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		// With _isTest set, Start returns before resetting the shared trials counter.
		if (_isTest)
		{
			return;
		}
        // trials_mode_superskcount is static, so each starting instance resets it for all;
        // TrialsMode 150 forces its super-crit skill only while it is 0.
        trials_mode_superskcount = 0;
	}
	
	/// <summary>
	/// The two branches leave different state behind: non-slice builds the skill pool, the outcome
	/// table and an empty result list, while slice mode reuses or creates the list and fills both
	/// sides with Attack and value 1.
	/// </summary>
	private void InitStartData()
	{
        if (!SLICEMODEON)
        {
            _skns = new List<string>();
            _controlEngine = ControlEngineObject.GetComponent<ControlEngine>();
            // Each skill of the local active insect becomes a WST name; names GetSkillTypeByName
            // does not know become None and stay in the pool.
            for (int i = 0; i < GameInfo.localPlayer.ActiveInsect.WarInsectSkills.Count; i++)
            {
                _skns.Add(GetSkillTypeByName(GameInfo.localPlayer.ActiveInsect.WarInsectSkills[i].Name).ToString());
            }

            //防止15因无技能无法读取到WarInsectSkillType
            if (_skns.Count == 0)
            {
                // Keeping the pool non-empty means Random.Range(0, Count) in
                // CardEffectAnimCompleteHandle always yields a valid index.
                _skns.Add(InsectsWarGame.ObjectScript.WST.Heal.ToString());
            }

            // Left empty here; Update's Start state adds the two entries.
            _rotaryTableResultData = new List<RotaryTableResultData>();
            // Order matters: targetSelect 0..3 from the opponent roll indexes this list, giving 0
            // Attack, 1 Burst, 2 Even, 3 Skill.
            _frtv = new List<CardFlop.FlopResultType>();
            _frtv.Add(CardFlop.FlopResultType.Attack);
            _frtv.Add(CardFlop.FlopResultType.Burst);
            _frtv.Add(CardFlop.FlopResultType.Even);
            _frtv.Add(CardFlop.FlopResultType.Skill);
        }
        else
        {
            // The existing list is cleared, not replaced, so references held through
            // RotaryTableResultData see the new entries.
            if (_rotaryTableResultData == null)
            {
                _rotaryTableResultData = new List<RotaryTableResultData>();
            }
            else
            {
                _rotaryTableResultData.Clear();
            }
            
            RotaryTableResultData resultDataForLeft = new RotaryTableResultData();
            // Slice mode shows the number 1 on both sides, unlike the -1 the animated path uses to
            // mean no number.
            resultDataForLeft.BatterAndBurstValue = 1;
            resultDataForLeft.ResultType = CardFlop.FlopResultType.Attack;
            resultDataForLeft.WST = InsectsWarGame.ObjectScript.WST.Attack;

            RotaryTableResultData resultDataForRight = new RotaryTableResultData();
            resultDataForRight.BatterAndBurstValue = 1;
            resultDataForRight.ResultType = CardFlop.FlopResultType.Attack;
            resultDataForRight.WST = InsectsWarGame.ObjectScript.WST.Attack;


            // Left first, right second, matching the indexes the Left and Right accessors read.
            _rotaryTableResultData.Add(resultDataForLeft);
            _rotaryTableResultData.Add(resultDataForRight);
        }
	}
    /// <summary>
    /// Exact, case-sensitive match on the name; any name not listed, null included, falls to
    /// default and returns WST.None.
    /// </summary>
    public InsectsWarGame.ObjectScript.WST GetSkillTypeByName(string name)
    {
        InsectsWarGame.ObjectScript.WST result = InsectsWarGame.ObjectScript.WST.None;
        switch (name)
        {
            case "EMoFuShen":
                result = InsectsWarGame.ObjectScript.WST.DemonicPossession;
                break;
            case "JuDu":
                result = InsectsWarGame.ObjectScript.WST.HighlyToxic;
                break;
            case "XiXue":
                result = InsectsWarGame.ObjectScript.WST.Vampire;
                break;
            case "YuHe":
                result = InsectsWarGame.ObjectScript.WST.Heal;
                break;
            case "FanTan":
                result = InsectsWarGame.ObjectScript.WST.Rebound;
                break;
            case "ZaiSheng":
                result = InsectsWarGame.ObjectScript.WST.Regeneration;
                break;
            case "FangHuZhao":
                result = InsectsWarGame.ObjectScript.WST.Shield;
                break;
            case "QuSan":
                result = InsectsWarGame.ObjectScript.WST.Disperse;
                break;
            case "ChaoBiSha":
                result = InsectsWarGame.ObjectScript.WST.SupperCrit;
                break;
            default:
                break;
        }
        return result;
    }
	/// <summary>
	/// Starts the run.
	/// </summary>
	public void StartRun()
	{  
        if (!SLICEMODEON)
        {
            // Must be cleared before the go pulse starts again, or the first BigGo would stop
            // rescheduling SmallGo.
            _haveClickGo = false;
            InitStartData();
            // Set last, so Update begins the sequence on its next call with the data already
            // prepared.
            _state = RotaryTableEngineState.Start;
            
        }
        else
        {
           
            // Slice path leaves _state untouched, so nothing animates unless the State setter
            // moves it.
            InitStartData();
        }
	}
	
	/// <summary>
	/// Gets or sets the state.
	/// </summary>
	/// <value>
	/// The state.
	/// </value>
	public RotaryTableEngineState State
	{
		get
		{
			return _state;
		}
		// Lets other code jump to any state; later states such as Flop or ShowWords rely on
		// objects and fields created by the states before them.
		set
		{
			_state = value;
		}
	}
	
	/// <summary>
	/// Behaviors the one.
	/// </summary>
	private void BehaviorOne()
	{
		// Both circles grow to their rest scales of 0.4 and 0.5 over 2 s while the outer one turns
		// to -180 degrees on z.
		_circleOne = Instantiate(GetPrefabsObject("CircleOne")) as GameObject;
		_circleTwo = Instantiate(GetPrefabsObject("CircleTwo")) as GameObject;
		
		iTween.ScaleTo(_circleOne, new Vector3(CIRCLEONEXY, CIRCLEONEXY, _circleOne.transform.localScale.z), 2f);
		iTween.ScaleTo(_circleTwo, new Vector3(CIRCLETWOXY, CIRCLETWOXY, _circleTwo.transform.localScale.z), 2f);
		
		iTween.RotateTo(_circleTwo, new Vector3(0, 0, -180), 2f);
		
		// Alpha is set to 0.5 at once (time 0) and then faded to full over 1.5 s, so the circles
		// brighten while they grow.
		iTween.FadeUpdate(_circleOne, 0.5f, 0f);
		iTween.FadeUpdate(_circleTwo, 0.5f, 0f);
		                                  
		iTween.FadeTo(_circleOne, 1f, 1.5f);
		iTween.FadeTo(_circleTwo, 1f, 1.5f);
		
		// The go button starts in the same frame, not after the circles finish.
		BehaviorTwo();
	}
	
	
	/// <summary>
	/// 转盘两个画面出现结束之后go出现
	/// </summary>
	private void BehaviorTwo()
	{
		_goGoGo = Instantiate(GetPrefabsObject("GoGoGo")) as GameObject;
		// Grows to 0.3 over 2 s with its z scale copied from _circleTwo; SmallGo is scheduled for
		// when that growth ends, starting the pulse loop.
		iTween.ScaleTo(_goGoGo, new Vector3(0.3f, 0.3f, _circleTwo.transform.localScale.z), 2f);
		Invoke("SmallGo", 2f);
	}

	/// <summary>
	/// Bigs the go.
	/// </summary>
	private void BigGo()
	{
		// SmallGo and BigGo call each other through Invoke every 0.2 s, so one pulse cycle takes
		// 0.4 s while each 0.5 s scale tween is replaced by the next; the loop's only exit check
		// is here, on the first BigGo after _haveClickGo turns true.
		iTween.ScaleTo(_goGoGo, new Vector3(0.3f, 0.3f, _goGoGo.transform.localScale.z), 0.5f);
		if (!_haveClickGo)
		{
			Invoke("SmallGo", 0.2f);
		}
	}
	
	/// <summary>
	/// Smalls the go.
	/// </summary>
	private void SmallGo()
	{
		// No exit check of its own; it always schedules BigGo.
		iTween.ScaleTo(_goGoGo, new Vector3(0.2f, 0.2f, _goGoGo.transform.localScale.z), 0.5f);
		Invoke("BigGo", 0.2f);
	}
	
	/// <summary>
	/// Scs the acction.
	/// </summary>
	private void SCAcction()
	{
		// Runs 0.1 s after CircleWhirlAppear bumps the circles 0.05 larger, returning them to 0.4
		// and 0.5 for a short pulse.
		iTween.ScaleTo(_circleOne, new Vector3(CIRCLEONEXY, CIRCLEONEXY, _circleOne.transform.localScale.z), 0.1f);
		iTween.ScaleTo(_circleTwo, new Vector3(CIRCLETWOXY, CIRCLETWOXY, _circleTwo.transform.localScale.z), 0.1f);
	}
	
	/// <summary>
	/// Clicks the check.
	/// </summary>
	private void ClickCheck()
	{
		// Acts only on the frame the left button goes down, and only while the CardFlop on the
		// Cards child of the scene object named RotaryTableEngine waits for a click; the Find
		// lookup repeats on every call.
		if(Input.GetMouseButtonDown(0) && GameObject.Find("RotaryTableEngine").transform.FindChild("Cards").GetComponent<CardFlop>().State == CardFlop.CardFlopState.WaitClick)
		{
			Ray ray = Camera.mainCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
					
			// Only the first collider hit by a ray from the main camera is considered.
			if(Physics.Raycast(ray, out hit))
			{
				// Unity names instantiated copies with a (Clone) suffix, so this matches the go
				// button spawned in BehaviorTwo.
				if(hit.collider.name == "GoGoGo(Clone)")
				{
					// Ends the go pulse loop at its next BigGo.
					_haveClickGo = true;
					GameObject.Find("RotaryTableEngine").transform.FindChild("Cards").GetComponent<CardFlop>().StartFlop();
					_state = RotaryTableEngineState.Flop;
				}
			}
		}
	}
	
	/// <summary>
	/// PackedSprite calls this when the select-skill effect finishes, and it is the only way out of
	/// SkillCardsEffectAppear; it draws a skill, shows its card, writes the skill into the left
	/// result and sends a fireball to a matching prop if one exists.
	/// </summary>
	private void CardEffectAnimCompleteHandle(SpriteBase sprite)
	{
		//在对应7个技能卡中，Sprint，随机出一张卡
		string target = _skns[Random.Range(0, _skns.Count)];
		// Random.Range with int bounds excludes the max, so with three names each index 0, 1 and 2
		// is equally likely.
		_targetName = target;
		
		// The drawn name serves both as the prefab name under SkillCards and as the text parsed
		// into WST below.
		_targetCard = Instantiate(Resources.Load("Prefabs/UI/SkillCards/" + target)) as GameObject;
		// Placed 2 units above the effect; the position is read before the effect is destroyed.
		_targetCard.transform.position = _selectSkillEffect.transform.position + new Vector3(0, 2, 0);
		
		Destroy(sprite);
		Destroy(_selectSkillEffect);
		
		//传递数据至RotaryTableResultData
		_rotaryTableResultData[0].WST = (InsectsWarGame.ObjectScript.WST)System.Enum.Parse(typeof(InsectsWarGame.ObjectScript.WST), _targetName);
		
		_targetCard.transform.localScale = new Vector3(0.5f, 0.5f, _targetCard.transform.localScale.z);
		
		// Restarts the 1.8 s hold counted in SkillCardsEffectWait.
		_gameTime = 0f;
		
		// Props are walked in order and only the first unused one whose skill type equals the
		// drawn skill gets the fireball; index i also indexes LeftProps, so the two lists must
		// line up.
		for (int i = 0; i < GameInfo.localPlayer.ActiveInsect.WarInsectProps.Count; i++)
		{
			Assets.InsectsWarGame.Entity.Props props = GameInfo.localPlayer.ActiveInsect.WarInsectProps[i];

			if (!props.IsUsed)
			{
				InsectsWarGame.ObjectScript.PropData data = InsectsWarGame.ObjectScript.PropsConsequentEngine.Instance.GetPropData(GameInfo.localPlayer.ActiveInsect.WarInsectProps[i].Name);
								
				if (data.WarInsectSkillType == _rotaryTableResultData[0].WST)
				{
					_leftFireBall = Instantiate(Resources.Load("Prefabs/UI/Fireball")) as GameObject;
					// The fireball starts at the flopped card's x and y, recorded in the Flop
					// state, and keeps its own z.
					_leftFireBall.transform.position = new Vector3(_targetCardPosition.x, _targetCardPosition.y, _leftFireBall.transform.position.z);
					
					Vector3 pos = _controlEngine.LeftProps[i].transform.position;
					_targetPropPosition = pos;

					// CIRCLEONEXY (0.4) doubles as the flight time, and ShowAperture fires after
					// the same delay so the aperture appears as the fireball arrives.
					iTween.MoveTo(_leftFireBall, iTween.Hash("position", pos, "time", CIRCLEONEXY, "easetype", iTween.EaseType.linear));
					Invoke("ShowAperture", CIRCLEONEXY);

					break;
				}
			}
		}
		
		// Set last so SkillCardsEffectWait counts from the reset _gameTime.
		_state = RotaryTableEngineState.SkillCardsEffectWait;
	}
	
	/// <summary>
	/// Shows the words.
	/// </summary>
	private void ShowWords()
	{
		// Invoked 0.28 s after CardAndPanelDisappear completes; one word engine per side.
		_leftShowWordsEngine = Instantiate(GetPrefabsObject("ShowWordsEngine")) as GameObject;
		ShowWordsEngine leftSwe = _leftShowWordsEngine.GetComponent<ShowWordsEngine>();
		leftSwe.AppearDirection = ShowWordsEngine.Direction.Left;

		leftSwe.Words = _rotaryTableResultData[0].WST.ToString();
		// -1 marks a result with no number (left Attack and Skill); Number is then left unset.
		if (_rotaryTableResultData[0].BatterAndBurstValue != -1)
		{
			leftSwe.Number = _rotaryTableResultData[0].BatterAndBurstValue;
		}
		
		_rightShowWordsEngine = Instantiate(GetPrefabsObject("ShowWordsEngine")) as GameObject;
		ShowWordsEngine rightSwe = _rightShowWordsEngine.GetComponent<ShowWordsEngine>();
		rightSwe.AppearDirection = ShowWordsEngine.Direction.Right;
		
		rightSwe.Words = _rotaryTableResultData[1].WST.ToString();
		if (_rotaryTableResultData[1].BatterAndBurstValue != -1)
		{
			rightSwe.Number = _rotaryTableResultData[1].BatterAndBurstValue;
		}
		
		// The ShowWords state then waits for both engines to report Stop.
		_state = RotaryTableEngineState.ShowWords;
	}

	/// <summary>
	/// Shows the aperture.
	/// </summary>
	private void ShowAperture()
	{
		// Does nothing unless a fireball is in flight; after spawning the aperture it destroys the
		// fireball and clears the field, so a repeated call is skipped.
		if (_leftFireBall != null)
		{
			// The aperture is not stored, so Destroy() does not remove it.
			GameObject tempAperture = Instantiate(Resources.Load("Prefabs/UI/leftAperture")) as GameObject;
			tempAperture.transform.position = _targetPropPosition;
			Destroy(_leftFireBall);
			_leftFireBall = null;
		}
	}

	/// <summary>
	/// Shows the aperture2.
	/// </summary>
	private void ShowAperture2()
	{
		// Right-side counterpart with no fireball: it spawns an aperture at whatever
		// _rightTargetPropPosition holds when it fires.
		GameObject tempAperture = Instantiate(Resources.Load("Prefabs/UI/leftAperture")) as GameObject;
		tempAperture.transform.position = _rightTargetPropPosition;
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
		// One branch runs per frame; a transition made inside a branch takes effect on the next
		// call.
		switch (_state)
		{
		case RotaryTableEngineState.Start:
			BehaviorOne();
			// After BehaviorOne the list is reset to two fresh entries, left at index 0 and right
			// at index 1, which later states write into.
			_rotaryTableResultData.Clear();
			_rotaryTableResultData.Add(new RotaryTableResultData());
			_rotaryTableResultData.Add(new RotaryTableResultData());
			
			_state = RotaryTableEngineState.CircleWhirlAppear;
			break;
		case RotaryTableEngineState.CircleWhirlAppear:
			_circleWhirlAppearTime += Time.deltaTime;
			if (_circleWhirlAppearTime >= 1f)
			{
				// Zeroed so the next run waits the full second again.
				_circleWhirlAppearTime = 0f;
				
				_additionPanel = Instantiate(GetPrefabsObject("AdditionPanel")) as GameObject;
				
				// Reset to the origin first so the tween always travels from 0 to 100, here in
				// 0.24 s.
				MoveMark.transform.position = new Vector3(0f, 0f, 0f);
				iTween.MoveTo(MoveMark, iTween.Hash("position", new Vector3(100f, 0, 0), "time", 0.24f, "easetype", iTween.EaseType.easeOutCirc));
				
				// The circles jump 0.05 larger; SCAcction brings them back 0.1 s later.
				iTween.ScaleTo(_circleOne, new Vector3(CIRCLEONEXY + 0.05f, CIRCLEONEXY + 0.05f, _circleOne.transform.localScale.z), 0.1f);
				iTween.ScaleTo(_circleTwo, new Vector3(CIRCLETWOXY + 0.05f, CIRCLETWOXY + 0.05f, _circleTwo.transform.localScale.z), 0.1f);
				
				Invoke("SCAcction", 0.1f);
				
				// The card flop starts together with the panel.
				GameObject.Find("RotaryTableEngine").transform.FindChild("Cards").GetComponent<CardFlop>().Run();
				
				_state = RotaryTableEngineState.CardAndPanelAppear;
			}
			break;
		case RotaryTableEngineState.CardAndPanelAppear:
			float currentX = MoveMark.transform.position.x;
			// f = 1 - x/100 maps a MoveMark x of 0, 50 and 100 to offsets 1, 0.5 and 0, sliding
			// the panel texture in.
			float f = 1 - (currentX / 100f);
			
			_additionPanel.renderer.material.mainTextureOffset = new Vector2(f, _additionPanel.renderer.material.mainTextureOffset.y);
			// The tween ends at x = 100, so the offset reaches 0 and the state moves on; the
			// question prompt then grows to 0.6.
			if(_additionPanel.renderer.material.mainTextureOffset.x <= 0)
			{
				_state = RotaryTableEngineState.WaitGoClick;
				_question = Instantiate(GetPrefabsObject("question")) as GameObject;
				iTween.ScaleTo(_question, new Vector3(0.6f, 0.6f, _question.transform.localScale.z), 0.28f);
			}
			
			break;
		case RotaryTableEngineState.WaitGoClick:
             //晃动手机开始
            if (Input.acceleration.sqrMagnitude > 6f)
            {
                // Counts frames whose squared acceleration exceeds 6; the frames need not be
                // consecutive, and the count is only reset when it triggers.
                Count++;              
            }
            // The fourth such frame starts the flop the same way a click does, but without the
            // WaitClick check that ClickCheck makes.
            if (Count >3)
            {
                Count = 0;
                _haveClickGo = true;
                GameObject.Find("RotaryTableEngine").transform.FindChild("Cards").GetComponent<CardFlop>().StartFlop();
                _state = RotaryTableEngineState.Flop;
                
            }
			ClickCheck();
			break;
		case RotaryTableEngineState.Flop:
			// CardFlop is looked up again on every frame while flipping.
			CardFlop cardFlop = GameObject.Find("RotaryTableEngine").transform.FindChild("Cards").GetComponent<CardFlop>();
			if(cardFlop.State == CardFlop.CardFlopState.Result)
			{
				Destroy(_question);
				// Recorded before branching so every fireball, including the one from the later
				// skill-card callback, starts from the flopped card.
				_targetCardPosition = cardFlop.ResultCardObject.transform.position;

				switch (cardFlop.ResultType)
				{
				case CardFlop.FlopResultType.Attack:
					// Attack has no bonus step and goes straight to CardAndPanelDisappear, with
					// the panel sliding out over 0.5 s.
					cardFlop.CloseCardFlop(0.5f);
					_gameTime = 0f;
					_state = RotaryTableEngineState.CardAndPanelDisappear;

					MoveMark.transform.position = new Vector3(0, 0, 0);
					iTween.MoveTo(MoveMark, iTween.Hash("position", new Vector3(100f, 0, 0), "time", 0.5f, "easetype", iTween.EaseType.easeOutCirc));

					_rotaryTableResultData[0].ResultType = CardFlop.FlopResultType.Attack;
					// -1 tells ShowWords to show no number.
					_rotaryTableResultData[0].BatterAndBurstValue = -1;
					_rotaryTableResultData[0].WST = InsectsWarGame.ObjectScript.WST.Attack;

					// Same first-match prop search as in CardEffectAnimCompleteHandle, here for
					// Attack props.
					for (int i = 0; i < GameInfo.localPlayer.ActiveInsect.WarInsectProps.Count; i++)
					{
						Assets.InsectsWarGame.Entity.Props props = GameInfo.localPlayer.ActiveInsect.WarInsectProps[i];
						if (!props.IsUsed)
						{
							InsectsWarGame.ObjectScript.PropData data = InsectsWarGame.ObjectScript.PropsConsequentEngine.Instance.GetPropData(GameInfo.localPlayer.ActiveInsect.WarInsectProps[i].Name);
							
							if (data.WarInsectSkillType == InsectsWarGame.ObjectScript.WST.Attack)
							{
								_leftFireBall = Instantiate(Resources.Load("Prefabs/UI/Fireball")) as GameObject;
								_leftFireBall.transform.position = new Vector3(_targetCardPosition.x, _targetCardPosition.y, _leftFireBall.transform.position.z);
								
								Vector3 pos = _controlEngine.LeftProps[i].transform.position;
								_targetPropPosition = pos;
								iTween.MoveTo(_leftFireBall, iTween.Hash("position", pos, "time", CIRCLEONEXY, "easetype", iTween.EaseType.linear));
								Invoke("ShowAperture", CIRCLEONEXY);
								
								break;
							}
						}
					}
					break;
				case CardFlop.FlopResultType.Burst:
					_bonusContent = Instantiate(GetPrefabsObject("BurstFlop")) as GameObject;
					_state = RotaryTableEngineState.BonusContentAppear;
					// Random.Range(0, 9) gives 0..8; the raw roll goes to FlopTargetCount and the
					// stored value is roll + 2, so 2..10, e.g. a roll of 3 stores 5.
					_burstResultValue = Random.Range(0, 9);
					_bonusContent.GetComponent<BurstFlop>().FlopTargetCount = _burstResultValue;
					_burstResultValue += 2;
					

					_rotaryTableResultData[0].ResultType = CardFlop.FlopResultType.Burst;
					_rotaryTableResultData[0].BatterAndBurstValue = _burstResultValue;
					
					// The bonus content slides to x = 54, keeping its y and z.
					iTween.MoveTo(_bonusContent, iTween.Hash("position", new Vector3(54, _bonusContent.transform.position.y, _bonusContent.transform.position.z), "time", 0.5f, "easetype", iTween.EaseType.easeOutCirc));
				
					_rotaryTableResultData[0].WST = InsectsWarGame.ObjectScript.WST.Crit;

					
					for (int i = 0; i < GameInfo.localPlayer.ActiveInsect.WarInsectProps.Count; i++)
					{
						Assets.InsectsWarGame.Entity.Props props = GameInfo.localPlayer.ActiveInsect.WarInsectProps[i];
						if (!props.IsUsed)
						{
							InsectsWarGame.ObjectScript.PropData data = InsectsWarGame.ObjectScript.PropsConsequentEngine.Instance.GetPropData(GameInfo.localPlayer.ActiveInsect.WarInsectProps[i].Name);
							
							if (data.WarInsectSkillType == InsectsWarGame.ObjectScript.WST.Crit)
							{
								_leftFireBall = Instantiate(Resources.Load("Prefabs/UI/Fireball")) as GameObject;
								_leftFireBall.transform.position = new Vector3(_targetCardPosition.x, _targetCardPosition.y, _leftFireBall.transform.position.z);
								
								Vector3 pos = _controlEngine.LeftProps[i].transform.position;
								_targetPropPosition = pos;
								iTween.MoveTo(_leftFireBall, iTween.Hash("position", pos, "time", CIRCLEONEXY, "easetype", iTween.EaseType.linear));
								Invoke("ShowAperture", CIRCLEONEXY);
								
								break;
							}
						}
					}
					break;
				case CardFlop.FlopResultType.Even:
					// The BatterFlop prefab is driven through the same BurstFlop component type.
					_bonusContent = Instantiate(GetPrefabsObject("BatterFlop")) as GameObject;
					_state = RotaryTableEngineState.BonusContentAppear;
					// Random.Range(0, 2) gives 0 or 1; the stored value is roll + 1, so 1 or 2.
					_batterResultValue = Random.Range(0, 2);
					_bonusContent.GetComponent<BurstFlop>().FlopTargetCount = _batterResultValue;
					_batterResultValue++;
					

					_rotaryTableResultData[0].ResultType = CardFlop.FlopResultType.Even;
					_rotaryTableResultData[0].BatterAndBurstValue = _batterResultValue;
					_rotaryTableResultData[0].WST = InsectsWarGame.ObjectScript.WST.Batter;

					iTween.MoveTo(_bonusContent, iTween.Hash("position", new Vector3(54, _bonusContent.transform.position.y, _bonusContent.transform.position.z), "time", 0.5f, "easetype", iTween.EaseType.easeOutCirc));



					for (int i = 0; i < GameInfo.localPlayer.ActiveInsect.WarInsectProps.Count; i++)
					{
						Assets.InsectsWarGame.Entity.Props props = GameInfo.localPlayer.ActiveInsect.WarInsectProps[i];
						if (!props.IsUsed)
						{
							InsectsWarGame.ObjectScript.PropData data = InsectsWarGame.ObjectScript.PropsConsequentEngine.Instance.GetPropData(GameInfo.localPlayer.ActiveInsect.WarInsectProps[i].Name);
							
							if (data.WarInsectSkillType == InsectsWarGame.ObjectScript.WST.Batter)
							{
								_leftFireBall = Instantiate(Resources.Load("Prefabs/UI/Fireball")) as GameObject;
								_leftFireBall.transform.position = new Vector3(_targetCardPosition.x, _targetCardPosition.y, _leftFireBall.transform.position.z);
								
								Vector3 pos = _controlEngine.LeftProps[i].transform.position;
								_targetPropPosition = pos;
								iTween.MoveTo(_leftFireBall, iTween.Hash("position", pos, "time", CIRCLEONEXY, "easetype", iTween.EaseType.linear));
								Invoke("ShowAperture", CIRCLEONEXY);
								break;
							}
						}
					}
					break;
				case CardFlop.FlopResultType.Skill:
					// Placed at a fixed point; its PackedSprite completion callback, not Update,
					// advances the machine from SkillCardsEffectAppear.
					_selectSkillEffect = Instantiate(Resources.Load("Prefabs/UI/SelectSkillEffect")) as GameObject;
					_selectSkillEffect.transform.position = new Vector3(54, -58f, -9.298f);
					_selectSkillEffect.transform.localScale = new Vector3(0.7f, 0.7f, _selectSkillEffect.transform.localScale.z);
					_selectSkillEffect.GetComponent<PackedSprite>().SetAnimCompleteDelegate(CardEffectAnimCompleteHandle);
					
					_rotaryTableResultData[0].ResultType = CardFlop.FlopResultType.Skill;
					_state = RotaryTableEngineState.SkillCardsEffectAppear;
					
					_gameTime = 0f;
					
					// The left WST is filled in later by the callback.
					_rotaryTableResultData[0].BatterAndBurstValue = -1;
					break;
				}
			}
			
			break;
		case RotaryTableEngineState.BonusContentAppear:
			_gameTime += Time.deltaTime;
			// After 0.13 s BurstFlop.Run starts; _gameTime is zeroed for the states that reuse it.
			if (_gameTime >= 0.13f)
			{
				_gameTime = 0f;
				_state = RotaryTableEngineState.BonusContentTurn;
				BurstFlop bf = _bonusContent.GetComponent<BurstFlop>();
				bf.Run();
			}
			
			break;
		case RotaryTableEngineState.BonusContentTurn:
			BurstFlop burstFlop = _bonusContent.GetComponent<BurstFlop>();
			// RunState.C ends the bonus; CloseCardFlop gets 0.4 (CIRCLEONEXY) here against 0.5 on
			// the other paths, and the panel slides out over 0.18 s.
			if (burstFlop.State == BurstFlop.RunState.C)
			{
				Destroy(_bonusContent);
				CardFlop bonusCardFlop = GameObject.Find("RotaryTableEngine").transform.FindChild("Cards").GetComponent<CardFlop>();
				bonusCardFlop.CloseCardFlop(CIRCLEONEXY);
				_gameTime = 0f;
				_state = RotaryTableEngineState.CardAndPanelDisappear;

                MoveMark.transform.position = new Vector3(0, 0, 0);
                iTween.MoveTo(MoveMark, iTween.Hash("position", new Vector3(100f, 0, 0), "time", 0.18f, "easetype", iTween.EaseType.easeOutCirc));
			}
			
			break;
		case RotaryTableEngineState.CardAndPanelDisappear:
			float curX = MoveMark.transform.position.x;
            // sm = x/100 runs the offset from 0 to 1, the reverse of CardAndPanelAppear, so the
            // panel slides out.
            float sm = curX / 100f;
			_gameTime += Time.deltaTime;
			_additionPanel.renderer.material.mainTextureOffset = new Vector2(sm, _additionPanel.renderer.material.mainTextureOffset.y);
			// Needs both the slide at 1 and at least 0.5 s in this state, so even the 0.18 s slide
			// waits the full 0.5 s.
			if(_additionPanel.renderer.material.mainTextureOffset.x >= 1.0f && _gameTime >= 0.5f)
			{
				_state = RotaryTableEngineState.CircleDisappear;
				
				float dealyTime = 1f;
				
				// Circles and go button rise 200 units and fade to 0.3 alpha over 1 s; SetToStop
				// destroys them later.
				iTween.MoveTo(_circleOne, iTween.Hash("position", new Vector3(_circleOne.transform.position.x, _circleOne.transform.position.y + 200, _circleOne.transform.position.z), "time", dealyTime, "easetype", iTween.EaseType.easeInOutBack));
				iTween.MoveTo(_circleTwo, iTween.Hash("position", new Vector3(_circleTwo.transform.position.x, _circleTwo.transform.position.y + 200, _circleTwo.transform.position.z), "time", dealyTime, "easetype", iTween.EaseType.easeInOutBack));
				iTween.MoveTo(_goGoGo, iTween.Hash("position", new Vector3(_goGoGo.transform.position.x, _goGoGo.transform.position.y + 200, _goGoGo.transform.position.z), "time", dealyTime, "easetype", iTween.EaseType.easeInOutBack));
				
				iTween.FadeTo(_circleOne, 0.3f, dealyTime);
				iTween.FadeTo(_circleTwo, 0.3f, dealyTime);
				iTween.FadeTo(_goGoGo, 0.3f, dealyTime);

				int targetSelect = 0;
				// odds is 0..99, since the int max is excluded.
				int odds = Random.Range(0, 100);
				
				// The opponent insect is read through the ControlEngine on the object named
				// Camera; its three percentages set the bands below.
				Assets.InsectsWarGame.Entity.WarInsect war = GameObject.Find("Camera").GetComponent<ControlEngine>().GetWarInsect("right").GetComponent<WarInsectControl>().WarInsect;
				
				int ap = war.AttackProbability;
				
				int cp = war.CritProbability;
				
				int bp = war.BatterProbability;
				
                // Bands: 1..ap gives Attack, strictly between ap and ap+cp gives Burst, strictly
                // between ap+cp and ap+cp+bp gives Even, and anything else gives Skill; with ap
                // 50, cp 20, bp 10, odds 30, 60, 75 and 90 give Attack, Burst, Even and Skill.
                if (odds > 0 && odds <= ap)
                {
					targetSelect = 0;
				}
                else if(odds > ap && odds < ap + cp)
                {
					targetSelect = 1;
				}
                else if(odds > ap + cp && odds < ap + cp + bp)
                {
					targetSelect = 2;
				}
                else
                {
					targetSelect = 3;
				}
				
				// targetSelect indexes _frtv (Attack, Burst, Even, Skill).
				_rotaryTableResultData[1].ResultType = _frtv[targetSelect];
				// MacheteMonster always gives the opponent Attack.
				if(ControlEngine.Mode == InsectsWarMode.MacheteMonster)
				{
					_rotaryTableResultData[1].ResultType = CardFlop.FlopResultType.Attack;
				}

                //trialsMode
                bool trialsModeone = false;
                bool trialsModetwo = false;
                bool trialsModethree = false;
                // In TrialsMode the level number overrides the roll: 10 gives Burst, 20 Even and
                // 140 Skill, while 130 and 150 give Skill only under their conditions and also set
                // the flag that picks the skill.
                if (ControlEngine.Mode == InsectsWarMode.TrialsMode)
                {
                    if (ControlEngine.TrialsMode == 10)
                    {
                        _rotaryTableResultData[1].ResultType = CardFlop.FlopResultType.Burst;
                    }
                    if (ControlEngine.TrialsMode == 20)
                    {
                        _rotaryTableResultData[1].ResultType = CardFlop.FlopResultType.Even;

                    }
                    if (ControlEngine.TrialsMode == 130)
                    {
                       Assets.InsectsWarGame.Entity.WarInsect war_r = _controlEngine.GetWarInsect("right").GetComponent<WarInsectControl>().WarInsect;
                       // Hp and MaxHp are cast to float before dividing, avoiding integer
                       // division; the ratio is rounded to two places, so Hp 19 of MaxHp 100 gives
                       // 0.19 and forces Skill with Heal.
                       if (System.Math.Round((double)((float)war_r.Hp/(float)war_r.MaxHp), 2) <= 0.2f)
                        {
                                trialsModeone = true;
                                _rotaryTableResultData[1].ResultType = CardFlop.FlopResultType.Skill;
                        }                   
                    }
                    if (ControlEngine.TrialsMode == 140)
                    {
                        _rotaryTableResultData[1].ResultType = CardFlop.FlopResultType.Skill;
                    }
                    if (ControlEngine.TrialsMode == 150)
                    {
                        // Level 150 forces the SupperCrit skill only while the static counter is
                        // still 0.
                        if (trials_mode_superskcount == 0)
                        {
                            trialsModethree = true;
                            _rotaryTableResultData[1].ResultType = CardFlop.FlopResultType.Skill;
                        }         
                    }

                }
				
				// Fills WST and number for the right side; no fireball flies here, only an
				// aperture at the first unused matching prop of TargetPlayer, found through
				// RightProps at the same index.
				switch (_rotaryTableResultData[1].ResultType)
				{
				case CardFlop.FlopResultType.Attack:
					_rotaryTableResultData[1].ResultType = CardFlop.FlopResultType.Attack;
					// -1 means no number is shown for the right side.
					_rotaryTableResultData[1].BatterAndBurstValue = -1;
					_rotaryTableResultData[1].WST = InsectsWarGame.ObjectScript.WST.Attack;
					for (int i = 0; i < _controlEngine.TargetPlayer.ActiveInsect.WarInsectProps.Count; i++)
					{
						Assets.InsectsWarGame.Entity.Props props = _controlEngine.TargetPlayer.ActiveInsect.WarInsectProps[i];
						
						if (!props.IsUsed)
						{
							InsectsWarGame.ObjectScript.PropData data = InsectsWarGame.ObjectScript.PropsConsequentEngine.Instance.GetPropData(_controlEngine.TargetPlayer.ActiveInsect.WarInsectProps[i].Name);
							if (data.WarInsectSkillType == InsectsWarGame.ObjectScript.WST.Attack)
							{
								Vector3 pos = _controlEngine.RightProps[i].transform.position;
								_rightTargetPropPosition = pos;
								Invoke("ShowAperture2", CIRCLEONEXY);
								
								break;
							}
							
						}
					}
					break;
				case CardFlop.FlopResultType.Burst:
					_rotaryTableResultData[1].WST = InsectsWarGame.ObjectScript.WST.Crit;
                    // Reuses _burstResultValue, so afterwards BurstResultValue reports the
                    // opponent's 2..10 roll rather than the player's.
                    _burstResultValue = Random.Range(0, 9);
					_burstResultValue += 2;
                    _rotaryTableResultData[1].BatterAndBurstValue = _burstResultValue;
					for (int i = 0; i < _controlEngine.TargetPlayer.ActiveInsect.WarInsectProps.Count; i++)
					{
						Assets.InsectsWarGame.Entity.Props props = _controlEngine.TargetPlayer.ActiveInsect.WarInsectProps[i];
						
						if (!props.IsUsed)
						{
							InsectsWarGame.ObjectScript.PropData data = InsectsWarGame.ObjectScript.PropsConsequentEngine.Instance.GetPropData(_controlEngine.TargetPlayer.ActiveInsect.WarInsectProps[i].Name);
							if (data.WarInsectSkillType == InsectsWarGame.ObjectScript.WST.Crit)
							{
								Vector3 pos = _controlEngine.RightProps[i].transform.position;
								_rightTargetPropPosition = pos;
								Invoke("ShowAperture2", CIRCLEONEXY);
								
								break;
							}
							
						}
					}
					break;
				case CardFlop.FlopResultType.Even:
					_rotaryTableResultData[1].WST = InsectsWarGame.ObjectScript.WST.Batter;
                    // Reuses _batterResultValue, so BatterResultValue afterwards holds the
                    // opponent's 1 or 2.
                    _batterResultValue = Random.Range(0, 2);
					_batterResultValue++;
                    _rotaryTableResultData[1].BatterAndBurstValue = _batterResultValue;

					for (int i = 0; i < _controlEngine.TargetPlayer.ActiveInsect.WarInsectProps.Count; i++)
					{
						Assets.InsectsWarGame.Entity.Props props = _controlEngine.TargetPlayer.ActiveInsect.WarInsectProps[i];
						
						if (!props.IsUsed)
						{
							InsectsWarGame.ObjectScript.PropData data = InsectsWarGame.ObjectScript.PropsConsequentEngine.Instance.GetPropData(_controlEngine.TargetPlayer.ActiveInsect.WarInsectProps[i].Name);
							if (data.WarInsectSkillType == InsectsWarGame.ObjectScript.WST.Batter)
							{
								Vector3 pos = _controlEngine.RightProps[i].transform.position;
								_rightTargetPropPosition = pos;
								Invoke("ShowAperture2", CIRCLEONEXY);
								
								break;
							}
							
						}
					}
					break;
				case CardFlop.FlopResultType.Skill:
					// Heal is the default opponent skill; any trials flag that is set replaces it,
					// and SupperCrit wins because it is checked last.
					_rotaryTableResultData[1].WST = InsectsWarGame.ObjectScript.WST.Heal;

                    if (trialsModeone)
                    {
                        _rotaryTableResultData[1].WST = InsectsWarGame.ObjectScript.WST.Heal;
                    }
                    if (trialsModetwo)
                    {
                        _rotaryTableResultData[1].WST = InsectsWarGame.ObjectScript.WST.Vampire;
                    }
                    if (trialsModethree)
                    {
                        _rotaryTableResultData[1].WST = InsectsWarGame.ObjectScript.WST.SupperCrit;
                    }
					for (int i = 0; i < _controlEngine.TargetPlayer.ActiveInsect.WarInsectProps.Count; i++)
					{
						Assets.InsectsWarGame.Entity.Props props = _controlEngine.TargetPlayer.ActiveInsect.WarInsectProps[i];
						
						if (!props.IsUsed)
						{
							InsectsWarGame.ObjectScript.PropData data = InsectsWarGame.ObjectScript.PropsConsequentEngine.Instance.GetPropData(_controlEngine.TargetPlayer.ActiveInsect.WarInsectProps[i].Name);
							// Props are matched against the final skill chosen above.
							if (data.WarInsectSkillType == _rotaryTableResultData[1].WST)
							{
								Vector3 pos = _controlEngine.RightProps[i].transform.position;
								_rightTargetPropPosition = pos;
								Invoke("ShowAperture2", CIRCLEONEXY);
								
								break;
							}
							
						}
					}
					break;
				default:
					break;
				}
				
				// ShowWords runs 0.28 s later, while the circles are still flying off in
				// CircleDisappear.
				Invoke("ShowWords", 0.28f);
			}

			
			break;
		case RotaryTableEngineState.SkillCardsEffectAppear:
			break;
		case RotaryTableEngineState.SkillCardsEffectWait:
			_gameTime += Time.deltaTime;
			// The skill card stays for 1.8 s of frame time, counted from the callback's reset.
			if (_gameTime >= 1.8f)
			{
				Destroy(_targetCard);
				CardFlop skillCardFlop = GameObject.Find("RotaryTableEngine").transform.FindChild("Cards").GetComponent<CardFlop>();
				skillCardFlop.CloseCardFlop(0.5f);
				_gameTime = 0f;
				_state = RotaryTableEngineState.CardAndPanelDisappear;

                MoveMark.transform.position = new Vector3(0, 0, 0);
                iTween.MoveTo(MoveMark, iTween.Hash("position", new Vector3(100f, 0, 0), "time", 0.5f, "easetype", iTween.EaseType.easeOutCirc));
			}
			break;
		case RotaryTableEngineState.CircleDisappear:
			break;
		case RotaryTableEngineState.ShowWords:
			
			// GetComponent repeats every frame until both engines stop.
			ShowWordsEngine leftSwe = _leftShowWordsEngine.GetComponent<ShowWordsEngine>();
			ShowWordsEngine rightSwe = _rightShowWordsEngine.GetComponent<ShowWordsEngine>();
			
			if (leftSwe.State == ShowWordsEngine.ShowWordsEngineState.Stop && rightSwe.State == ShowWordsEngine.ShowWordsEngineState.Stop)
			{
				leftSwe.Close();
				rightSwe.Close();
				Destroy(_leftShowWordsEngine);
				Destroy(_rightShowWordsEngine);
				// Destroys the circles, go button, panel and question before parking in Stop.
				SetToStop();
				_state = RotaryTableEngineState.Stop;
			}
			break;
		case RotaryTableEngineState.Stop:
			break;
		default:
			break;
		}

	}

	/// <summary>
	/// Sets to stop.
	/// </summary>
	private void SetToStop()
	{

		// A call with no argument resolves to this class's own Destroy(), not
		// UnityEngine.Object.Destroy, which needs an object.
		Destroy ();
		_state = RotaryTableEngineState.Stop;
	}
	
	/// <summary>
	/// Gets the prefabs object.
	/// </summary>
	/// <returns>
	/// The prefabs object.
	/// </returns>
	/// <param name='path'>
	/// Path.
	/// </param>
	private Object GetPrefabsObject(string path)
	{
		// All engine prefabs are loaded from Prefabs/UI/RotaryTableEngine/ in Resources.
		Object o = Resources.Load("Prefabs/UI/RotaryTableEngine/" + path);
		return o;
	}

	/// <summary>
	/// Destroy this instance.
	/// </summary>
	public void Destroy()
	{
		// Removes only the five objects kept in these fields; word engines, the target card,
		// fireballs and apertures are handled elsewhere in this class or stay behind.
		Destroy(_circleOne);
		Destroy(_circleTwo);
		Destroy(_goGoGo);
		Destroy(_additionPanel);
		Destroy(_question);
	}
	
	/// <summary>
	/// Gets the burst result value.
	/// </summary>
	/// <value>The burst result value.</value>
	public int BurstResultValue
	{
		get
		{
			// Holds the last burst roll plus 2 (2..10) from whichever side rolled last; 0 until a
			// burst is rolled.
			return _burstResultValue;
		}
	}
	
	/// <summary>
	/// Gets the batter result value.
	/// </summary>
	/// <value>The batter result value.</value>
	public int BatterResultValue
	{
		get
		{
			// Holds the last batter roll plus 1 (1 or 2) from whichever side rolled last; 0 until
			// one is rolled.
			return _batterResultValue;
		}
	}
	
	/// <summary>
	/// Burst value.
	/// </summary>
	public enum BurstValue
	{
		/// <summary>
		/// Members without an explicit value follow the previous one plus one, so X2..X4 are 0..2,
		/// X5 is also 2, X6 is 4 and X7..X10 are 5..8.
		/// </summary>
		X2,
		X3,
		X4,
		X5 = 2,
		X6 = 4,
		X7,
		X8,
		X9,
		X10
	}
	
	/// <summary>
	/// Batter value.
	/// </summary>
	public enum BatterValue
	{
		X1,
		X2,
		X3
	}

    /// <summary>
    /// Set only in the non-slice branch of InitStartData; every prop-position lookup and the
    /// TrialsMode 130 check read it.
    /// </summary>
    private ControlEngine _controlEngine; 
	
	/// <summary>
	/// Target of the left fireball, read by ShowAperture when the flight ends.
	/// </summary>
	private Vector3 _targetPropPosition;
	
	/// <summary>
	/// Holds the last matching right-side prop position; ShowAperture2 reads whatever is stored
	/// when it fires.
	/// </summary>
	private Vector3 _rightTargetPropPosition;
	/// <summary>
	/// Shake-frame counter for WaitGoClick.
	/// </summary>
	private int Count = 0;
	
	/// <summary>
	/// Position of the flopped card set in the Flop state; every left fireball starts here.
	/// </summary>
	private Vector3 _targetCardPosition;

    /// <summary>
    /// Static, so one value is shared by all instances and across runs; Start resets it.
    /// </summary>
    private static int trials_mode_superskcount = 0;
    private static Dictionary<string, int> cu;
	
}
