/*
 * End-of-match dialog: SetWinInfo shows one of two configurable texts, the menu button loads Home,
 * and the replay button shows a full-screen ad and then reloads VsGame. The file also declares
 * MutilplyPauseDialog, an empty subclass of PauseDialog.
 */
using UnityEngine;

public class GameFinishDialog : BaseDialog {
    [SerializeField] UnityEngine.UI.Text winInfoText = default;
    [SerializeField] UnityEngine.UI.Button menuButton = default;
    [SerializeField] UnityEngine.UI.Button replayButton = default;

    [SerializeField] string Win1Content = "PLAYER 1 WIN!";
    [SerializeField] string Win2Content = "PLAYER 2 WIN!";

    private void Awake() {
        menuButton.onClick.AddListener(OnMenuButtonClicked);
        replayButton.onClick.AddListener(OnReplayButtonClicked);
    }

    void OnMenuButtonClicked() {
        VScenesManager.LoadScene("Home");
    }

    void OnReplayButtonClicked() {
        AdsManager.Instance.ShowFull();
        VScenesManager.LoadScene("VsGame");
    }

    /// <summary>
    /// Returns this dialog so the caller gets the concrete instance back after base.Show.
    /// </summary>
    public override BaseDialog Show(System.Action completion = null) {
        base.Show(completion);
        return this;
    }

    public void SetWinInfo(bool isPlayer1Win) {
        if (isPlayer1Win) {
            winInfoText.text = Win1Content;
        }
        else {
            winInfoText.text = Win2Content;
        }
    }
}

public class MutilplyPauseDialog : PauseDialog {
}
