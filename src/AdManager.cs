/*
 * Runs a single ad controller over the AMR SDK for interstitial, rewarded-video and banner ads,
 * and reports each request, show and timeout as an analytics event. Awake registers SDK callbacks
 * that only write result fields. Request coroutines poll those fields with WaitUntil and retry
 * with growing delays from the serialized interval arrays; on a fill they start a timeout that
 * later requests again. Game start and end events drive rewarded requests and a countdown of games
 * between rewarded offers. A session-count change calls Restart, which stops every coroutine and
 * rebuilds this state.
 */
using System.Collections;
using UnityEngine;

public class AdManager : MonoBehaviour
{
    /// <summary>
    /// Seconds of unscaled time that must pass since interstitialCountDownStart before
    /// CanShowInterstitialAd allows an interstitial.
    /// </summary>
    [SerializeField] float interstitialWaitTime;
    /// <summary>
    /// CanShowInterstitialAd requires the caller's playLength to exceed this value strictly.
    /// </summary>
    [SerializeField] float interstitialMinPlayTime;
    /// <summary>
    /// Delays before successive interstitial requests. The index clamps at the last entry, so with
    /// {5, 10, 30} the waits run 5, 10, 30, 30 and so on. Must hold at least one entry.
    /// </summary>
    [SerializeField] float[] interstitialAdWaitIntervals;
    [SerializeField] float[] rewardedAdWaitIntervals;
    /// <summary>
    /// Games to count down before each rewarded offer, indexed by watchAdClickCount and clamped at
    /// the last entry; with {2, 3, 5} the countdowns run 2, 3, 5, 5. Must hold at least one entry,
    /// because Awake reads it.
    /// </summary>
    [SerializeField] int[] rewardedAdShowGaps;
    /// <summary>
    /// Delay in scaled seconds that WaitForShowingBanner waits before calling ShowBannerAd.
    /// </summary>
    [SerializeField] float showBannerWaitInterval;

    /// <summary>
    /// Unscaled time the interstitial cooldown is measured from; it is reset by Awake, by Restart
    /// and 30 seconds after each interstitial is shown.
    /// </summary>
    float interstitialCountDownStart;

    #region Variables

    #region Static Variables

    /// <summary>
    /// Set by the first instance to wake. Later instances destroy their object, so every static
    /// access reaches that first one.
    /// </summary>
    private static AdManager instance;
    public static AdManager Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// True from the moment ShowBannerAd shows a banner until HideBannerAd or a fresh banner-ready
    /// callback clears it; it prevents showing and reporting the same banner twice.
    /// </summary>
    public bool isShowingBanner;

    #endregion Static Variables

    #region Analytics Variables

    /// <summary>
    /// Enum names become the first part of analytics event names through string.Format, for example
    /// AD_INT_REQ_FILLED_ followed by the network.
    /// </summary>
    private enum AdAnalyticEvents
    {
        AD_INT_REQ,
        AD_INT_SHOW,
        AD_INT_TIMEOUT,
        AD_REW_REQ,
        AD_REW_SHOW,
        AD_REW_TIMEOUT,
        AD_BANNER_REQ,
        AD_BANNER_SHOW
    };

    /// <summary>
    /// Realtime seconds after a fill before a loaded interstitial is requested again.
    /// </summary>
    private float INT_AD_TIMEOUT_SEC = 240;
    private float REW_AD_TIMEOUT_SEC = 255;
    /// <summary>
    /// Logged in place of a missing network name or error text.
    /// </summary>
    private const string EMPTY = "EMPTY";

    #endregion Analytics Variables

    #region Interstitial Variables

    public enum AdStatus
    {
        OK,
        ERROR
    }
    public delegate void InterstitialAdResultAction(string placementId, AdStatus status);
    public static event InterstitialAdResultAction OnInterstitialAdResult;

    private enum AdRequestResult
    {
        NONE,
        NO_FILL,
        FILLED,
        ERROR
    }

    /// <summary>
    /// Written by the SDK ready and fail callbacks. RequestInterstitialAdRoutine resets it to NONE
    /// and waits until a callback changes it.
    /// </summary>
    private AdRequestResult interstitialAdRequestResult = AdRequestResult.NONE;

    /// <summary>
    /// Handle of the timeout started after a fill. ShowInterstitialAd stops it, so a shown ad is
    /// not timed out and requested again.
    /// </summary>
    private Coroutine waitUntilInterstitialAdTimeOut;
    private Coroutine requestInterstitialAdRoutine;
    /// <summary>
    /// Guards RequestInterstitialAdRoutine against running twice. Only the routine clears it when
    /// it finishes, so any code that stops the routine must clear it too.
    /// </summary>
    private bool interstitialRequesting;

    private string interstitialNetwork;

    #endregion Interstitial Variables

    #region Rewarded Variables

    public enum RewardedVideoResult
    {
        NONE,
        CLOSE_FINISHED,
        CLOSE_ABORTED,
        ERROR
    }
    /// <summary>
    /// Listeners receive the outcome from HandleRewardedAdResultCallback; the dismiss callback
    /// always passes an empty placement id.
    /// </summary>
    public delegate void RewardedAdResultAction(string placementId, AdStatus status, RewardedVideoResult result);
    public static event RewardedAdResultAction OnRewardedAdResult;
    public delegate void RewardedAdRemoveAction();
    public static event RewardedAdRemoveAction OnRewardedAdRemoved;
    /// <summary>
    /// Lets listeners drop any rewarded offer they display. It is raised when a new request cycle
    /// starts, on Restart, and on a timeout outside gameplay.
    /// </summary>
    private void RemoveRewardedAd()
    {
        if (OnRewardedAdRemoved != null)
            OnRewardedAdRemoved();
    }

    private AdRequestResult rewardedAdRequestResult = AdRequestResult.NONE;

    private Coroutine waitUntilRewardedAdTimeOut;
    private Coroutine requestRewardedAdRoutine;
    private bool rewardedAdRequesting;

    private string rewardedNetwork;

    /// <summary>
    /// Games left before a rewarded ad may be offered. It drops by one on each game start and is
    /// reloaded from rewardedAdShowGaps whenever a rewarded ad is shown.
    /// </summary>
    int countDownForIncentivizedAd;
    /// <summary>
    /// Number of gaps taken so far; selects the next entry of rewardedAdShowGaps.
    /// </summary>
    int watchAdClickCount;

    /// <summary>
    /// Set by the completion callback and read by the dismiss callback to tell a finished video
    /// from an aborted one.
    /// </summary>
    bool rewardedVideoCompleted;

    #endregion Rewarded Variables

    #region Banner Variables

    public delegate void BannerAdAction();

    /// <summary>
    /// Raised each time ShowBannerAd puts a loaded banner on screen.
    /// </summary>
    public static event BannerAdAction OnBannerShow;

    private bool bannerLoaded;

    public bool BannerLoaded
    {
        get { return bannerLoaded; }
    }

    /// <summary>
    /// Records that the game wants a banner visible, so a banner that finishes loading later is
    /// shown at once.
    /// </summary>
    private bool canShowBanner;
    private Coroutine bannerRoutine;

    private string bannerNetwork;

    #endregion Banner Variables

    #region Global Variables

    /// <summary>
    /// Cached so the offline polling loops do not allocate a new wait object every second.
    /// </summary>
    WaitForSeconds wfs1sec = new WaitForSeconds(1f);

    /// <summary>
    /// True between game start and game end; decides whether a rewarded timeout requests again or
    /// only removes the ad.
    /// </summary>
    bool gamePlaying;

    #endregion Global Variables

    #endregion Variables

    #region Unity

    private void Awake()
    {
        if (instance == null)
            instance = this;
        else
        {
            // A duplicate leaves before configuring the SDK or registering callbacks, so these run
            // only once.
            Destroy(gameObject);
            return;
        }

        AMR.AMRSdkConfig config = new AMR.AMRSdkConfig
        {
            ApplicationIdAndroid = "YOUR_ANDROID_APPLICATION_ID",
            ApplicationIdIOS = string.Empty,
            BannerIdAndroid = "YOUR_ANDROID_BANNER_ID",
            BannerIdIOS = string.Empty,
            InterstitialIdAndroid = "YOUR_ANDROID_INTERSTITIAL_ID",
            InterstitialIdIOS = string.Empty,
            RewardedVideoIdAndroid = "YOUR_ANDROID_REWARDED_VIDEO_ID",
            RewardedVideoIdIOS = string.Empty,
        };

        // The SDK is started with this configuration before any callback is registered or any
        // request is made.
        AMR.AMRSDK.startWithConfig(config);

        // Ready and fail callbacks only log and store the result. The waiting request coroutine
        // picks the result up through its WaitUntil.
        AMR.AMRSDK.setOnRewardedVideoReady((network) =>
        {
            rewardedNetwork = GetNetworkName(network);
            AnalyticManager.SendEvent(string.Format("{0}_{1}_{2}", 
                AdAnalyticEvents.AD_REW_REQ, 
                AdRequestResult.FILLED,
                rewardedNetwork));
            HandleRewardedRequestResult(AdRequestResult.FILLED);
        });

        AMR.AMRSDK.setOnRewardedVideoFail((error) =>
        {
            rewardedNetwork = null;
            AnalyticManager.SendEvent(string.Format("{0}_{1}_{2}",
               AdAnalyticEvents.AD_REW_REQ,
                AdRequestResult.ERROR,
                GetError(error)));
            HandleRewardedRequestResult(AdRequestResult.ERROR);
        });

        // Reports CLOSE_FINISHED only if the completion callback fired first, then clears the flag
        // for the next video.
        AMR.AMRSDK.setOnRewardedVideoDismiss((message) =>
        {
            if (!rewardedVideoCompleted)
            {
                HandleRewardedAdResultCallback("", AdStatus.OK, RewardedVideoResult.CLOSE_ABORTED);
            }
            else
            {
                HandleRewardedAdResultCallback("", AdStatus.OK, RewardedVideoResult.CLOSE_FINISHED);
            }

            rewardedVideoCompleted = false;
        });

        AMR.AMRSDK.setOnRewardedVideoComplete((message) => 
        {
            rewardedVideoCompleted = true;
        });

        AMR.AMRSDK.setOnInterstitialReady((network) =>
        {
            interstitialNetwork = GetNetworkName(network);
            AnalyticManager.SendEvent(string.Format("{0}_{1}_{2}", 
                AdAnalyticEvents.AD_INT_REQ, 
                AdRequestResult.FILLED,
                interstitialNetwork));
            HandleInterstitialRequestResult(AdRequestResult.FILLED);
        });

        AMR.AMRSDK.setOnInterstitialFail((error) =>
        {
            interstitialNetwork = null;
            AnalyticManager.SendEvent(string.Format("{0}_{1}_{2}",
                AdAnalyticEvents.AD_INT_REQ,
                AdRequestResult.ERROR,
                GetError(error)));
            HandleInterstitialRequestResult(AdRequestResult.ERROR);
        });

        // Every dismissal is reported with AdStatus.OK and an empty placement id.
        AMR.AMRSDK.setOnInterstitialDismiss((message) =>
        {
            HandleInterstitialAdResultCallback(string.Empty, AdStatus.OK);
        });



        // A freshly loaded banner is not yet on screen, so isShowingBanner is cleared. The banner
        // is shown at once if ShowBannerAd has asked for one.
        AMR.AMRSDK.setOnBannerReady((network) =>
        {
            bannerNetwork = GetNetworkName(network);
            AnalyticManager.SendEvent(string.Format("{0}_{1}_{2}", 
                AdAnalyticEvents.AD_BANNER_REQ, 
                AdRequestResult.FILLED,
                bannerNetwork));
            bannerLoaded = true;
            isShowingBanner = false;
            if (canShowBanner)
                ShowBannerAd();
        });

        // Starts the first interstitial request cycle and its cooldown at launch.
        interstitialRequesting = false;
        interstitialCountDownStart = Time.unscaledTime;
        requestInterstitialAdRoutine = StartCoroutine(RequestInterstitialAdRoutine());

        // watchAdClickCount is 0 here, so the first countdown is rewardedAdShowGaps[0] and the
        // count moves to 1.
        countDownForIncentivizedAd = watchAdClickCount < rewardedAdShowGaps.Length ?
               rewardedAdShowGaps[watchAdClickCount] : rewardedAdShowGaps[rewardedAdShowGaps.Length - 1];
        watchAdClickCount++;
    }

    private void OnEnable()
    {
        GameManager.OnGameStart += GameManager_OnGameStart;
        GameManager.OnGameEnd += GameManager_OnGameEnd;

        Utils.OnSessionCountChanged += Utils_OnSessionCountChanged;
    }

    private void OnDisable()
    {
        GameManager.OnGameStart -= GameManager_OnGameStart;
        GameManager.OnGameEnd -= GameManager_OnGameEnd;

        Utils.OnSessionCountChanged -= Utils_OnSessionCountChanged;
    }

    private void Utils_OnSessionCountChanged()
    {
        Restart();
    }

    private void Restart()
    {
        // Stopping every coroutine skips the ends of the request routines, so the handles and
        // requesting flags are reset by hand below. Without this, the guards would block all new
        // requests.
        StopAllCoroutines();

        // Both counters return to zero, so the gap sequence starts again from its first entry.
        countDownForIncentivizedAd = 0;
        watchAdClickCount = 0;

        waitUntilRewardedAdTimeOut = null;
        requestRewardedAdRoutine = null;
        rewardedAdRequesting = false;
        rewardedAdRequestResult = AdRequestResult.NONE;
        // Any pending rewarded timeout was stopped above, so listeners are told now to drop the
        // offer.
        RemoveRewardedAd();

        waitUntilInterstitialAdTimeOut = null;
        requestInterstitialAdRoutine = null;
        interstitialRequesting = false;
        interstitialAdRequestResult = AdRequestResult.NONE;
        interstitialCountDownStart = Time.unscaledTime;
        requestInterstitialAdRoutine = StartCoroutine(RequestInterstitialAdRoutine());

        // Same gap selection as in Awake, using index 0 after the reset above.
        countDownForIncentivizedAd = watchAdClickCount < rewardedAdShowGaps.Length ?
        rewardedAdShowGaps[watchAdClickCount] : rewardedAdShowGaps[rewardedAdShowGaps.Length - 1];
        watchAdClickCount++;
    }

    private void GameManager_OnGameStart()
    {
        // Counts down one game per start and stops at zero, where CanShowRewardedAd can pass.
        if (countDownForIncentivizedAd > 0)
            countDownForIncentivizedAd--;

        // Starts a rewarded request cycle unless one is running or an ad is already loaded.
        StartRewardedRequestRoutine();

        gamePlaying = true;
    }

    private void GameManager_OnGameEnd()
    {
        // Rewarded requests run only during gameplay. The flag is cleared by hand because stopping
        // the routine skips its own reset.
        if (requestRewardedAdRoutine != null)
        {
            StopCoroutine(requestRewardedAdRoutine);
            requestRewardedAdRoutine = null;
        }
        rewardedAdRequesting = false;

        gamePlaying = false;
    }

    void OnApplicationPause(bool paused)
    {
        // Lifecycle calls go to the SDK only once it reports it is initialized. Pausing calls
        // onPause then onStop; resuming calls onStart then onResume.
        if (!AMR.AMRSDK.initialized())
            return;
        if (paused)
        {
            AMR.AMRSDK.onPause();
            AMR.AMRSDK.onStop();
        }
        else
        {
            AMR.AMRSDK.onStart();
            AMR.AMRSDK.onResume();
        }
    }

    void OnApplicationQuit()
    {
        AMR.AMRSDK.onDestroy();
    }

    #endregion Unity

    #region Interstitial

    public float InterstitialWaitTime
    {
        get { return interstitialWaitTime; }
    }

    public float InterstitialMinPlayTime
    {
        get { return interstitialMinPlayTime; }
    }

    private void HandleInterstitialRequestResult(AdRequestResult result)
    {
        interstitialAdRequestResult = result;
    }

    private void HandleInterstitialAdResultCallback(string placementId, AdStatus status)
    {
        AnalyticManager.SendEvent(string.Format("{0}_{1}_{2}",
                  AdAnalyticEvents.AD_INT_SHOW,
                  interstitialNetwork,
                  status));

        if (OnInterstitialAdResult != null)
            OnInterstitialAdResult(placementId, status);
        interstitialNetwork = null;
    }

    /// <summary>
    /// All three conditions must hold. For example, with a 60 s wait and a 20 s minimum, 70 s since
    /// the countdown start and a playLength of 25 pass if an ad is loaded, while a playLength of 20
    /// fails the strict comparison.
    /// </summary>
    public bool CanShowInterstitialAd(float playLength)
    {
        return Time.unscaledTime - interstitialCountDownStart >= interstitialWaitTime && playLength > interstitialMinPlayTime
            && IsInterstitialAdLoaded();
    }

    public bool IsInterstitialAdLoaded()
    {
        return AMR.AMRSDK.isInterstitialReady();
    }

    /// <summary>
    /// Clears the stored result so the waiting coroutine sees only this request's callback; an
    /// already loaded ad is refreshed instead of loaded.
    /// </summary>
    public void RequestInterstitialAd(string placementId = null)
    {
        interstitialAdRequestResult = AdRequestResult.NONE;
        if (IsInterstitialAdLoaded())
            AMR.AMRSDK.refreshInterstitial();
        else
            AMR.AMRSDK.loadInterstitial();
    }

    public void ShowInterstitialAd()
    {
        if (IsInterstitialAdLoaded())
        {
            AMR.AMRSDK.showInterstitial();
            // A shown ad cannot go stale, so its pending timeout is cancelled before the cooldown
            // routine starts.
            if (waitUntilInterstitialAdTimeOut != null)
            {
                StopCoroutine(waitUntilInterstitialAdTimeOut);
                waitUntilInterstitialAdTimeOut = null;
            }

            StartCoroutine(WaitForInterstitialRequest());
        }
        else
        {
            Debug.Log("interstitialAd null");
        }
    }

    /// <summary>
    /// Stops any running request cycle and clears its guard, waits 30 scaled seconds, then restarts
    /// the interstitial cooldown and a new request cycle from the first interval.
    /// </summary>
    IEnumerator WaitForInterstitialRequest()
    {
        interstitialRequesting = false;
        if (requestInterstitialAdRoutine != null)
        {
            StopCoroutine(requestInterstitialAdRoutine);
            requestInterstitialAdRoutine = null;
        }
        yield return new WaitForSeconds(30);
        interstitialCountDownStart = Time.unscaledTime;
        requestInterstitialAdRoutine = StartCoroutine(RequestInterstitialAdRoutine());
    }

    /// <summary>
    /// Retries until an interstitial fills. Each pass waits for connectivity, waits the current
    /// interval, requests, advances the clamped index and waits for a callback result; a fill
    /// starts the timeout and ends the loop.
    /// </summary>
    private IEnumerator RequestInterstitialAdRoutine(int intervalIndex = 0)
    {
        if (!interstitialRequesting)
        {
            interstitialRequesting = true;
            int requestCount = 1;
            if (intervalIndex >= interstitialAdWaitIntervals.Length)
                intervalIndex = interstitialAdWaitIntervals.Length - 1;
            interstitialAdRequestResult = AdRequestResult.NONE;
            while (true)
            {
                // Polls once a second while offline, so the interval wait starts only once there
                // is a connection.
                while (Application.internetReachability == NetworkReachability.NotReachable)
                    yield return wfs1sec;
                // Wait for interval
                yield return new WaitForSeconds(interstitialAdWaitIntervals[intervalIndex]);

                RequestInterstitialAd();

                requestCount++;
                intervalIndex++;
                if (intervalIndex >= interstitialAdWaitIntervals.Length)
                    intervalIndex = interstitialAdWaitIntervals.Length - 1;

                // Wait request result
                yield return new WaitUntil(()
                        => interstitialAdRequestResult != AdRequestResult.NONE);

                // Break if request successful
                switch (interstitialAdRequestResult)
                {
                    case AdRequestResult.FILLED:
                        waitUntilInterstitialAdTimeOut = StartCoroutine(WaitUntilInterstitialAdTimeOut());
                        break;
                    case AdRequestResult.NO_FILL:
                        break;
                    case AdRequestResult.ERROR:
                        break;
                    default:
                        break;
                }
                if (interstitialAdRequestResult == AdRequestResult.FILLED)
                    break;
            }
            interstitialRequesting = false;
        }
        else
            Debug.Log("Interstitial already requesting");
    }

    /// <summary>
    /// After INT_AD_TIMEOUT_SEC realtime seconds a filled interstitial is requested again from
    /// interval index 2, which the routine clamps to the last entry for shorter arrays. The guard
    /// is already clear because the filling cycle has ended.
    /// </summary>
    private IEnumerator WaitUntilInterstitialAdTimeOut()
    {
        yield return new WaitForSecondsRealtime(INT_AD_TIMEOUT_SEC);
        AnalyticManager.SendEvent(string.Format("{0}_{1}", 
                    AdAnalyticEvents.AD_INT_TIMEOUT,
                    interstitialNetwork));
        requestInterstitialAdRoutine = StartCoroutine(RequestInterstitialAdRoutine(2));
    }

    #endregion Interstitial

    #region Rewarded

    private void HandleRewardedRequestResult(AdRequestResult result)
    {
        rewardedAdRequestResult = result;
    }

    /// <summary>
    /// Logs the show with the network stored at fill time, notifies listeners, then clears the
    /// network so a later ad does not reuse it.
    /// </summary>
    private void HandleRewardedAdResultCallback(string placementId, AdStatus status, RewardedVideoResult result)
    {
        AnalyticManager.SendEvent(string.Format("{0}_{1}_{2}",
                    AdAnalyticEvents.AD_REW_SHOW,
                    rewardedNetwork,
                    result));

        if (OnRewardedAdResult != null)
            OnRewardedAdResult(placementId, status, result);
        rewardedNetwork = null;
    }

    public void StartRewardedRequestRoutine()
    {
        if (!rewardedAdRequesting && !IsRewardedAdLoaded())
            requestRewardedAdRoutine = StartCoroutine(RequestRewardedAdRoutine());
    }

    /// <summary>
    /// True only when the game countdown has reached zero and the SDK has a rewarded video ready.
    /// </summary>
    public bool CanShowRewardedAd()
    {
        if (countDownForIncentivizedAd == 0 && IsRewardedAdLoaded())
            return true;
        return false;
    }

    public bool IsRewardedAdLoaded()
    {
        return AMR.AMRSDK.isRewardedVideoReady();
    }

    /// <summary>
    /// Clears the stored result so the routine waits for this load's callback; no load is issued
    /// while a video is ready.
    /// </summary>
    public void RequestRewardedAd(string placementId = null)
    {
        rewardedAdRequestResult = AdRequestResult.NONE;
        if (!IsRewardedAdLoaded())
            AMR.AMRSDK.loadRewardedVideo();
    }

    /// <summary>
    /// The completion flag is cleared before showing, so only this video's completion callback can
    /// set it.
    /// </summary>
    public void ShowRewardedAd()
    {
        rewardedVideoCompleted = false;

        if (AMR.AMRSDK.isRewardedVideoReady())
        {
            // The next gap is taken when an ad is shown. For example, with gaps {2, 3, 5} and
            // watchAdClickCount at 1 after Awake, the first show gives a countdown of 3 and moves
            // the count to 2.
            countDownForIncentivizedAd = watchAdClickCount < rewardedAdShowGaps.Length ?
               rewardedAdShowGaps[watchAdClickCount] : rewardedAdShowGaps[rewardedAdShowGaps.Length - 1];
            watchAdClickCount++;

            AMR.AMRSDK.showRewardedVideo();
            if (waitUntilRewardedAdTimeOut != null)
            {
                StopCoroutine(waitUntilRewardedAdTimeOut);
                waitUntilRewardedAdTimeOut = null;
            }
        }
        else
            Debug.Log("rewarded ad not loaded");
    }

    /// <summary>
    /// Same retry loop as the interstitial one, over rewardedAdWaitIntervals, except that it first
    /// tells listeners that any previous rewarded offer is removed.
    /// </summary>
    private IEnumerator RequestRewardedAdRoutine(int intervalIndex = 0)
    {
        if (!rewardedAdRequesting)
        {
            rewardedAdRequesting = true;
            int requestCount = 1;
            if (intervalIndex >= rewardedAdWaitIntervals.Length)
                intervalIndex = rewardedAdWaitIntervals.Length - 1;
            RemoveRewardedAd();
            rewardedAdRequestResult = AdRequestResult.NONE;
            while (true)
            {
                while (Application.internetReachability == NetworkReachability.NotReachable)
                    yield return wfs1sec;

                yield return new WaitForSeconds(rewardedAdWaitIntervals[intervalIndex]);

                RequestRewardedAd();

                requestCount++;
                intervalIndex++;
                if (intervalIndex >= rewardedAdWaitIntervals.Length)
                    intervalIndex = rewardedAdWaitIntervals.Length - 1;

                // Wait request result
                yield return new WaitUntil(()
                        => rewardedAdRequestResult != AdRequestResult.NONE);

                // Break if request successful
                switch (rewardedAdRequestResult)
                {
                    case AdRequestResult.FILLED:
                        waitUntilRewardedAdTimeOut = StartCoroutine(WaitUntilRewardedAdTimeOut());
                        break;
                    case AdRequestResult.NO_FILL:
                        break;
                    case AdRequestResult.ERROR:
                        break;
                    default:
                        break;
                }
                if (rewardedAdRequestResult == AdRequestResult.FILLED)
                    break;
            }
            rewardedAdRequesting = false;
        }
        else
            Debug.Log("Rewarded already requesting");
    }

    /// <summary>
    /// After REW_AD_TIMEOUT_SEC realtime seconds a loaded video is requested again from the first
    /// interval during gameplay, or only removed otherwise; the timeout event is logged either way.
    /// </summary>
    private IEnumerator WaitUntilRewardedAdTimeOut()
    {
        yield return new WaitForSecondsRealtime(REW_AD_TIMEOUT_SEC);
        if (gamePlaying)
            requestRewardedAdRoutine = StartCoroutine(RequestRewardedAdRoutine());
        else
            RemoveRewardedAd();
        AnalyticManager.SendEvent(string.Format("{0}_{1}", 
                    AdAnalyticEvents.AD_REW_TIMEOUT,
                    rewardedNetwork));
    }

    #endregion Rewarded

    #region Banner

    /// <summary>
    /// Hides any current banner before loading a new one at the top of the screen; the ready
    /// callback shows it if canShowBanner is set.
    /// </summary>
    public void RequestBannerAd()
    {
        AMR.AMRSDK.hideBanner();
        AMR.AMRSDK.loadBanner(AMR.Enums.AMRSDKBannerPosition.BannerPositionTop, false);
    }

    /// <summary>
    /// Records the wish to show even when nothing is loaded, so the request made below ends in a
    /// show once the ready callback fires.
    /// </summary>
    public void ShowBannerAd()
    {
        canShowBanner = true;
        if (BannerLoaded)
        {
            if (!isShowingBanner)
            {
                AnalyticManager.SendEvent(string.Format("{0}_{1}_{2}",
                    AdAnalyticEvents.AD_BANNER_SHOW,
                    bannerNetwork,
                    AdStatus.OK));

                AMR.AMRSDK.showBanner();
                isShowingBanner = true;

                if (OnBannerShow != null)
                    OnBannerShow();
            }
        }

        else
        {
            RequestBannerAd();
        }
    }

    /// <summary>
    /// Clearing canShowBanner keeps a banner that finishes loading later from appearing.
    /// </summary>
    public void HideBannerAd()
    {
        canShowBanner = false;
        isShowingBanner = false;
        AMR.AMRSDK.hideBanner();
    }

    IEnumerator WaitForShowingBanner()
    {
        yield return new WaitForSeconds(showBannerWaitInterval);
        ShowBannerAd();
    }
    #endregion Banner

    #region Analytics

    /// <summary>
    /// Null or empty names become EMPTY, so event names never have a blank segment.
    /// </summary>
    private string GetNetworkName(string network)
    {
        return string.IsNullOrEmpty(network) ? EMPTY : network;
    }

    /// <summary>
    /// Errors are cut to at most six characters; for example, "Timeout occurred" gives "Timeou",
    /// and null or empty gives EMPTY.
    /// </summary>
    private string GetError(string error)
    {
        return string.IsNullOrEmpty(error) ? EMPTY : (error.Length > 6 ? error.Substring(0, 6) : error);
    }
    #endregion Analytics
}
