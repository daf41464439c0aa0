/*
 * Single-player HUD that shows gold, wave and wind, and opens the pause, shop, game-over and
 * continue dialogs through a static Instance set in Awake. It listens to the static gold event and
 * the game's wave event, and drops both in OnDestroy. Opening the shop stops time in its
 * completion callback, and closing it restores time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SingleGameUI : MonoBehaviour
{
    public static SingleGameUI Instance;
    [Header("Button")]
    [SerializeField]
    private Button pauseButton;

    [SerializeField]
    private Button goldButton;

    [SerializeField]
    private Text goldText;

    [SerializeField]
    private Text waveText;
    [Header("Dialogs")]
    [SerializeField]
    private PauseDialog pauseDialog;

    [SerializeField]
    private GameOverDialog gameOverDialog;

    [SerializeField]
    private ShopDialog shopDialog;

    [SerializeField]
    private BoosterPanel boosterPanel;

    [SerializeField]
    private Animator textWaveAnimator;

    public ContineDialog continueDialog;
    [Header("Wind Infor")]
    [SerializeField]
    private Text windSpeedText;

    [SerializeField]
    private Image windDirectionImage;

    private Animator goldAnimator;
    private Animator chickenAnimator;

    private void Awake()
    {
        Instance = this;
        pauseButton.onClick.AddListener(OnPauseButtonClicked);
        goldButton.onClick.AddListener(OnGoldButtonClicked);
        goldAnimator = goldButton.GetComponent<Animator>();
        chickenAnimator = windDirectionImage.GetComponent<Animator>();
        // This call runs before the gold and wave handlers attach; the second call below runs
        // after them, so it can reach those handlers.
        Game.Instance.NotifyInformationToUI();

        // Game.OnGoldChanged is static and outlives this object, so the handler is removed in
        // OnDestroy.
        Game.OnGoldChanged += Game_OnGoldChanged;
        SingleGame.Instance.OnWaveChanged += SingleGame_OnWaveChanged;
        Game.Instance.NotifyInformationToUI();
    }

    internal void ShowGameOver(bool isBest, int score, int highScore, int reward)
    {
        gameOverDialog.Show(isBest, score, highScore, reward);
    }

    internal void ShowContinue()
    {
        continueDialog.Show();
    }

    private void SingleGame_OnWaveChanged(int wave)
    {
        waveText.text = "WAVE " + wave;
    }

    private void Game_OnGoldChanged(int gold)
    {
        goldAnimator.SetTrigger("Collect");
        goldText.text = gold.ToString();
    }

    private void OnPauseButtonClicked()
    {
        VGameController.Pause();
    }

    private void OnGoldButtonClicked()
    {
        ShowShop(false);
    }

    public void DisplayPauseDialog(bool isShow)
    {
        if (isShow)
        {
            pauseDialog.Show();
        }
        else
        {
            pauseDialog.Hide();
        }
    }

    public void RestLevel()
    {
        // Reloads the active scene by name, which resets the level.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void ShowShop(bool isBooter)
    {
        shopDialog.Show(delegate
        {
            Time.timeScale = 0;
        }, isBooter);
    }

    public void CloseShop()
    {
        shopDialog.Hide(delegate
        {
            Time.timeScale = 1;
        });
    }

    public void RedisplayBooster()
    {
        boosterPanel.Redisplay();
    }

    private void OnDestroy()
    {
        Game.OnGoldChanged -= Game_OnGoldChanged;
        // SingleGame may already be gone during teardown, hence the check.
        if (SingleGame.Instance != null)
        {
            SingleGame.Instance.OnWaveChanged -= SingleGame_OnWaveChanged;
        }
    }

    public void DisplayWind(float speed, float WindMaxSpeed)
    {
        // A zero maximum would divide by zero below, so in that case nothing is shown.
        if (WindMaxSpeed == 0)
            return;
        Debug.Log("Display Wind");
        // The animation speed is twice the speed's share of the maximum: a speed of -1.5 with a
        // maximum of 3 gives 1, the text "-1.5" and the Left trigger. A speed of exactly 0 also
        // gets Left.
        chickenAnimator.speed = 2 * Mathf.Abs(speed) / WindMaxSpeed;
        windSpeedText.text = speed.ToString("0.0");
        if (speed > 0)
        {
            chickenAnimator.SetTrigger("Right");
        }
        else
        {
            chickenAnimator.SetTrigger("Left");
        }
    }

    public void PlayWaveTextAnimation()
    {
        textWaveAnimator.SetTrigger("Run");
    }
}
