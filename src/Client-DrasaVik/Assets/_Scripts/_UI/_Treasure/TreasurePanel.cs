/*
 * Holds the material and item containers of a market panel, with a SetData entry that takes a
 * library and a reset flag.
 */
using UnityEngine;

public class TreasurePanel : MonoBehaviour {
	
	public ItemContainer materialItemContainer;
	public ItemContainer itemContainer;

    public void SetData(TreasureLibrary lib, bool isReset)
    {
    }

}
