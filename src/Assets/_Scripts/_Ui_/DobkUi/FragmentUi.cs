/*
 * Lists the fragments of a library and picks which one the FragmentItemUi detail panel shows.
 * SetData rebuilds the list and chooses the item: the one with the DobkUi.dobkShowId id if that is
 * non-zero, otherwise the first open one, or the item at the stored index when nothing forces a
 * new choice. OnDisable resets dobkShowId to 0, so a requested item only applies until the page is
 * hidden. On a plain refresh the list's scroll value is saved and restored across the rebuild.
 */
using UnityEngine;
public class FragmentUi : MonoBehaviour

{ 
  
    public ItemContainer fragmentList;
    public FragmentItemUi fragmentItemUi;
    public DobkUi dobkUi;
    public FragmentItem mItem;
    private int mIndex = -1;
    private FragmentLibrary mLib = null;

    /// <summary>
    /// Ends with mItem set to the given item and passes it to the detail panel; null clears that
    /// panel.
    /// </summary>
    void ShowItem(FragmentItem item)

	{
         if (item != null)
         {
             foreach (FragmentItem index in mLib.mFragmentList)
             {
                 if (index.itemId != item.itemId)
                 {
                     mItem = item;
                 }

             }
         }
         mItem = item;
		fragmentItemUi.ShowItem(mItem);
		
	}
	
	public void ShowSelectItem(FragmentItem item, int index)
	{
        mIndex = index;
		ShowItem(item);
	}

    void OnDisable()
    {
        DobkUi.dobkShowId = 0;
    }

	public void SetData(FragmentLibrary lib,bool bChange)
	{
        mLib = lib;
		// A new choice is made on a change, when nothing is shown yet, when the shown item is no
		// longer in the library, or when a specific id was requested.
		if(bChange||mItem== null||!mLib.hasItem(mItem)||DobkUi.dobkShowId!=0)
        {
            if(mLib.mFragmentList.Count>0)
            {
                bool bFind = false;
                int  index = 0;
                foreach(FragmentItem data in mLib.mFragmentList)
                {
                    // With a requested id, only an id match counts and isOpen is ignored; if there
                    // is no match, nothing is shown.
                    if(DobkUi.dobkShowId!=0)
                    {
                        if(data.itemId == DobkUi.dobkShowId)
                        {
                            mIndex = index;
                            ShowItem(mLib.mFragmentList[mIndex]);
                            bFind = true;
                            break;
                        }
                    }
                    else if (data.isOpen)
                    {
                        mIndex = index;
                        ShowItem(mLib.mFragmentList[mIndex]);
                        bFind = true;
                        break;// we need find first item toget
                    }

                    index++;
                }
                if (!bFind)
                {
                    mIndex = -1;
                    ShowItem(null);
                }
            }
			else
			{
                 mIndex = -1;
                 ShowItem(null);
			}
        }
        else
        {
            // Reuses the stored index, so the library order is expected to be unchanged since the
            // last choice.
            if (mIndex != -1)
            {
                ShowItem(mLib.mFragmentList[mIndex]);
            }
        }
        FragmentListItemUi.selectIndex = mIndex;
        fragmentList.selIndex = mIndex;
        if (lib!=null)
        {
            float pres = 0.0f;
            // Keeps the scroll value only for a plain refresh; after a change or a requested id it
            // is not restored.
            if (!bChange && DobkUi.dobkShowId == 0)
            {
                pres = (fragmentList as GridViewItemContainer).gridView.Value;
            }
            fragmentList.SetData(mLib.mFragmentList.ToArray());
            if (!bChange && DobkUi.dobkShowId == 0)
            {
                (fragmentList as GridViewItemContainer).gridView.Value = pres;
            }
        }
        else
        {
            fragmentList.SetData(null);
        }
	}
	
}
