// The start: does Unity's part for the scene named on the command line ("Game" by default, "VsGame",
// "Home"): builds it, runs its frames and plays it with a player's touches and clicks, printing the
// game's log and, when they change, the texts on the screen and each dialog that opens.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    private static readonly Dictionary<Text, string> shownTexts = new Dictionary<Text, string>();
    private static readonly HashSet<BaseDialog> openDialogs = new HashSet<BaseDialog>();

    public static void Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "Game";
        UnityEngine.Random.InitState(1);
        Scenes.Load(scene);
        Run(1);
        if (scene == "Game")
        {
            PlayGame();
        }
        else if (scene == "VsGame")
        {
            PlayVsGame();
        }
        else
        {
            Say("choose level 5");
            Object.FindObjectOfType<Dropdown>().value = 4;
            Click("TestButton");
            Run(3);
        }
    }

    /// <summary>
    /// Shoots at the enemies until the player dies; the first death is continued by video, the
    /// next ends the game.
    /// </summary>
    private static void PlayGame()
    {
        for (int i = 0; i < 600 && Object.FindObjectOfType<GameOverDialog>() == null; i++)
        {
            Player player = SingleGame.Instance.currentPlayer;
            AIEnemy enemy = Object.FindObjectsOfType<AIEnemy>().FirstOrDefault(e => !e.IsDead);
            if (Object.FindObjectOfType<ContineDialog>() != null)
            {
                Click("ContinueButton");
            }
            else if (!player.IsDead && enemy != null)
            {
                Say("drag to shoot at " + enemy.name);
                Touches.Shoot(player, enemy.hipTranforms.position, new Vector2(640, 360));
            }
            Run(1.5f);
        }
        Run(1);
    }

    /// <summary>
    /// The two players shoot in turn, each with a drag on their half of the screen, high over the
    /// mid stone.
    /// </summary>
    private static void PlayVsGame()
    {
        for (int i = 0; i < 600 && Object.FindObjectOfType<GameFinishDialog>() == null; i++)
        {
            Player[] players = Object.FindObjectsOfType<Player>().Where(p => !p.IsDead).ToArray();
            Player a = players.FirstOrDefault(p => p.CompareTag(TAGS.PlayerA));
            Player b = players.FirstOrDefault(p => p.CompareTag(TAGS.PlayerB));
            if (a != null && b != null)
            {
                bool isATurn = i % 2 == 0;
                Say((isATurn ? "player 1" : "player 2") + " drags to shoot");
                Touches.Shoot(isATurn ? a : b, (isATurn ? b : a).hipTranforms.position, new Vector2(isATurn ? 960 : 320, 360), 50);
            }
            Run(1.5f);
        }
        Run(1);
    }

    private static void Click(string buttonName)
    {
        Say("click " + buttonName);
        Object.FindObjectsOfType<Button>().First(b => b.name == buttonName).onClick.Invoke();
    }

    private static void Say(string action)
    {
        Console.WriteLine("> " + action);
    }

    private static void Run(float seconds)
    {
        for (int i = (int)(seconds / Host.FrameTime); i > 0; i--)
        {
            Host.Frame();
            foreach (BaseDialog dialog in Object.FindObjectsOfType<BaseDialog>().Where(d => openDialogs.Add(d)))
            {
                Console.WriteLine("[" + dialog.name + " opens]");
            }
            openDialogs.RemoveWhere(d => d == null || !d.gameObject.activeInHierarchy);
            foreach (Text text in Object.FindObjectsOfType<Text>().Where(t => !t.name.StartsWith("CoinText")))
            {
                string shown;
                if (!shownTexts.TryGetValue(text, out shown) || shown != text.text)
                {
                    shownTexts[text] = text.text;
                    Console.WriteLine("[screen] " + text.name + ": " + text.text);
                }
            }
        }
    }
}
