/*
 * Pulses an object with iTween. While looping, it scales up to 1 and back down to 0, taking 0.2
 * seconds each way, and separately fades alpha between 0 and 1 in 0.5-second steps. iTween
 * completion callbacks, invoked by name on this GameObject, move _state along, and Update starts
 * the tween for the current state once. StartScale begins the cycle and StopScale ends it.
 */
using UnityEngine;

public class Aperture : MonoBehaviour 
{
    private enum ScaleState
    {
        Normal,
        Step1,
        Step2,
        End
    }

    /// <summary>
    /// Update sets this back to Normal right after launching a state's tween, so each tween starts
    /// once rather than on every frame.
    /// </summary>
    private ScaleState _state = ScaleState.Normal;
    public bool IsLoop;
	// Use this for initialization
	void Start () 
    {

	}
	
	// Update is called once per frame
	void Update () 
    {
        switch (_state)
        {
            case ScaleState.Normal:
                break;
            case ScaleState.Step1:
                iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.2f, "easetype", iTween.EaseType.linear, "oncomplete", "GoToStep2"));
                // Step1 also starts a fade chain in which FadeIn and FadeOut keep calling each
                // other while IsLoop stays true.
                iTween.FadeTo(gameObject, iTween.Hash("alpha", 0f, "time", 0.5f, "easetype", iTween.EaseType.easeInBack, "oncomplete", "FadeIn"));
                _state = ScaleState.Normal;
                break;
            case ScaleState.Step2:
                // When the shrink finishes, IsLoopScale decides between starting another cycle and
                // stopping.
                iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0, 0, 0), "time", 0.2f, "easetype", iTween.EaseType.linear, "oncomplete", "IsLoopScale"));
                _state = ScaleState.Normal;
                break;
            case ScaleState.End:
                _state = ScaleState.Normal;
                break;
        }
    }

    private void FadeOut()
    {
        if (IsLoop)
        {
            iTween.FadeTo(gameObject, iTween.Hash("alpha", 0f, "time", 0.5f, "easetype", iTween.EaseType.easeInBack, "oncomplete", "FadeIn"));
           
        }
    }
   
    private void FadeIn()
    {
         if (IsLoop)
        {
            iTween.FadeTo(gameObject, iTween.Hash("alpha", 1f, "time", 0.5f, "easetype", iTween.EaseType.easeInBack, "oncomplete", "FadeOut"));
        }
    }
    private void GoToStep2()
    {
        _state = ScaleState.Step2;
    }

    /// <summary>
    /// Goes back to Step1 while looping. Otherwise it goes to End, which Update turns into Normal,
    /// so no further tweens start.
    /// </summary>
    private void IsLoopScale()
    {
        if (IsLoop)
        {
            _state = ScaleState.Step1;
        }
        else
        {
            _state = ScaleState.End;
        }
    }

    /// <summary>
    /// Setting IsLoop here makes the first shrink loop back to Step1 and keeps the fade chain
    /// running.
    /// </summary>
    public void StartScale()
    {
        _state = ScaleState.Step1;
        IsLoop = true;
    }
    /// <summary>
    /// The scale resets to 1, and the scale tweens still running are stopped first.
    /// </summary>
    public void StopScale()
    {
        IsLoop = false;
        iTween.Stop(gameObject, "scale");
        gameObject.transform.localScale = new Vector3(1, 1, 1);
        _state = ScaleState.Normal;
    }
}
