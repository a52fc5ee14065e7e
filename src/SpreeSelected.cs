/*
 * Plays a thank-you effect as a sequence of states advanced by Update and by iTween callbacks.
 * StartState jumps the object to scale 2 at (x, 0, -7) and swings it between -45 and 45 degrees.
 * It then turns upright and moves up to y 55 while ThankFriends fades out. 1.4 s later, Reset puts
 * scale, alpha, position and rotation back to their start values.
 */
using UnityEngine;

public class SpreeSelected : MonoBehaviour {
    private enum SpreeState
    {
        Normal,
        Scale,
        Shake,
        Up,
        Fade,
        End
    }
    private SpreeState _state;
    public GameObject ThankFriends;
    /// <summary>
    /// Horizontal position used by the Scale and Up moves.
    /// </summary>
    public float x;

	void Start () {
	
	}

	/// <summary>
	/// Scale, Up and Fade each start their tweens once and move on; Shake starts the swing chain once
	/// and ShakeLeft switches to Up when it ends.
	/// </summary>
	void Update () {
        switch(_state)
        {
            case SpreeState.Normal:
                break;
            case SpreeState.Scale:
                iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(x, 0f, -7f), "time", 0f, "easetype", iTween.EaseType.easeInQuad));
                iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(2f, 2f, 2f), "time", 0f, "easetype", iTween.EaseType.linear));
                _state = SpreeState.Shake;
                break;
            // ShakeLeft runs once here; the tween callbacks chain the rest, so ShakeCount
            // counts only swings.
            case SpreeState.Shake:
                // Update does nothing in End, so the swing chain is not restarted while it runs.
                _state = SpreeState.End;
                ShakeLeft();
                break;
            case SpreeState.Up:
                iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(x, 55f, -7f), "time", 0.5f, "easetype", iTween.EaseType.easeInQuad));
                // Fade follows on the next frame, so the fade runs while the upward move is still
                // under way.
                _state = SpreeState.Fade;
                break;
            case SpreeState.Fade:
                iTween.FadeTo(ThankFriends, iTween.Hash("alpha", 0f, "time", 0.5f, "easetype", iTween.EaseType.easeInBack));
                // Reset runs 1.4 s later, after both the 0.5 s move and the 0.5 s fade have
                // finished.
                Invoke("Reset", 1.4f);
                _state = SpreeState.Normal;
                break;
            case SpreeState.End:
                break;
            default:
                break;
        }
	}

    int ShakeCount;
    private void ShakeLeft() {
        // Example: counts 0 to 3 each start a left then right swing, and the fifth call, at count
        // 4, turns upright, so four full swings happen.
        if (ShakeCount < 4) {
            iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(0f, 0f, -45f), "time", 0.1f, "easetype", iTween.EaseType.easeInQuad,"oncomplete","ShakeRight"));
        }
        else {
            iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(0f, 0f, 0f), "time", 0.1f, "easetype", iTween.EaseType.easeInQuad));
            _state = SpreeState.Up;
        }
        // ShakeCount is reset by StartState, so each run shakes again before the upright step.
        ShakeCount++;
    }
    private void ShakeRight() {
        iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(0f, 0f, 45f), "time", 0.1f, "easetype", iTween.EaseType.easeInQuad, "oncomplete", "ShakeLeft"));
    }

    private void Reset() {
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0f, "easetype", iTween.EaseType.linear));
        iTween.FadeTo(ThankFriends, iTween.Hash("alpha", 1f, "time", 0.1f, "easetype", iTween.EaseType.easeInBack));
        gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
        gameObject.transform.localRotation = Quaternion.identity;
    }

    public void StopState() {
        // Only the state changes; tweens and a pending Reset that have already started keep
        // running.
        _state = SpreeState.Normal;
    }

    public void StartState() {
        ShakeCount = 0;
        _state = SpreeState.Scale;
    }
}
