using System;
using UnityEngine;

public class Game : Singleton<Game>
{
    private const string GoldKey = "Gold";

    public static event Action<int> OnGoldChanged = delegate { };

    /// <summary>
    /// Kept in PlayerPrefs; every change is raised through OnGoldChanged.
    /// </summary>
    public static int Gold
    {
        get
        {
            return PlayerPrefs.GetInt(GoldKey, 0);
        }
        set
        {
            PlayerPrefs.SetInt(GoldKey, value);
            OnGoldChanged(value);
        }
    }

    public void NotifyInformationToUI()
    {
        OnGoldChanged(Gold);
        if (SingleGame.Instance != null)
        {
            SingleGame.Instance.NotifyWave();
        }
    }
}
