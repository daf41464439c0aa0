/*
 * Static pause, resume and menu helpers that set Time.timeScale; Menu restores it to 1 before
 * loading Home so that scene does not start frozen.
 */
using UnityEngine;

public class VGameController : Singleton<VGameController>
{
	public static void Pause()
	{
		Time.timeScale = 0f;
		SingleGameUI.Instance.DisplayPauseDialog(true);
	}
	public static void Resume()
	{
		Time.timeScale = 1f;
		SingleGameUI.Instance.DisplayPauseDialog(false);
	}
	public static void Menu()
	{
		Time.timeScale = 1;
		VScenesManager.LoadScene("Home");
	}

}
