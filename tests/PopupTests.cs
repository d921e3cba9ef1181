/*
 * Opens popups from registered prefabs and checks the no-connection popup's localized text and
 * close callback, and that the paused popup opens once, freezes time and sound, and closes by its
 * button or the system back event.
 */
using System.Collections.Generic;
using System.Linq;
using Core.Ads;
using Core.Audio;
using Core.Events;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PopupTests : SceneTest
{
    private static string[] Played()
    {
        return AudioManager.Instance.GetComponent<AudioSource>().played.Select(clip => clip.name).ToArray();
    }

    [Fact]
    public void NoConnectionPopupShowsTheKeysTextAndClosesWithItsCallback()
    {
        ExampleScene.RegisterPopups();
        var results = new List<int>();
        var popup = PopupBase.ShowPopup<PopupNoConnection>(PopupNoConnection.PREFAB_NAME, results.Add);
        Text[] texts = popup.GetComponentsInChildren<Text>();
        // Neither a missing nor an empty key may change the body; only a real key swaps in its
        // text, and the title follows one frame later.
        popup.Init();
        popup.Init("");
        Assert.Equal("Please try again later.", texts[1].text);
        popup.Init("NO_ADS_BODY");
        Assert.Equal("暂时没有可播放的广告，请稍后再试。", texts[1].text);
        Frames(1);
        Assert.Equal("无广告", texts[0].text);

        Assert.True(PopupBase.IsTherePopupActive());
        popup.OnClosePressed();
        // Closing passes 0 to the callback and plays the menu select sound once.
        Assert.Equal(new[] { 0 }, results);
        Assert.Equal(new[] { "MENU_SELECT" }, Played());
        Assert.False(PopupBase.IsTherePopupActive());
    }

    [Fact]
    public void PausedPopupOpensOnceFreezesTimeAndClosesByButtonOrBackButton()
    {
        ExampleScene.RegisterPopups();
        // While an ad runs the popup must not open; two tries afterwards still give one popup.
        AdsManager.Instance.AdStarted = true;
        PopupPausedAfterSoftReset.TryToShow();
        Assert.False(PopupBase.IsTherePopupActive());
        AdsManager.Instance.AdStarted = false;
        PopupPausedAfterSoftReset.TryToShow();
        PopupPausedAfterSoftReset.TryToShow();
        Assert.Single(Object.FindObjectsOfType<PopupPausedAfterSoftReset>());

        Image image = new GameObject("Image").AddComponent<Image>();
        image.StartCoroutine(GraphicUtils.MakeGraphicInvisibleInTime(image));
        Frames(1);
        Assert.Equal((0f, 0f), (Time.timeScale, AudioListener.volume));
        // With timeScale at 0, RunFrame sets deltaTime to 0 and leaves Time.time still, so the
        // fade can't move on while the popup is open.
        float alpha = image.color.a;
        Frames(2);
        Assert.Equal(alpha, image.color.a);

        GeneralEvents.SendSystemBackPressedEvent();
        Assert.False(PopupBase.IsTherePopupActive());
        Assert.Equal((1f, 1f), (Time.timeScale, AudioListener.volume));
        Assert.Equal(new[] { "MENU_SELECT" }, Played());

        PopupPausedAfterSoftReset.TryToShow();
        Object.FindObjectOfType<PopupPausedAfterSoftReset>().OnClosePressed();
        Assert.False(PopupBase.IsTherePopupActive());
    }
}
