/*
 * Shows a banner with a skill word and an optional number, then removes itself. ShowWordTip
 * instantiates the prefab and fills AppearDirection, Words and Number. Start sets Start, and the
 * first Update calls ShowWordPanel, which slides the background in from the chosen side. A chain
 * of Invoke calls then runs ShowWord, ShowNumber when Number is above zero, and MoveWordsBack,
 * which slides everything out and sets UnAppear. Update then waits 0.1 s and calls Close, which
 * destroys the three pieces and this object.
 */
using UnityEngine;

public class ShowWordsEngine : MonoBehaviour {
	
	public enum Direction {
		Left,
		Right
	}
	
	/// <summary>
	/// 动态创建整体文字组件框架，生命周期
	///开始 XX->
	///出现 Start->Appear
	///滑动 Appear->UnAppear
	///结束 UnAppear->Stop
	///销毁 Stop->null
	///
	///
	/// </summary>
	public enum ShowWordsEngineState{
		XX,
		Start,
		Appear,
		UnAppear,
		Stop
	}
	
	private string _words;
	
	private float _gameTime;
	
	private Direction _appearDirection;
	
	private ShowWordsEngineState _state;
	
	private GameObject _skillWordsBackground;
	
	private GameObject _skillWord;
	
	private GameObject _numberWord;
	
	/// <summary>
	/// -1 means no number; ShowWord shows one only when the value is above zero, so 0 is skipped as
	/// well.
	/// </summary>
	private int _number = -1;
	

	
	public Direction AppearDirection{
		get{
			return _appearDirection;
		}
		set{
			_appearDirection = value;
		}
	}
	
	public ShowWordsEngineState State{
		get{
			return _state;
		}
		set{
			_state = value;
		}
	}
	
	public string Words{
		get{
			return _words;
		}
		set{
			_words = value;
		}
	}
	
	public int Number{
		get{
			return _number;
		}
		set{
			_number = value;
		}
	}
	
	/// <summary>
	/// Shows the word panel.
	/// </summary>
	private void ShowWordPanel(){
		_skillWordsBackground = Instantiate(Resources.Load("Prefabs/UI/SkillWordsBackground")) as GameObject;
		if(AppearDirection==Direction.Left){
			// From the left the panel starts at x -600 and slides to -69 in 0.5 s; from the right
			// it starts at 600, 50 units lower, and slides to 69 keeping that lower y.
			_skillWordsBackground.transform.position = new Vector3(-600,_skillWordsBackground.transform.position.y,_skillWordsBackground.transform.position.z);
			iTween.MoveTo(_skillWordsBackground, iTween.Hash("position", new Vector3(-69,_skillWordsBackground.transform.position.y,_skillWordsBackground.transform.position.z), "time", 0.5f));
		}else{
			_skillWordsBackground.transform.position = new Vector3(600,_skillWordsBackground.transform.position.y-50,_skillWordsBackground.transform.position.z);
			iTween.MoveTo(_skillWordsBackground, iTween.Hash("position", new Vector3(69,_skillWordsBackground.transform.position.y,_skillWordsBackground.transform.position.z), "time", 0.5f));
		}
		
		
		// Matches the 0.5 s slide, so the word appears once the panel arrives.
		Invoke("ShowWord",0.5f);
	}
	
	/// <summary>
	/// Shows the word.
	/// </summary>
	private void ShowWord(){
		// The prefab is looked up by the text in _words, which ShowWordTip sets to the WST value's
		// name, so each such name needs a prefab in this folder.
		_skillWord = Instantiate(Resources.Load("Prefabs/UI/SkillWords/"+_words)) as GameObject;
		_skillWord.transform.localScale = new Vector3(3,3,1);
		_skillWord.transform.position = new Vector3(_skillWordsBackground.transform.position.x-20,_skillWordsBackground.transform.position.y,-9.36f);
		// Shrinks from triple size to normal over 0.8 s, placed 20 units left of the panel.
		iTween.ScaleTo(_skillWord, iTween.Hash("scale", new Vector3(1,1,_skillWord.transform.localScale.z), "time", 0.8f));

		// With a number, the number appears at 0.5 s and the slide-out starts 1 s after that;
		// without one, the slide-out starts 2 s after the word.
		if(_number>0){
			Invoke("ShowNumber",0.5f);
		}else{
			Invoke("MoveWordsBack",2f);
		}
	}
	
	/// <summary>
	/// Shows the number.
	/// </summary>
	private void ShowNumber(){
		_numberWord = Instantiate(Resources.Load("Prefabs/UI/XNumber")) as GameObject;
		
		_numberWord.transform.FindChild("number").GetComponent<SpriteText>().Text = _number.ToString();
		
		_numberWord.transform.localScale = new Vector3(2.5f,2.5f,1);
		_numberWord.transform.position = new Vector3(_skillWordsBackground.transform.position.x+30,_skillWordsBackground.transform.position.y+10,-9.36f);
		// Shrinks from 2.5 to 0.5 over the same second that passes before MoveWordsBack.
		iTween.ScaleTo(_numberWord, iTween.Hash("scale", new Vector3(0.5f,0.5f,_numberWord.transform.localScale.z), "time", 1));
		Invoke("MoveWordsBack",1f);
	}
	
	
	/// <summary>
	/// Moves the words back.
	/// </summary>
	private void MoveWordsBack(){
		// Each piece leaves toward the side it came from, at the panel's height, over 1 s.
		if(_appearDirection==Direction.Left){
			iTween.MoveTo(_skillWord, iTween.Hash("position", new Vector3(-600,_skillWordsBackground.transform.position.y,_skillWord.transform.position.z), "time", 1f));
			if(_numberWord!=null)
				iTween.MoveTo(_numberWord, iTween.Hash("position", new Vector3(-600,_skillWordsBackground.transform.position.y,_skillWord.transform.position.z), "time", 1f));
			iTween.MoveTo(_skillWordsBackground, iTween.Hash("position", new Vector3(-600,_skillWordsBackground.transform.position.y,_skillWordsBackground.transform.position.z), "time", 1f));
		}else{
			iTween.MoveTo(_skillWord, iTween.Hash("position", new Vector3(600,_skillWordsBackground.transform.position.y,_skillWord.transform.position.z), "time", 1f));
			if(_numberWord!=null)
				iTween.MoveTo(_numberWord, iTween.Hash("position", new Vector3(600,_skillWordsBackground.transform.position.y,_skillWord.transform.position.z), "time", 1f));
			iTween.MoveTo(_skillWordsBackground, iTween.Hash("position", new Vector3(600,_skillWordsBackground.transform.position.y,_skillWordsBackground.transform.position.z), "time", 1f));
		}
		// Update closes the banner 0.1 s after this, so the pieces are destroyed while the 1 s
		// slide-out is still running.
		_gameTime = 0;
		_state = ShowWordsEngineState.UnAppear;
	}
	
	// Use this for initialization
	void Start () {
		_state = ShowWordsEngineState.Start;
	}	
	// Update is called once per frame
	void Update () {
		switch(_state){
		case ShowWordsEngineState.Start:
			// State moves to Appear at once, so the panel is built only one time; Appear idles
			// while the Invoke chain runs.
			ShowWordPanel();		
			_state = ShowWordsEngineState.Appear;
			break;
		case ShowWordsEngineState.Appear:
			
			break;
		case ShowWordsEngineState.UnAppear:
			_gameTime+=Time.deltaTime;
			if(_gameTime>=0.1f){
				_gameTime = 0f;
				Close();
				_state = ShowWordsEngineState.Stop;
			}
			break;
		case ShowWordsEngineState.Stop:
			
			break;
		}
		
		
	}
	
	/// <summary>
	/// Shows the castle skill and props effect words.
	/// </summary>
	/// <param name='rotaryTableResultData'>
	/// Rotary table result data.
	/// </param>
	public static void ShowWordTip(Direction direction,RotaryTableResultData rotaryTableResultData){
		// The new object's Start runs later, so the fields set here are in place before the first
		// Update.
		GameObject _showWordObject = Instantiate(Resources.Load("Prefabs/UI/RotaryTableEngine/ShowWordsEngine")) as GameObject;
		ShowWordsEngine showWordsEngine = _showWordObject.GetComponent<ShowWordsEngine>();
		showWordsEngine.AppearDirection= direction;
		showWordsEngine.Words = rotaryTableResultData.WST.ToString();
		// Number stays -1, and none is shown, when the value is -1 or the result is a skill.
		if(rotaryTableResultData.BatterAndBurstValue!=-1&&rotaryTableResultData.ResultType!=CardFlop.FlopResultType.Skill){
			showWordsEngine.Number = rotaryTableResultData.BatterAndBurstValue;
		}
	}
	
	/// <summary>
	/// Close this instance.
	/// </summary>
	public void Close(){
		// The pieces were instantiated without a parent, so each must be destroyed separately.
		Destroy(_skillWord);
		Destroy(_numberWord);
		Destroy(_skillWordsBackground);
		Destroy(this.gameObject);
	}
	
}
