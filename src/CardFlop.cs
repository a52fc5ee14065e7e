/*
 * Runs a card-wheel pick as a state machine driven by Update. Run arms it, and the Start state
 * spawns 20 cards and slides them left. The cards then fan out from the middle one and wait in
 * WaitClick until StartFlop is called. StartEngine fixes the outcome up front from the active
 * insect's probabilities and turns it into TargetRotation. During Run, the x of MoveMark, tweened
 * from 0 to 500, is read as the fraction of that rotation reached, and RenderCards turns it into
 * each card's place on the arc. The card left at the front becomes ResultCardObject, the others
 * fade, and the state ends at Result, where ResultType holds the outcome.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CardFlop : MonoBehaviour 
{
    public enum CardFlopState
    {
        Start,
        Move,
        Render,
        WaitClick,
        Run,
        Close,
        ResultWait,
        Result,
        Stop
    }

    public enum FlopResultType
    {
        Attack,
        Burst,
        Even,
        Skill
    }

    /// <summary>
    /// Every spawned card: index i uses prefab Card(i % 4), and the index also fixes the card's
    /// slot angle on the wheel. StartEngine creates it and Destroy empties it.
    /// </summary>
    List<GameObject> _cardsObject;
    private CardFlopState _state = CardFlopState.Stop;

    /// <summary>
    /// Current wheel rotation in degrees, added to every card's slot angle in RenderCards; it is
    /// reset to 0 at Start and by Destroy.
    /// </summary>
    float _tureRotation;
    /// <summary>
    /// The Move state overwrites x with -60, so the copy saved in __cpStore is put back at every
    /// Start state.
    /// </summary>
    public Vector3 CenterPosition;
    public Vector3 __cpStore;
    /// <summary>
    /// Spin progress is read from its x: StartFlop tweens it to 500 and Run divides by 500. Its x
    /// must be 0 when a spin starts, and Destroy returns it to the origin.
    /// </summary>
    public GameObject MoveMark;
    /// <summary>
    /// Degrees between neighbouring card slots; 18 times 20 cards makes a full 360-degree circle.
    /// </summary>
    public float Space = 18;
    float TargetRotation;

    FlopResultType _flopResultType;

    public iTween.EaseType MoveMarkEaseType = iTween.EaseType.easeOutQuart;

    int ci = 5;
    /// <summary>
    /// upi and dpi start at centre card 5 and walk outward, one card up and one down per Render
    /// step; step counts those steps up to 5.
    /// </summary>
    int upi = 5;
    int dpi = 5;
    int step;
    /// <summary>
    /// stepTime paces Render at 0.1 s; GameTime times the Move and ResultWait pauses.
    /// </summary>
    float stepTime;
    float GameTime;

    /// <summary>
    /// Alphas of cards 0 to 10 as first laid out, indexed by card, so Render can give each card its
    /// fade back as it is revealed.
    /// </summary>
    List<float> _alphas = new List<float>();

    public GameObject ResultCardObject;

    /// <summary>
    /// Use this for initialization
    /// </summary>
    void Start()
    {
        __cpStore = new Vector3(this.CenterPosition.x, this.CenterPosition.y, this.CenterPosition.z);
    }

    /// <summary>
    /// 进入转动阶段
    /// </summary>
    public void Run()
    {
        // Only arms the sequence; the next Update does the setup in the Start state.
        _state = CardFlopState.Start;
    }

    /// <summary>
    /// 开始运行转盘
    /// </summary>
    public void StartFlop()
    {
        // Meant for WaitClick: the Run state needs the TargetRotation and cards that StartEngine
        // prepared.
        _state = CardFlopState.Run;

        // A two-second ease-out of the mark from x 0 to 500 gives the spin its slow-down.
        iTween.MoveTo(MoveMark, iTween.Hash(new object[] 
                                        {
                                            "position",new Vector3(500,0f,0f) , 
                                            "time" , 2 , 
                                            "easetype" ,iTween.EaseType.easeOutQuart
                                        }));
    }

    /// <summary>
    /// 退出
    /// </summary>
    public void CloseCardFlop(float time)
    {
        // Slides every card to x = 0 over the given time, and Destroy is invoked after that same
        // time.
        for (int _i = 0; _i < _cardsObject.Count; _i++)
        {
            iTween.MoveTo(_cardsObject[_i], iTween.Hash(new object[] 
                                     {
                                         "position",new Vector3(0f, _cardsObject[_i].transform.position.y, _cardsObject[_i].transform.position.z ), 
                                         "time" , time , 
                                         "easetype" ,iTween.EaseType.easeOutCirc
                                     }));
        }

        Invoke("Destroy", time);
    }

    /// <summary>
    /// 销毁界面
    /// </summary>
    void Destroy()
    {
        for (int i = 0; i < _cardsObject.Count; i++)
        {
            // Qualified so the call reaches the engine's object destruction, not this class's own
            // parameterless Destroy.
            UnityEngine.Object.Destroy(_cardsObject[i]);
        }
        // Clears per-run data so the next Run starts at rotation 0 with MoveMark at the origin.
        GameTime = 0;
        _alphas.Clear();
        _cardsObject.Clear();
        _tureRotation = 0;
        MoveMark.transform.position = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// 启动转盘系统
    /// </summary>
    private void StartEngine()
    {
        // Five identical passes over prefabs Card0 to Card3 give 20 cards, so card i shows Card(i
        // % 4).
        _cardsObject = new List<GameObject>();
        for (int _i = 0; _i < 4; ++_i)
        {
            string name = "Card" + _i;
            _cardsObject.Add(UnityEngine.Object.Instantiate(GetPrefabsObject(name)) as GameObject);
        }

        for (int _i = 0; _i < 4; ++_i)
        {
            string name = "Card" + _i;
            _cardsObject.Add(UnityEngine.Object.Instantiate(GetPrefabsObject(name)) as GameObject);
        }

        for (int _i = 0; _i < 4; ++_i)
        {
            string name = "Card" + _i;
            _cardsObject.Add(UnityEngine.Object.Instantiate(GetPrefabsObject(name)) as GameObject);
        }

        for (int _i = 0; _i < 4; ++_i)
        {
            string name = "Card" + _i;
            _cardsObject.Add(UnityEngine.Object.Instantiate(GetPrefabsObject(name)) as GameObject);
        }

        for (int _i = 0; _i < 4; ++_i)
        {
            string name = "Card" + _i;
            _cardsObject.Add(UnityEngine.Object.Instantiate(GetPrefabsObject(name)) as GameObject);
        }

        RenderCards();
        // This first draw is always replaced by the roll below.
        int result = UnityEngine.Random.Range(0, 4);

        // c runs 0 to 99 and is compared with cumulative percentages: attack, then attack plus
        // crit, then adding batter, with the rest giving 3. Example: with AttackProbability 30, c
        // = 25 gives result 0.
        var c = UnityEngine.Random.Range(0, 100);

        var a = GameInfo.localPlayer.ActiveInsect.AttackProbability;
        var b = GameInfo.localPlayer.ActiveInsect.CritProbability;
        var bt = GameInfo.localPlayer.ActiveInsect.BatterProbability;

        if (c > 0 && c <= a)
        {
            result = 0;
        }
        else if (c > a && c < a + b)
        {
            result = 1;
        }
        else if (c > (a + b) && c < (a + b + bt))
        {
            result = 2;
        }
        else
        {
            result = 3;
        }

        // When TrialsMode is 40 or 50 the result is forced to 0.
        if (ControlEngine.Mode == InsectsWarMode.TrialsMode)
        {
            if (ControlEngine.TrialsMode == 40)
            {
                result = 0;
            }

            if (ControlEngine.TrialsMode == 50)
            {
                result = 0;
            }
        }

        // With Space 18, result 0 gives 360 + 360 + 90 = 810, so card i sits at (90 + 18i) mod 360
        // and card 0 reaches the front at 90. Result 1 gives 792 and puts card 1 there, up to card
        // 3. The front card therefore shows prefab Card{result}, after at least one extra full
        // turn.
        TargetRotation = 360 + (20 - result) * Space + 90;

        switch (result)
        {
            case 0:
                this._flopResultType = FlopResultType.Attack;
                break;
            case 1:
                this._flopResultType = FlopResultType.Burst;
                break;
            case 2:
                this._flopResultType = FlopResultType.Even;
                break;
            case 3:
                this._flopResultType = FlopResultType.Skill;
                break;
        }


        // At rotation 0, cards 0 to 10 span 0 to 180 degrees. Their alphas are saved in order, and
        // every card but 5, the one at 90 degrees, is hidden so Render can reveal them outward
        // from it.
        for (int i = 0; i < 11; i++)
        {
            if (_cardsObject[i].renderer.material.color.a > 0)
            {
                _alphas.Add(_cardsObject[i].renderer.material.color.a);

                if (i != 5)
                {
                    iTween.FadeUpdate(_cardsObject[i], 0, 0);
                }
            }
        }
    }

    private void RenderCards()
    {
        for (int _i = 0; _i < _cardsObject.Count; ++_i)
        {
            var card = _cardsObject[_i];
            // Slot angle wrapped to 0..360; at rotation 0, card 3 is at 54 degrees.
            double rate = _tureRotation + Space * _i;
            rate = rate % 360;

            // Only 45 to 135 degrees is the visible arc, stretched to 0 to 180 so the sine and
            // cosine below sweep a half circle across it. Example: 108 becomes 90 + 18 * 2 = 126.
            if (rate > 45 && rate < 135)
            {
                iTween.FadeUpdate(card, 1f, 0);

                if (rate > 90)
                {
                    rate = 90 + (rate - 90) * 2;
                }
                else
                {
                    rate = 90 - (90 - rate) * 2;
                }
            }
            else
            {
                iTween.FadeUpdate(card, 0, 0);
            }

            // x = sin peaks at 1 for the card at 90 degrees; y = cos runs from 1 at one end of the
            // arc to -1 at the other.
            rate = rate * Math.PI / 180;

            float x = (float)Math.Sin(rate);
            float y = (float)Math.Cos(rate);

            // Up to 40 units above or below the centre; the card at 90 degrees sits exactly on
            // CenterPosition.
            card.transform.position = CenterPosition + new Vector3(0, y * 40f, 0);
            // Scale runs from 0.01 at the arc ends to 0.41 at the front.
            card.transform.localScale = new Vector3(0.01f + x * 0.4f
                                                    , 0.01f + x * 0.4f
                                                    , card.transform.localScale.z);

            // Depth shifts by up to 0.1, giving the front card the smallest z.
            card.transform.position = new Vector3(card.transform.position.x
                                                  , card.transform.position.y
                                                  , -9.128f - x * 0.1f);

            // Last fade call, 0.1 + 0.9x, so the front card gets alpha 1. The Close state compares
            // these alphas to find it.
            iTween.FadeUpdate(card, 0.1f + x * 0.9f, 0);
        }
    }

    void Update()
    {
        switch (_state)
        {
            // Setup in a single frame: reset counters, restore the centre, build the wheel, then
            // start a 0.28 s slide of every card to x = -60.
            case CardFlopState.Start:
                this.ci = 5;
                this.step = 0;
                this.upi = 5;
                this.dpi = 5;
                this.stepTime = 0;
                this.GameTime = 0;
                _tureRotation = 0;

                this.CenterPosition = new Vector3(this.__cpStore.x, this.__cpStore.y, this.__cpStore.z);

                StartEngine();

                _state = CardFlopState.Move;

                for (int _i = 0; _i < _cardsObject.Count; _i++)
                {
                    iTween.MoveTo(_cardsObject[_i], iTween.Hash(new object[] 
                                                                {
                                                                    "position",new Vector3(-60f, _cardsObject[_i].transform.position.y, _cardsObject[_i].transform.position.z), 
                                                                    "time" , 0.28f , 
                                                                    "easetype" ,iTween.EaseType.easeOutCirc
                                                                }));
                }
                break;
            // Waits the same 0.28 s as the slide, then moves the centre to x = -60 so later
            // layouts keep the cards there.
            case CardFlopState.Move:
                GameTime += Time.deltaTime;
                if (GameTime >= 0.28f)
                {
                    GameTime = 0;
                    this.CenterPosition = new Vector3(-60, this.CenterPosition.y, this.CenterPosition.z);
                    _state = CardFlopState.Render;
                }
                break;
            // Every 0.1 s, one card above and one below card 5 snaps to card 5's x and y, keeping
            // its own depth. Each gets its saved alpha back and tweens back to where it was. After
            // five steps cards 0 to 10 are showing.
            case CardFlopState.Render:
                stepTime += Time.deltaTime;
                if (stepTime >= 0.1f)
                {
                    stepTime = 0f;

                    upi--;
                    Vector3 v3 = _cardsObject[upi].transform.position;
                    _cardsObject[upi].transform.position = new Vector3(_cardsObject[5].transform.position.x, _cardsObject[5].transform.position.y, v3.z);
                    iTween.FadeUpdate(_cardsObject[upi], _alphas[upi], 0);
                    iTween.MoveTo(_cardsObject[upi], v3, 0.1f);

                    dpi++;
                    Vector3 v4 = _cardsObject[dpi].transform.position;
                    _cardsObject[dpi].transform.position = new Vector3(_cardsObject[5].transform.position.x, _cardsObject[5].transform.position.y, v4.z);
                    iTween.FadeUpdate(_cardsObject[dpi], _alphas[dpi], 0);
                    iTween.MoveTo(_cardsObject[dpi], v4, 0.1f);

                    step++;

                    if (step == 5)
                    {
                        _state = CardFlopState.WaitClick;
                        RenderCards();
                    }
                }
                break;
            case CardFlopState.WaitClick:
                break;
            case CardFlopState.Run:
                // Fraction done, 0 to 1; a mark at x = 250 gives half of TargetRotation.
                float mark = MoveMark.transform.position.x / 500.0f;

                _tureRotation = mark * TargetRotation;

                // Clamped so the last layout uses exactly the target angle.
                if (_tureRotation >= TargetRotation)
                {
                    _state = CardFlopState.Close;
                    _tureRotation = TargetRotation;
                }
                RenderCards();
                break;
            case CardFlopState.Close:
                // Picks the card with the highest alpha, the front one; with >= a later card wins
                // a tie. The rest fade to 0 over 0.2 s.
                ResultCardObject = null;

                float temp = 0;
                for(int i=0; i<20; i++)
                {
                    if(_cardsObject[i].renderer.material.color.a >= temp)
                    {
                        temp = _cardsObject[i].renderer.material.color.a;
                        ResultCardObject = _cardsObject[i];
                    }
                }

                for(int i=0; i<20; i++)
                {
                    if(_cardsObject[i] != ResultCardObject)
                    {
                        iTween.FadeTo(_cardsObject[i], 0f, 0.2f);
                    }
                }

                GameTime = 0;
                _state = CardFlopState.ResultWait;
                break;

            case CardFlopState.ResultWait:
                GameTime += Time.deltaTime;
                if (GameTime >= 0.4f)
                {
                    _state = CardFlopState.Result;
                }                
                break;

            // Result and Stop do nothing; only another Run moves the state on.
            case CardFlopState.Result:
                break;
            case CardFlopState.Stop:
                break;
        }
    }

    /// <summary>
    /// Read-only view that lets outside code see when WaitClick or Result is reached.
    /// </summary>
    public CardFlopState State
    {
        get { return _state; }
    }

    /// <summary>
    /// Holds the outcome drawn by the latest StartEngine.
    /// </summary>
    public FlopResultType ResultType
    {
        get { return _flopResultType; }
    }

    #region resources

    /// <summary>
    /// Loads a card prefab by name from Resources under Prefabs/UI/RotaryTableEngine/Cards.
    /// </summary>
    UnityEngine.Object GetPrefabsObject(string path)
    {
        var Object = (UnityEngine.Object)Resources.Load("Prefabs/UI/RotaryTableEngine/Cards/" + path);
        return Object;
    }

    #endregion
}
