/*
 * Tests how RoleSystipConfigTable loads a tab-separated text file. Load writes a header plus the
 * given rows to Config/Role_systip.txt in a new temp folder, points Resources.Root at it, and
 * loads the table. The tests then read configs by id.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ConfigTests
{
    static RoleSystipConfigTable Load(string rows)
    {
        string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(Path.Combine(root, "Config"));
        File.WriteAllText(Path.Combine(root, "Config", "Role_systip.txt"), "id\tlevel\tdislevel\tdesc\tmsg\n" + rows);
        Resources.Root = root;
        try
        {
            RoleSystipConfigTable table = new RoleSystipConfigTable();
            table.Load();
            return table;
        }
        finally
        {
            Resources.Root = null;
            Directory.Delete(root, true);
        }
    }

    [Fact]
    public void TableLoadsEveryRowInColumnOrder()
    {
        // Row 1 ends in \r\n and row 2 has an empty desc; the asserts show msg keeps no \r and the
        // empty column reads as "".
        RoleSystipConfigTable table = Load("1\t5\t3\tOpens the bag, at level 5\tBag\r\n2\t10\t8\t\tArena\n");
        Assert.Equal(2, table.configs.Count);
        Assert.Equal(new object[] { 5, 3, "Opens the bag, at level 5", "Bag" },
            new object[] { table.configs[1].level, table.configs[1].dislevel, table.configs[1].desc, table.configs[1].msg });
        Assert.Equal(new object[] { 10, 8, "", "Arena" },
            new object[] { table.configs[2].level, table.configs[2].dislevel, table.configs[2].desc, table.configs[2].msg });
    }

    [Fact]
    public void ShortRowIsSkipped()
    {
        // ConfigProcess answers null for a row with too few columns; Load skips it and keeps the rest.
        RoleSystipConfigTable table = Load("1\t5\t3\n2\t10\t8\t\tArena\n");
        // Only id 2 is left as a key, because the three-column row is dropped.
        Assert.Equal(new[] { 2 }, table.configs.Keys);
    }
}
