/*
 * Both parameterless methods load the scene at build index 1.
 */
using UnityEngine;

public class ButtonBehaviourScript : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update () {
	
	}

	void Jump()
	{
		Application.LoadLevel(1);
		print("Click");
	}

    void Jump0X00()
    {
        Application.LoadLevel(1);
    }
}
