/*
 * Plays a one-shot mail animation from MailFly. It fades in over 0.2 s, moves to a fixed point
 * while fading out over 0.6 s, then moves to a second fixed point over 0.8 s while invisible.
 */
using UnityEngine;

public class MailMove : MonoBehaviour {

	void Start () {
        // A zero-time fade hides the object as soon as it starts.
        iTween.FadeTo(gameObject, iTween.Hash("alpha", 0f, "time", 0f, "easetype", iTween.EaseType.easeInBack)); 
	}

	void Update () {

	}

    public void MailFly() {
        FadeIn();
    }

    private void FadeIn() {
        iTween.FadeTo(gameObject, iTween.Hash("alpha", 1f, "time", 0.2f, "easetype", iTween.EaseType.easeInBack,"oncomplete","MoveTo")); 
    }

    private void MoveTo() {
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-70f, -40f, -3f), "time", 0.6f, "easetype", iTween.EaseType.linear,"oncomplete","MoveBack"));
        
        iTween.FadeTo(gameObject, iTween.Hash("alpha", 0f, "time", 0.6f, "easetype", iTween.EaseType.easeInBack));
    }

    private void MoveBack() {
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-40f, -71f, -3f), "time", 0.8f, "easetype", iTween.EaseType.linear));
    }
}
