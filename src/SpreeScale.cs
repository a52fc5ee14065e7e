/*
 * Pulses the scale between 0.8 and 1, 0.3 s each way, with Scale1 and Scale2 calling each other
 * through iTween callbacks. StopScale restores full scale and sets isStop so the chain ends;
 * StartScale clears the flag and restarts the pulse.
 */
using UnityEngine;

public class SpreeScale : MonoBehaviour {
    public bool isStop;

	void Start () {
	
	}

	void Update () {
	    
	}

    public void Scale1() {
        if (!isStop) {
            iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0.8f, 0.8f, 0.8f), "time", 0.3f,"easetype",iTween.EaseType.linear,"oncomplete","Scale2"));
        }
    }

    private void Scale2() {
        if (!isStop) {
            iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.3f,"easetype",iTween.EaseType.linear,"oncomplete","Scale1"));
        }
    }

    public void StopScale() {
        iTween.Stop(gameObject, "scale");
        gameObject.transform.localScale = new Vector3(1f,1f,1f);
        isStop = true;
    }

    public void StartScale() {
        isStop = false;
        Scale1();
    }
   
}
