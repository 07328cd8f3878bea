/*
 * ExploreItem keeps a chapter search config id and builds its reward items lazily from that
 * config's drop list. ExploreLibrary is a MonoBehaviour with empty Start and Update.
 */
using PVE.Discovery;
using System.Collections.Generic;
using UnityEngine;

public class ExploreItem
{
    public int id;
    public int leftTimes;

    private List<BagItem> list = new List<BagItem>();

    public ChapterSearchConfig config
    {
        get
        {
            // Looked up on every access, so id must be a valid key of the chapter search configs.
            return ConfigMgr.Instance.ChapterSearch.configs[id];
        }
    }

    /// <summary>
    /// Built on first read and cached; each nonzero drop id becomes a BagItem. If every drop id is
    /// zero, the cache stays empty and is rebuilt on each read. Changing id after the first build
    /// does not refresh it. Each read returns a new array.
    /// </summary>
    public BagItem[] rewardList
    {
        get
        {
            if (list.Count == 0)
            {
                foreach (int temp in config.dropItem)
                {
                    if (temp!=0)
                    {
                        BagItem item = new BagItem((uint)temp,0,1,1);
                        list.Add(item);
                    }
                }
            }
            return list.ToArray();
        }
    }
}

public class ExploreLibrary : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
