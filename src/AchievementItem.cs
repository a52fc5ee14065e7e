/*
 * Switches one achievement entry between a locked look and an unlocked look. It does this by
 * scaling four child objects to zero to hide them, or to one to show them, and never deactivates
 * them.
 */
using UnityEngine;

public class AchievementItem : MonoBehaviour 
{
    public GameObject IsAchievement;
    public GameObject Lock; 
    public GameObject Logo;
    public GameObject NotAchievement;

    void Start()
    {

    }

    void Update()
    {
        
    }


    /// <summary>
    /// Locked shows NotAchievement and Lock and hides IsAchievement and Logo. UnLockItem is the
    /// exact mirror, so calling one fully undoes the other.
    /// </summary>
    public void LockItem()
    {
        IsAchievement.transform.localScale = new Vector3(0, 0, 0);
        Logo.transform.localScale = new Vector3(0, 0, 0);
        NotAchievement.transform.localScale = new Vector3(1, 1, 1);
        Lock.transform.localScale = new Vector3(1, 1, 1);
    }
    public void UnLockItem()
    {
        NotAchievement.transform.localScale = new Vector3(0, 0, 0);
        Lock.transform.localScale = new Vector3(0, 0, 0);
        IsAchievement.transform.localScale = new Vector3(1, 1, 1);
        Logo.transform.localScale = new Vector3(1, 1, 1);
    }
}
