/*
 * Pulses the object's scale between 0.9 and 1.1, taking one second per leg, while the object is
 * active. Update starts the loop on the first active frame, and turnBig and turnSmall then call
 * each other through iTween's oncomplete. OnDisable pauses the tween and clears isNew, so the next
 * activation resumes and restarts the loop.
 */
using UnityEngine;

public class ChangeScale : MonoBehaviour {

    bool isNew;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (gameObject.active && !isNew)
        {
            isNew = true;
            iTween.Resume(gameObject);
            turnBig();
        }
	}

    void turnSmall()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0.9f, 0.9f, 0.9f), "time", 1.0f, "easetype", iTween.EaseType.linear, "oncomplete", "turnBig"));
    }

    void turnBig()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1.1f, 1.1f, 1.1f), "time", 1.0f, "easetype", iTween.EaseType.linear, "oncomplete", "turnSmall"));
    }

    void OnDisable()
    {
        isNew = false;
        iTween.Pause(gameObject);
    }

}
