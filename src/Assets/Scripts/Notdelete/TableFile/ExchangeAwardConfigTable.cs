/// <summary>
/// Loads rows from Config/Exchange_award.txt through CVSReader and turns each into an
/// ExchangeAwardConfig keyed by its type. Load reads every row, ConfigProcess parses the first
/// column with Utility.ToInt, and the record is added to the dictionary that configs exposes
/// directly. Dictionary.Add throws on a repeated type, so calling Load twice on one instance fails
/// on the first repeated key.
/// </summary>
public class ExchangeAwardConfigTable
{
    private System.Collections.Generic.Dictionary<int, ExchangeAwardConfig> m_configs =
        new System.Collections.Generic.Dictionary<int, ExchangeAwardConfig>();

    #region methods

    public System.Collections.Generic.Dictionary<int, ExchangeAwardConfig> configs
    {
        get { return m_configs; }
    }

    #endregion
    #region constructor and destructor

    #endregion

    #region base method

    public object ConfigProcess(string[] row)
    {
        if (row.Length < 1) // skip some reserve row
            return null;
        var r = new RowHelper(row);
        var param = new ExchangeAwardConfig();
        {
            param.type = Utility.ToInt(r.Read());
        }
        return param;
    }

    public void Load()
    {
        var cvs = new CVSReader();
        cvs.LoadText("Config/Exchange_award.txt", 1);
        var count = cvs.GetRowCount();
        for (var i = 0; i < count; i++)
        {
            var row = cvs.GetRow(i);
            var config = ConfigProcess(row) as ExchangeAwardConfig;
            configs.Add(config.type, config);
        }
    }

    #endregion
}
