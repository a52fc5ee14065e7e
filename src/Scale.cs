/*
 * Loops the object's scale between ScaleTo and ScaleBack, taking time seconds per leg. StartScale
 * snaps the scale to InitScale and enters Step1. Update starts each tween once and resets the
 * state to Normal. Oncomplete callbacks advance the state to Step2 and then, through IsLoopScale,
 * back to Step1, or to End when IsLoop is off.
 */
using UnityEngine;

public class Scale : MonoBehaviour {

    private enum ScaleState { Normal, Step1, Step2, End };
    private ScaleState _state;

    public bool IsLoop;
    public Vector3 ScaleTo;
    public Vector3 ScaleBack;
    public Vector3 InitScale;

    public float time;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        switch (_state)
        {
            case ScaleState.Normal:
                break;
            case ScaleState.Step1:
                iTween.ScaleTo(gameObject, iTween.Hash("scale", ScaleTo, "time", time, "easetype", iTween.EaseType.linear, "oncomplete", "GoToStep2"));
                _state = ScaleState.Normal;
                break;
            case ScaleState.Step2:
                iTween.ScaleTo(gameObject, iTween.Hash("scale", ScaleBack, "time", time, "easetype", iTween.EaseType.linear, "oncomplete", "IsLoopScale"));
                _state = ScaleState.Normal;
                break;
            // End only falls back to Normal, so a loop that ends through IsLoopScale stops at
            // ScaleBack.
            case ScaleState.End:
                _state = ScaleState.Normal;
                break;
            default:
                break;
        }
	}

    private void GoToStep2()
    {
        _state = ScaleState.Step2;
    }

    private void IsLoopScale()
    {
        if (IsLoop)
            _state = ScaleState.Step1;
        else
            _state = ScaleState.End;
    }

    public void StartScale()
    {
        // 进入时将角色大小调至设定大小
        iTween.ScaleTo(gameObject, iTween.Hash("scale", InitScale, "time", 0, "easetype", iTween.EaseType.linear));

        _state = ScaleState.Step1;
        IsLoop = true;
    }

    public void StopScale()
    {
        IsLoop = false;
        // Stopping the scale tween first means no pending oncomplete callback can restart the
        // cycle after the scale is reset to 1.
        iTween.Stop(gameObject, "scale");
        gameObject.transform.localScale = new Vector3(1, 1, 1);
        _state = ScaleState.Normal;
    }
}
