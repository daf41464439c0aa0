/*
 * Pauses the game with a dialog that appears and disappears instantly by toggling itself and its
 * parent object. The menu and resume buttons restore normal time before they act.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PauseDialog : BaseDialog
{
    [SerializeField]
    private Button menuButton;

    [SerializeField]
    private Button resumeButton;

    private void Start()
    {
        menuButton.onClick.AddListener(OnMenuButtonClicked);
        resumeButton.onClick.AddListener(OnResumeButtonClicked);
    }

    /// <summary>
    /// Neither override invokes its completion argument.
    /// </summary>
    public override BaseDialog Show(System.Action completion = null)
    {
        Time.timeScale = 0;
        transform.parent.gameObject.SetActive(true);
        gameObject.SetActive(true);
        return this;
    }

    public override BaseDialog Hide(System.Action completion = null)
    {
        transform.parent.gameObject.SetActive(false);
        gameObject.SetActive(false);
        return this;
    }

    protected virtual void OnMenuButtonClicked()
    {
        Time.timeScale = 1;
        VGameController.Menu();
    }

    protected virtual void OnResumeButtonClicked()
    {
        // Hide does not reset the time scale, so resume sets it first.
        Time.timeScale = 1;
        Hide();
    }
}
