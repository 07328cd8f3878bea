/*
 * Holds the StrengthMaterial list built from bag items, indexed the same way as the grid cells.
 * AddMaterial and RemoveMaterial range-check the index, then act on the element at that index.
 * ResetStrengthMaterialList commits pending use: each material's ceiling becomes its current
 * count, and materials with nothing left are dropped. Dropping shifts the indices of later
 * entries, so callers reload the grid afterwards. GetStrengthMaterialList returns a fresh array
 * each call.
 */
using System.Collections.Generic;
using UnityEngine;

public class StrengthMaterialLibrary
{
    List<StrengthMaterial> strengthMaterialList = new List<StrengthMaterial>();
    /// <summary>
    /// Scratch list filled during a reset. Removing items after the loop keeps the index loop from
    /// skipping entries as the list shrinks.
    /// </summary>
    List<StrengthMaterial> removeStrengthMaterialList = new List<StrengthMaterial>();

    public StrengthMaterial GetStrengthMaterial(int _index)
    {
        if (_index < 0 || _index >= strengthMaterialList.Count)
        {
            return null;
        }

        return strengthMaterialList[_index];
    }

    public int GetStrengthMaterialListCount()
    {
        if (null == strengthMaterialList)
        {
            return 0;
        }

        return strengthMaterialList.Count;
    }

    public void SetStrengthMaterialList(List<BagItem> _bagItemList)
    {
        strengthMaterialList.Clear();

        for (int i = 0; i < _bagItemList.Count; ++i)
        {
            // Each material starts with its bag count as both the free count and the ceiling.
            strengthMaterialList.Add(new StrengthMaterial((int)_bagItemList[i].id, (int)_bagItemList[i].gid, _bagItemList[i].num));
        }
    }

    public StrengthMaterial[] GetStrengthMaterialList()
    {
        return strengthMaterialList.ToArray();
    }

    public void ResetStrengthMaterialList()
    {
        if (null == strengthMaterialList)
        {
            Debug.LogError("strengthMaterialList value null");
            return;
        }

        removeStrengthMaterialList.Clear();
        for (int i = 0; i < strengthMaterialList.Count; ++i)
        {
            strengthMaterialList[i].ResetStrengthMaterial();
            if (strengthMaterialList[i].IsNullOrEmpty)
            {
                removeStrengthMaterialList.Add(strengthMaterialList[i]);
                continue;
            }
        }

        for (int i = 0; i < removeStrengthMaterialList.Count; ++i)
        {
            // Removes by reference, so each collected material leaves the main list.
            strengthMaterialList.Remove(removeStrengthMaterialList[i]);
        }
    }

    public bool AddMaterial(StrengthMaterial _strengthMaterial, int _index)
    {
        if (null == strengthMaterialList)
        {
            Debug.LogError("strengthMaterialList value null");
            return false;
        }

        if (_index < 0 || _index >= strengthMaterialList.Count)
        {
            Debug.LogError("index value error");
            return false;
        }

        // The passed material object is not used; the index alone picks the element.
        return strengthMaterialList[_index].AddStrengthMaterial();
    }

    public bool RemoveMaterial(StrengthMaterial _strengthMaterial, int _index)
    {
        if (null == strengthMaterialList)
        {
            Debug.LogError("strengthMaterialList value null");
            return false;
        }

        if (_index < 0 || _index >= strengthMaterialList.Count)
        {
            Debug.LogError("_index value null");
            return false;
        }

        // Gives back one unit, and fails when the material is already at its ceiling.
        return strengthMaterialList[_index].RemoveStrengthMaterial();
    }

}
