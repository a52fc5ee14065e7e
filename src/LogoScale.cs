/*
 * Pulses the logo between 0.8 and full scale through a state machine in Update, where each tween's
 * oncomplete callback picks the next state. After StartScale, the first pulse ends in End, which
 * calls BossUIController.GoToState(ID) once. Pulses then repeat until StopScale.
 */
using UnityEngine;

public class LogoScale : MonoBehaviour {
    public int ID;
    private enum ScaleState
    {
        Normal,
        Step1,
        Step2,
        End,
    }
    private ScaleState _state;
    public bool IsLoop;

	void Start () 
    {
	
	}

	void Update () 
    {
        switch(_state)
        {
            case ScaleState.Normal:
                break;
            case ScaleState.Step1:
                iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0.8f,0.8f,0.8f), "time", 0.1f, "easetype", iTween.EaseType.linear,"oncomplete","GoToStep2"));
                // Parking in Normal starts the tween only once instead of every frame; the
                // callback sets the next state.
                _state = ScaleState.Normal;
                break;
            case ScaleState.Step2:
                iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1f,1f,1f), "time", 0.1f, "easetype", iTween.EaseType.linear,"oncomplete","IsLoopScale"));
                _state = ScaleState.Normal;
                break;
            case ScaleState.End:
                    IsLoop = true;
                    _state = ScaleState.Step1;
                    // Because IsLoop is now true, IsLoopScale keeps returning to Step1, so
                    // GoToState runs once per StartScale.
                    GameObject.Find("Parent").transform.Find("UIPanelManager").transform.Find("BossUI").transform.Find("BossUIController").transform.GetComponent<BossUIController>().GoToState(ID);
                break;
            default:
                break;
        }
	}

    private void GoToStep2() {
        _state = ScaleState.Step2;
    }

    private void IsLoopScale() {
        if (IsLoop) {
            _state = ScaleState.Step1;
        }
        else {
            _state = ScaleState.End;
        }
    }

    public void StartScale() {
        _state = ScaleState.Step1;
        IsLoop = false;
    }

    public void StopScale() {
        IsLoop = false;
        iTween.Stop(gameObject);
        gameObject.transform.localScale = new Vector3(1f,1f,1f);
        _state = ScaleState.Normal;
    }
}
