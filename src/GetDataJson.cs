/*
 * Downloads a JSON config at startup in a WWW coroutine, parses it into a DataStore, and exposes
 * the result through the Data field and the static OnDataPulled event. Awake overwrites Instance
 * unconditionally, so other code reaches the last GetDataJson to wake. On a network error the
 * routine stops quietly, leaving Data unchanged and IsRequestSucces false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System;

public class GetDataJson : MonoBehaviour
{
    public static event Action<DataStore> OnDataPulled;

    public static GetDataJson Instance;

    public DataStore Data;
    public bool IsRequestSucces;
    private string JSON_API_LINK = "https://config.example/game/roaddraw_AndroidV1.txt";

    public void Awake()
    {
        Instance = this;
        JSON_API_LINK = "https://config.example/game/roaddraw_AndroidV1.txt";
        StartCoroutine(GetDataRoutine(JSON_API_LINK));
    }

    public IEnumerator GetDataRoutine(string url)
    {
        WWW www = new WWW(url);
        // Yielding the WWW object suspends the coroutine until the download finishes or fails.
        yield return www;
        Debug.LogWarning("B: " + Time.time);

        if (www.error != null)
        {
            yield break;
        }
        if (www.isDone)
        {
            var strJson = www.text;
            Debug.Log("json text: " + strJson);
            Data = JsonUtility.FromJson<DataStore>(strJson);
            IsRequestSucces = true;

            // The null check skips the call when nothing has subscribed. Anything that subscribes
            // after this point misses the event and has to read Data instead.
            if (OnDataPulled != null)
            {
                OnDataPulled(Data);
            }
        }
    }



    /// <summary>
    /// Builds a sample DataStore in memory, with placeholder IDs, one version entry and two
    /// other-game items, without using the network.
    /// </summary>
    private DataStore MakeFakeDataStore()
    {
        var data = new DataStore();
        data.BannerID = "This is banner ID";
        data.InterstitialID = "This is interstitialID";
        data.Version = new VersionUpdate()
        {
             Name = "1.0.1",
             Content = "Update some things",
             Link = "google.com",
             Title = "Update Title"
        };
        var info = new MoreGameItem()
        {
            GameName = "Game 1",
            LinkGame = "Link Game 1",
            LinkIcon = "Link Icon 1"
        };
        var info1 = new MoreGameItem()
        {
            GameName = "Game 2",
            LinkGame = "Link Game 2",
            LinkIcon = "Link Icon 2"
        };
        data.MoreGames = new List<MoreGameItem>() { info, info1 };

        return data;
    }


}
