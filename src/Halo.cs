/*
 * Pulses the halo's alpha between 1 and 0.5, 0.5 s each way, through iTween callbacks that start
 * in Start. FadeOut0 fades to 0 over 1 s; when fade0 is true the chain stops there, because FadeIn
 * and FadeOut then do nothing.
 */
using UnityEngine;

public class Halo : MonoBehaviour {
    public bool fade0;
	void Start () {
        FadeOut();
	}

	void Update () {
	}

    private void FadeIn() {
        if (!fade0) {
            iTween.FadeTo(gameObject, iTween.Hash("alpha", 1f, "time", 0.5f, "easetype", iTween.EaseType.easeInBack, "oncomplete", "FadeOut"));
        }
    }

    private void FadeOut() {
        if (!fade0) {
            iTween.FadeTo(gameObject, iTween.Hash("alpha", 0.5f, "time", 0.5f, "easetype", iTween.EaseType.easeInBack, "oncomplete", "FadeIn"));
        }
    }

    public void FadeOut0() {
        iTween.FadeTo(gameObject, iTween.Hash("alpha", 0f, "time", 1f, "easetype", iTween.EaseType.easeInBack, "oncomplete", "FadeOut"));
    }
}
