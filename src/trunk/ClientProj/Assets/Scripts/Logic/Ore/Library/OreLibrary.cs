using UnityEngine;
using System.Collections.Generic;

public class OreLibrary
{

    #region message
    /// <summary>
    /// 当前查看的矿坑
    /// </summary>
    int cavesIndex = 0;
    /// <summary>
    /// 生产时间
    /// </summary>
    List<int> produceTime = new List<int>();
    /// <summary>
    /// 矿坑列表
    /// </summary>
    List<Ore.Get.Caves> cavesList = new List<Ore.Get.Caves>();


    #endregion message

    #region API method
    /// <summary>
    /// Sets the caves.
    /// 设置当前查看的矿坑
    /// </summary>
    public void SetCavesIndex(int _cavesIndex)
    {
        if (_cavesIndex < 0)
        {
            Debug.LogError("_cavesIndex value not < 0");
            return;
        }
        if (_cavesIndex >= cavesList.Count)
        {
            Debug.LogError("_cavesIndex value not > cavesList.Count");
            return;
        }
        cavesIndex = _cavesIndex;
    }

    /// <summary>
    /// Adds the caves.
    /// 添加矿坑
    /// </summary>
    public void AddCaves(Ore.Get.Caves _caves)
    {
        if (_caves == null)
        {
            Debug.LogError("_caves value null");
            return;
        }
        if (cavesList == null)
        {
            Debug.LogError("cavesList value null");
            return;
        }

        if (_caves.product == 1)
            produceTime.Add(GetProduceTime(_caves));
        else
            produceTime.Add(-1);

        cavesList.Add(_caves);
    }

    /// <summary>
    /// Adds the caves.
    /// 添加多个矿坑
    /// </summary>
    public void AddCaves(Ore.Get.Caves[] _cavesList)
    {
        if (_cavesList == null)
        {
            Debug.LogError("_cavesList value null");
            return;
        }

        for (int i = 0; i < _cavesList.Length; i++)
        {
            AddCaves(_cavesList[i]);
        }
    }

    /// <summary>
    /// Sets the start produce.
    /// 设置开始生产
    /// </summary>
    public void SetStartProduce(Ore.StartProduce.ResponseData _resp)
    {

        Ore.Get.Caves caves = cavesList[cavesIndex];
        caves.fin = _resp.fin;
        caves.force = _resp.force;
        caves.money = _resp.money;
        caves.product = _resp.product;
        caves.quality = _resp.quality;
        caves.update = _resp.update;
        produceTime[cavesIndex] = GetProduceTime(caves);
    }

    /// <summary>
    /// Sets the ore gather.
    /// 设置收获
    /// </summary>
    public void SetOreGather(Ore.Gather.ResponseData _resp)
    {
        Ore.Get.Caves caves = cavesList[cavesIndex];
        caves.money = 0;
        caves.update = _resp.update;
        if (_resp.quality != 0)
        {
            caves.product = 0;
            caves.quality = _resp.quality;
            produceTime[cavesIndex] = -1;
        }
    }

    /// <summary>
    /// Oreproduces the state.
    /// 某个矿是否在生产
    /// </summary>
    public bool OreProduceState(int _oreIndex)
    {
        if (_oreIndex < 0 || _oreIndex >= cavesList.Count)
        {
            Debug.LogError("_oreIndex value error");
            return false;
        }
        return cavesList[_oreIndex].product == 1 ? true : false;
    }

    /// <summary>
    /// Exists the not produce ore.
    /// 是否存在未生产的矿
    /// </summary>
    public bool ExistNotProduceOre()
    {
        for (int i = 0; i < cavesList.Count; i++)
        {
            if (cavesList[i].product == 0)
            {
                //存在未生产
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Clears the caves list.
    /// 清空矿列表
    /// </summary>
    public void ClearCavesList()
    {
        cavesList.Clear();
    }

    /// <summary>
    /// Clears the produce time.
    /// 清空矿生产时间
    /// </summary>
    public void ClearProduceTime()
    {
        produceTime.Clear();
    }

    /// <summary>
    /// Clears all.
    /// 清空所有矿
    /// </summary>
    public void ClearAll()
    {
        ClearCavesList();
        ClearProduceTime();
    }
    #endregion API method

    #region private method

    /// <summary>
    /// Gets the time of the produce.
    /// 获取生产时间
    /// </summary>
    int GetProduceTime(Ore.Get.Caves _caves)
    {
        int myTime = (int)RoleManager.msInst.current_time;
        int subtract = _caves.update >= _caves.fin || myTime >= _caves.fin ? _caves.fin - _caves.update : myTime - _caves.update;
        return _caves.fin - _caves.update - subtract;
    }
    #endregion private method

    #region API property
    /// <summary>
    /// 当前查看的矿坑
    /// </summary>
    public int CavesIndex
    {
        get
        {
            return cavesIndex;
        }
    }
    /// <summary>
    /// 矿的生产时间
    /// </summary>
    public List<int> ProduceTime
    {
        get
        {
            return produceTime;
        }
    }
    /// <summary>
    /// 矿的列表
    /// </summary>
    public List<Ore.Get.Caves> CavesList
    {
        get
        {
            return cavesList;
        }
    }
    public Ore.Get.Caves[] CavesArray
    {
        get
        {
            return cavesList.ToArray();
        }
    }
    #endregion API property
}
