/*
 * Holds the two-player score labels, the pause button and the finish dialog. It exposes itself
 * through a static Instance set in Awake, so game code can post scores and the winner.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MultiplyGameUI : MonoBehaviour
{
    public static MultiplyGameUI Instance;
    [SerializeField]
    protected Text scoreAText;
    [SerializeField]
    protected Text scoreBText;
    [SerializeField]
    protected Button pauseButton;
    [SerializeField]
    protected GameFinishDialog gameFinishDialog;
    [SerializeField]
    protected MutilplyPauseDialog multilpyPauseDialog;

    private void Awake()
    {
        pauseButton.onClick.AddListener(OnPauseButtonClicked);
        Instance = this;
    }

    private void OnPauseButtonClicked()
    {
        multilpyPauseDialog.Show(delegate
        {
            // Time stops only in Show's completion callback, not at the moment the button is
            // pressed.
            Time.timeScale = 0;
        });
    }

    public void DisplayScoreA(int score)
    {
        scoreAText.text = score.ToString();
    }

    public void DisplayScoreB(int score)
    {
        scoreBText.text = score.ToString();
    }

    public void ShowGameFinishDialog(bool isPlayer1Win)
    {
        // The winner info is set before the dialog opens, so it shows the right result.
        gameFinishDialog.SetWinInfo(isPlayer1Win);
        gameFinishDialog.Show();
    }
}
