/*
 * Slides a result panel in and raises Over three seconds after the slide ends; the write-only
 * TotalDamage and MacheteMonsterBlood properties show their integers as text on the children
 * "number0" and "number1".
 */
using UnityEngine;

public class MacheteMonsterResultPanel : MonoBehaviour {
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
	
	public int TotalDamage
	{
		set{ gameObject.transform.FindChild("number0").GetComponent<SpriteText>().Text = value.ToString();}
	}
	
	public int MacheteMonsterBlood
	{
		set{ gameObject.transform.FindChild("number1").GetComponent<SpriteText>().Text = value.ToString();}
	}
	
	private void Stop()
	{
		Invoke("SetOver",3f);
	}
	
	private void SetOver()
	{
		Over = true;
	}
	
	public bool Over {get; set;}
}
