/// <summary>
/// Holds one help row: a title and up to three reward items.
/// </summary>
public class ArenaHelpItem
{    
    public string title;
    public BagItem item1;
    public BagItem item2;
    public BagItem item3;
	
}
