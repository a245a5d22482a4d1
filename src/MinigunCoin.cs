/*
 * Coin that reports a CoinMinigun event, with its transform, to levelMaster.
 */
using UnityEngine;

public class MinigunCoin : CoinScript
{

    public override void SignalCoinValue()
    {
        levelMaster.ReceiveEvent("CoinMinigun", 0, gameObject.transform);
    }
}
