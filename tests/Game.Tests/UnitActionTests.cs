/*
 * Battle tests on one selected Gladiator: upgrades, repair and recycle are checked against the
 * prices shown on the dock and the money left, and a stop command made mid-flight must halt the
 * unit.
 */
using UnityEngine;
using Xunit;

public class UnitActionTests : BattleTest
{
    /// <summary>
    /// Selects the first Gladiator by tapping it and returns its ShipScript; the unit is handed out
    /// for later taps.
    /// </summary>
    static ShipScript Selected(out GameObject unit)
    {
        unit = First("Gladiator");
        TapOn(unit);
        return unit.GetComponent<ShipScript>();
    }

    [Fact]
    public void UpgradesRepairTurnAndRecycleCostWhatTheDockSays()
    {
        PlayerPrefs.SetInt("testing", 1);
        StartBattle(1);
        Player.Press("+1000");
        ShipScript ship = Selected(out GameObject unit);
        Assert.Equal("100", Hud("docText1"));
        Player.Press("HUDbtShieldUpgrade0");
        Assert.Equal(2, ship.shieldLevel);
        Assert.Equal(1650, Money());
        // Each dock action deselects the unit, so it is tapped again before the next button.
        TapOn(unit);
        Player.Press("HUDbtWeaponUpgrade0");
        Assert.Equal(2, ship.weaponLevel);
        // The weapon upgrade costs 150 (1650 down to 1500).
        Assert.Equal(1500, Money());
        ship.shieldPoints = 0;
        ship.hullPoints = 500;
        TapOn(unit);
        Assert.Equal("137", Hud("docText3"));
        Player.Press("HUDbtRepair");
        Assert.Equal(1000, ship.hullPoints);
        // Repairing 500 hull points costs the 137 shown: 1500 − 137 = 1363.
        Assert.Equal(1363, Money());
        TapOn(unit);
        Player.Press("HUDbtRotate");
        Player.Wait(0.6f);
        Assert.Equal(180, unit.transform.eulerAngles.y, 1);
        Assert.Equal("275", Hud("docText5"));
        Player.Press("HUDbtRecycle");
        Player.Wait(0.1f);
        // Recycling pays back the 275 shown: 1363 + 275 = 1638, and the unit object is destroyed.
        Assert.Equal(1638, Money());
        Assert.False(unit);
        Assert.Equal("0/30", Hud("docUnitcount"));
    }

    [Fact]
    public void StopHaltsAFlyingUnitOnTheNextField()
    {
        PlayerPrefs.SetInt("testing", 1);
        StartBattle(1);
        ShipScript ship = Selected(out GameObject unit);
        Player.Press("HUDbtEngineUpgrade0");
        TapOn(unit);
        // The move target lies 60 units ahead in z; the stop comes 0.5 s into the flight.
        TapAt(unit.transform.position + new Vector3(0, 0, 60));
        TapOn(unit);
        Player.Wait(0.5f);
        Player.Press("HUDbtStopFlight");
        Player.Wait(6);
        Assert.False(ship.flying);
        // The unit must come to rest between z −123.8 and −110.
        Assert.InRange(unit.transform.position.z, -123.8f, -110f);
    }
}
