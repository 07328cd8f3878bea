/// <summary>
/// Running total for one buff attribute type; the value starts at 0 and BuffAddAttriManager adds to
/// or resets it, and GetType hides object.GetType for this class.
/// </summary>
public class BuffAddAttriItem
{
    private float mValue;
    private EBuffAttriType type;

    public BuffAddAttriItem(EBuffAttriType _type)
    {
        type = _type;
        mValue = 0;
    }

    public bool CheckType(EBuffAttriType _type)
    {
        return type == _type;
    }

    public EBuffAttriType GetType()
    {
        return type;
    }

    public float Value
    {
        get{ return mValue;}
        set{ mValue = value;}
    }
}
