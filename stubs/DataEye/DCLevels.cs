// Stand-in for DataEye's level analytics (DCLevels): the game reports each tutorial step's begin, completion or
// failure; no analytics service is reached here, the report goes to the log.
using UnityEngine;

public static class DCLevels
{
    public static void begin(string levelId)
    {
        Debug.Log("DCLevels begin " + levelId);
    }

    public static void complete(string levelId)
    {
        Debug.Log("DCLevels complete " + levelId);
    }

    public static void fail(string levelId, string failPoint)
    {
        Debug.Log("DCLevels fail " + levelId + ": " + failPoint);
    }
}
