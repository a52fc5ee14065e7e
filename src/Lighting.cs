/*
 * Keeps the lighting sprite invisible, with scale 0 and alpha 0 applied at once, until
 * PlayLighting fades it in and grows it to full size over 1 s.
 */
using UnityEngine;

public class Lighting : MonoBehaviour {

	void Start () {
        gameObject.transform.localScale = new Vector3(0f, 0f, 0f);
        iTween.FadeTo(gameObject, iTween.Hash("alpha", 0f, "time", 0f, "easetype", iTween.EaseType.easeInBack));
	}

	void Update () {
	
	}

    public void PlayLighting() {
        iTween.FadeTo(gameObject, iTween.Hash("alpha", 1f, "time", 1f, "easetype", iTween.EaseType.easeInBack));
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 1f, "easetype", iTween.EaseType.easeInOutQuad));
    }
}
