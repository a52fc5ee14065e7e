/*
 * Loops a quick pulse of the object's scale, shrinking to 0.8 and growing back to 1 in 0.1 seconds
 * each. StartScale sets IsLoop and enters Step1. Update launches each tween once and resets the
 * state to Normal. Oncomplete callbacks then move the state to Step2 and, through IsLoopScale,
 * back to Step1 while IsLoop holds.
 */
using UnityEngine;

public class FlashScale : MonoBehaviour {

    private enum ScaleState { Normal, Step1, Step2 };
    private ScaleState _state;
    private bool IsLoop;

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
                iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0.8f, 0.8f, 0.8f), "time", 0.1f,
                                            "easetype", iTween.EaseType.linear, "oncomplete", "GoToStep2"));
                _state = ScaleState.Normal;
                break;
            case ScaleState.Step2:
                iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.1f, 
                                            "easetype", iTween.EaseType.linear, "oncomplete", "IsLoopScale"));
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

    private void GoToStep1()
    {
        _state = ScaleState.Step1;
    }

    private void IsLoopScale()
    {
        if (IsLoop)
            _state = ScaleState.Step1;
        else
            _state = ScaleState.Normal;
    }

    public void StartScale()
    {
        IsLoop = true;
        _state = ScaleState.Step1;
    }

    /// <summary>
    /// Clears the loop and snaps the scale to 1. A tween already running still completes, and its
    /// callback can play at most one more grow to 1 before IsLoopScale lands on Normal.
    /// </summary>
    public void StopScale()
    {
        IsLoop = false;
        gameObject.transform.localScale = new Vector3(1, 1, 1);
        _state = ScaleState.Normal;
    }
}
