/*
 * On each GUI event, counts every loaded object by runtime type name and sorts the counts from
 * largest to smallest. When Write Log is pressed, it writes one log line per type with its count.
 */
using System.Collections.Generic;
using UnityEngine;

public class DetectLeaks : MonoBehaviour
{
    void OnGUI()
    {
		Object[] s = (Object[])Object.FindObjectsOfType(typeof(Object));
        Dictionary<string, int> dict = new Dictionary<string, int>();

        foreach (Object o in s)
        {
            string name = o.GetType().ToString();
            if (dict.ContainsKey(name)) dict[name]++;
			else dict[name] = 1;
        }

        List<KeyValuePair<string, int>> list = new List<KeyValuePair<string, int>>(dict);

        // Comparing nextPair against firstPair reverses the usual order, so the list runs from the
        // highest count down. List.Sort is unstable, so types with equal counts have no fixed
        // order.
        list.Sort(
            delegate(KeyValuePair<string, int> firstPair, KeyValuePair<string, int> nextPair)
            { return nextPair.Value.CompareTo(firstPair.Value); }
            );
        foreach (KeyValuePair<string, int> pair in list)
        {
        }
		if(GUILayout.Button("Write Log"))
		{
			foreach (KeyValuePair<string, int> pair in list)
			{
				Debug.Log(pair.Key + ": " + pair.Value);
			}
		}
    }

	static System.Comparison<KeyValuePair<string, int>> cn;
}
