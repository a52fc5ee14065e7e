/*
 * Holds three static designation tables of 18 entries each, and maps between a table index and a
 * DesignationsType by casting the index. DefaultDesignations builds the per-player unlock map, and
 * CanGetWhatDesignation later scans that map for the first locked entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DesignationCheck
{
	public int Type { get; set; }
	public string Output { get; set; }
}

public class DesignationsHandler
{
    /// <summary>
    /// These entries are encoded, and GetTypeFromText compares raw text against them without
    /// decoding it first.
    /// </summary>
    public static string[] designations_en = { "5Yid5a2m6ICF", "6b6f5b+N6ICF", "6bmk6KGM6ICF", "6b6Z5oiY5aOr", "56We6aqR5aOr", "5Zyj56Wt5biI", "6YeO6Juu5bGg5aSr", "5oiY5Zyw6Iux6ZuE", "5Lib5p6X54yO5Lq6", "6buR5pqX5ZCb546L", "5YWJ5piO5L2/5b6S", "55a+6aOO5oiY56We", "5oG26a2U54up54yO6ICF", "5rKJ6buY5oyR5oiY6ICF", "6KGA5oiu56C05Z2P6ICF", "6aWl6aW/6KeF6aOf6ICF", "5Yaw5bCB6Ziy5b6h6ICF", "5a2k54us5ryr5q2l6ICF" };
    public static int[] designations_level = { 0, 50, 53, 56, 59, 62, 65, 68, 71, 74, 77, 80, 83, 86, 89, 92, 95, 98 };
	public static int[] designations_maxcount = {0, 0, 0, 0, 0 , 0, 300, 200, 100, 90, 80, 70, 60, 50, 40, 30, 20, 10};

	public static string DesignationsTypeUTF8DeCode (string utf8Text)
	{
        return InsectsWarDataInterface.Instance.UTF8DeCode(utf8Text);
	}

	public static DesignationsType CanGetWhatDesignation (int targetLevel)
	{
		// Stays DT000 when every designation is unlocked or the map is empty.
		DesignationsType CanGetWhatDesignation = DesignationsType.DT000;
		foreach (KeyValuePair<DesignationsType, bool> item in GameInfo.localPlayer.PlayerDesignations) {
			if (!item.Value) {
				CanGetWhatDesignation = item.Key;
				Debug.Log ("D:" + item.Key.ToString ());
				break;
			}
		}
		return CanGetWhatDesignation;
	}

	public static DesignationsType GetTypeFromText (string text)
	{
		// DT001 is returned if nothing matches, and because the loop does not break, the last
		// matching index wins.
		DesignationsType targetType = DesignationsType.DT001;
		for (int i = 0; i < designations_en.Length; i++) {
			if (designations_en[i].Equals (text)) {
				targetType = (DesignationsType)i;	
			}
		}
		return targetType;
	}

    public static Dictionary<DesignationsType, bool> DefaultDesignations()
    {
        Dictionary<DesignationsType, bool> my_designations = new Dictionary<DesignationsType, bool>();
        for (int i = 0; i < DesignationsHandler.designations_en.Length; i++)
        {
            // Only the entry for index 0 starts true, and the other 17 start false.
            my_designations.Add((DesignationsType)i, i == 0 ? true : false);
        }
        return my_designations;
    }
}
