/*
 * Runs a swipe-to-slice minigame as a Unity component. Start fills pools of star, bomb and
 * slice-line objects, and StartRun or StartCarnage picks a mode. Update then spawns pooled stars
 * in timed waves, turns touch or mouse strokes into raycasts that slice stars, draws each stroke
 * as a fading line, and returns finished stars and lines to their pools. In the normal mode every
 * slice is appended to slice_star_control_store, and SliceResult reduces that history to the
 * latest same-colour run, which GetSliceResultTip shows and may tie to a skill. When the waves
 * end, the last run is written into the rotary table engine's LeftRotaryTableResultData. In
 * carnage mode each slice spawns a flying coin, and either a bomb hit or the end of the match
 * stops the mode; both modes set Physics.gravity back to -130 when they end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.InsectsWarGame.Entity;
using InsectsWarGame.ObjectScript;
using static SecretAbility;
using UnityEngine;

/// <summary>
/// Needs RotaryTableEngineObject assigned in the scene and a GameObject named Camera that carries a
/// ControlEngine, because Start reads both.
/// </summary>
public class StarSliceEngine : MonoBehaviour
{
    /// <summary>
    /// Strokes whose lines are still drawn. A stroke stays here after release until all its
    /// vertices have aged out and it is no longer line_object; Update then returns its line to
    /// line_object_stack.
    /// </summary>
    private List<LineTime> line_objects = new List<LineTime>();
    
    /// <summary>
    /// True while a stroke is open. The first frame of a press creates one LineTime, and later
    /// frames only add vertices to it.
    /// </summary>
    private bool mouse_down = false;

    /// <summary>
    /// Main camera, set in Start. It turns screen input into world points for the stroke vertices.
    /// </summary>
    private Camera camera = null;

    /// <summary>
    /// The stroke being drawn now. The recycling loop in Update never returns this stroke's line to
    /// the pool.
    /// </summary>
    private LineTime line_object = null;
    
    /// <summary>
    /// Seconds since the last spawn in the current wave. It is reset to 0 when it reaches the spawn
    /// interval: 0.28 s in normal rounds, 0.17 s in carnage.
    /// </summary>
    private float time_space = 0;

    /// <summary>
    /// Time into the current wave cycle. Stars spawn while it is at most 4, and it is cleared to 0
    /// once the wait after the wave is over.
    /// </summary>
    private float time_space_stay = 0;

    private string text = "THIS IS TEXT FIELD...";
    
    /// <summary>
    /// Stars currently in play. A round can only end once this list is empty, and Update removes
    /// entries whose StarControl reports Over.
    /// </summary>
    private List<Star> star_objects = new List<Star>();

    /// <summary>
    /// Shared generator for star colours, the circle-star roll, the double-slice roll, the tip roll
    /// and skill picks.
    /// </summary>
    private System.Random random = new System.Random();

    private float accum = 0f;
    private float frames = 0f;
    private float timeleft;
    private float update_time_onesecond = 0.00000f;
    private float updateInterval = 0.5f;

    private List<GameObject> slice_star_objects = new List<GameObject>();

    /// <summary>
    /// Pool of every star and bomb ever created. Entries are reused through the Used flag by
    /// GetStarObjectByType and are never removed.
    /// </summary>
    private List<Star> star_objects_store = new List<Star>();

    /// <summary>
    /// Every StarControl sliced since StartRun or StartCarnage, in slice order. SliceResult rescans
    /// the whole list after each slice.
    /// </summary>
    private List<StarControl> slice_star_control_store = new List<StarControl>();

    /// <summary>
    /// Waves finished in the current round. It is compared with MAXJETCOUNT both to stop spawning
    /// and to let the round end.
    /// </summary>
    private int jet_count = 0;

    /// <summary>
    /// Number of waves per round. It is 1, raised to 2 by the SAE00 secret ability, and put back to
    /// 1 when the round ends.
    /// </summary>
    private int MAXJETCOUNT = 1;

    /// <summary>
    /// Each run recorded by SliceResult. Only the last entry decides the round result, and the list
    /// is cleared when a round ends.
    /// </summary>
    private List<SliceResultVlue> slice_result_value = new List<SliceResultVlue>();

    /// <summary>
    /// Current phase. Update only spawns stars and reads input in StarSlice and
    /// StarSliceCarnageStart.
    /// </summary>
    private StarSliceEngineState _state = StarSliceEngineState.StarSliceStop;


    /// <summary>
    /// Counts coins awarded by SliceCarnageResult; nothing in this class resets it.
    /// </summary>
    private int sum_coin_count = 0;

    /// <summary>
    /// Carnage waves completed. Carnage may end once this exceeds MAXTIMECOUMT and no objects are
    /// left in play.
    /// </summary>
    private int timeCount = 0;
    private int MAXTIMECOUMT = ControlEngine.MAXTIMECOUMT;

    /// <summary>
    /// Set when a bomb is sliced in carnage mode; this class never clears it.
    /// </summary>
    public bool isOver = false;
    /// <summary>
    /// Compared with ControlEngine.MAXSLICECOUNT before sliceTotalCount is raised.
    /// </summary>
    private int sliceCount = 0;
    /// <summary>
    /// Stars spawned in the current carnage wave; cleared at each wave end. While it is above 0 and
    /// below MAXSLICECOUNT, spawning goes on even after the match has ended.
    /// </summary>
    private int sCount = 0;
    /// <summary>
    /// Colour index chosen for the whole carnage session: 0 blue, 1 red, 2 green. The value -1
    /// means no colour has been chosen yet, and carnage's end sets it back to -1.
    /// </summary>
    private int curType = -1;

    /// <summary>
    /// Public count of stars sliced in carnage mode. It only rises while sliceCount is below
    /// ControlEngine.MAXSLICECOUNT and is zeroed when carnage ends.
    /// </summary>
    public int sliceTotalCount = 0;

    /// <summary>
    /// Scene object whose RotaryTableEngine receives the round result; Start fetches that component
    /// once.
    /// </summary>
    public GameObject RotaryTableEngineObject;

    private RotaryTableEngine _rotary_table_engine;

    private GameObject _leftShowWordsEngine;

    private GameObject _mask;

    /// <summary>
    /// Holds the desktop mouse-button state between GetMouseButtonDown and GetMouseButtonUp, since
    /// those only report the frame of the change.
    /// </summary>
    private bool isMouseDown = false;

    /// <summary>
    /// Skill rolled for the latest purple run. When the round ends it decides whether a purple
    /// result becomes a skill, a special-skill attack or a plain attack.
    /// </summary>
    private WST _target_wst;

    /// <summary>
    /// ControlEngine on the object named Camera. GetSK asks its left insect's skill engine whether
    /// DemonicPossession was already shown.
    /// </summary>
    private ControlEngine CE;

    /// <summary>
    /// Screen point probed ahead of the pointer when the direct raycast misses.
    /// </summary>
    private Vector3 newPoint;

    /// <summary>
    /// Turns on the camera shake in Update; it is set when a bomb is sliced.
    /// </summary>
    private bool shakeSwitch = false;

    private float times;

    /// <summary>
    /// Shake amplitude in world units along x. Update divides it by 1.05 each frame and stops the
    /// shake once it drops below 0.05.
    /// </summary>
    private float shake = 5f;

    /// <summary>
    /// World position of the latest pointer sample, with z flattened to 0. A value with x or y
    /// equal to 0 counts as no sample yet, and the desktop paths only sample again when this
    /// position changes.
    /// </summary>
    private Vector3 _last_mouse_position = new Vector3(0f, 0f);
    /// <summary>
    /// Screen position of the sample before _last_mouse_point. Together the two give the motion
    /// step used to probe ahead of the pointer.
    /// </summary>
    private Vector2 _last_next_mouse_point = new Vector2(0f, 0f);
    /// <summary>
    /// Screen position of the latest pointer sample.
    /// </summary>
    private Vector2 _last_mouse_point = new Vector2(0f, 0f);

    /// <summary>
    /// Secret abilities queued for coming rounds. StartRun pops at most one per round, so the one
    /// pushed last is used first.
    /// </summary>
    private Stack<SecretAbilityType> _secret_ability_stack = new Stack<SecretAbilityType>();

    /// <summary>
    /// Ability active in this round. Because it is static, every instance and CurrentSecretAbility
    /// share it; a normal round's end sets it back to SAENONE.
    /// </summary>
    private static SecretAbilityType _current_secret_ability = SecretAbilityType.SAENONE;

    public StarSliceEngineState State
    {
        get { return _state; }
        set { _state = value; }
    }

    /// <summary>
    /// Returns the stack itself, so callers push abilities straight into it.
    /// </summary>
    public Stack<SecretAbilityType> SecretAbilityStack
    {
        get { return _secret_ability_stack; }
    }

    /// <summary>
    /// Static, so it reads and writes the same value that every instance's Update checks.
    /// </summary>
    public static SecretAbilityType CurrentSecretAbility
    {
        get { return _current_secret_ability; }
        set { _current_secret_ability = value; }
    }


    // Use this for initialization
    void Start ()
    {
        // Camera.mainCamera also serves the raycasts in Update. The ControlEngine is found by
        // object name, and GetSK depends on it.
        camera = Camera.mainCamera;
        CE = GameObject.Find("Camera").GetComponent<ControlEngine>();

        //星星
        for (int i = 0; i < 10; i++)
        {
            // Preloads ten of each of the five star prefabs, Star001 to Star005.
            for (int j = 0; j < 5; j++)
            {
                Star star = new Star();
                star.StarObject = Instantiate(Resources.Load("Prefabs/Stars/Star00" + (j + 1).ToString())) as GameObject;
                star.Used = false;
                // The cast (StarType) j only matches the prefab numbering in GetStarObjectByType
                // if the enum's first five values are BlueStar, RedStar, GreenStar, PurpleStar and
                // CircleStar, in that order.
                star.Type = (StarType) j;

                // Pooled objects start inactive. Spawning activates them and recycling in Update
                // deactivates them again.
                star.StarObject.SetActiveRecursively(false);
                star_objects_store.Add(star);
            }
        }


        //判断是否是大屠杀
        if (ControlEngine.Mode == InsectsWarMode.Carnage)
        {
            //添加炸弹
            for (int i = 0; i < 4; i++)
            {
                // One bomb of each colour is preloaded, only in carnage mode; GetStarObjectByType
                // creates more on demand. BlueBomb + i depends on the four bomb values following
                // BlueBomb in the order of Bomb001 to Bomb004.
                Star star = new Star();
                star.StarObject = Instantiate(Resources.Load("Prefabs/Bomb/Bomb00" + (i + 1).ToString())) as GameObject;
                star.Used = false;
                star.Type = StarType.BlueBomb + i;

                star.StarObject.SetActiveRecursively(false);
                star_objects_store.Add(star);
            }
        }

        // RotaryTableEngineObject must be set in the scene before Start runs.
        _rotary_table_engine = RotaryTableEngineObject.GetComponent<RotaryTableEngine>();

        // Five slice lines are pooled up front. Each stroke pops one, and Update or Dispose pushes
        // it back.
        for(int i=0; i<5; i++)
            line_object_stack.Push(Instantiate(Resources.Load("Prefabs/Slice/Sliceline")) as GameObject);
    }

    public void StartRun()
    {
        // Starts a normal round: it forgets the previous skill target and slice history, switches
        // Update into StarSlice, and applies at most one queued secret ability.
        _target_wst = WST.None;

        star_objects.Clear();
        slice_star_control_store.Clear();

        _state = StarSliceEngineState.StarSlice;

        // With an empty stack, the current ability is left as it is.
        if (_secret_ability_stack.Count > 0)
        {
            _current_secret_ability = _secret_ability_stack.Pop();

            switch (_current_secret_ability)
            {
                // SAE00 gives the round a second wave.
                case SecretAbilityType.SAE00:
                    MAXJETCOUNT = 2;
                    break;
				// SAE01 sets gravity to -56. That is weaker than the -130 restored at round end,
				// so stars fall more slowly for this round.
				case SecretAbilityType.SAE01:
					//降低重力
					Physics.gravity = new Vector3(0, -56f, 0);
					break;
				// SAE06 needs no setup here; Update checks it when rolling for a circle star.
				case SecretAbilityType.SAE06:
					break;
				// SAE07 is read in Update, where it may give a star two slices.
				case SecretAbilityType.SAE07:
					//其中50%的星星会变成2次切割
					break;
				case SecretAbilityType.SAENONE:
					break;
            }
        }
    }

    //大屠杀开始
    public void StartCarnage()
    {
        // Only the active stars and the slice history are cleared here. The carnage counters
        // timeCount, sCount and curType are reset at carnage's end instead.
        star_objects.Clear();
        slice_star_control_store.Clear();
        _state = StarSliceEngineState.StarSliceCarnageStart;
    }
    
    // Update is called once per frame
    private void Update()
    {
        //摇晃界面
        if (shakeSwitch)
        {
            // Shakes the camera sideways. Each frame x gets a random offset in [-shake, shake]
            // while y and z are kept.
            GameObject cameraTransform = GameObject.Find("Camera");
            Vector3 oldPos = cameraTransform.transform.localPosition;
            cameraTransform.transform.localPosition = new Vector3(UnityEngine.Random.Range(0, shake * 2) - shake, oldPos.y, oldPos.z);

            // Divides by 1.05 in double precision and converts back to float through a string.
            // Starting from 5, it takes 95 frames to fall below 0.05 (5 / 1.05^95 ≈ 0.0485).
            shake = float.Parse((shake / 1.05).ToString());
            if (shake < 0.05)
            {
                shake = 0;
                shakeSwitch = false;
                cameraTransform.transform.localPosition = oldPos;
            }
        }
        


        // Only StarSlice and StarSliceCarnageStart do work here. In the other states, stars keep
        // falling and lines keep fading through the loops after the switch.
        switch (_state)
        {
            case StarSliceEngineState.StarSliceStart:
                break;





            case StarSliceEngineState.StarSlice:
                // Spawning stops after MAXJETCOUNT waves, but input handling below carries on
                // until the round ends.
                if (jet_count < MAXJETCOUNT)
                {
                    time_space_stay += Time.deltaTime;

                    // Within the first 4 s of a cycle, one star spawns every 0.28 s, about 14 per
                    // wave.
                    if (time_space_stay <= 4)
                    {
                        time_space += Time.deltaTime;
                        if (time_space >= 0.28f)
                        {
                            time_space = 0;

                            StarType type = StarType.None;

                            //计算是否生成圆星星
                            int r = 0;
                            // random.Next(0, 100) returns 0 to 99. With SAE06 (max 98), only r =
                            // 99 gives a circle star, a 1% chance per spawn; with max 100, no roll
                            // exceeds the limit.
                            int max = 0;
                            if (_current_secret_ability == SecretAbilityType.SAE06)
                            {
                                max = 98;
                            }
                            else
                            {
                                max = 100;
                            }

                            r = random.Next(0, 100);
                            if (r > max)
                            {
                                type = StarType.CircleStar;
                            }
                            else
                            {
                                // A second roll picks the colour from the insect's four
                                // probabilities, laid end to end as bands over 0 to 99.
                                r = random.Next(0, 100);

                                // Example with Attack 40, Crit 20, Batter 20, Skills 15: r 0-39 is
                                // blue, 40-59 red, 60-79 green, 80-94 purple, and 95-99 falls to
                                // the last else as blue.
                                int AttackProbability = GameInfo.localPlayer.ActiveInsect.AttackProbability;
                                int CritProbability = GameInfo.localPlayer.ActiveInsect.CritProbability;
                                int BatterProbability = GameInfo.localPlayer.ActiveInsect.BatterProbability;
                                int SkillsProbability = GameInfo.localPlayer.ActiveInsect.SkillsProbability;

                                if (r >= 0 && r < AttackProbability)
                                {
                                    type = StarType.BlueStar;
                                }
                                else if (r >= AttackProbability && r < AttackProbability + CritProbability)
                                {
                                    type = StarType.RedStar;
                                }
                                else if (r >= AttackProbability + CritProbability && r < AttackProbability + CritProbability + BatterProbability)
                                {
                                    type = StarType.GreenStar;
                                }
                                else if (r >= AttackProbability + CritProbability + BatterProbability && r < AttackProbability + CritProbability + BatterProbability + SkillsProbability)
                                {
                                    type = StarType.PurpleStar;
                                }
                                else
                                {
                                    type = StarType.BlueStar;
                                    print("other color");
                                }
                            }


                            //试炼模式攻击占比逐步减小
                            if (ControlEngine.Mode == InsectsWarMode.TrialsMode)
                            {
                                // Trials stages below 9 widen the blue band and shift the other
                                // bands up, tested against the same r. Integer arithmetic
                                // truncates each step.
                                if (ControlEngine.TrialsMode < 9)
                                {
                                    int tmp = (ControlEngine.TrialsMode/2);
                                    // Example with Attack 40: stage 2 or 3 gives tmp 1 and 40 +
                                    // 60*100/100 = 100, so every r is blue. Stage 4 or 5 gives 40
                                    // + 60*80/100 = 88, stage 6 or 7 gives 76, and stage 8 gives
                                    // 64. Stages 0 and 1 give tmp 0 and 112.
                                    int AttackProbability_t = GameInfo.localPlayer.ActiveInsect.AttackProbability + (100 - GameInfo.localPlayer.ActiveInsect.AttackProbability)*(100 - 20*(tmp - 1))/100;
                                    int CritProbability_t = GameInfo.localPlayer.ActiveInsect.CritProbability;
                                    int BatterProbability_t = GameInfo.localPlayer.ActiveInsect.BatterProbability;
                                    int SkillsProbability_t = GameInfo.localPlayer.ActiveInsect.SkillsProbability;

                                    if (r >= 0 && r < AttackProbability_t)
                                    {
                                        type = StarType.BlueStar;
                                    }
                                    else if (r >= AttackProbability_t && r < AttackProbability_t + CritProbability_t)
                                    {
                                        type = StarType.RedStar;
                                    }
                                    else if (r >= AttackProbability_t + CritProbability_t && r < AttackProbability_t + CritProbability_t + BatterProbability_t)
                                    {
                                        type = StarType.GreenStar;
                                    }
                                    else if (r >= AttackProbability_t + CritProbability_t + BatterProbability_t && r < AttackProbability_t + CritProbability_t + BatterProbability_t + SkillsProbability_t)
                                    {
                                        type = StarType.PurpleStar;
                                    }
                                    else
                                    {
                                        type = StarType.BlueStar;
                                    }
                                }
		                        //------ 屏蔽指定副本的技能 -------
		                        if (ControlEngine.TrialsMode == 40 || ControlEngine.TrialsMode == 110)
								{
									// Stages 40 and 110 turn purple into blue, stages 120 and 170
									// do the same with red, and stages 50 and 180 with green.
									// These checks apply at any trials stage, not only below 9.
									if (type == StarType.PurpleStar)
									{
										type = StarType.BlueStar;
									}
		                        }
		                        if (ControlEngine.TrialsMode == 120 || ControlEngine.TrialsMode == 170)
								{
									if (type == StarType.RedStar)
									{
										type = StarType.BlueStar;
									}
		                        }
		                        if (ControlEngine.TrialsMode == 50 || ControlEngine.TrialsMode == 180)
								{
									if (type == StarType.GreenStar)
									{
										type = StarType.BlueStar;
									}
		                        }
                                //------ 屏蔽指定副本的技能 -------
                            }

                            // Takes an idle pooled star of this type, or a new one. Marking it
                            // Used keeps the next spawn from picking the same object.
                            Star star = GetStarObjectByType(type);
                            star.Used = true;
                            star.StarObject.SetActiveRecursively(true);

                            //计算是否为高伤星星
                            if (_current_secret_ability == SecretAbilityType.SAE07)
                            {
                                // Under SAE07, half the stars play animation 1 and need two
                                // slices, which SliceResult counts as 2 toward the run.
                                r = random.Next(0, 100);
                                if (r < 50)
                                {
                                    star.Added = true;
                                    star.StarObject.GetComponent<PackedSprite>().PlayAnim(1);
                                    star.StarObject.GetComponent<StarControl>().ScliceCount = 2;
                                }
                                else
                                {
                                    star.Added = false;
                                    star.StarObject.GetComponent<PackedSprite>().PlayAnim(0);
                                    star.StarObject.GetComponent<StarControl>().ScliceCount = 1;
                                }
                            }
                            else
                            {
                                // Pooled stars keep their last settings, so the normal animation
                                // and a single slice count are set again at each spawn.
                                star.Added = false;
                                star.StarObject.GetComponent<PackedSprite>().PlayAnim(0);
                                star.StarObject.GetComponent<StarControl>().ScliceCount = 1;
                            }

                            // Setting the Start state and the spawn point (80, -70, -12) hands the
                            // star to StarControl. Only stars in its Move state get sliced, and
                            // Over marks a star for recycling below.
                            star.StarObject.GetComponent<StarControl>().State = StarControl.StarState.Start;
                            star.StarObject.gameObject.transform.position = new Vector3(80, -70, -12);
                            
                            star_objects.Add(star);
                        }

                    }
                    //0-4s生成一波星星
                    //4-5.8s等待下一波星星
                    else
                    {
                        time_space_stay += Time.deltaTime;
                        if (time_space_stay >= 4 + 1.8f)
                        {
                            // After the wait, the wave counts as done and the cycle restarts at 0.
                            jet_count++;
                            time_space_stay = 0;
                        }
                    }
                }



                // Mobile builds read the first touch; every other platform reads the left mouse
                // button.
                if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    // Exactly one finger keeps the stroke going; zero fingers or several end it.
                    if (Input.touchCount == 1)
                    {
                        if (!mouse_down)
                        {
                            //生成切割线
                            line_object = new LineTime();
                            mouse_down = true;

                            // Pops a pooled line. The pool starts with five in Start and gets
                            // lines back when strokes finish or when Dispose runs.
                            GameObject line = line_object_stack.Pop() as GameObject;

                            if(line == null)
                            {
                                print("create line");
                                line = Instantiate( Resources.Load("Prefabs/Slice/Sliceline") ) as GameObject;
                                line_object_stack.Push(line);
                            }
                            else
                            {
                                line.SetActiveRecursively(true);
                            }

                            line_object.Line = line;


                            // Each stroke stores its start time and a list of timed vertices that
                            // SlicelineRenderer trims, and is added to line_objects for drawing.
                            line_object.Time = DateTime.Now;
                            line_object.SliceStarObjects = new List<GameObject>();
                            line_object.CurrentMouseVertexs = new List<VertexTime>();
                            line_objects.Add(line_object);

                            text = "IS MOUSE DOWN...";



                            Sound.Instance.PlayOneShot("Sounds/StarSlice/critical");
                        }

                        // Touch input is sampled where the finger lands and wherever it moves,
                        // as the mouse path samples each moved position.
                        int MouseSmoothValue = 0;

                        Touch tc = Input.GetTouch(0);
                        var touchPos = new Vector2(tc.position.x, tc.position.y);
                        Vector3 pos2 = camera.ScreenToWorldPoint(touchPos);
                        pos2 = new Vector3(pos2.x, pos2.y, 0);

                        if (tc.phase <= TouchPhase.Moved)
                        {
							

                            // The previous point is only kept once a real sample exists, so the
                            // first sample cannot pair with the (0, 0) start value.
                            if (_last_mouse_position.x != 0 && _last_mouse_position.y != 0)
                            {
                                _last_next_mouse_point = _last_mouse_point;
                            }

                            _last_mouse_point = touchPos;
                            _last_mouse_position = pos2;


                            // Direct hit test under the finger. Only stars in Move are sliced, and
                            // each slice is recorded and scored at once.
                            Ray ray = Camera.mainCamera.ScreenPointToRay(touchPos);
                            RaycastHit hit;
                            if (Physics.Raycast(ray, out hit))
                            {
                                // Collider names are matched by substring; pooled star clones
                                // carry the Star00 prefab name.
                                if (hit.collider.name.Contains("Star00"))
                                {
                                    var go = hit.collider.gameObject;

                                    if (go.GetComponent<StarControl>().State == StarControl.StarState.Move)
                                    {
                                        go.GetComponent<StarControl>().Sliced();

                                        slice_star_control_store.Add(hit.collider.gameObject.GetComponent<StarControl>());
                                        // SliceResult rescans the whole history, so the tip shown
                                        // always reflects the run that ends with this star.
                                        SliceResult();
                                    }
                                }
                            }
                            else
                            {
                                // When the direct ray misses, up to MouseSmoothValue extra rays
                                // are cast ahead of the finger along its last step, so fast
                                // strokes do not pass over stars between samples.
                                if (_last_next_mouse_point.x != 0 && _last_next_mouse_point.y != 0)
                                {
                                    float xdistance = _last_mouse_point.x - _last_next_mouse_point.x;
                                    float ydistance = _last_mouse_point.y - _last_next_mouse_point.y;

                                    double distance = Math.Sqrt(Math.Pow(xdistance, 2) + Math.Pow(ydistance, 2));


                                    // Slower steps get more probes: under 5 px gives 7, 5 to 10 px
                                    // gives 3, over 10 px gives 1. Over 40 px gives none, because
                                    // the loop breaks at once.
                                    if (distance < 5)
                                    {
                                        MouseSmoothValue = 7;
                                    }
                                    else if (distance <= 10)
                                    {
                                        MouseSmoothValue = 3;
                                    }
                                    else if(distance > 10)
                                    {
                                        MouseSmoothValue = 1;
                                    }

                                    for (int i = 1; i <= MouseSmoothValue; i++)
                                    {
                                        if(distance > 40)
                                        {
                                            break;
                                        }

                                        // Probe i lies i steps beyond the latest point. From (100,
                                        // 100) to (103, 104) the step is (3, 4) and the distance
                                        // 5, giving 3 probes at (106, 108), (109, 112) and (112,
                                        // 116).
                                        newPoint = new Vector3(_last_mouse_point.x + xdistance * i, _last_mouse_point.y + ydistance * i, 0f);

                                        ray = Camera.mainCamera.ScreenPointToRay(newPoint);
                                        if (Physics.Raycast(ray, out hit) && hit.collider.name.Contains("Star00"))
                                        {
                                            var go = hit.collider.gameObject;

                                            if (go.GetComponent<StarControl>().State == StarControl.StarState.Move)
                                            {
                                                go.GetComponent<StarControl>().Sliced();

                                                slice_star_control_store.Add(hit.collider.gameObject.GetComponent<StarControl>());
                                                SliceResult();
                                            }
                                            // The first star hit ends the probing, whether or not
                                            // that star could be sliced.
                                            break;
                                        }
                                    }
                                }
                            }


                            // Every sample while touching becomes a timed vertex of the stroke's
                            // line.
                            VertexTime vt = new VertexTime();
                            vt.Vertex = pos2;
                            vt.Time = DateTime.Now;
                            line_object.CurrentMouseVertexs.Add(vt);
                        }

                    }
                    else if (mouse_down)
                    {
                        // Ends the stroke; the next single touch starts a new one.
                        mouse_down = false;
                    }

                }
                else
                {
                    // GetMouseButtonDown and GetMouseButtonUp only report the frame of the change,
                    // so isMouseDown carries the held state between them.
                    if (Input.GetMouseButtonDown(0))
                    {
                        if (!isMouseDown)
                        {
                            isMouseDown = true;
                        }
                    }

                    if (Input.GetMouseButtonUp(0))
                    {
                        if (isMouseDown)
                        {
                            isMouseDown = false;
                        }
                    }
                    
                    // Same flow as the touch path: open a stroke on the first held frame, then
                    // raycast and sample while the button stays down.
                    if (isMouseDown)
                    {
                        if (!mouse_down)
                        {
                            //生成切割线
                            line_object = new LineTime();
                            mouse_down = true;
                            GameObject line = line_object_stack.Pop() as GameObject;

                            if(line == null)
                            {
                                line = Instantiate( Resources.Load("Prefabs/Slice/Sliceline") ) as GameObject;
                                line_object_stack.Push(line);
                            }
                            else
                            {
                                line.SetActiveRecursively(true);
                            }

                            line_object.Line = line;

                            line_object.Time = DateTime.Now;
                            line_object.SliceStarObjects = new List<GameObject>();
                            line_object.CurrentMouseVertexs = new List<VertexTime>();
                            line_objects.Add(line_object);

                            text = "IS MOUSE DOWN...";

                            Sound.Instance.PlayOneShot("Sounds/StarSlice/critical");
                        }

                        int MouseSmoothValue = 0;

                        Vector2 mouseXY = Input.mousePosition;
                        Vector2 mousePos = new Vector2(mouseXY.x, mouseXY.y);

                        Vector3 mousePos22 = camera.ScreenToWorldPoint(mousePos);
                        mousePos22 = new Vector3(mousePos22.x, mousePos22.y, 0);

                        // Samples only when the pointer has moved in world space, so a still mouse
                        // adds no vertices and its line fades out.
                        if (mousePos22 != _last_mouse_position)
                        {
                            if(_last_mouse_position.x != 0 && _last_mouse_position.y != 0)
                            {
                                _last_next_mouse_point = _last_mouse_point;
                            }

                            _last_mouse_point = mousePos;
                            _last_mouse_position = mousePos22;


                            Ray ray = Camera.mainCamera.ScreenPointToRay(mousePos);
                            RaycastHit hit;
                            if (Physics.Raycast(ray, out hit))
                            {
                                if (hit.collider.name.Contains("Star00"))
                                {
                                    var go = hit.collider.gameObject;

                                    if (go.GetComponent<StarControl>().State == StarControl.StarState.Move)
                                    {
                                        go.GetComponent<StarControl>().Sliced();

                                        slice_star_control_store.Add(hit.collider.gameObject.GetComponent<StarControl>());
                                        SliceResult();
                                    }
                                }
                            }
                            else
                            {
                                if (_last_next_mouse_point.x != 0 && _last_next_mouse_point.y != 0)
                                {
                                    float xdistance = _last_mouse_point.x - _last_next_mouse_point.x;
                                    float ydistance = _last_mouse_point.y - _last_next_mouse_point.y;

                                    double distance = Math.Sqrt(Math.Pow(xdistance, 2) + Math.Pow(ydistance, 2));


                                    if (distance < 5)
                                    {
                                        MouseSmoothValue = 7;
                                    }
                                    else if (distance <= 10)
                                    {
                                        MouseSmoothValue = 3;
                                    }
                                    else if(distance > 10)
                                    {
                                        MouseSmoothValue = 1;
                                    }

                                    for (int i = 1; i <= MouseSmoothValue; i++)
                                    {
                                        if(distance > 40)
                                        {
                                            break;
                                        }

                                        newPoint = new Vector3(_last_mouse_point.x + xdistance * i, _last_mouse_point.y + ydistance * i, 0f);

                                        ray = Camera.mainCamera.ScreenPointToRay(newPoint);
                                        if (Physics.Raycast(ray, out hit))
                                        {
                                            // Debug.DrawLine only shows in the editor's Scene
                                            // view.
                                            Debug.DrawLine(transform.position, camera.ScreenToWorldPoint(newPoint), Color.red);
                                            if (hit.collider.name.Contains("Star00"))
                                            {
                                                var go = hit.collider.gameObject;

                                                if (go.GetComponent<StarControl>().State == StarControl.StarState.Move)
                                                {
                                                    go.GetComponent<StarControl>().Sliced();

                                                    slice_star_control_store.Add(hit.collider.gameObject.GetComponent<StarControl>());
                                                    SliceResult();
                                                }
                                                break;
                                            }
                                        }
                                    }
                                }
                            }


                            VertexTime vt = new VertexTime();
                            vt.Vertex = mousePos22;
                            vt.Time = DateTime.Now;
                            line_object.CurrentMouseVertexs.Add(vt);
                        }
                    }
                    else
                    {
                        if (mouse_down)
                        {
                            mouse_down = false;
                        }

                        // Clearing line_object on release lets Update recycle the finished
                        // stroke's line once its vertices expire.
                        line_object = null;
                    }
                }

                // The round ends once every wave is done and every star has left play.
                if (jet_count >= MAXJETCOUNT && star_objects.Count <= 0)
                {
                    SliceResultVlue result = null;
                    // Only the latest run counts; earlier runs in the same round are ignored.
                    if (slice_result_value.Count > 0)
                    {
                        result = slice_result_value.Last();
                    }

                    // With no run recorded, the result is a plain attack of value 1.
                    if (result == null)
                    {
                        _rotary_table_engine.LeftRotaryTableResultData.BatterAndBurstValue = 1;
                        _rotary_table_engine.LeftRotaryTableResultData.ResultType = CardFlop.FlopResultType.Attack;
                        _rotary_table_engine.LeftRotaryTableResultData.WST = WST.Attack;
                    }
                    else
                    {
                        // BatterAndBurstValue takes the run's slice total, 1 to 30, since
                        // SliceResult only records runs in that range.
                        _rotary_table_engine.LeftRotaryTableResultData.BatterAndBurstValue = result.Count;
                        switch (result.Type)
                        {
                            // A run of circle stars alone has no colour and counts as an attack.
                            case StarType.CircleStar:
                            case StarType.BlueStar:
                                _rotary_table_engine.LeftRotaryTableResultData.ResultType = CardFlop.FlopResultType.Attack;
                                _rotary_table_engine.LeftRotaryTableResultData.WST = WST.Attack;
                                break;
                            // Red maps to Burst and Crit; green maps to Even and Batter.
                            case StarType.RedStar:
                                _rotary_table_engine.LeftRotaryTableResultData.ResultType = CardFlop.FlopResultType.Burst;
                                _rotary_table_engine.LeftRotaryTableResultData.WST = WST.Crit;
                                break;
                            case StarType.GreenStar:
                                _rotary_table_engine.LeftRotaryTableResultData.ResultType = CardFlop.FlopResultType.Even;
                                _rotary_table_engine.LeftRotaryTableResultData.WST = WST.Batter;
                                break;
                            case StarType.PurpleStar:
                                // A purple result depends on the skill GetSliceResultTip rolled
                                // for the latest run. No skill means an attack, an insect special
                                // skill means an attack with AdvanceCommonAttacks set, and any
                                // other skill is cast as a skill.
                                switch (_target_wst)
                                {
                                    case WST.None:
                                        _rotary_table_engine.LeftRotaryTableResultData.ResultType = CardFlop.FlopResultType.Attack;
                                        _rotary_table_engine.LeftRotaryTableResultData.WST = WST.Attack;
                                        break;
                                    case WST.AlternatusSpecialSkill:
                                    case WST.ButterflySpecialSkill:
                                    case WST.LocustSpecialSkill:
                                    case WST.MantisSpecialSkill:
                                    case WST.ScorpionSpecialSkill:
                                    case WST.WaspSpecialSkill:
                                        _rotary_table_engine.LeftRotaryTableResultData.AdvanceCommonAttacks = true;
                                        _rotary_table_engine.LeftRotaryTableResultData.ResultType = CardFlop.FlopResultType.Attack;
                                        _rotary_table_engine.LeftRotaryTableResultData.WST = WST.Attack;
                                        break;
                                    default:
                                        _rotary_table_engine.LeftRotaryTableResultData.ResultType = CardFlop.FlopResultType.Skill;
                                        _rotary_table_engine.LeftRotaryTableResultData.WST = _target_wst;
                                        break;
                                }
                                break;
                        }
                    }

                    // Resets everything the round changed: state, wave count, run history, wave
                    // limit, secret ability and gravity. Dispose then returns every stroke line to
                    // the pool.
                    _state = StarSliceEngineState.StarSliceResult;
                    jet_count = 0;

                    slice_result_value.Clear();

                    MAXJETCOUNT = 1;


                    _current_secret_ability = SecretAbilityType.SAENONE;
					Physics.gravity = new Vector3(0, -130f, 0);


                    mouse_down = false;

                    Dispose();
                }
                break;

            case StarSliceEngineState.StarSliceWord:
                break;

            // Does nothing, while stars still in play keep being recycled below.
            case StarSliceEngineState.StarSliceResult:
                if (jet_count < MAXJETCOUNT)
                {

                }
                    break;

            case StarSliceEngineState.StarSliceStop:
                break;

            case StarSliceEngineState.StarSliceCarnageStart:
				// Carnage uses stronger gravity than the -130 restored at its end, and sets it on
				// every frame spent in this state.
				Physics.gravity = new Vector3(0, -195f, 0);

                // Spawning continues while the match runs. After the match ends, it continues only
                // while the current wave has spawned some stars but fewer than MAXSLICECOUNT.
                if ((ControlEngine.isStart && !ControlEngine.isEnd) || (sCount > 0 && sCount < ControlEngine.MAXSLICECOUNT))
                {
                    time_space_stay += Time.deltaTime;

                    if (time_space_stay <= 4)
                    {
                        time_space += Time.deltaTime;
                        // Carnage spawns faster, one object every 0.17 s, about 23 per 4 s wave.
                        if (time_space >= 0.17f)
                        {
                            time_space = 0;

                            StarType type = StarType.None;

                            int r = 0;
                            // The first spawn fixes the colour for the whole carnage session;
                            // random.Next(0, 3) gives 0, 1 or 2.
                            if (curType >= 0)
                            {
                                r = curType;
                            }
                            else
                            {
                                r = random.Next(0, 3);
                                curType = r;
                            }


                            float cr = UnityEngine.Random.value;
                            // Random.value lies in [0, 1]. Values in (0.55, 0.65) or above 0.99
                            // give a bomb of the session colour, about 11% of spawns; the rest
                            // give a star.
                            if ((cr >= 0 && cr <= 0.55f) || (cr >= 0.65 && cr <= 0.99f))
                            {
                                // Only stars raise sCount, so bombs do not use up the wave's star
                                // limit.
                                sCount++;
                                //是星星
                                switch (r)
                                {
                                    case 0:
                                        type = StarType.BlueStar;
                                        break;
                                    case 1:
                                        type = StarType.RedStar;
                                        break;
                                    case 2:
                                        type = StarType.GreenStar;
                                        break;
                                    case 3:
                                        type = StarType.PurpleStar;
                                        break;
                                }
                            }
                            else
                            {
                                //不是星星
                                switch (r)
                                {
                                    case 0:
                                        type = StarType.BlueBomb;
                                        break;
                                    case 1:
                                        type = StarType.RedBomb;
                                        break;
                                    case 2:
                                        type = StarType.GreenBomb;
                                        break;
                                    case 3:
                                        type = StarType.PurpleBomb;
                                        break;
                                }
                            }

                            Star star = GetStarObjectByType(type);
                            star.Used = true;
                            star.StarObject.SetActiveRecursively(true);

                            star.Added = false;


                            star.StarObject.GetComponent<PackedSprite>().PlayAnim(0);
                            star.StarObject.GetComponent<StarControl>().ScliceCount = 1;
                            star.StarObject.GetComponent<StarControl>().State = StarControl.StarState.Start;
                            // Carnage objects start from (0, -70, -12), not from the normal
                            // round's spawn point.
                            star.StarObject.gameObject.transform.position = new Vector3(0, -70, -12);
                            star_objects.Add(star);
                        }

                    }
                    //0-4s生成一波星星
                    //4-7s等待下一波星星
                    else
                    {
                        time_space_stay += Time.deltaTime;
                        if (time_space_stay >= 4 + 3f)
                        {
                            // Each finished carnage wave clears sCount and adds one to timeCount.
                            sCount = 0;
                            timeCount++;
                            time_space_stay = 0;
                        }
                    }
                }



                if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    // Carnage input only raycasts at the pointer itself, with no probes ahead of
                    // it, and sliced bombs are handled as well as stars.
                    if (Input.touchCount == 1)
                    {
                        if (!mouse_down)
                        {
                            //生成切割线
                            line_object = new LineTime();
                            mouse_down = true;

                            GameObject line = line_object_stack.Pop() as GameObject;

                            if(line == null)
                            {
                                line = Instantiate( Resources.Load("Prefabs/Slice/Sliceline") ) as GameObject;
                                line_object_stack.Push(line);
                            }
                            else
                            {
                                line.SetActiveRecursively(true);
                            }

                            line_object.Line = line;


                            line_object.Time = DateTime.Now;
                            line_object.SliceStarObjects = new List<GameObject>();
                            line_object.CurrentMouseVertexs = new List<VertexTime>();
                            line_objects.Add(line_object);

                            text = "IS MOUSE DOWN...";



                            Sound.Instance.PlayOneShot("Sounds/StarSlice/critical");
                        }

                        Touch tc = Input.GetTouch(0);
                        var touchPos = new Vector2(tc.position.x, tc.position.y);
                        Vector3 pos2 = camera.ScreenToWorldPoint(touchPos);
                        pos2 = new Vector3(pos2.x, pos2.y, 0);

                        if (tc.phase <= TouchPhase.Moved)
                        {
                            Ray ray = Camera.mainCamera.ScreenPointToRay(touchPos);
                            RaycastHit hit;
                            if (Physics.Raycast(ray, out hit))
                            {
                                if (hit.collider.name.Contains("Star00"))
                                {
                                    var go = hit.collider.gameObject;

                                    if (go.GetComponent<StarControl>().State == StarControl.StarState.Move)
                                    {
                                        go.GetComponent<StarControl>().Sliced();

                                        slice_star_control_store.Add(hit.collider.gameObject.GetComponent<StarControl>());
                                        SliceCarnageResult(go);
                                        // sliceTotalCount only rises while sliceCount is below
                                        // ControlEngine.MAXSLICECOUNT; otherwise sliceCount is set
                                        // to that limit.
                                        if(sliceCount < ControlEngine.MAXSLICECOUNT)
                                        {
                                            sliceTotalCount++;
                                        }
                                        else
                                        {
                                            sliceCount = ControlEngine.MAXSLICECOUNT;
                                        }
                                    }
                                }
                                else if (hit.collider.name.Contains("Bomb"))
                                {
                                    // A sliced bomb ends carnage at once, and isOver stays true
                                    // for other code to read.
                                    var go = hit.collider.gameObject;
                                    print("game over!!!");

                                    go.GetComponent<StarControl>().SlicedBomb();


                                    // Hitting a bomb ends the frenzy at once, puts the normal
                                    // gravity back as the frenzy's end does, and starts the
                                    // camera shake.
                                    _state = StarSliceEngineState.StarSliceCarnageStop;
                                    Physics.gravity = new Vector3(0, -130, 0);

                                    isOver = true;
                                    shakeSwitch = true;
                                }
                            }

                            VertexTime vt = new VertexTime();
                            vt.Vertex = pos2;
                            vt.Time = DateTime.Now;
                            line_object.CurrentMouseVertexs.Add(vt);
                        }

                    }
                    else if (mouse_down)
                    {
                        mouse_down = false;
                    }

                }
                else
                {
                    if (Input.GetMouseButtonDown(0))
                    {
                        if (!isMouseDown)
                        {
                            isMouseDown = true;
                        }
                    }

                    if (Input.GetMouseButtonUp(0))
                    {
                        if (isMouseDown)
                        {
                            isMouseDown = false;
                        }
                    }

                    // On desktop in carnage, a stroke is opened and the pointer is sampled every
                    // frame whether or not the button is held; isMouseDown is updated above but
                    // not read here.
                    if (!mouse_down)
                    {
                        //生成切割线
                        line_object = new LineTime();
                        mouse_down = true;
                        GameObject line = line_object_stack.Pop() as GameObject;

                        if(line == null)
                        {
                            line = Instantiate( Resources.Load("Prefabs/Slice/Sliceline") ) as GameObject;
                            line_object_stack.Push(line);
                        }
                        else
                        {
                            line.SetActiveRecursively(true);
                        }

                        line_object.Line = line;

                        line_object.Time = DateTime.Now;
                        line_object.SliceStarObjects = new List<GameObject>();
                        line_object.CurrentMouseVertexs = new List<VertexTime>();
                        line_objects.Add(line_object);

                        text = "IS MOUSE DOWN...";

                        Sound.Instance.PlayOneShot("Sounds/StarSlice/critical");
                    }

                    Vector2 mouseXY = Input.mousePosition;
                    Vector2 mousePos = new Vector2(mouseXY.x, mouseXY.y);

                    Vector3 mousePos22 = camera.ScreenToWorldPoint(mousePos);
                    mousePos22 = new Vector3(mousePos22.x, mousePos22.y, 0);


                    // Samples only when the pointer moves; here only the world position is
                    // tracked, not the screen points that the normal round uses for probing.
                    if (mousePos22 != _last_mouse_position)
                    {
                        _last_mouse_position = mousePos22;

                        Ray ray = Camera.mainCamera.ScreenPointToRay(mousePos);
                        RaycastHit hit;


                        if (Physics.Raycast(ray, out hit))
                        {
                            if (hit.collider.name.Contains("Star00"))
                            {
                                var go = hit.collider.gameObject;

                                if (go.GetComponent<StarControl>().State == StarControl.StarState.Move)
                                {
                                    go.GetComponent<StarControl>().Sliced();

                                    slice_star_control_store.Add(hit.collider.gameObject.GetComponent<StarControl>());
                                    SliceCarnageResult(go);
                                    if (sliceCount < ControlEngine.MAXSLICECOUNT)
                                    {
                                        sliceTotalCount++;
                                    }
                                    else
                                    {
                                        sliceCount = 50;
                                    }
                                }
                            }
                            else if (hit.collider.name.Contains("Bomb"))
                            {
                                var go = hit.collider.gameObject;
                                print("game over!!!");

                                go.GetComponent<StarControl>().SlicedBomb();

                                isOver = true;

                                _state = StarSliceEngineState.StarSliceCarnageStop;
                                Physics.gravity = new Vector3(0, -130, 0);

                                shakeSwitch = true;
                            }
                        }


                        VertexTime vt = new VertexTime();
                        vt.Vertex = mousePos22;
                        vt.Time = DateTime.Now;
                        line_object.CurrentMouseVertexs.Add(vt);
                    }
                }

                // Carnage ends once more than MAXTIMECOUMT waves are done and no objects remain,
                // or at once when ControlEngine.isStart turns false. A bomb hit leaves through the
                // state change above instead.
                if ((timeCount > MAXTIMECOUMT && star_objects.Count <= 0) || !ControlEngine.isStart)
                {
                    _state = StarSliceEngineState.StarSliceCarnageStop;
                    timeCount = 0;

                    sliceTotalCount = 0;

                    slice_result_value.Clear();


                    // curType goes back to -1 so the next carnage session rolls a new colour.
                    curType = -1;

                    mouse_down = false;

					Physics.gravity = new Vector3(0, -130, 0);

                    Dispose();
                }
                break;
        }

            

        //先判断是否需要回收星星
        for (int i = 0; i < star_objects.Count; i++)
        {
            // Stars whose StarControl reports Over are stopped, freed for reuse and deactivated.
            // The i-- keeps the loop on the element that shifted into this index.
            if (star_objects[i].StarObject.GetComponent<StarControl>().State == StarControl.StarState.Over)
            {
                star_objects[i].StarObject.GetComponent<StarControl>().State = StarControl.StarState.Stop;
                star_objects[i].Used = false;


                star_objects[i].StarObject.SetActiveRecursively(false);

                star_objects.RemoveAt(i);
                i--;
            }
        }

        //切割效果处理
        for (int i = 0; i < line_objects.Count; i++)
        {
            // Old vertices are aged out first. A stroke with none left is retired, unless it is
            // still the current stroke.
            SlicelineRenderer(line_objects[i]);
            if (line_objects[i].CurrentMouseVertexs.Count <= 0)
            {
                if (line_objects[i] != line_object)
                {
                    line_objects[i].Line.SetActiveRecursively(false);
                    line_object_stack.Push(line_objects[i].Line);

                    // j++, j-- leaves j at 0, so this removes the first element until the list is
                    // empty.
                    for(int j=0; j<line_objects[i].SliceStarObjects.Count; j++, j--)
                    {
                        line_objects[i].SliceStarObjects.RemoveAt(j);
                    }
                    line_objects.RemoveAt(i);
                    i--;
                }
            }
        }
    }

    private void SliceCarnageResult(GameObject obj)
    {
        // Rewards one carnage slice with a coin sound, a coin count and a coin effect that springs
        // up from the sliced star.
        Sound.Instance.PlayOneShot("Sounds/War/GetCoin");

        sum_coin_count++;

        // Coin.TV gets a point 80 to the right of and 15 below MainUI's local position. The tween
        // itself only moves the coin to 10 units above the star.
        Vector3 targetPosition = (GameObject.Find("MatchUI/MainUI").transform.localPosition + new Vector3(80, -15, 0));
        Vector3 targetPosition2 = obj.transform.localPosition + new Vector3(0, 10, 0);

        // A fresh generator per coin, seeded from StarControl.GetRandomSeed, drives the scale and
        // tween-time rolls.
        var r = new System.Random(StarControl.GetRandomSeed());
        Invoke("SliceCarnageResult", 0.01f);


        var coin_object = Instantiate(Resources.Load("Prefabs/Effects/Coin")) as GameObject;
        coin_object.transform.position = obj.transform.localPosition;
        // The scale factor is 0.40 to 0.99: r.Next(40, 100) gives 40 to 99, times 0.01.
        coin_object.transform.localScale = (coin_object.transform.localScale * 0.01f) * (r.Next(40, 100));
        coin_object.GetComponent<Coin>().TV = targetPosition;


        // After a 0.2 s delay, the coin springs to 10 units above the star over 0.2 to 0.6 s (0.1
        // times 0 to 4 added). iTween then calls CarnageCoinOver on the coin itself, since no
        // oncompletetarget is given.
        iTween.MoveTo(coin_object, iTween.Hash("position", targetPosition2, "delay", 0.2f,
                    "time", 0.2f + 0.1f * r.Next(0, 5),
                    "easetype", iTween.EaseType.spring,
                    "oncomplete", "CarnageCoinOver"
                    ));
    }

    
    //连击结果处理
    private void SliceResult()
    {
        // Finds the run that ends with the newest slice by walking the whole history. A star of
        // another colour restarts the sum at 0 and takes over the type; circle stars never break a
        // run and add their slice count to it.
        int sliceSum = 0;
        StarType oldStarType = StarType.None;
        if (slice_star_control_store.Count > 0)
        {
            // If the history starts with a circle star, the run type stays CircleStar until a
            // coloured star arrives, and Update scores such a run as an attack.
            oldStarType = slice_star_control_store.First().Type;

            for (int i = 0; i < slice_star_control_store.Count; i++)
            {
                if (slice_star_control_store[i].Type != oldStarType
                    && slice_star_control_store[i].Type != StarType.CircleStar)
                {
                    sliceSum = 0;
                    oldStarType = slice_star_control_store[i].Type;
                }

                // Example: Blue(1), Blue(2), Circle(1) gives Blue 4. Adding Red(1) restarts the
                // sum and gives Red 1.
                sliceSum += slice_star_control_store[i].ScliceCount;
            }

            // Runs above 30 are neither shown nor recorded, so slice_result_value keeps its last
            // run of 30 or less.
            if (sliceSum > 0 && sliceSum <= 30)
            {
                GetSliceResultTip(oldStarType, sliceSum);

                slice_result_value.Add(new SliceResultVlue() { Type = oldStarType, Count = sliceSum });
            }
        }
    }
    
    //获取连击技能类型
    public void GetSK(ref List<WST> playerWsts, ref SliceResultTip srt)
    {
        // Picks one candidate uniformly; the list must be non-empty, and GetSliceResultTip only
        // calls this with at least one. DemonicPossession becomes None once the left insect's
        // skill engine reports it shown. The choice goes to both the tip and _target_wst, which
        // the round result reads.
        int skillIndex = random.Next(0, playerWsts.Count);
        if (playerWsts[skillIndex] == WST.DemonicPossession)
        {
            if (CE.LeftWarInsectControl.WarInsectSkillEngine.IsShowDemonicPossessioned)
            {
                srt.Wst = WST.None;
                _target_wst = WST.None;
            }
            else
            {
                srt.Wst = playerWsts[skillIndex];
                _target_wst = srt.Wst;
            }
        }
        else
        {
            srt.Wst = playerWsts[skillIndex];
            _target_wst = srt.Wst;
        }
    }

    /// <summary>
    /// Tips currently shown. Each new tip destroys the older ones, so after each call only the
    /// newest is kept here.
    /// </summary>
    private List<GameObject> sliceResultTipObjects = new List<GameObject>();
    
    //连击内容物体显示
    private GameObject GetSliceResultTip(StarType sliceStarType, int sliceCount)
    {
        // Builds the combo tip for a run. For a purple run of more than 3 slices, it may also roll
        // a skill.
        GameObject go = Instantiate(Resources.Load("Prefabs/Slice/SliceResultTipAdvance")) as GameObject;
        SliceResultTip srt = go.GetComponent<SliceResultTip>();

        srt.SliceCount = sliceCount;

        var defScale = new Vector3(0.6f, 0.6f, 1f);
        // Scale grows by 0.05 per slice, capped at 9 slices: 4 slices give 0.8, and 9 or more give
        // 1.05 in x and y.
        srt.TargetScale = defScale + new Vector3(0.05f * (srt.SliceCount > 9 ? 9 : srt.SliceCount), 0.05f * (srt.SliceCount > 9 ? 9 : srt.SliceCount), 0f);
        srt.SliceStarType = sliceStarType;


        if (sliceResultTipObjects.Count > 0)
        {
            // i++, i-- keeps i at 0, destroying and removing the first tip until none remain.
            for (int i = 0; i < sliceResultTipObjects.Count; i++, i--)
            {
                Destroy(sliceResultTipObjects[i]);
                sliceResultTipObjects.RemoveAt(i);
            }
        }

        // The skill follows the newest tip: a run that shows none leaves none from an earlier run.
        _target_wst = WST.None;

        //紫星才有可能产生特殊技能
        if (sliceCount > 3 && sliceStarType == StarType.PurpleStar)
        {
            // 20% of tips get IsRandomWst false and 80% true. The value only goes to the tip
            // object.
            int i = random.Next(0, 100);
            if (i >= 0 && i < 20)
            {
                srt.IsRandomWst = false;
            }
            else
            {
                srt.IsRandomWst = true;
            }

            // Candidates are the insect's named skills, mapped by the rotary table engine, plus
            // its special skill if the insect is upgraded.
            List<WST> playerWsts = new List<WST>();
            if (GameInfo.localPlayer.ActiveInsect.WarInsectSkills.Count > 0)
            {
                for (int j = 0; j < GameInfo.localPlayer.ActiveInsect.WarInsectSkills.Count; j++)
                {
                    Skills sk = GameInfo.localPlayer.ActiveInsect.WarInsectSkills[j];
                    playerWsts.Add(_rotary_table_engine.GetSkillTypeByName(sk.Name));
                }
            }

            if (GameInfo.localPlayer.ActiveInsect.IsUpgradedVersion)
            {
                switch (GameInfo.localPlayer.ActiveInsect.WarInsectType)
                {
                    case WarInsectType.Mantis:
                        playerWsts.Add(WST.MantisSpecialSkill);
                        break;
                    case WarInsectType.Scorpion:
                        playerWsts.Add(WST.ScorpionSpecialSkill);
                        break;
                    case WarInsectType.Locust:
                        playerWsts.Add(WST.LocustSpecialSkill);
                        break;
                    case WarInsectType.Butterfly:
                        playerWsts.Add(WST.ButterflySpecialSkill);
                        break;
                    case WarInsectType.Alternatus:
                        playerWsts.Add(WST.AlternatusSpecialSkill);
                        break;
                    case WarInsectType.Wasp:
                        playerWsts.Add(WST.WaspSpecialSkill);
                        break;
                }
            }

            // The chance of getting a skill rises with the number of candidates: 33% for one, 66%
            // for two, and always for three or more.
            if (playerWsts.Count > 0)
            {
                if (playerWsts.Count == 1)
                {
                    // Each chance roll uses a fresh generator seeded from
                    // StarControl.GetRandomSeed rather than the shared one.
                    System.Random tRandom = new System.Random(StarControl.GetRandomSeed());

                    if (tRandom.Next(0, 100) < 33)
                    {
                        GetSK(ref playerWsts, ref srt);
                    }
                }
                else if (playerWsts.Count == 2)
                {
                    System.Random tRandom = new System.Random(StarControl.GetRandomSeed());

                    if (tRandom.Next(0, 100) < 66)
                    {
                        GetSK(ref playerWsts, ref srt);
                    }
                }
                else if (playerWsts.Count >= 3)
                {
                    System.Random tRandom = new System.Random(StarControl.GetRandomSeed());

                    if (tRandom.Next(0, 100) < 100)
                    {
                        GetSK(ref playerWsts, ref srt);
                    }
                }
            }
            else
            {
                // With no candidates, both the tip and the target stay without a skill.
                srt.Wst = WST.None;
                _target_wst = WST.None;
            }
        }
        else
        {
            // Runs of other colours, or of 3 or fewer slices, carry no skill; _target_wst was
            // already cleared above.
            srt.Wst = WST.None;
        }

        sliceResultTipObjects.Add(go);

        return go;
    }
    

    //划开线段渲染处理
    private void SlicelineRenderer(LineTime lineTime)
    {
        // Drops vertices older than 180 ms, so the line only shows the last 180 ms of the stroke.
        // When none remain, the renderer keeps its last positions and Update retires the line.
        for (int i = 0; i < lineTime.CurrentMouseVertexs.Count; i++)
        {
            if ((DateTime.Now - lineTime.CurrentMouseVertexs[i].Time).TotalMilliseconds >= 180)
            {
                lineTime.CurrentMouseVertexs.RemoveAt(i);
                i--;
            }
        }

        if(lineTime.CurrentMouseVertexs.Count > 0)
        {
            // SetVertexCount followed by SetPosition redraws the trail from the oldest surviving
            // vertex to the newest.
            lineTime.Line.GetComponent<LineRenderer>().SetVertexCount(lineTime.CurrentMouseVertexs.Count);

            for (int i = 0; i < lineTime.CurrentMouseVertexs.Count; i++)
            {
                lineTime.Line.GetComponent<LineRenderer>().SetPosition(i, lineTime.CurrentMouseVertexs[i].Vertex);
            }
        }
    }

    /// <summary>
    /// Pool of slice-line objects. The stack is non-generic, so entries come out as object and are
    /// cast back to GameObject.
    /// </summary>
    private Stack line_object_stack = new Stack(10);
    private List<GameObject> line_object_box = new List<GameObject>();


    private Star GetStarObjectByType(StarType type)
    {
        // Returns the first idle pooled entry of this type. If all are busy, it creates one from
        // the matching prefab, adds it to the pool inactive and returns it, leaving Used for the
        // caller to set.
        bool isfind = false;
        Star star = null;

        for (int i = 0; i < star_objects_store.Count; i++)
        {
            if (star_objects_store[i].Type == type && !star_objects_store[i].Used)
            {
                isfind = true;
                star = star_objects_store[i];
                break;
            }
        }

        if (isfind)
        {
            return star;
        }
        else
        {
            Star obj = new Star();
            obj.Used = false;
            obj.Type = type;
            // Prefab numbers mirror the preload in Start: stars 1 to 5 and bombs 1 to 4.
            switch (type)
            {
                case StarType.BlueStar:
                    obj.StarObject = Instantiate(Resources.Load("Prefabs/Stars/Star00" + 1)) as GameObject;
                    break;
                case StarType.RedStar:
                    obj.StarObject = Instantiate(Resources.Load("Prefabs/Stars/Star00" + 2)) as GameObject;
                    break;
                case StarType.GreenStar:
                    obj.StarObject = Instantiate(Resources.Load("Prefabs/Stars/Star00" + 3)) as GameObject;
                    break;
                case StarType.PurpleStar:
                    obj.StarObject = Instantiate(Resources.Load("Prefabs/Stars/Star00" + 4)) as GameObject;
                    break;
                case StarType.CircleStar:
                    obj.StarObject = Instantiate(Resources.Load("Prefabs/Stars/Star00" + 5)) as GameObject;
                    break;
                case StarType.BlueBomb:
                    obj.StarObject = Instantiate(Resources.Load("Prefabs/Bomb/Bomb00" + 1)) as GameObject;
                    break;
                case StarType.RedBomb:
                    obj.StarObject = Instantiate(Resources.Load("Prefabs/Bomb/Bomb00" + 2)) as GameObject;
                    break;
                case StarType.GreenBomb:
                    obj.StarObject = Instantiate(Resources.Load("Prefabs/Bomb/Bomb00" + 3)) as GameObject;
                    break;
                case StarType.PurpleBomb:
                    obj.StarObject = Instantiate(Resources.Load("Prefabs/Bomb/Bomb00" + 4)) as GameObject;
                    break;
            }
            obj.StarObject.SetActiveRecursively(false);
            star_objects_store.Add(obj);

            return obj;
        }
    }

    public void Dispose()
    {
        // Returns every stroke line to the pool, including the one still being drawn, and empties
        // line_objects. The i++, i-- keeps i at 0, so the first entry is removed on each pass.
        for (int i = 0; i < line_objects.Count; i++, i--)
        {
            line_objects[i].Line.SetActiveRecursively(false);
            line_object_stack.Push(line_objects[i].Line);

            for (int j = 0; j < line_objects[i].SliceStarObjects.Count; j++,j--)
            {
                line_objects[i].SliceStarObjects.RemoveAt(j);
            }
            line_objects.RemoveAt(i);
        }
    }
}

/// <summary>
/// One recorded run: its colour and its total slice count.
/// </summary>
public class SliceResultVlue
{
    public StarType Type { get; set; }

    public int Count { get; set; }
}
