/// <summary>
/// Mission progress states and mission categories, both numbered from zero.
/// </summary>
public enum MissionState
{
    Accepted,
    Finished,
    End
}

public enum MissionType
{
    Mission,
    Daily,
    Novice,
}

