/*
 * Checks what each kind of coin from a destroyed humvee does. CoinFromAHumvee starts scene 2 with
 * a single humvee and sets LevelMaster's three coin probability fields before the first frame. It
 * then fires until the score reads 100, stops firing and waits two seconds so the dropped coin
 * exists. Each test clicks that coin and reads the HUD or the used weapon.
 */
using UnityEngine;
using Xunit;

public class CoinTests
{
    /// <summary>Makes the draw certain through LevelMaster's own bands, then destroys one humvee.</summary>
    static GameObject CoinFromAHumvee(int ammoBand, int defenseBand, int weaponBand)
    {
        Game.Start(2, () =>
        {
            // One humvee from the first spawner and none from the other two, so exactly one kill
            // and one coin draw follow.
            Game.FirstWave(1, 0, 0);
            (Game.Master.CoinAmmoProb, Game.Master.CoinDefenseProb, Game.Master.CoinWeapoProb) = (ammoBand, defenseBand, weaponBand);
        });
        Game.Run("send LevelMaster SignalFireOn");
        // Waits up to 3 s of game time for a score of 100, which this helper takes as the humvee's
        // destruction.
        Game.Until(() => Game.Text("Score") == "100", 3);
        Game.Run("send LevelMaster SignalFireOff", "wait 2");
        return Game.Object("Coin(Clone)");
    }

    [Fact]
    public void AmmoCoinAddsMinigunAmmoOnceThoughClickedTwiceThenPopsUpAndShrinksAway()
    {
        // Only the ammo band gets a positive value, and the next line expects the coin to carry an
        // AmmoCoin.
        var coin = CoinFromAHumvee(100, -1, -1);
        Assert.NotNull(coin.GetComponent<AmmoCoin>());
        int ammo = int.Parse(Game.Text("Ammo"));
        float y = coin.transform.position.y;
        var turn = coin.transform.rotation;
        // CoinCollected is sent again after the click, yet the next assertion expects the ammo to
        // rise by 50 only once.
        Game.Run("click Coin(Clone)", "send Coin(Clone) CoinCollected", "wait 0.5");
        Assert.Equal((ammo + 50).ToString(), Game.Text("Ammo"));
        Assert.NotEqual(turn, coin.transform.rotation);
        Assert.True(coin.transform.position.y > y + 1);
        Assert.InRange(coin.transform.localScale.x, 0.2f, 0.8f);
        Game.Run("wait 0.6");
        // Unity's overloaded equality makes a destroyed object compare equal to null, so this
        // checks the coin is gone about 1.1 s after the click.
        Assert.True(coin == null);
    }

    [Fact]
    public void DefenseCoinDropsAndAddsItsDefensePoints()
    {
        CoinFromAHumvee(-1, 100, -1);
        Game.Run("click Coin(Clone)");
        Assert.Equal("120", Game.Text("DefensePoints"));
    }

    [Fact]
    public void MinigunCoinUpgradesTheMinigunsToDoubleMiniguns()
    {
        // Only the weapon band is positive here.
        CoinFromAHumvee(-1, -1, 200);
        Game.Run("click Coin(Clone)");
        Assert.Equal("DoubleMinigun", Game.Master.usedWeapon.name);
    }
}
