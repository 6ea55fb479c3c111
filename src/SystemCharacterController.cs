using UnityEngine;

/// <summary>
/// The character panel (idSystem 1 or 2). It tells the map whether a unit can be upgraded:
/// cardUpgrade[level] is the number of cards needed to reach that level.
/// </summary>
public class SystemCharacterController : MonoBehaviour
{
    public int idSystem;
    public int[] cardUpgrade;

    public bool isHaveUpgarde()
    {
        return HasUpgrade(0, 25);
    }

    public bool isHaveUpgardeAlli()
    {
        return HasUpgrade(25, 32);
    }

    bool HasUpgrade(int from, int to)
    {
        for (int i = from; i < to; i++)
        {
            int level = GameManager.levelUpgradeUnit[i];
            if (level > 0 && level + 1 < cardUpgrade.Length && GameManager.numberCardUnit[i] >= cardUpgrade[level + 1])
                return true;
        }
        return false;
    }
}
