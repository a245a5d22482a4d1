/*
 * Reports a collected coin's ammo amount to the level master.
 */
using UnityEngine;

public class AmmoCoin : CoinScript
{
    public int ammo;	

    override
    public void SignalCoinValue()
    {
        levelMaster.ReceiveEvent("CoinAmmo", ammo, gameObject.transform);
    }
}
