/*
 * Plays a one-shot title flash. StartState arms it, the next Update shows the object, moves it
 * toward EndPosition and fades it out, and Reset later hides it back at StartPosition. Both
 * positions have x scaled by the screen aspect ratio divided by 1.5.
 */
using UnityEngine;

public class TittleFlashGroup : MonoBehaviour
{
    public Vector3 StartPosition;
    public Vector3 EndPosition;

    /// <summary>
    /// Up lasts a single frame because the Up branch sets the state back to Normal; Fade has no
    /// behavior.
    /// </summary>
    private ScaleState _state = ScaleState.Normal;

    private enum ScaleState
    {
        Normal,
        Up,
        Fade,
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        switch (_state)
        {
            case ScaleState.Normal:
                {
                }
                break;
            case ScaleState.Up:
                {
                    iTween.FadeTo(gameObject, iTween.Hash("alpha", 1, "time", 0f, "easetype", iTween.EaseType.linear));
                    float width = Camera.main.GetScreenWidth();
                    float height = Camera.main.GetScreenHeight();
                    // A 1920 by 1080 screen gives 1.778 / 1.5, about 1.185, so wider screens push
                    // x further out.
                    var scaleX = width / height / 1.5f;

                    gameObject.transform.localScale = new Vector3(1, 1, 1);
                    iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(EndPosition.x * scaleX, EndPosition.y, EndPosition.z), "time", 1f, "easetype", iTween.EaseType.easeInQuad));
                    iTween.FadeTo(gameObject, iTween.Hash("alpha", 0, "time", 5f, "easetype", iTween.EaseType.linear));
                    // Reset at 1.6 seconds runs after the 1 second move but before the 5 second
                    // fade ends.
                    Invoke("Reset", 1.6f);
                    _state = ScaleState.Normal;
                }
                break;
            case ScaleState.Fade:
                break;
        }
    }

    public void StartState()
    {
        _state = ScaleState.Up;
    }

    public void Reset()
    {
        float width = Camera.main.GetScreenWidth();
        float height = Camera.main.GetScreenHeight();
        var scaleX = width / height / 1.5f;

        gameObject.transform.localScale = new Vector3(0, 0, 0);
        iTween.FadeTo(gameObject, iTween.Hash("alpha", 1, "time", 0f, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(StartPosition.x * scaleX, StartPosition.y, StartPosition.z), "time", 0f, "easetype", iTween.EaseType.easeInQuad));
    }
}
