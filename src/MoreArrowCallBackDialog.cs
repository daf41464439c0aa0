/*
 * A Unity UI dialog that displays an arrow count and, when its button is clicked, hides itself and
 * then raises OnGotIt.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MoreArrowCallBackDialog : MonoBehaviour
{
    [SerializeField] private Text arrowNumberText;
    [SerializeField] private Button gotItButton;

    /// <summary>
    /// The empty default handler lets OnGotIt() run without a null check when nothing has
    /// subscribed.
    /// </summary>
    public event Action OnGotIt = () => {};

    private void Awake()
    {
        gotItButton.onClick.AddListener(OnGotItButtonClicked);
    }

    private void OnGotItButtonClicked()
    {
        // Hiding comes before the event, so a handler that calls Show again leaves the dialog
        // visible.
        this.Hide();
        OnGotIt();
    }

    public void Show(int arrow)
    {
        gameObject.SetActive(true);
        arrowNumberText.text = arrow.ToString();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
