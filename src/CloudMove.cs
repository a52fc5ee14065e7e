/*
 * Slides the object between EndX and StartX at a fixed y and z, each leg taking Time seconds at
 * constant speed. MoveTo and MoveBack name each other as iTween's oncomplete callback, so a single
 * call to MoveTo starts an endless back-and-forth.
 */
using UnityEngine;

public class CloudMove : MonoBehaviour {

    public float StartX;
    public float EndX;
    public float y;
    public float z;
    public float Time;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
       
	}

    void MoveBack()
    {
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(StartX, y, z), "time", Time, "easetype", iTween.EaseType.linear, "oncomplete", "MoveTo"));
    }
    public void MoveTo()
    {
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(EndX, y, z), "time", Time, "easetype", iTween.EaseType.linear, "oncomplete", "MoveBack"));
    }
}
