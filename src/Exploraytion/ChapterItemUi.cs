/*
 * Shows one chapter page: its name, map texture, star rewards and instance list. SetData merges
 * the player's recorded instances with the chapter's config instances, makes at most one new
 * instance playable, and fills the container. While enabled, it listens for box-open events and
 * refreshes when the event's chapter id matches. GetCurrentItem returns the clickable button of an
 * instance entry.
 */
using System;
using System.Linq;
using UnityEngine;

using ChapterNP;

public class ChapterItemUi : BaseItem
{
    public tk2dUILabel chapterNameObj;
    public ChapterRewardUi rewardUi;
    public ItemContainer instanceContainer;
    public tk2dSpriteFromTexture spriteFromTextureObj;
    public tk2dSpriteFromTexture spriteFromTextureRouteObj;
    public ChapterUi chapterUi;
    /// <summary>
    /// The chapter currently shown; 0 makes SetData leave the view as it is.
    /// </summary>
    private int chapterid;

    private InstanceLibrary instanceLib = new InstanceLibrary();

    void OnEnable()
    {
        Events.msInst.AddEventListener(enumGameEvent.GE_Open_Instance_Box, OpenInstanceBox, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_Open_Chapter_Box, OpenChapterBox, this);
    }

    void OnDisable()
    {
        Events.msInst.RemoveEventListener(this);
    }

    void OpenInstanceBox(object param)
    {
        int chapterid = (int)param;
        if (this.chapterid == chapterid)
        {
            SetData(this.chapterid);
        }
        // The chapter UI is told about every instance-box event, even when the chapter id differs.
        chapterUi.OpenInstanceBox(null);
    }

    void OpenChapterBox(object param)
    {
        int chapterId = (int)param;
        if (chapterid == chapterId)
        {
            SetData(chapterid);
        }
    }

    public override void SetData(System.Object data)
    {
        chapterid = (int)data;

        if (chapterid != 0)
        {
            rewardUi.Show(chapterid);
            instanceLib.ClearAll();
            ChapterItem chapterItem = ChapterManager.msInst.Chapter2Instances.getChapterItem(chapterid);
            // If the chapter has no record yet, a blank item holding only the id is used, so its
            // config can still give the map and name.
            if (chapterItem == null)
            {
                chapterItem = new ChapterItem();
                chapterItem.id = chapterid;
            }
            spriteFromTextureObj.texture = ResPool.msInst.LoadTextureByDefault("UI/Texture/Pic/" + chapterItem.chapterConfig.map);
            spriteFromTextureObj.Create(spriteFromTextureObj.spriteCollectionSize, spriteFromTextureObj.texture, spriteFromTextureObj.anchor);
            instanceLib.AddItemFromLibrary(chapterItem.instanceLibarary);
            instanceLib.Sort();

            // flag becomes true once an instance is playable. If the last recorded instance after
            // sorting is not won, that instance is the playable one, so no new instance is
            // unlocked.
            bool flag = false;
            if (instanceLib.GetItemCount() != 0)
            {
                InstanceItem instanceItem1 = instanceLib.mInstanceList[instanceLib.GetItemCount() - 1];
                if (!instanceItem1.iswin)
                {
                    flag = true;
                }
            }
            foreach (var value in ConfigMgr.Instance.ChapterInstance.configs.Values)
            {
                if (value.chapter == chapterid)
                {
                    // Only config instances with no record are added, as new entries with full
                    // times that are not won.
                    InstanceItem item = chapterItem.instanceLibarary.getInstanceItem(value.id);
                    if (item == null)
                    {
                        item = new InstanceItem();
                        item.id = value.id;
                        item.leftTimes = value.times;
                        item.iswin = false;
                        item.reset = 0;
                        // The first such instance reached in config order whose level the role
                        // meets becomes playable. At role level 10, a next instance needing level
                        // 12 leaves all new entries locked.
                        if (!flag && item.ChapterConfig.level <= RoleManager.msInst.RoleInfo.level)
                        {
                            flag = true;

                            item.canbattle = true;
                        }
                        else
                        {

                            item.canbattle = false;
                        }
                        instanceLib.AddItem(item);
                    }
                }
            }
            instanceLib.Sort();
            instanceContainer.SetData(instanceLib.mInstanceList.ToArray());

            chapterNameObj.text = chapterItem.chapterConfig.name;
        }
    }


  

    /// <summary>
    /// Returns null when no instance is current; index -1 means the current instance. The
    /// background button is returned when active, otherwise the box button.
    /// </summary>
    public tk2dUIItem GetCurrentItem(int index = -1)
    {
        if (InstanceItemUi.CurInstanceIndex < 0)
        {
            return null;
        }
        GameObject obj = instanceContainer.getBaseItem(index == -1? InstanceItemUi.CurInstanceIndex :index) as GameObject;
        if (obj != null)
        {
            InstanceItemUi item = obj.GetComponent<InstanceItemUi>();
            if (item.bgBtn.gameObject.activeSelf)
            {
                return item.bgBtn;
            }
            else
            {
                return item.boxCanOpenObj;
            }

        }
        return null;
    }

}
