/*
 * Shows a no-network notice. Start either tilts it about 90 degrees around x for LOADING or places
 * it 2 units beyond TCamera along z for ORDINARY, then scales it to 0.58 over 1.8 seconds. A click
 * whose ray from TCamera hits OkButton sets GameInfo.NoNetWork and quits.
 */
using UnityEngine;

public class NoNetwork : MonoBehaviour {
	public Type ShowType;
	public GameObject OkButton;
	
	private Camera _tcamera;
	public Camera TCamera
	{
		get{ return _tcamera;}
		set{ _tcamera = value;}
	}

	public enum Type
	{
		LOADING,
		ORDINARY
	}
	// Use this for initialization
	void Start ()
	{
		switch(ShowType)
		{
		case Type.LOADING:
			gameObject.transform.rotation = new Quaternion(0.7f, 0f, 0f, 0.7f);
			break;
		case Type.ORDINARY:
			// TCamera must be assigned before Start; it is read here and again for every click in
			// Update.
			gameObject.transform.position = new Vector3(0f,TCamera.transform.position.y, TCamera.transform.position.z + 2f);
			break;	
		}
		iTween.ScaleTo(gameObject, new Vector3(0.58f, 0.58f, 1f), 1.8f);
	}
	
	// Update is called once per frame
	void Update () 
	{	
		// Ok button
		if (Input.GetMouseButtonDown(0))
		{
			Ray _ray = TCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit _hit;
				
			if (Physics.Raycast(_ray, out _hit))
			{
				if(_hit.collider.gameObject == OkButton)
				{
					GameInfo.NoNetWork = true;
					Application.Quit();
					Debug.Log("Application.Quit()");
				}
			}
		}
	}
}
