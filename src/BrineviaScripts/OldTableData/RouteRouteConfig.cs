/*
 * Loads route layouts from Config/Route_route.txt, where each row gives an id, a picture string
 * and twenty y/x integer pairs. ConfigProcess builds a RouteRouteConfig whose instance array
 * always holds twenty RouteRouteInstanceConfig objects. Load then stores the results by id. These
 * classes are only filled in here; nothing in them checks the values.
 */
using System.Collections.Generic;

/// <summary>
/// Holds one coordinate pair. The row supplies y before x, the reverse of the order the fields are
/// declared in.
/// </summary>
public class RouteRouteInstanceConfig
{
    public int y;
    public int x;

    public RouteRouteInstanceConfig()
    {
    }
}

public class RouteRouteConfig
{
    public int id;
    public string pic;
    /// <summary>
    /// Always twenty elements after ConfigProcess, none of them null.
    /// </summary>
    public RouteRouteInstanceConfig[] instance;

    public RouteRouteConfig()
    {
    }
}

public class RouteRouteConfigTable
{
    private Dictionary<int, RouteRouteConfig> m_configs = new Dictionary<int, RouteRouteConfig>();

    public RouteRouteConfigTable()
    {
    }

    public Dictionary<int, RouteRouteConfig> configs { get { return m_configs; } }

    public object ConfigProcess(string[] row)
    {
        // 42 fields are needed: id, pic, then twenty pairs of two, so 2 + 20 × 2 = 42. Shorter
        // rows return null and Load skips them.
        if (row.Length < 42) { return null; }

        RowHelper helper = new RowHelper(row);

        RouteRouteConfig config = new RouteRouteConfig();
        config.id = Utility.ToInt(helper.Read());
        config.pic = helper.Read();
        // Every element is constructed first so the assignments below can write y and x straight
        // into it.
        config.instance = new RouteRouteInstanceConfig[20];
        for (int i = 0; i < 20; i++)
        {
            config.instance[i] = new RouteRouteInstanceConfig();
        }
        // Pairs are read y then x, so counting fields from zero in read order, instance[k] takes
        // fields 2 + 2k and 3 + 2k. For example, instance[3] takes fields 8 and 9, and
        // instance[19] takes fields 40 and 41, the last two the length check guarantees.
        config.instance[0].y = Utility.ToInt(helper.Read());
        config.instance[0].x = Utility.ToInt(helper.Read());
        config.instance[1].y = Utility.ToInt(helper.Read());
        config.instance[1].x = Utility.ToInt(helper.Read());
        config.instance[2].y = Utility.ToInt(helper.Read());
        config.instance[2].x = Utility.ToInt(helper.Read());
        config.instance[3].y = Utility.ToInt(helper.Read());
        config.instance[3].x = Utility.ToInt(helper.Read());
        config.instance[4].y = Utility.ToInt(helper.Read());
        config.instance[4].x = Utility.ToInt(helper.Read());
        config.instance[5].y = Utility.ToInt(helper.Read());
        config.instance[5].x = Utility.ToInt(helper.Read());
        config.instance[6].y = Utility.ToInt(helper.Read());
        config.instance[6].x = Utility.ToInt(helper.Read());
        config.instance[7].y = Utility.ToInt(helper.Read());
        config.instance[7].x = Utility.ToInt(helper.Read());
        config.instance[8].y = Utility.ToInt(helper.Read());
        config.instance[8].x = Utility.ToInt(helper.Read());
        config.instance[9].y = Utility.ToInt(helper.Read());
        config.instance[9].x = Utility.ToInt(helper.Read());
        config.instance[10].y = Utility.ToInt(helper.Read());
        config.instance[10].x = Utility.ToInt(helper.Read());
        config.instance[11].y = Utility.ToInt(helper.Read());
        config.instance[11].x = Utility.ToInt(helper.Read());
        config.instance[12].y = Utility.ToInt(helper.Read());
        config.instance[12].x = Utility.ToInt(helper.Read());
        config.instance[13].y = Utility.ToInt(helper.Read());
        config.instance[13].x = Utility.ToInt(helper.Read());
        config.instance[14].y = Utility.ToInt(helper.Read());
        config.instance[14].x = Utility.ToInt(helper.Read());
        config.instance[15].y = Utility.ToInt(helper.Read());
        config.instance[15].x = Utility.ToInt(helper.Read());
        config.instance[16].y = Utility.ToInt(helper.Read());
        config.instance[16].x = Utility.ToInt(helper.Read());
        config.instance[17].y = Utility.ToInt(helper.Read());
        config.instance[17].x = Utility.ToInt(helper.Read());
        config.instance[18].y = Utility.ToInt(helper.Read());
        config.instance[18].x = Utility.ToInt(helper.Read());
        config.instance[19].y = Utility.ToInt(helper.Read());
        config.instance[19].x = Utility.ToInt(helper.Read());

        return config;
    }

    public void Load()
    {
        CVSReader reader = new CVSReader();
        reader.LoadText("Config/Route_route.txt", 1);
        int rowCount = reader.GetRowCount();
        for (int i = 0; i < rowCount; i++)
        {
            string[] row = reader.GetRow(i);
            RouteRouteConfig v = ConfigProcess(row) as RouteRouteConfig;
            if (v == null)
                continue;
            // Dictionary.Add throws on a duplicate id. Since m_configs persists across calls,
            // calling Load twice on the same instance throws on the first row.
            configs.Add(v.id, v);
        }

    }
}
