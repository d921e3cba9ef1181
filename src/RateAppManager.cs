/*
 * Decides when to ask the player to rate the app and persists the answer between runs. Init loads
 * saved flags from a JSON file and waits for game settings; RetrieveSettings then registers four
 * menu interests whose thresholds come from those settings. MenuObserver calls Notify as interests
 * fire, and once every trigger group is set the rate popup is shown and the groups are cleared.
 * Review and rating choices update the flags and rewrite the file.
 */
using Core.Utils;
using Evrario;
using Evrario.Utils;
using EvrarioObjects;
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class RateAppManager : MonoSingleton<RateAppManager>, MenuObserver.IDelegate {
    private const string SAVE_FILE = "rate_app_settings.txt";
    private const string APP_REVIEWED = "APP_REVIEWED";
    private const string APP_RATED_POSITIVE = "APP_RATED_POSITIVE";
    private const string SESSIONS_SINCE_RATING_NOT_NOW_KEY = "SESSIONS_SINCE_RATING_NOT_NOW";
    private const string MIN_IOS_VERSION_FOR_NATIVE_RATING = "10.3";

    private const int NUM_INTERESTS = 4;

    
    private bool m_appReviewed = false;
    private bool m_appRatedPositiveNotNow = false;
    /// <summary>
    /// Starts high so that, with no save file, the sessions-since-not-now count does not hold back
    /// the prompt.
    /// </summary>
    private int m_sessionsSinceRatingNotNow = 1000;

    private Action m_leftFeedbackCallback;
    private Action m_nativeReviewShownCallback;
    /// <summary>
    /// One flag per group; Notify shows the popup only when all three are set.
    /// </summary>
    private TriggerGroup[] m_triggers = new TriggerGroup[3];
    private ScreenID m_popupScreen = ScreenID.CHALLENGES_SCREEN;
    
    protected override void Init () {
        ReadInSettings();
        EvrarioEvents.GameSettingsUpdated += HandleRecievedGameSettings;
    }

    public void SetPopupScreen(ScreenID screen) {
        m_popupScreen = screen;
    }

    private void ReadInSettings() {
        // With no file the field defaults stay: not reviewed, not rated, 1000 sessions.
        string path = Path.Combine(Application.persistentDataPath, RateAppManager.SAVE_FILE);
        if (!File.Exists(path)) {
            return;
        }

        Hashtable settings = JSON.JsonDecode<Hashtable>(File.ReadAllText(path));
        // Every key must be present, because casting a missing entry to bool throws.
        m_appReviewed = (bool)settings[RateAppManager.APP_REVIEWED];
        m_appRatedPositiveNotNow = (bool)settings[RateAppManager.APP_RATED_POSITIVE];
        // Convert accepts whatever numeric type the decoder produced for the number.
        m_sessionsSinceRatingNotNow = Convert.ToInt32(settings[RateAppManager.SESSIONS_SINCE_RATING_NOT_NOW_KEY]);
    }

    private void WriteOutSettings() {
        string path = Path.Combine(Application.persistentDataPath, RateAppManager.SAVE_FILE);

        Hashtable settings = new Hashtable();
        settings.Add(RateAppManager.APP_REVIEWED, m_appReviewed);
        settings.Add(RateAppManager.APP_RATED_POSITIVE, m_appRatedPositiveNotNow);
        settings.Add(RateAppManager.SESSIONS_SINCE_RATING_NOT_NOW_KEY, m_sessionsSinceRatingNotNow);

        string json = JSON.JsonEncode(settings);

        // Deleting before appending leaves only the latest JSON in the file.
        if (File.Exists(path)) {
            File.Delete(path);
        }
        StreamWriter writer = File.AppendText(path);
        writer.Write(json);
        writer.Close();
    }

    protected override void Awake() {
        base.Awake();
        // The object stays inactive; its members are still reachable through the singleton.
        gameObject.SetActive(false);
    }

    private void HandleRecievedGameSettings() {
        // Unsubscribing first means later settings updates do not register the interests again.
        EvrarioEvents.GameSettingsUpdated -= HandleRecievedGameSettings;
        RetrieveSettings();
    }

    public void RetrieveSettings(){
        // Once reviewed, no interests are registered, so the prompt never appears again.
        if (m_appReviewed) {
            return;
        }

        GameSettings gameSettings = MonoSingleton<GameSettingsManager>.Instance.GetGameSettings();

        MenuObserver.Interest[] interests = new MenuObserver.Interest[NUM_INTERESTS];

        // Init Triggers
        for (int i = 0; i < m_triggers.Length; i++) {
            // Existing groups are kept, so flags already set survive a second call.
            if (m_triggers[i] == null) 
                m_triggers[i] = new TriggerGroup();
        }

        // Each configured count is lowered by one and paired with GREATER; a setting of 5 becomes
        // a threshold of 4.
        interests[0] = MenuObserver.GenerateInterest(m_popupScreen, MenuObserver.Triggers.SESSIONS_SINCE_UPDATE,
            Operator.GREATER, gameSettings.ratingsSettings.ratingSessionsSinceUpdate - 1 , m_triggers[0]);
        interests[1] = MenuObserver.GenerateInterest(m_popupScreen, MenuObserver.Triggers.SESSIONS_SINCE_RATING_NOT_NOW,
            Operator.GREATER, gameSettings.ratingsSettings.ratingsessionsSinceNotNow - 1, m_triggers[1]);
        interests[2] = MenuObserver.GenerateInterest(m_popupScreen, MenuObserver.Triggers.TIMES_HIGHSCORE_BEATEN,
            Operator.GREATER, gameSettings.ratingsSettings.ratingTimesHighScoreBeaten - 1, m_triggers[2]);
        // This interest shares the third group with the high-score one, so either of them sets it.
        interests[3] = MenuObserver.GenerateInterest(m_popupScreen, MenuObserver.Triggers.COMPLETED_CHALLENGE,
            Operator.GREATER, gameSettings.ratingsSettings.ratingChallenges - 1, m_triggers[2]);

        //Create observer
        MenuObserver.Observer observer = new MenuObserver.Observer();
        observer.name = this.name;
        observer.interests = interests;
        // MenuObserver calls back into Notify and PopupClosed through this reference.
        observer.observerInterface = this;

        //Register observer
        MonoSingleton<MenuObserver>.Instance.RegisterInterests(observer);
    }

    public bool IsAppReviewed()
    {
        return m_appReviewed;
    }

    public bool IsRatedPositive() {
        return m_appRatedPositiveNotNow;
    }

    public void SetAppRatedPositiveNotNow() {
        m_appRatedPositiveNotNow = true;
        m_sessionsSinceRatingNotNow = 0;
        WriteOutSettings();
    }

    public void SetAppReviewed()
    {
        m_appReviewed = true;
        WriteOutSettings();
    }

    /// <summary>
    /// Marks the app reviewed and saves before opening the store page, then runs the feedback
    /// callback.
    /// </summary>
    public void OpenReview( Action leftFeedbackCallback, Action nativeReviewShown )
    {
        m_leftFeedbackCallback = leftFeedbackCallback;
        m_nativeReviewShownCallback = nativeReviewShown;

        SetAppReviewed();
        OpenReviewPage();
    }

    protected void NativeReviewFailedCallback()
    {
    }

    protected void OpenReviewPage()
    { 
        Application.OpenURL(AppStoreURL());
        if (m_leftFeedbackCallback != null)
        {
            m_leftFeedbackCallback();
        }
    }

    /// <summary>
    /// Runs the caller's callback, then records a positive rating with the session count reset to 0
    /// and saves.
    /// </summary>
    protected void NativeReviewShown()
    {
        if (m_nativeReviewShownCallback != null)
        {
            m_nativeReviewShownCallback();
        }

        SetAppRatedPositiveNotNow();
    }

    private void NativeReviewCouldNotShow()
    {
        SetAppReviewed();
    }

    public void GoToRateUsPage()
    {
        Application.OpenURL(AppStoreURL());
    }

    /// <summary>
    /// Chooses the store link by runtime platform, using the general link on any platform other
    /// than Android or iOS.
    /// </summary>
    private string AppStoreURL() {
        GameSettings gameSettings = MonoSingleton<GameSettingsManager>.Instance.GetGameSettings();
        string url;
        if (Application.platform == RuntimePlatform.Android)
        {
            url = gameSettings.links.appstoreAndroidURL;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            url = gameSettings.links.appstoreIOSURL;
        }
        else
        {
            url = gameSettings.links.appstoreURL; //Fallback in editor
        }
        return url;
    }

    #region Observer

    /// <summary>
    /// Saves the current flags whichever button closed the popup.
    /// </summary>
    public void PopupClosed(int buttonIndex) {
        WriteOutSettings();
    }

    #endregion

    /// <summary>
    /// The trigger groups must exist before this runs, which RetrieveSettings ensures; null data
    /// only re-checks the flags.
    /// </summary>
    public void Notify(object data) {
        // Set the trigger triggered
        if (data != null)
            ((TriggerGroup)data).triggered = true;

        // Check if the whole event can be already triggered
        bool allTriggered = true;
        for (int i = 0; i < m_triggers.Length; i++) {
            if (!m_triggers[i].triggered) {
                allTriggered = false;
            }
        }

        // Trigger only if all interest groups were triggered
        if (allTriggered) {
            SendShowRateAppEvent();

            // Reset all interests
            for (int j = 0; j < m_triggers.Length; j++) {
                for (int k = 0; k < m_triggers.Length; k++) {
                    // Each group is cleared, so all three must fire again before the next prompt.
                    m_triggers[j].triggered = false;
                }
            }
        }
    }

    public virtual void SendShowRateAppEvent() {
        // Nothing is shown while another popup is open, and the request is not queued.
        if (!PopupBase.IsTherePopupActive()) {
            if (MonoSingleton<GameSettingsManager>.Instance.GetGameSettings().ratingsSettings.tryShowNativeReviewFirst) {
                PopupBase.ShowPopup<RateUsPopUp>("Prefabs/Popups/RateUsPopup", null);
            }
            else {
                PopupBase.ShowPopup<RateUsPopUp>("Prefabs/Popups/RateUsPopup", null);
            }
        }
    }

    /// <summary>
    /// A shared mutable flag handed to MenuObserver as callback data and returned to Notify.
    /// </summary>
    private class TriggerGroup {
        public bool triggered = false;
    }
}
