public enum CapsuleUiAction
{
    BuyOne,
    relottery = BuyOne, // CapsuleUi's "draw again" is MallUi's buy of the same capsule once more
}

public delegate void CapsuleUiDelegate(CapsuleUi capsule, CapsuleUiAction action);
