/*
 * Counts i down from 3 over the black cover. Each looping one-second scale-up ends in ChangeNum,
 * which decrements i and swaps in the next number's material; at zero ChangeNum stops the tweens.
 * Update then hides the cover and destroys both this object and HowPlay.
 */
using UnityEngine;

public class CountDown : MonoBehaviour
{
    private int i = 3;

    void Start()
    {
        Glitter();
    }

    void Update()
    {
        if (i == 0)
        {
            Invoke("Die", 0);
            MenuController.blackCover.active = false;
        }
    }

    void Die()
    {
        Destroy(GameObject.Find("HowPlay"));
        Destroy(gameObject);
    }

    void Glitter()
    {
        MenuController.blackCover.active = true;
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(16, 16, 1), "time", 1f, "oncomplete", "ChangeNum", "looptype", iTween.LoopType.loop));
        iTween.FadeTo(gameObject, iTween.Hash("alpha", 0, "delay", 0.9f, "time", 0.1f, "looptype", iTween.LoopType.loop));
    }

    void ChangeNum()
    {
        i--;
        if(i>0)
        gameObject.renderer.material = Instantiate(Resources.Load("Adventure/Images/UI/Materials/CountDown"+i.ToString())) as Material;
        else
        iTween.Stop(gameObject);

    }
}
