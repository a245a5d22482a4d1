using UnityEngine;

public class DefenseCoin : CoinScript
{
    public int defense;	

    override
    public void SignalCoinValue()
    {
        // Sends a CoinDefense event with the coin's defense value and this coin's transform.
        levelMaster.ReceiveEvent("CoinDefense", defense, gameObject.transform);
    }
}
