using UnityEngine;

public class ExpIconOnComplete : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	/// <summary>
	/// Meant as an iTween oncomplete target; it needs a "SeniorRewards(Clone)" object with an
	/// EXPICON child, then removes this object.
	/// </summary>
	private void ShakeExpIcon()
	{
		GameObject expViewer = GameObject.Find("SeniorRewards(Clone)").transform.FindChild("EXPICON").gameObject;
		iTween.ShakePosition(expViewer, iTween.Hash("amount", new Vector3(0f, 1f, 0f), "time", 0.1f));
		
		Destroy(this.gameObject);
	}
	
}
