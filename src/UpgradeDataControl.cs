/*
 * Fills an upgrade result panel. For two attributes it writes the old value, the new value and
 * their difference into the child SpriteText labels B0/B1, C0/C1 and D0/D1. It writes the Diamond,
 * Gold and Power amounts, each with a plus sign, into labels under R0, R1 and R2. Start fills the
 * labels once, and Update does nothing, so callers that change the arrays or amounts later must
 * call UpdateData to refresh the display.
 */
using UnityEngine;

public class UpgradeDataControl : MonoBehaviour
{
    public int Diamond;
    public int Gold;
    public int Power;
    /// <summary>
    /// Both attribute arrays need at least two elements. The loops read indexes 0 and 1, so a
    /// shorter array assigned through a property makes them throw IndexOutOfRangeException.
    /// </summary>
    private int[] _old_warInsect_attribute = new int[2];
    public int[] Old_warInsect_attribute
    {
        get { return _old_warInsect_attribute; }
        set { _old_warInsect_attribute = value; }
    }
    private int[] _new_warInsect_attribute = new int[2];
    public int[] New_warInsect_attribute
    {
        get { return _new_warInsect_attribute; }
        set { _new_warInsect_attribute = value; }
    }
    /// <summary>
    /// Recomputed on every refresh as new minus old. For example, old 10 and new 14 give 4, shown
    /// as "+4". A drop, such as old 5 and new 2, gives -3, shown as "+-3".
    /// </summary>
    private int[] _attribute_difference = new int[2];
    // Use this for initialization
    void Start()
    {

        for (int i = 0; i < 2; i++)
        {
            _attribute_difference[i] = _new_warInsect_attribute[i] - _old_warInsect_attribute[i];

            gameObject.transform.FindChild("B" + i).GetComponent<SpriteText>().Text = _old_warInsect_attribute[i].ToString();
            gameObject.transform.FindChild("C" + i).GetComponent<SpriteText>().Text = _new_warInsect_attribute[i].ToString();
            gameObject.transform.FindChild("D" + i).GetComponent<SpriteText>().Text = "+" + _attribute_difference[i].ToString();
        }

        gameObject.transform.FindChild("R0").FindChild("A1").GetComponent<SpriteText>().Text = "+" + Diamond.ToString();
        gameObject.transform.FindChild("R1").FindChild("B1").GetComponent<SpriteText>().Text = "+" + Gold.ToString();
        gameObject.transform.FindChild("R2").FindChild("C1").GetComponent<SpriteText>().Text = "+" + Power.ToString();
    }

    public void UpdateData()
    {
        for (int i = 0; i < 2; i++)
        {
            _attribute_difference[i] = _new_warInsect_attribute[i] - _old_warInsect_attribute[i];

            gameObject.transform.FindChild("B" + i).GetComponent<SpriteText>().Text = _old_warInsect_attribute[i].ToString();
            gameObject.transform.FindChild("C" + i).GetComponent<SpriteText>().Text = _new_warInsect_attribute[i].ToString();
            gameObject.transform.FindChild("D" + i).GetComponent<SpriteText>().Text = "+" + _attribute_difference[i].ToString();
        }
        gameObject.transform.FindChild("R0").FindChild("A1").GetComponent<SpriteText>().Text = "+" + Diamond.ToString();
        gameObject.transform.FindChild("R1").FindChild("B1").GetComponent<SpriteText>().Text = "+" + Gold.ToString();
        gameObject.transform.FindChild("R2").FindChild("C1").GetComponent<SpriteText>().Text = "+" + Power.ToString();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
