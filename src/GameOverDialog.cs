/*
 * Shows the end-of-run results and lets the player replay or return to the menu. Show fills in the
 * best marker and the three numbers, then opens the dialog through the base Show.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GameOverDialog : BaseDialog
{
    [SerializeField]
    private GameObject bestIcon;
    [SerializeField]
    private Text scoreText;
    [SerializeField]
    private Text highScoreText;
    [SerializeField]
    private Text rewardText;
    [SerializeField]
    private Button replayButton;
    [SerializeField]
    private Button menuButton;

    private void Start()
    {
        replayButton.onClick.AddListener(OnReplayButtonClicked);
        menuButton.onClick.AddListener(OnMenuButtonClicked);
    }

    private void OnReplayButtonClicked()
    {
        // Replay first requests a full-screen ad, then restarts the single-player game.
        AdsManager.Instance.ShowFull();
        SingleGame.Instance.Replay();
    }

    private void OnMenuButtonClicked()
    {
        SingleGame.Instance.Menu();
    }

    public void Show(bool isBest, int score, int highScore, int reward)
    {
        bestIcon.SetActive(isBest);
        scoreText.text = score.ToString();
        highScoreText.text = highScore.ToString();
        rewardText.text = reward.ToString();
        Show();
    }

}
