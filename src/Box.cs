using UnityEngine;

public class Box : MonoBehaviour
{

    public Component CMP;

    // Use this for initialization
    void Start()
    {
        // Scale x is set a hair above 1 instead of exactly 1.
        gameObject.transform.localScale = new Vector3(1.0005f, 1, 1);
    }

    // Update is called once per frame
    void Update()
    {
	
    }
}
