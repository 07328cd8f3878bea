/*
 * Holds one rune attribute entry: a type plus three independent floats, each a get/set property
 * over a private field, with no logic linking them.
 */
using UnityEngine;

public class CardRuneAddAttriItem
{
	/// <summary>
	/// The constructor sets nothing, so all three floats start at zero and type at the enum's zero
	/// value until a caller assigns them.
	/// </summary>
	public CardRuneAddAttriItem()
	{
    }

    public ERuneAttriType type;

    public float Value
    {
        get { return mValue; }
        set { mValue = value; }
    }

    public float OriginalValue
    {
        get { return originalValue; }
        set { originalValue = value; }
    }

    public float GrowValue
    {
        get { return growValue; }
        set { growValue = value; }
    }

    private float mValue;
    private float originalValue;
    private float growValue;
}
