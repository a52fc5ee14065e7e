/*
 * Shows an insect's level, experience and a progress bar: SetActiveInsectInfo copies Level into
 * the level label, writes current and maximum experience, and sets the bar's x scale to their
 * ratio.
 */
using UnityEngine;
using Assets.InsectsWarGame;
using InsectsWarGame;
using Assets.OO.Script_OO.Culture;
using Assets.InsectsWarGame.Entity;

public class JinDu : MonoBehaviour {
	public SpriteText DengJi_Num;
	public SpriteText Erp;
	public SpriteText MaxErp;
	public GameObject JinDuTiao;
	public GameObject TargetObj=null;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	public void SetTargetInsectInfo()
	{
	}

	public void SetActiveInsectInfo(InsectData insect)
	{
		SetLevel(insect.Level);
		SetExperience(insect.Experience,insect.CurrentLevelMaxExperience);
		SetJinDuTiao(insect.Experience,insect.CurrentLevelMaxExperience);
	}
	
	void SetLevel(int level)
	{
		DengJi_Num.Text = level.ToString();
	}
	
	void SetExperience(float num,long CurrentLevelMaxExperience)
	{
    	// The cast truncates, so 12.9 experience shows as 12.
    	int Current_Num = (int)num;
		Erp.Text = Current_Num.ToString();
		MaxErp.Text = CurrentLevelMaxExperience.ToString();
	}
	
	void SetJinDuTiao(float num,long CurrentLevelMaxExperience)
	{
		// E.g. 30 of 120 gives 0.25, a quarter-width bar. Zero or negative experience takes the
		// branch below and sets width 0, which also keeps a 0/0 NaN off the bar when the maximum
		// is 0.
		float amount = (float)num/(float)CurrentLevelMaxExperience;
		if(num <= 0)
        {
            JinDuTiao.transform.localScale = new Vector3(0,1,1);
        }
        else
        {
            JinDuTiao.transform.localScale = new Vector3(amount,1,1);
        }
	}

}
