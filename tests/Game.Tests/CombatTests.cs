/*
 * Checks combat outcomes in battle: automatic fire at raiders, shields taking damage before the
 * hull, debris from destroyed units, the tractor beam, and debris expiring. Most tests damage a
 * ship directly through doDamage instead of waiting for a fight, then read shield, hull and debris
 * values and the HUD labels.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests : BattleTest
{
    [Fact]
    public void UnitsShootRaidersDownForMoneyPointsAndDebris()
    {
        StartBattle(1);
        // A shot must appear within 60 seconds and debris within 90. The kill must raise money
        // from 750 to at least 850, score 100 points and leave debris worth 50.
        Assert.True(WaitUntil(() => Engine.Objects.Any(go => go.active && go.name.StartsWith("waffenStrahl(Clone)")), 60));
        Assert.True(WaitUntil(() => Tagged("Debris").Count > 0, 90));
        Assert.Equal(50, Tagged("Debris")[0].GetComponent<DebrisScript>().moneyWorth);
        Assert.True(Money() >= 850);
        Assert.Equal("100", Hud("uitoppoints"));
        Assert.Equal("1", Hud("uitopenemycount"));
    }

    [Fact]
    public void ShieldsTakeDamageBeforeTheHull()
    {
        StartBattle(1);
        ShipScript ship = First("Gladiator").GetComponent<ShipScript>();
        // The second value hits the shields first: they drop to 50, then to 0 while the hull loses
        // only 1. With the shields down, the first value, 100, comes off the hull. The mother ship
        // must keep 500 shield and 3000 hull after 1500 shield damage.
        ship.doDamage(100, 150, null);
        Assert.Equal(50, ship.shieldPoints);
        Assert.Equal(1000, ship.hullPoints);
        ship.doDamage(100, 150, null);
        Assert.Equal(0, ship.shieldPoints);
        Assert.Equal(999, ship.hullPoints);
        Assert.False(ship.shield.active);
        ship.doDamage(100, 150, null);
        Assert.Equal(899, ship.hullPoints);
        EnemyScript mother = Battle.enemyMain1.GetComponent<EnemyScript>();
        mother.doDamage(500, 1500, ship.gameObject);
        Assert.Equal(500, mother.shieldPoints);
        Assert.Equal(3000, mother.hullPoints);
    }

    [Fact]
    public void ADestroyedUnitLeavesDebrisWorthFortyPercentAndLowersTheCount()
    {
        StartBattle(1);
        ShipScript ship = First("Gladiator").GetComponent<ShipScript>();
        ship.shieldPoints = 0;
        // With the shields zeroed, 2000 hull damage destroys the gunship. The count drops to 0/30
        // and the debris is worth 120, which is forty percent of 300.
        ship.doDamage(2000, 0, null);
        Player.Wait(0.1f);
        Assert.False(ship);
        Assert.Equal("0/30", Hud("docUnitcount"));
        Assert.Equal(120, Tagged("Debris").Single().GetComponent<DebrisScript>().moneyWorth);
    }

    [Fact]
    public void TractorBeamPullsTappedDebrisInAndPaysForIt()
    {
        // In chapter 2 on Easy the same kill leaves debris worth 60. Tapping it must pull it in
        // within 10 seconds and add exactly 60 to the money.
        StartBattle(2, "Easy", 1);
        ShipScript wreck = First("Gladiator").GetComponent<ShipScript>();
        wreck.shieldPoints = 0;
        wreck.doDamage(2000, 0, null);
        Player.Wait(0.1f);
        GameObject debris = Tagged("Debris").Single();
        Assert.Equal(60, debris.GetComponent<DebrisScript>().moneyWorth);
        int money = Money();
        TapOn(debris);
        Assert.True(WaitUntil(() => !debris, 10));
        Assert.Equal(money + 60, Money());
    }

    [Fact]
    public void DebrisLeftAloneIsDestroyedAfterAMinute()
    {
        StartBattle(1);
        ShipScript ship = First("Gladiator").GetComponent<ShipScript>();
        ship.shieldPoints = 0;
        ship.doDamage(2000, 0, null);
        // The debris must still exist after 59 seconds and be gone by 60.5, with the points HUD
        // reading 50.
        Player.Wait(59);
        Assert.Single(Tagged("Debris"));
        Player.Wait(1.5f);
        Assert.Empty(Tagged("Debris"));
        Assert.Equal("50", Hud("uitoppoints"));
    }
}
