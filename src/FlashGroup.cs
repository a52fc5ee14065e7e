/*
 * Plays a short animation for the value shown in F_YHp, then hands control on. Start(int) shows
 * the group at full scale and moves it into place. Update then runs a small state machine that
 * pulses the scale, and iTween oncomplete callbacks advance the state. After the pulses the group
 * flies to a second point, and Reset hides it, restores its start position and starts
 * AdventureUIController's run and the Flash object's scaling.
 */
using UnityEngine;

public class FlashGroup : MonoBehaviour {

    public SpriteText F_YHp;
    public GameObject AdventureUIController;
    public GameObject Flash;

    private float space;
    private enum ScaleState { Normal, Step1, Step2, End };
    private ScaleState _state;
    private int ScaleCount;

	// Use this for initialization
	void Start () {
        float ScreenWidth = Camera.main.GetScreenWidth();
        float ScreenHeight = Camera.main.GetScreenHeight();
        // Horizontal targets scale with the aspect ratio divided by 1.5. For example, 1920 by 1080
        // gives about 1.185, so x = 132 becomes about 156.4.
        space = ScreenWidth / ScreenHeight / 1.5f;
	}
	
	// Update is called once per frame
	void Update () {
        // Each step launches its tween once and returns to Normal straight away. Without that
        // reset, Update would start a new tween every frame.
        switch (_state)
        {
            case ScaleState.Normal:
                break;
            case ScaleState.Step1:
                iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0.8f, 0.8f, 0.8f), "time", 0.1f, "easetype", iTween.EaseType.linear, "oncomplete", "GoToStep2"));
                _state = ScaleState.Normal;
                break;
            case ScaleState.Step2:
                iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.1f, "easetype", iTween.EaseType.linear, "oncomplete", "GoToStep1"));
                _state = ScaleState.Normal;
                break;
            case ScaleState.End:
                // 飞入头像，重置
                iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(90f * space, 94.5f, -6f), "time", 0.5f, "easetype", iTween.EaseType.easeInQuad, "oncomplete", "Reset"));
                _state = ScaleState.Normal;
                break;
            default:
                break;
        }
	}

    private void GoToStep2()
    {
        // Start(int) resets ScaleCount to 0, so the object shrinks three times and grows back
        // twice. The calls see counts 0, 1 and 2, and the third one goes to End with the scale
        // still at 0.8.
        if (ScaleCount < 2)
            _state = ScaleState.Step2;
        else
            _state = ScaleState.End;

        ScaleCount++;
    }

    private void GoToStep1()
    {
        _state = ScaleState.Step1;
    }

    /// <summary>
    /// space must already be set by the parameterless Start; if it is not, both x targets are 0.
    /// </summary>
    public void Start(int hp)
    {
        F_YHp.Text = hp.ToString();
        ScaleCount = 0;
        gameObject.transform.localScale = new Vector3(1, 1, 1);
        // 指向动画展示
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(132f * space, 57.5f, -6f), "time", 0.5f, "easetype", iTween.EaseType.easeInQuad, "oncomplete", "GoToStep1"));
    }

    private void Reset()
    {
        // Zero scale hides the group until the next Start(int) sets it back to 1.
        gameObject.transform.localScale = new Vector3(0, 0, 0);
        gameObject.transform.localPosition = new Vector3(132f * space, 94.5f, -6f);
        AdventureUIController.GetComponent<AdventureUIController>().StartRun();
        // Flash 开始放大缩小
        Flash.GetComponent<FlashScale>().StartScale();
    }
}
