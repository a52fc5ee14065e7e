/*
 * Shrinks the object to 0.9 scale in 0.1 s, then ping-pongs its scale between 0.9 and 1 every 0.3
 * s without end.
 */
using UnityEngine;


public class ChangAlpha : MonoBehaviour
{

    void Start()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0.9f, 0.9f, 0.9f), "time", 0.1f, "oncomplete", "LoopScale"));
    }
    void LoopScale()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.3f, "looptype",iTween.LoopType.pingPong));
    }
}
