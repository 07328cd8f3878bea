// Reads the columns of one config row in order.
public class RowHelper
{
    private string[] mRow;
    private int mIndex;

    public RowHelper(string[] row)
    {
        mRow = row;
    }

    public string Read()
    {
        return mRow[mIndex++];
    }
}
