/// <summary>
/// The stuff a rewarded-video offer grants. The ad service itself is not part of this project;
/// only the choice that the supply screen and the weapons pad share lives here.
/// </summary>
public class UnityAdvertisingController
{
    public enum GetStuffType
    {
        bombs,
        bullets,
        fuel,
        missile,
        missileHeat,
        missileAntiSoldier,
        missileClusterBomb
    }

    public static GetStuffType currentStuffType;
}
