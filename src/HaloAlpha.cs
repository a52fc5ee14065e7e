using UnityEngine;

/// <summary>
/// Keeps the object's alpha bouncing between 0.5 and 1. Each fade starts the other through
/// oncomplete, so the loop never stops.
/// </summary>
public class HaloAlpha : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        FadeOut();
	}
	
	// Update is called once per frame
	void Update ()
    {

	}

    void FadeOut()
    {
        // "FadeIn" is looked up by name, so renaming that method breaks the loop.
        iTween.FadeTo(gameObject, iTween.Hash("alpha", 0.5f, "time", 0.3f, "easetype", iTween.EaseType.easeInOutBack, "oncomplete", "FadeIn"));
    }

    void FadeIn()
    {
        iTween.FadeTo(gameObject, iTween.Hash("alpha", 1.0f, "time", 0.3f, "easetype", iTween.EaseType.easeInOutBack, "oncomplete", "FadeOut"));
    }
}
