/*
 * Plays child sprite animations on staggered delays, then switches its own GameObject off. Start
 * hides every action and converts each start frame into a delay. Update advances a timer per
 * action and starts each PackedSprite when its delay is reached. Once every sprite is hidden and
 * every delay has passed, it clears the timers and marks and deactivates the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class AEScript : MonoBehaviour
{
    public GameObject[] ACTIONS = new GameObject[0];                //所有动作

    public float[] ACTION_FRAME = new float[0];                     //动作动画需要开始的帧索引

    public float[] ACTION_FPS_ARR = new float[0];                   //动作fps

    float[] START_TIMES;                                            //动作开始时间

    float[] TIME_SPACES;                                            //时间间隔

    List<bool> ACTION_MARK = new List<bool>();                      //动作标记

    void Start()
    {
        for (int i = 0; i < ACTIONS.Length; i++)
        {
            ACTIONS[i].SetActiveRecursively(false);
        }

        // ACTIONS, ACTION_FRAME and ACTION_FPS_ARR are read with the same index, so they need
        // equal lengths.
        START_TIMES = new float[ACTION_FPS_ARR.Length];
        TIME_SPACES = new float[ACTION_FPS_ARR.Length];

        for (int i = 0; i < ACTION_FPS_ARR.Length; i++)
        {
            // The delay in seconds is the frame divided by fps: frame 12 at 24 fps gives 0.5 s. An
            // fps of 0 gives a non-finite delay that the later >= check never passes.
            START_TIMES[i] = (1f / ACTION_FPS_ARR[i]) * ACTION_FRAME[i];
            ACTION_MARK.Add(false);
        }
    }

    void Update()
    {
        bool send_over = true;

        for (int i = 0; i < ACTION_MARK.Count; i++)
        {
            if (!ACTION_MARK[i])
            {
                TIME_SPACES[i] += Time.deltaTime;

                if (TIME_SPACES[i] >= START_TIMES[i])
                {
                    ACTIONS[i].SetActiveRecursively(true);
                    ACTIONS[i].GetComponent<PackedSprite>().Hide(false);
                    ACTIONS[i].GetComponent<PackedSprite>().DoAnim(0);

                    ACTION_MARK[i] = true;
                }
            }
        }

        for (int i = 0; i < ACTIONS.Length; i++)
        {
            if (!ACTIONS[i].GetComponent<PackedSprite>().IsHidden() || TIME_SPACES[i] < START_TIMES[i])
            {
                if (send_over)
                {
                    send_over = false;
                    break;
                }
            }
        }

        if (send_over)
        {
            // Start runs only once per component, so zeroing the timers and marks here is what
            // lets the sequence replay from the beginning when the object is activated again.
            for (int i = 0; i < TIME_SPACES.Length; i++)
            {
                TIME_SPACES[i] = 0;
                ACTION_MARK[i] = false;
            }

            gameObject.SetActiveRecursively(false);
        }
    }
}
