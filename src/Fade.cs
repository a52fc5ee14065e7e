/*
 * Makes the object's alpha breathe between two values. StartFade sets IsLoop and fades to fadeout
 * on an easeInBack curve. From then on, FadeIn and FadeOut call each other through iTween's
 * oncomplete, fading linearly to fadein and fadeout over time seconds each. StopFade clears
 * IsLoop, so the chain ends at the next callback, and starts a zero-time fade to full opacity.
 */
using UnityEngine;

public class Fade : MonoBehaviour {

    public bool IsLoop;
    public float fadein;
    public float fadeout;
    public float time;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void FadeIn()
    {
        // Checking IsLoop inside each callback is what ends the chain after StopFade.
        if (IsLoop)
            iTween.FadeTo(gameObject, iTween.Hash("alpha", fadein,
                                                    "time", time,
                                                    "easetype", iTween.EaseType.linear,
                                                    "oncomplete", "FadeOut"));
    }

    void FadeOut()
    {
        if (IsLoop)
            iTween.FadeTo(gameObject, iTween.Hash("alpha", fadeout,
                                                    "time", time,
                                                    "easetype", iTween.EaseType.linear,
                                                    "oncomplete", "FadeIn"));
    }

    public void StartFade()
    {
        IsLoop = true;
        iTween.FadeTo(gameObject, iTween.Hash("alpha", fadeout,
                                                "time", time,
                                                "easetype", iTween.EaseType.easeInBack,
                                                "oncomplete", "FadeIn"));
    }

    public void StopFade()
    {
        IsLoop = false;
        iTween.FadeTo(gameObject, iTween.Hash("alpha", 1f,
                                                "time", 0,
                                                "easetype", iTween.EaseType.easeInBack));
    }

}
