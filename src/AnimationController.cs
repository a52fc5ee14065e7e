/*
 * Plays a looping timeline on the attached PackedSprite. Anim0 starts after starttime and Anim2
 * starts 6.4 seconds later. Three seconds after that, the clock and starttime are reset to zero,
 * so only the first cycle is delayed.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour 
{
    private PackedSprite self;
    int state;
    float timeline;
    public float starttime;
   
	// Use this for initialization
	void Start () 
    {
        state = 0;
        timeline = 0.0f;
        // Start must run before Update, because every animation call goes through self.
        self = gameObject.GetComponent<PackedSprite>();
	}
	
	// Update is called once per frame
	void Update () 
    {
        timeline += Time.deltaTime;
        switch (state)
        {
            case 0:
                // Anim0 waits until starttime has passed.
                if (timeline > starttime)
                {
                    self.PlayAnim("Anim0");
                    state++;
                }
                break;
            case 1:
                if (timeline > starttime + 6.4f)
                {
                    self.PlayAnim("Anim2");
                    state++;
                }
                break;
            case 2:
                if (timeline >= starttime + 9.4f)
                 {
                    timeline = 0.0f;
                    // Zeroing starttime changes the length of later cycles. For example, with
                    // starttime 2 the first cycle resets at 11.4 s and the next at 9.4 s, unless
                    // starttime is set again.
                    starttime = 0.0f;
                    state = 0;
 
                }
                break;
            default:
                break;
        }
	}
}
