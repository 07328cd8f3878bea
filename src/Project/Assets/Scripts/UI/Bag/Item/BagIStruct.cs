using Logic;
using GameData;
using Table;

public class BagEquipAddtion
{
    public int attr;
    public float val;
    public float ratio;
}
