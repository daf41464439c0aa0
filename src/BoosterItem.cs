using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Booster prices, and the boosters held, kept in PlayerPrefs.
/// </summary>
public static class BoosterItem
{
    private static readonly Dictionary<BoosterType, int> prices = new Dictionary<BoosterType, int>
    {
        { BoosterType.Health, 100 },
        { BoosterType.Ice, 150 },
        { BoosterType.Power, 200 },
        { BoosterType.Security, 250 }
    };

    public static int GetPrice(BoosterType type)
    {
        return prices[type];
    }

    public static int GetNumberItem(BoosterType type)
    {
        return PlayerPrefs.GetInt("Booster" + type, 0);
    }

    public static void SetNumberItem(BoosterType type, int number)
    {
        PlayerPrefs.SetInt("Booster" + type, number);
    }
}
