using UnityEngine;

public class GameOverPanel : MonoBehaviour {
	// Use this for initialization
	void Start ()
	{
		// 滑进来
		iTween.MoveTo(this.gameObject,iTween.Hash("position", new Vector3(0f, -20f, gameObject.transform.localPosition.z),"time",0.8f,"easetype",iTween.EaseType.spring,
			"oncomplete","Stop"));
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Over follows 5 seconds after the slide ends, longer than the 3 seconds the other panels
	/// wait.
	/// </summary>
	private void Stop()
	{
		Invoke("SetOver",5f);
	}
	
	private void SetOver()
	{
		Over = true;
	}
	
	public bool Over {get; set;}
}
