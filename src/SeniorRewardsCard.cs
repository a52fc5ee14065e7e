/*
 * Animates one reward card. It hops through MovePoints one iTween move at a time and then waits
 * for outside code to set its State. When Flop is set it turns over by squeezing Card0 to zero
 * width and growing Card1. One second later ToResult either ends back in Sleep or, for an
 * experience card, shows the amount and moves to AwardResult. There the remainder is counted into
 * the static SeniorRewards.current_exp, levels roll over from GameInfo.LevelExperienceDict, and up
 * to ten icons fly to the panel's EXPICON, which needs a scene object named "SeniorRewards(Clone)"
 * with EXPICON and EXPNUMBER children.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class SeniorRewardsCard : MonoBehaviour
{
	public enum CardState
	{
		Sleep,
		Fly,
		WaitToFlop,
		Flop,
		Floped,
		Result,
		AwardResult,
		Over
	}
	
	public enum FlyState
	{
		Start,
		Fly,
		FlyNext,
		FlyOver
	}
	
	public GameObject Card0;
	public GameObject Card1;
	public GameObject Card3;
	public GameObject EXPO;
	public GameObject EXPICON;
	public GameObject FLASH;
	public GameObject BAT;
	
	bool isSkip=false;
	
	/// <summary>
	/// Starts in Fly with _flyState at its default Start, so the card begins moving on the first
	/// frame that MovePoints holds a point.
	/// </summary>
	CardState _state = CardState.Fly;
	FlyState _flyState;
	
	public bool Exp = false;
	
	/// <summary>
	/// Experience still to hand over; copied from ExpValue in ToResult, counted down in AwardResult
	/// and shown in EXPO.
	/// </summary>
	long _exp_temp;
	
	List<GameObject> _exp_objects = new List<GameObject>();
	
	public bool Flop
	{
		get;
		set;
	}
	
	public CardState State
	{
		get
		{
			return _state;
		}
		set
		{
			_state = value;
		}
	}
	
	/// <summary>
	/// Consumed from the front as each hop completes, so the list passed in ends up empty.
	/// </summary>
	public List<Vector3> MovePoints
	{
		get ;
		set ;
	}
	
	public int ExpValue
	{
		get;
		set;
	}
	
	public bool DontPlus
	{
		get;
		set;
	}

	public int Bat
	{
		get;
		set;
	}
	
	public bool ShowBat
	{
		get;
		set;
	}
	
	/// <summary>
	/// Runs by Invoke one second after Card0 collapses. With DontPlus set it shows the amount and
	/// the blinking Card3 but skips the award, returning to Sleep with Flop cleared.
	/// </summary>
	void ToResult()
	{
		if (Exp)
		{
			_exp_temp = ExpValue;
			
			if (ShowBat)
			{
				BAT.SetActiveRecursively(true);
				BAT.GetComponent<PackedSprite>().DoAnim(Bat);
			}
			
			FLASH.SetActiveRecursively(true);
			iTween.RotateTo(FLASH,new Vector3(0f,0f,-240f),1f);
			
			EXPO.GetComponent<SpriteText>().Text = ExpValue.ToString();
			EXPO.SetActiveRecursively(true);
			iTween.ScaleTo(EXPO,new Vector3(1.2f,1.2f,1f),0.8f);
			
			// Overwrites the inspector reference with the panel's own icon, which the flying icons
			// in AwardResult target.
			EXPICON =  GameObject.Find("SeniorRewards(Clone)").transform.FindChild("EXPICON").gameObject;
			if (!DontPlus)
			{
				_state = CardState.AwardResult;
			}
			else
			{
				EXPO.SetActiveRecursively(false);
				Flop = false;
				flash = true;
				FLASH.SetActiveRecursively(false);
				Card3.SetActiveRecursively(true);
				_state = CardState.Sleep;
			}
		}
		else
		{
			_state = CardState.Result;
		}
	}
	
		
	/// <summary>
	/// Named as the iTween oncomplete callback of each hop, so it must keep this name; the next
	/// Update then advances to the following point.
	/// </summary>
	void FlyNext()
	{
		_flyState = FlyState.FlyNext;
	}
	
	float _time_space = 0f;
	
	float _time_space_upscore = 0f;
	
	//结果爆散星星数量
	int exp_icon_count = 0;
	
	void Start()
	{
		if (Exp)
		{
			BAT.SetActiveRecursively(false);
			EXPO.SetActiveRecursively(false);
			Card3.SetActiveRecursively(false);
			FLASH.SetActiveRecursively(false);
		}
	}
	/// <summary>
	/// Once set, Card3 blinks for the rest of the object's life, toggling between alpha 0.5 and 0.1
	/// every 0.2 s.
	/// </summary>
	bool flash = false;
	
	float _flash_time = 0f;
	bool _flash_step = false;
	
	/// <summary>
	/// The state machine runs Fly, then WaitToFlop, which waits for outside code to set State.
	/// Sleep waits for Flop, then Flop, Floped and ToResult, then Result back to Sleep, or
	/// AwardResult to Over (the drawn card is done).
	/// </summary>
	void Update()
	{
		switch (_state)
		{
		case CardState.Sleep:
			if (Flop)
			{
				_state = CardState.Flop;
				iTween.ScaleTo(Card0,new Vector3(0f,1f,1f),1f);
			}
			break;
		case CardState.Fly:
			switch (_flyState)
			{
			case FlyState.Start:
				if (MovePoints != null && MovePoints.Count>0)
				{
					// A fresh generator per hop; Next(2,8) yields 2 to 7, so each hop lasts 0.2 to
					// 0.7 s.
					var _random = new System.Random(StarControl.GetRandomSeed());
					iTween.MoveTo(gameObject,iTween.Hash("position",MovePoints.First(),"time",0.1f*_random.Next(2,8),"easetype",iTween.EaseType.linear,"oncomplete","FlyNext"));
					_flyState = FlyState.Fly;
				}
				break;
			case FlyState.Fly:
				break;
			case FlyState.FlyNext:
				MovePoints.Remove(MovePoints.First());
				if (MovePoints.Count>0)
				{
					_flyState = FlyState.Start;
				}
				else
				{
					_flyState = FlyState.FlyOver;
				}
				break;
			case FlyState.FlyOver:
				// WaitToFlop has no case of its own, so the card idles until outside code sets
				// State, for example to Sleep.
				_state = CardState.WaitToFlop;
				break;
			}
			break;
		case CardState.Flop:
			// Polls the width tween; at 0.1 the front counts as hidden and the back starts growing
			// over the same second that ToResult waits.
			if (Card0.transform.localScale.x <= 0.1f)
			{
				Invoke("ToResult",1f);
				Card0.SetActiveRecursively(false);
				_state = CardState.Floped;
				iTween.ScaleTo(Card1,new Vector3(1f,1f,1f),1f);
			}
			break;
		case CardState.Floped:
			break;
		case CardState.Result:
			Flop = false;
			_state = CardState.Sleep;
			break;
		case CardState.AwardResult:
			bool over = false;

			_time_space += Time.deltaTime;
			// One icon every 0.2 s; after the tenth, _time_space is no longer reset, so over is
			// true on every later frame.
			if (_time_space >= 0.2f)
			{
				
				exp_icon_count ++;
				if (exp_icon_count <= 10)
				{
					_time_space = 0f;
					GameObject _icon = Instantiate(Resources.Load("Prefabs/SeniorRewards/EXPICON")) as GameObject;
					_icon.transform.parent = transform;
					_icon.transform.localScale = new Vector3(1f, 1f, 1f);
					
					_icon.transform.position = EXPO.transform.position - new Vector3(0f,0f,0.1f);
					
					_exp_objects.Add(_icon);
					
					iTween.MoveTo(_icon, iTween.Hash("position", EXPICON.transform.position, "time", 0.18f, "easetype", iTween.EaseType.linear, "oncomplete", "ShakeExpIcon"));
					
					
					
				}
				else
				{
					over = true;
				}
				
				
			}
			
			if (!DontPlus)
			{
			
				_time_space_upscore += Time.deltaTime;
				
				if (_time_space_upscore >= 0.01f)
				{
					_time_space_upscore = 0f;
					
					if (_exp_temp > 0)
					{
						// A click hands over the whole remainder at once.
						if (Input.GetMouseButtonDown(0))
						{
							SeniorRewards.current_exp += _exp_temp;
							_exp_temp -= _exp_temp;
							isSkip = true;
							
						}
						else
						{
							// Step sizes shrink as the remainder falls. From 12,000, two steps of
							// 1000 reach 10,000, then steps of 100 run to 1000, 10 to 200, 5 to
							// 100, 2 to 50 and 1 to 0, so the count ends exactly at zero.
							if (_exp_temp > 10000)
							{
								_exp_temp -= 1000;
								SeniorRewards.current_exp += 1000;
							}
							else if (_exp_temp > 1000)
							{
								_exp_temp -= 100;
								SeniorRewards.current_exp += 100;
							}
							else if (_exp_temp > 200)
							{
								_exp_temp -= 10;
								SeniorRewards.current_exp += 10;
							}
							else if (_exp_temp > 100)
							{
								_exp_temp -= 5;
								SeniorRewards.current_exp += 5;
							}
							else if (_exp_temp > 50)
							{
								_exp_temp -= 2;
								SeniorRewards.current_exp += 2;
							}
							else
							{
								_exp_temp -= 1;
								SeniorRewards.current_exp += 1;
							}
						}
						
						
						
						// Checked repeatedly per step, so a large remainder can gain several
						// levels at once.
						while (SeniorRewards.current_exp >= GameInfo.LevelExperienceDict[SeniorRewards.current_level])
						{
							if (isSkip)
							{
								isSkip=false;
							}
							// The excess carries over, after a tap as after the 1-to-1000 steps. For
							// example, with 900 needed and 1200 reached, 300 remains at the next level.
							SeniorRewards.current_exp-=GameInfo.LevelExperienceDict[SeniorRewards.current_level];
							
							SeniorRewards.current_level++;
							// Keeps the panel component's level field in step with the static
							// level.
							GameObject.Find("SeniorRewards(Clone)").GetComponent<SeniorRewards>().level = SeniorRewards.current_level;
						}
						EXPO.GetComponent<SpriteText>().Text = _exp_temp.ToString();
						string _str = SeniorRewards.current_exp + "/" + GameInfo.LevelExperienceDict[SeniorRewards.current_level];
						GameObject.Find("SeniorRewards(Clone)").transform.FindChild("EXPNUMBER").GetComponent<SpriteText>().Text = _str;
						
						
					}
					else
					{
						over = true;
					}
					
					
				}
			}
			
			if (over)
			{
				// Icons alone end the award only with DontPlus; otherwise the card reaches Over
				// once the remainder hits zero, even before ten icons have flown.
				if (_exp_temp <= 0 || DontPlus)
				{
					EXPO.SetActiveRecursively(false);
					
					Flop = false;
					flash = true;
					FLASH.SetActiveRecursively(false);
					Card3.SetActiveRecursively(true);
					_state = CardState.Over;
				}
			}
			break;
		default:

			break;
		}
		
		
		// Runs in every state, after the switch.
		if (flash)
		{
			_flash_time += Time.deltaTime;
			if (_flash_time >= 0.2f)
			{
				_flash_time = 0f;
				if (_flash_step)
				{
					_flash_step = false;
					iTween.FadeTo(Card3,0.5f,0f);
				}
				else
				{
					_flash_step = true;
					iTween.FadeTo(Card3,0.1f,0f);
				}
			}
		}
	}
}
