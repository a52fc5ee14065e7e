/*
 * Shows one child at a time by scaling. Start hides every child but child 0, and MaxPointSelect
 * shows the child at index and hides the rest, hiding all when index is out of range.
 */
using UnityEngine;

public class ScrollMaxPoint : MonoBehaviour
{

    void Start()
    {
        for (int i = 1; i < transform.GetChildCount(); i++)
        {
            transform.GetChild(i).localScale = new Vector3(0, 0, 0);
        }
    }


    void Update()
    {

    }


    public void MaxPointSelect(int index)
    {
        for (int i = 0; i < transform.GetChildCount(); i++)
        {
            if (index == i)
            {
                transform.GetChild(i).localScale = new Vector3(1, 1, 1);
            }
            else
            {
                transform.GetChild(i).localScale = new Vector3(0, 0, 0);
            }

        }
    }
}
