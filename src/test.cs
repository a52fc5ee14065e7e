using UnityEngine;


public class test:MonoBehaviour
{
    // Use this for initialization
	
    void Start()
    {
		// One day minus the current time of day gives the time left until midnight: at 18:00, 6
		// hours.
		System.TimeSpan ts=new System.TimeSpan(1,0,0,0,0); //（天，时，分，秒，毫秒）
		ts -=System.DateTime.Now.TimeOfDay;                         //获取倒计时的剩余时间
		
		Debug.Log(ts.TotalHours);
		// Adding the time of day back gives one day again, logged as 86400 seconds, give or take
		// the time passed between the two clock reads.
		System.TimeSpan ts1=ts+System.DateTime.Now.TimeOfDay;
		
		Debug.Log((int)ts1.TotalSeconds);
    }

	// Update is called once per frame
	void Update () {
    }
}
