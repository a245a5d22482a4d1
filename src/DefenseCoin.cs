using UnityEngine;

public class DefenseCoin : CoinScript
{
    public int defense;	

    override
    public void SignalCoinValue()
    {
        // Sends a CoinDefense event with value 0 and this coin's transform.
        levelMaster.ReceiveEvent("CoinDefense", 0, gameObject.transform);
    }
}
