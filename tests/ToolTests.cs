/*
 * Checks tools and small screens outside the shooting flow: the gravity wind, the remote JSON
 * config, the Home level picker, touch logging and the more-arrow dialog. Most tests build or load
 * only what they need and advance simulated time with Host, while the config test runs its fetch
 * coroutine synchronously through Drive against local file URIs.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class ToolTests : World
{
    [Fact]
    public void GravityWindStartsAfterItsDelayChangesEveryDurationAndEnds()
    {
        var wind = new GameObject("Wind").AddComponent<WindController>();
        wind.DelayTime = 1;
        wind.ChangeWindDuration = 2;
        Host.Frame();
        wind.StartWind();
        // At 0.9 seconds of a 1-second delay gravity has no sideways part; by 1.1 it matches a
        // wind of magnitude 1 to 10, and two seconds later it still follows CurrentWind.
        Host.Run(0.9f);
        Assert.Equal(0, Physics2D.gravity.x);
        Host.Run(0.2f);
        float first = wind.CurrentWind;
        Assert.InRange(Math.Abs(first), 1, 10);
        Assert.Equal(first, Physics2D.gravity.x, 4);
        Host.Run(2);
        Assert.Equal(wind.CurrentWind, Physics2D.gravity.x, 4);
        wind.EndWind();
        Host.Run(4);
        Assert.Equal(0, Physics2D.gravity.x);
    }

    [Fact]
    public void RemoteConfigIsReadIntoDataAndAFailedFetchLeavesItAlone()
    {
        string path = Path.Combine(Path.GetTempPath(), "remote-config-test.json");
        File.WriteAllText(path, "{\"BannerID\":\"banner\",\"Version\":{\"Name\":\"1.2\"},\"MoreGames\":[{\"GameName\":\"Archers\"}]}");
        var go = new GameObject("Data");
        go.SetActive(false);
        var getData = go.AddComponent<GetDataJson>();
        DataStore pulled = null;
        Action<DataStore> onPulled = data => pulled = data;
        GetDataJson.OnDataPulled += onPulled;
        Drive(getData.GetDataRoutine(new Uri(path).AbsoluteUri));
        // The second fetch points at a missing file; the asserts below show the first result stays
        // both in Data and in the value the event delivered.
        Drive(getData.GetDataRoutine(new Uri(path + ".missing").AbsoluteUri));
        GetDataJson.OnDataPulled -= onPulled;
        Assert.Same(pulled, getData.Data);
        Assert.Equal("banner", pulled.BannerID);
        Assert.Equal("1.2", pulled.Version.Name);
        Assert.Equal("Archers", pulled.MoreGames.Single().GameName);
    }

    /// <summary>
    /// Steps the coroutine to its end in one go; yielded values are never waited on.
    /// </summary>
    private static void Drive(IEnumerator routine)
    {
        while (routine.MoveNext())
        {
        }
    }

    [Fact]
    public void TheLevelPanelLoadsTheGameAtTheChosenLevel()
    {
        Load("Home");
        Assert.Equal(Enumerable.Range(1, 25).Select(i => i.ToString()), Find<Dropdown>().options.Select(o => o.text));
        // The value is zero-based: option index 4, labelled 5, starts the game at wave 5.
        Find<Dropdown>().value = 4;
        Click("TestButton");
        Host.Run(0.2f);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal("WAVE 5", Text("WaveText"));
    }

    [Fact]
    public void TheTouchLogWritesEachTouchFrameAndEachBegan()
    {
        Load("Home");
        // One touch frame in the Began phase and one in Moved give a new touch line each, but
        // Began only once.
        Input.touches = new[] { new Touch { phase = TouchPhase.Began } };
        Host.Frame();
        Input.touches = new[] { new Touch { phase = TouchPhase.Moved } };
        Host.Frame();
        string[] lines = log.ToString().Split('\n');
        Assert.Equal(2, lines.Count(l => l == "new touch"));
        Assert.Equal(1, lines.Count(l => l == "Began"));
    }

    [Fact]
    public void TheMoreArrowDialogShowsTheArrowsAndGotItHidesThenNotifies()
    {
        MoreArrowCallBackDialog dialog = null;
        Host.Build(() =>
        {
            var go = new GameObject("MoreArrow");
            dialog = go.AddComponent<MoreArrowCallBackDialog>();
            // Scenes.Set is given name-and-object pairs that hook the text and button added to the
            // same GameObject into the dialog.
            Scenes.Set(dialog, "arrowNumberText", go.AddComponent<Text>(), "gotItButton", go.AddComponent<Button>());
        });
        bool hiddenWhenNotified = false;
        // The handler records whether the dialog was already inactive at the moment OnGotIt fired.
        dialog.OnGotIt += () => hiddenWhenNotified = !dialog.gameObject.activeSelf;
        dialog.Show(3);
        Assert.Equal("3", dialog.GetComponent<Text>().text);
        dialog.GetComponent<Button>().onClick.Invoke();
        Assert.True(hiddenWhenNotified);
    }
}
