/// <summary>
/// Actions a cell reports: receive, or one of three item or award slots.
/// </summary>
public enum ExchangeCellAction
{
    Receive,
    Item1,
    Item2,
    Item3,
    Award1,
    Award2,
    Award3,
}

public delegate void ExchangeGridViewCellDelegate(ExchangeGridViewCell cell, ExchangeCellAction action);
