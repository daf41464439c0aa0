/*
 * Offers a timed choice after a loss: watch a reward ad to continue, or give up. Enabling the
 * dialog resets its state and starts the countdown. The countdown running out, the replay button
 * or the ad result hides the dialog and then reports true or false through OnContinueResult.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ContineDialog : BaseDialog
{
    [SerializeField]
    private Text timeText;

    [Header("Setup")]
    [SerializeField]
    private int WattingTime = 5;

    [SerializeField]
    private Button replayButton;

    [SerializeField]
    private Button continueButton;

    [SerializeField]
    private Text noNetworkText;

    /// <summary>
    /// The empty default delegate lets the event fire even when nothing is subscribed.
    /// </summary>
    public event System.Action<bool> OnContinueResult = delegate { };

    private bool IsContinueClicked;
    private int countClicked;

    private void OnEnable()
    {
        replayButton.onClick.AddListener(OnReplayButtonClicked);
        continueButton.onClick.AddListener(OnContinueButtonClicked);
        AdsManager.Instance.OnRewardResult += Instance_OnRewardResult;
        StartCoroutine(TimeLeftRountine());
        noNetworkText.text = string.Empty;
        IsContinueClicked = false;
        countClicked = 0;
    }

    private void OnDisable()
    {
        replayButton.onClick.RemoveListener(OnReplayButtonClicked);
        continueButton.onClick.RemoveListener(OnContinueButtonClicked);
        AdsManager.Instance.OnRewardResult -= Instance_OnRewardResult;
    }

    private void Instance_OnRewardResult(bool rewarded, AdsFullType type)
    {
        Debug.LogWarning("Rewarded: " + rewarded);
        PostResult(rewarded);
    }

    private void OnReplayButtonClicked()
    {
        PostResult(false);
    }

    private void OnContinueButtonClicked()
    {
        countClicked++;
        // From the third click on, the failure message shows, even while an ad request is pending.
        if (countClicked > 2)
            DisplayNoNetWork();
        // Only the first click requests an ad, and later clicks never retry.
        if (IsContinueClicked) return;
        IsContinueClicked = true;
        // AdMob is tried before Unity Ads when both are ready.
        if (AdsManager.Instance.AdmobReawardReady)
        {
            AdsManager.Instance.ShowRewardVideo(true, AdsFullType.Continue);
        }
        else if (AdsManager.Instance.UnityRewardReady)
        {
            AdsManager.Instance.ShowRewardVideo(false, AdsFullType.Continue);
        }
        else
        {
            DisplayNoNetWork();
        }
    }

    private IEnumerator TimeLeftRountine()
    {
        // Counts from WattingTime down to 0 inclusive, so a value of 5 shows six numbers over
        // about six seconds before giving up.
        for (int i = WattingTime; i >= 0; i--)
        {
            timeText.text = i.ToString();
            yield return new WaitForSeconds(1);
        }
        PostResult(false);
    }

    private void PostResult(bool isContinue)
    {
        // Stopping the countdown keeps it from posting a second result after an ad or a button has
        // already posted one.
        StopAllCoroutines();
        Hide(delegate
        {
            OnContinueResult(isContinue);
        });
    }

    private void DisplayNoNetWork()
    {
        noNetworkText.text = "Sorry! Fail Load Video At The Time!";
    }
}
