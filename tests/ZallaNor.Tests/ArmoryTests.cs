/*
 * Checks the armory values kept by WeponsAndFeaturesController. The starting call fills ammunition
 * counts and fuel only while nothing is stored yet. Add and remove calls each change one weapon
 * type and report the new count. A second starting call keeps every changed value.
 */
using UnityEngine;
using Xunit;
using ZallaNor;
using R = ZallaNor.WeponsAndFeaturesController.RequestValueType;
using W = ZallaNor.WeponsAndFeaturesController;

public class ArmoryTests : GameTest
{
    [Fact]
    public void J35_StartingValuesAreWrittenOnceThenAddRemoveAndFuelPerType()
    {
        Assert.Equal(0, W.getAchieveValue(R.Bomb));
        W.setAchieveStartingValue();
        Assert.Equal(100, W.getAchieveValue(R.Bomb));
        Assert.Equal(1000, W.getAchieveValue(R.Bullets));
        Assert.Equal(500f, W.getFuelValue());

        int value;
        W.setRemoveAchieveValue(30, R.Missile, out value);
        Assert.Equal(70, value);
        W.setAddAchieveValue(5, R.MissileClusterBombs, out value);
        Assert.Equal(105, value);
        W.setRemoveAchieveValue(1, R.MissileHeat, out value);
        W.setRemoveAchieveValue(2, R.MissileAntiSoldier, out value);
        // Removing more than is stored is expected to go below zero: 100 - 150 gives -50.
        W.setRemoveAchieveValue(150, R.Bomb, out value);
        Assert.Equal(-50, value);
        float fuel;
        W.setAddFuel(25.5f, out fuel);
        Assert.Equal(525.5f, fuel);
        W.setRemoveFuel(12f);

        // This call must reset nothing: MissileHeat stays at 100 - 1 = 99 and MissileClusterBombs
        // at 100 + 5 = 105.
        W.setAchieveStartingValue();
        Assert.Equal(70, W.getAchieveValue(R.Missile));
        Assert.Equal(99, W.getAchieveValue(R.MissileHeat));
        Assert.Equal(98, W.getAchieveValue(R.MissileAntiSoldier));
        Assert.Equal(105, W.getAchieveValue(R.MissileClusterBombs));
        Assert.Equal(-50, W.getAchieveValue(R.Bomb));
        Assert.Equal(12f, W.getFuelValue());
    }
}
