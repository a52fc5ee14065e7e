/*
 * Tracks which list items fill the worn-equipment slots. Each slot in SelectedGroup has a matching
 * entry at the same index in the static CurrentSelectObj list, which every instance shares. Slot 0
 * takes type 1 equipment and later slots take type 2. DeleteSelect asks the slot itself to clear,
 * while RemoveSelected only empties the shared entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipmentSelectedController : MonoBehaviour
{
    /// <summary>
    /// Static, so it outlives any one controller. Padded to three entries so it can be indexed in
    /// step with SelectedGroup.
    /// </summary>
    public static List<GameObject> CurrentSelectObj = new List<GameObject>();
    public List<GameObject> SelectedGroup;

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// 添加一个装备
    /// </summary>
    /// <param name="icon"></param>
    public void AddSelect(Texture icon, GameObject current, Assets.OO.Script_OO.Culture.EquipmentTable et)    
    {
        // Pads with nulls on first use so that the index writes below are in range for three
        // slots.
        while (CurrentSelectObj.Count < 3) 
        {
            CurrentSelectObj.Add(null);
        }

        // A type 1 item is placed only when slot 0 is hidden, which means empty. Otherwise it is
        // silently not placed.
        if (et.Type == 1 && SelectedGroup[0].GetComponent<EquipmentSelected>().ThisIsHide)
        {
            SelectedGroup[0].GetComponent<EquipmentSelected>().AddSelected(icon, current, et);
            CurrentSelectObj[0] = current;
        }
        else if (et.Type == 2)
        {
            // Fills the first hidden slot from index 1 onward. Setting i to Count ends the loop
            // after one placement.
            for (int i = 1; i < SelectedGroup.Count; i++)
            {
                if (SelectedGroup[i].GetComponent<EquipmentSelected>().ThisIsHide)
                {
                    SelectedGroup[i].GetComponent<EquipmentSelected>().AddSelected(icon, current, et);
                    CurrentSelectObj[i] = current;
                    i = SelectedGroup.Count;
                }
            }
        }
    }

    /// <summary>
    /// 删除一个装备
    /// </summary>
    /// <param name="current"></param>
    public void DeleteSelect(GameObject current)
    {
        for (int i = 0; i < CurrentSelectObj.Count; i++)
        {
            // Compares by reference and visits every entry, so duplicate references each clear
            // their own slot.
            if (CurrentSelectObj[i] == current)  //判断当前要删除化装备对象是否包含在已装备的数组中
            {
                    SelectedGroup[i].GetComponent<EquipmentSelected>().ClickDelete_Min();
            }
        }
    }
    /// <summary>
    /// 把已经装备的 装备清除
    /// </summary>
    /// <param name="current"></param>
    public void RemoveSelected(GameObject current)
    {
        for (int i = 0; i < CurrentSelectObj.Count; i++) 
        {
            if (CurrentSelectObj[i] == current) 
            {
                // Only forgets the reference; the slot's display is left as it is.
                CurrentSelectObj[i] = null;
            }
        }
    }
}
