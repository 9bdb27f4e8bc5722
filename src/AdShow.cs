/*
 * Shows a rewarded video ad and reports how it ended. ShowAd stores four callbacks in static
 * fields and then shows the "rewardedVideo" placement if it is ready. If it is not ready, ShowAd
 * treats the request as failed. HandleShowResult runs the callback that matches the result and
 * then always runs the continue callback.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdShow : MonoBehaviour
{
    static bool enableTestMode = false;

    /// <summary>
    /// These callbacks are static and are overwritten by every ShowAd call, so only the handlers
    /// from the most recent request fire.
    /// </summary>
    static Action _handleFinished = null;
    static Action _handleSkipped = null;
    static Action _handleFailed = null;
    static Action _onContinue = null;

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {

    }

    public static void ShowAd(Action handleFinished, Action handleSkipped, Action handleFailed, Action onContinue)
    {
        _handleFinished = handleFinished;
        _handleSkipped = handleSkipped;
        _handleFailed = handleFailed;
        _onContinue = onContinue;

        if (Advertisement.IsReady("rewardedVideo"))
        {
            Debug.Log("Showing ad now...");

            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            // When no ad is ready, the same handler is called right away, so the failure and
            // continue callbacks still run before ShowAd returns.
            HandleShowResult(ShowResult.Failed);
        }
    }

    private static void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                if (!object.ReferenceEquals(_handleFinished, null))
                {
                    _handleFinished();
                }
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("The ad was skipped before reaching the end.");
                if (!object.ReferenceEquals(_handleSkipped, null))
                {
                    _handleSkipped();
                }
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                if (!object.ReferenceEquals(_handleFailed, null))
                {
                    _handleFailed();
                }
                break;
        }

        // This runs after any result, including the Failed result from an ad that was not ready;
        // null callbacks are skipped.
        if (!object.ReferenceEquals(_onContinue, null))
        {
            _onContinue();
        }
    }


}
