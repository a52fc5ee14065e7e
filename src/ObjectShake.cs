/*
 * Shakes its GameObject vertically through iTween: either a 36000-second shake started in Start,
 * or short shakes on request.
 */
using UnityEngine;

public class ObjectShake : MonoBehaviour {
	public bool ShakeOnStart;
	// Use this for initialization
	void Start () {
		if(ShakeOnStart){
			// 36000 seconds is ten hours, so this shake runs for as long as the object normally
			// lives.
			iTween.ShakePosition(gameObject,iTween.Hash("amount",new Vector3(0,1,0),"time",36000f));
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void Shake(){
		// A strong, brief jolt: 1.8 units of vertical travel over 0.12 seconds.
		iTween.ShakePosition(gameObject,iTween.Hash("amount",new Vector3(0,1.8f,0),"time",0.12f));
	}
	/// <summary>
	/// Same vertical shake at 1 unit, lasting as long as the caller asks.
	/// </summary>
	public void Shake(float time){
		iTween.ShakePosition(gameObject,iTween.Hash("amount",new Vector3(0,1f,0),"time",time));
	}
}
