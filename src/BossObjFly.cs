/*
 * Moves the object once, in local coordinates, from (StartX, StartY) to (EndX, EndY) at a constant
 * z over MoveTime seconds, then destroys it.
 */
using UnityEngine;

public class BossObjFly : MonoBehaviour {
    public float StartX, EndX, StartY, EndY, z;
    public float MoveTime;
	void Start () {
        gameObject.transform.localPosition = new Vector3(StartX, StartY, z);
        MoveTo();
	}
    void Update() { 
        
    }
    void MoveTo()
    {
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(EndX, EndY, z), "islocal", true, "time", MoveTime, "easetype", iTween.EaseType.linear, "oncomplete", "Destroy")); 
    }
    /// <summary>
    /// iTween's oncomplete calls this method by its name; it destroys this object.
    /// </summary>
    void Destroy(){
        Destroy(gameObject);
    }
}
