/*
 * Spins the object by chaining 5-second linear iTween rotations to z = 720 through the RotationTo
 * callback while IsLoop is set. StartRotate begins the chain, and StopFade clears IsLoop, so the
 * chain ends after the current rotation.
 */
using UnityEngine;

public class Rotation : MonoBehaviour {

    public bool IsLoop;
    public Vector3 rotation;
    public float time;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

    void RotationTo()
    {
        if (IsLoop)
        {
            rotation.z = 720; 
            iTween.RotateTo(gameObject, iTween.Hash("rotation", rotation, "time", 5, "easetype", iTween.EaseType.linear, "oncomplete", "RotationTo"));
        }
    }

    public void StartRotate()
    {
        IsLoop = true;
        RotationTo();
    }

    public void StopFade()
    {
        IsLoop = false;
    }
}
