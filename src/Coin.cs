/*
 * Flies a coin toward TV raised 28 units while shrinking it with a spring ease, then destroys the
 * object through Over when the move ends.
 */
using System;
using UnityEngine;


public class Coin : MonoBehaviour 
{
    public Coin()
    {

    }
	
    private void Start () 
    {
    
    }

    public Vector3 TV
    {
        get;
        set;
    }
	
    private void Update () 
    {
    
    }	

    private void JumpOver()
    {
        var random = new System.Random(StarControl.GetRandomSeed());

        // Duration is (0.5 + 0.1k) * 3 for k from 0 to 4, so 1.5 to 2.7 s. The delay is 0.1 or 0.2
        // s because Next(1, 3) returns 1 or 2.
        var time = 0.5f + 0.1f * random.Next(0, 5);
        time *= 3;

        iTween.MoveTo(gameObject, iTween.Hash(new object[] 
                                                                {
                                                                    "position",TV + new Vector3(0, 28, 0), 
                                                                    "delay" , 0.1f * random.Next(1,3) , 
                                                                    "time" , time , 
                                                                    "easetype" ,iTween.EaseType.spring,
                                                                    "oncomplete" , "Over"
                                                                }));

        iTween.ScaleTo(gameObject, new Vector3(0.5f, 0.5f, 1), time);

    }

    private void CarnageCoinOver()
    {
        System.Random random = new System.Random(StarControl.GetRandomSeed());

        // Shorter variant: 0.2, 0.7 or 1.2 s for k from 0 to 2, ending at scale 0.3.
        var time = 0.2f + 0.5f * random.Next(0, 3);

        iTween.MoveTo(gameObject, iTween.Hash(new object[] 
                                                                {
                                                                    "position",TV + new Vector3(0, 28, 0), 
                                                                    "delay" , 0.1f * random.Next(1,3) , 
                                                                    "time" , time , 
                                                                    "easetype" ,iTween.EaseType.spring , 
                                                                    "oncomplete" , "Over"
                                                                }));

        iTween.ScaleTo(gameObject, new Vector3(0.3f, 0.3f, 1), time);
    }

    /// <summary>
    /// Reached through iTween's oncomplete on this object, so the coin removes itself when its move
    /// finishes.
    /// </summary>
    private void Over()
    {
        Destroy(this.gameObject);
    }
}
