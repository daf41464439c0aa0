/*
 * A serializable container that JsonUtility fills from the downloaded config: ad unit IDs, a flag,
 * update info and other-game entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class DataStore
{
    public bool IsFake = false;
    public string BannerID;
    public string InterstitialID;
    public VersionUpdate Version = new VersionUpdate();
    public List<MoreGameItem> MoreGames = new List<MoreGameItem>();
}
