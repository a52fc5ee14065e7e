/*
 * Bobs the object up and down without end: iTween moves it linearly in world space between y -1
 * and y -5 at x 59, 0.8 seconds each way, and each move's oncomplete starts the other.
 */
using UnityEngine;

public class BossMove : MonoBehaviour {

	void Start () 
    {
        Up();
	}

    void Update()
    {

    }

    void Up()
    {
        iTween.MoveTo(gameObject, iTween.Hash("position",new Vector3(59, -1, -1), "time", 0.8f, "easetype",iTween.EaseType.linear,"oncomplete","Down"));  
    }

    void Down()
    {
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(59, -5, -1), "time", 0.8f,"easetype",iTween.EaseType.linear ,"oncomplete","Up"));
    }
}
