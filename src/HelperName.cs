/*
 * Fills one helper row with a name and shows the helped marker only when IsHelp is 2; any other
 * value hides it.
 */
using UnityEngine;

public class HelperName : MonoBehaviour {
    public SpriteText F_HelperName;
    public GameObject Mail_HasHelped;

	void Start () 
    {
	}

	void Update () 
    {
	}

    public void SetHelperInfo(string name, int IsHelp) 
    {
        F_HelperName.Text = name;
        if (IsHelp == 2)
        {
            Mail_HasHelped.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else
        {
            Mail_HasHelped.transform.localScale = new Vector3(0f, 0f, 0f);
        }
    }

    public void ClearInfo() 
    {
        // Only the name is cleared; the marker keeps its scale.
        F_HelperName.Text = string.Empty;
    }
}
