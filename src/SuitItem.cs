/*
 * Switches one suit tier entry between locked, unlocked and completed looks by swapping the z
 * depth of two island objects and scaling overlays. SetChallenge and SetUnlocking add a looping
 * fireworks animation that timed Invoke calls later stop.
 */
using UnityEngine;

public class SuitItem : MonoBehaviour
{
    public GameObject Island1;
    public GameObject Island2;
    public GameObject HaveChallenge;
    public GameObject SuitImage;
    public PackedSprite Fireworks;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Island1 goes to z -1 and Island2 to z 6; SetLock swaps these depths and also hides
    /// HaveChallenge.
    /// </summary>
    public void SetUnlock()
    {
        Island1.transform.localPosition = new Vector3(0, 0, -1);
        Island2.transform.localPosition = new Vector3(0, 0, 6);
    }

    public void SetLock()
    {
        Island2.transform.localPosition = new Vector3(0, 0, -1);
        Island1.transform.localPosition = new Vector3(0, 0, 6);
        HaveChallenge.transform.localScale = new Vector3(0, 0, 0);
    }

    public void SetHaveChallenge()
    {
        Island1.transform.localPosition = new Vector3(0, 0, -1);
        Island2.transform.localPosition = new Vector3(0, 0, 6);
        Fireworks.transform.localScale = new Vector3(0, 0, 0);
        SuitImage.transform.localScale = new Vector3(0, 0, 0);
        HaveChallenge.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Animated form of the completed state: the suit image fades to alpha 0 over 1 second, and at
    /// 1.1 seconds ChallengeStop moves HaveChallenge and stops the fireworks.
    /// </summary>
    public void SetChallenge()
    {
        Island1.transform.localPosition = new Vector3(0, 0, -1);
        Island2.transform.localPosition = new Vector3(0, 0, 6);
        Fireworks.PlayAnim("P1", 0);
        Fireworks.SetAnimCompleteDelegate(Repeat);
        iTween.FadeTo(SuitImage, iTween.Hash("alpha", 0f, "time", 1f, "easetype", iTween.EaseType.linear));
        HaveChallenge.transform.localScale = new Vector3(1, 1, 1);
        Invoke("ChallengeStop", 1.1f);
    }

    /// <summary>
    /// Registering itself again as the completion delegate keeps P1 looping until StopAnim is
    /// called.
    /// </summary>
    void Repeat(SpriteBase sprite)
    {
        Fireworks.PlayAnim("P1", 0);
        Fireworks.SetAnimCompleteDelegate(Repeat);
    }

    private void ChallengeStop()
    {
        HaveChallenge.transform.localPosition = new Vector3(0, 10, -4);
        Fireworks.StopAnim();
    }

    public void SetUnlocking()
    {
        Fireworks.PlayAnim("P1", 0);
        Fireworks.SetAnimCompleteDelegate(Repeat);
        // UnlockStop at 1.1 seconds ends the fireworks just before SetUnlock runs at 1.15 seconds.
        Invoke("UnlockStop", 1.1f);
        Invoke("SetUnlock", 1.15f);
    }

    private void UnlockStop()
    {
        Fireworks.StopAnim();
    }
}
