/*
 * Checks when the rate-us popup opens on the challenges screen, and that its answers are saved to
 * rate_app_settings.txt, open the store address for the platform and are read back after
 * PlayerLoop.Restart.
 */
using System.Collections;
using System.IO;
using Evrario;
using Evrario.Utils;
using EvrarioObjects;
using UnityEngine;
using Xunit;

public class RateAppTests : SceneTest
{
    /// <summary>
    /// Sets the four trigger counts, shows the challenges screen and dismisses any popup that
    /// opened with Not Now, so the next call starts with none open.
    /// </summary>
    private static bool PromptOpensOnChallengesScreen(int sessionsSinceUpdate, int sessionsSinceNotNow, int highScoresBeaten, int challenges)
    {
        ExampleScene.SetRateTriggers(sessionsSinceUpdate, sessionsSinceNotNow, highScoresBeaten, challenges);
        MenuObserver.Instance.ScreenShown(ScreenID.CHALLENGES_SCREEN);
        RateUsPopUp popup = Object.FindObjectOfType<RateUsPopUp>();
        bool opened = popup != null;
        if (opened)
        {
            popup.OnNotNowPressed();
        }
        return opened;
    }

    private static Hashtable Saved()
    {
        return JSON.JsonDecode<Hashtable>(File.ReadAllText(Path.Combine(Application.persistentDataPath, "rate_app_settings.txt")));
    }

    [Fact]
    public void PromptOpensWhenEveryTriggerGroupIsMetAndNoOtherPopupIsOpen()
    {
        ExampleScene.RegisterPopups();
        ExampleScene.StartRateApp();
        Frames(1);
        // With 0 challenges it stays shut though the rest are high enough; further down, another
        // open popup, or only challenges set, keeps it shut too.
        Assert.False(PromptOpensOnChallengesScreen(3, 5, 1, 0));

        PopupNoConnection other = PopupBase.ShowPopup<PopupNoConnection>(PopupNoConnection.PREFAB_NAME, null);
        Assert.False(PromptOpensOnChallengesScreen(3, 5, 1, 1));
        other.OnClosePressed();

        Assert.False(PromptOpensOnChallengesScreen(0, 0, 0, 1));
        Assert.True(PromptOpensOnChallengesScreen(3, 5, 1, 1));
    }

    [Fact]
    public void AnswersAreSavedOpenTheStoreAndAreReadBackAtTheNextStart()
    {
        ExampleScene.RegisterPopups();
        ExampleScene.StartRateApp();
        Frames(1);
        Links links = GameSettingsManager.Instance.GetGameSettings().links;

        PopupBase.ShowPopup<RateUsPopUp>(ExampleScene.RATE_US_POPUP, null).OnNotNowPressed();
        Assert.Equal((false, true, 0L), ((bool)Saved()["APP_REVIEWED"], (bool)Saved()["APP_RATED_POSITIVE"], (long)Saved()["SESSIONS_SINCE_RATING_NOT_NOW"]));
        // The editor platform opens the generic store address, IPhonePlayer the iOS one, and
        // rating on Android the Android one, in the order the assert expects.
        RateAppManager.Instance.GoToRateUsPage();
        Application.platform = RuntimePlatform.IPhonePlayer;
        RateAppManager.Instance.GoToRateUsPage();
        Application.platform = RuntimePlatform.Android;
        PopupBase.ShowPopup<RateUsPopUp>(ExampleScene.RATE_US_POPUP, null).OnRatePressed();
        Assert.True((bool)Saved()["APP_REVIEWED"]);
        Assert.Equal(new[] { links.appstoreURL, links.appstoreIOSURL, links.appstoreAndroidURL }, Application.openedURLs);
        Assert.False(PopupBase.IsTherePopupActive());

        // The saved file outlives the restart, so the reviewed answer comes back and keeps the
        // prompt shut even with every count at 9.
        PlayerLoop.Restart();
        ExampleScene.RegisterPopups();
        ExampleScene.StartRateApp();
        Frames(1);
        Assert.True(RateAppManager.Instance.IsAppReviewed());
        Assert.True(RateAppManager.Instance.IsRatedPositive());
        Assert.False(PromptOpensOnChallengesScreen(9, 9, 9, 9));
    }
}
