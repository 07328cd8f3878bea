/// <summary>
/// Declares two classes that have no members and inherit only from object.
/// </summary>
public class CardCardConfig
{
}

public class CardStrengthenConfig
{
}
