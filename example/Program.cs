/*
 * Runs the example jobs one after another. Each job starts with Job, which calls
 * PlayerLoop.Restart and prints a heading, then builds its objects through ExampleScene, advances
 * 0.25 s frames with PlayerLoop.RunFrame and prints the state that the game's classes leave. Main
 * first points Application.persistentDataPath at a temp folder and deletes the saved rate-app
 * settings, so the first rate-app job starts from no saved state and the later one reads back what
 * it wrote. The jobs cover tweens, the debug console and menu, popups and the OS back button, the
 * rate-the-app prompt, render textures, event channels and scene singletons.
 */
using System;
using System.IO;
using Core.Ads;
using Core.Events;
using Core.XP;
using Kanga;
using UnityEngine;
using UnityEngine.UI;

// Does the engine's part: builds a scene from the game's classes, runs its frames, drives each job as a
// player would, and prints what each one did.
public static class Program
{
    /// <summary>
    /// Time step passed to each RunFrame; four frames make one second.
    /// </summary>
    const float FRAME = 0.25f;

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            PlayerLoop.RunFrame(FRAME);
        }
    }

    static void Job(string title)
    {
        PlayerLoop.Restart();
        Console.WriteLine();
        Console.WriteLine("== " + title);
    }

    public static void Main()
    {
        // The rate-app settings file, rate_app_settings.txt, is read from and written to this
        // folder.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "cargame-example");
        // The folder is created before the delete: File.Delete does nothing for a missing file,
        // but it throws DirectoryNotFoundException when the folder itself is missing.
        Directory.CreateDirectory(Application.persistentDataPath);
        File.Delete(Path.Combine(Application.persistentDataPath, "rate_app_settings.txt"));

        Tweens();
        DebugConsole();
        DebugMenu();
        Popups();
        RateApp();
        Rendering();
        EventsAndComponents();
    }

    static void Tweens()
    {
        Job("Tweens over 1 s, in frames of 0.25 s");
        // The Image, the CanvasGroup and the Label child share one canvas object; every tween runs
        // as a coroutine started on the Image.
        var canvas = new GameObject("Canvas");
        Image image = canvas.AddComponent<Image>();
        CanvasGroup group = canvas.AddComponent<CanvasGroup>();
        Text label = ExampleScene.AddText(canvas.transform, "Label", "Go!");
        SpriteRenderer sprite = new GameObject("Sprite").AddComponent<SpriteRenderer>();
        Transform car = new GameObject("Car").transform;
        Transform coin = new GameObject("Coin").transform;
        // Flag is a child of the car, so its local position tween is printed apart from the car's
        // moving and scaling world transform.
        Transform flag = ExampleScene.Child(car, "Flag").transform;
        // The coin's curve reaches 0.8 at time 0.5 and 1 at time 1, so it covers most of its
        // distance early.
        var curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 0.8f), new Keyframe(1, 1));

        image.StartCoroutine(GraphicUtils.MakeGraphicVisibleInTime(image));
        image.StartCoroutine(GraphicUtils.MakeCanvasGroupAlphaInTime(group, 1, 0, Ease.Type.LINEAR, 1, 0, () => Console.WriteLine("canvas group faded out")));
        image.StartCoroutine(GraphicUtils.MakeSpriteInvisibleInTime(sprite));
        image.StartCoroutine(GraphicUtils.MakeTransformScaleInTime(car, 0, 2));
        // Ease's LINEAR function is c*t/d+b, so for the car's x at t 0.25 and d 1 it gives
        // 8*0.25/1+0 = 2, and y gives 1.
        image.StartCoroutine(GraphicUtils.MakeTransformPositionInTime(car, new Vector3(0, 0, 0), new Vector3(8, 4, 0), Ease.Type.LINEAR, 1, 0, () => Console.WriteLine("car arrived")));
        image.StartCoroutine(GraphicUtils.MakeTransformPositionInTime(coin, new Vector3(0, 0, 0), new Vector3(0, 10, 0), curve));
        image.StartCoroutine(GraphicUtils.MakeTransformLocalPositionInTime(flag, new Vector3(0, 0, 0), new Vector3(0, 2, 0)));
        image.StartCoroutine(GraphicUtils.ChangeColorInTime(label, Color.white, Color.red));
        // Five frames of 0.25 s run one frame past the second, so the last line shows each value
        // after the tweens' time has passed.
        for (int frame = 1; frame <= 5; frame++)
        {
            PlayerLoop.RunFrame(FRAME);
            Console.WriteLine("frame " + frame + ": image alpha " + image.color.a + ", group alpha " + group.alpha + ", sprite alpha " + sprite.color.a
                + ", car scale " + car.localScale + " at " + car.position + ", coin at " + coin.position + ", flag at " + flag.localPosition + ", label " + label.color);
        }
    }

    static void DebugConsole()
    {
        Job("On-screen debug console, keeping 3 lines");
        // Built with a 3-line buffer; four messages follow, so the printed text shows what the
        // buffer keeps.
        MiniDebugConsole console = ExampleScene.BuildConsole(3);
        MiniDebugConsole.Log("engine started");
        MiniDebugConsole.Log("coins: 120", MiniDebugConsole.DebugColor.lime);
        MiniDebugConsole.Log("server timeout", MiniDebugConsole.DebugColor.red);
        MiniDebugConsole.Log("retrying");
        Console.WriteLine(console.GetComponentInChildren<Text>().text);
        // Press, then release, each followed by the Animator's current state.
        console.OnPressedDown();
        Console.WriteLine("pressed down: animator plays " + console.GetComponent<Animator>().currentState);
        console.OnPressedUp();
        Console.WriteLine("pressed up: animator plays " + console.GetComponent<Animator>().currentState);
    }

    static void DebugMenu()
    {
        Job("Debug menu with the XP page");
        EllavioDebugMenu menu = ExampleScene.BuildDebugMenu();
        // Three accessors but only car_red and car_gold on the server, so car_blue has an accessor
        // and no server item.
        ExampleScene.BuildInventory(new[] { "car_red", "car_blue", "car_gold" }, new[] { "car_red", "car_gold" });
        // XPDebugPage wakes inside AddComponent because its new object is active, so
        // EllavioDebugPage.Awake fills both lists before ShowPage reads them.
        menu.ShowPage(new GameObject("XPDebugPage").AddComponent<XPDebugPage>());
        // ShowPage adds the texts first and the buttons second under Content; this loop clicks
        // each button once, in that order.
        foreach (Button button in menu.GetComponentsInChildren<Button>())
        {
            Text label = button.GetComponentInChildren<Text>();
            Console.WriteLine("button \"" + label.text + "\" " + button.GetComponent<Image>().color + ", text " + label.color);
            // Invoke runs the listener that ShowPage added, which is the config's m_action.
            button.onClick.Invoke();
        }
        // XPManager.Instance makes the manager if none is live; GetXP returns the running total of
        // the GiveXP calls.
        Console.WriteLine("XP: " + XPManager.Instance.GetXP());
        foreach (var transaction in MutationHistoryManager.Instance.history)
        {
            Console.WriteLine("inventory transaction " + transaction.Key + " x" + transaction.Value);
        }
    }

    static void Popups()
    {
        Job("No-connection popup");
        ExampleScene.RegisterPopups();
        // ShowPopup instantiates the registered prefab, takes its PopupNoConnection and stores the
        // callback, which receives an int result.
        var noConnection = PopupBase.ShowPopup<PopupNoConnection>(PopupNoConnection.PREFAB_NAME, result => Console.WriteLine("no-connection callback got " + result));
        // Init gets a text-table key; RegisterPopup wired this popup's body UITextLookup, whose
        // SetText looks that key up in the table.
        noConnection.Init("NO_CONNECTION_BODY");
        // One frame so that Start runs before the texts are printed.
        Frames(1);
        foreach (Text text in noConnection.GetComponentsInChildren<Text>())
        {
            Console.WriteLine(text.name + ": " + text.text);
        }
        noConnection.OnClosePressed();
        Console.WriteLine("popup open: " + PopupBase.IsTherePopupActive());

        Job("Paused-after-soft-reset popup");
        // The prefabs are registered again for this job, after Job's restart.
        ExampleScene.RegisterPopups();
        // AdStarted is true only for the first TryToShow and is cleared before the next two.
        AdsManager.Instance.AdStarted = true;
        PopupPausedAfterSoftReset.TryToShow();
        Console.WriteLine("while an ad plays, popup open: " + PopupBase.IsTherePopupActive());
        AdsManager.Instance.AdStarted = false;
        PopupPausedAfterSoftReset.TryToShow();
        // A second TryToShow in a row; the count printed below shows how many of these popups
        // exist.
        PopupPausedAfterSoftReset.TryToShow();
        Frames(1);
        Console.WriteLine("shown twice, popups open: " + GameObject.FindObjectsOfType<PopupPausedAfterSoftReset>().Length + ", time scale " + Time.timeScale + ", volume " + AudioListener.volume);
        Console.WriteLine("OS back button pressed");
        // Every open popup's handler hears the event, but only the one last added to PopupBase's
        // open list calls OnBackPressed, which closes it by default.
        GeneralEvents.SendSystemBackPressedEvent();
        Console.WriteLine("popup open: " + PopupBase.IsTherePopupActive() + ", time scale " + Time.timeScale + ", volume " + AudioListener.volume);
    }

    static void RateApp()
    {
        Job("Rate-the-app prompt");
        ExampleScene.RegisterPopups();
        // The managers are added, then one frame lets GameSettingsManager's Start send the
        // settings event.
        ExampleScene.StartRateApp();
        Frames(1);
        // Each ShowChallenges call sets the four counts and then tells MenuObserver that the
        // challenges screen was shown.
        ShowChallenges("high scores 1 of 2, no challenge", 3, 5, 1, 0);
        ShowChallenges("a challenge completed", 3, 5, 1, 1);
        Console.WriteLine("player presses Not now");
        // Not now tells RateAppManager, reports button index 1 to PopupClosed and closes the
        // popup.
        GameObject.FindObjectOfType<RateUsPopUp>().OnNotNowPressed();
        string savePath = Path.Combine(Application.persistentDataPath, "rate_app_settings.txt");
        Console.WriteLine("saved: " + File.ReadAllText(savePath));
        ShowChallenges("the groups start again, only a challenge completed", 0, 0, 0, 1);
        ShowChallenges("3 of 3 sessions since update, 5 of 5 since not now", 3, 5, 1, 1);
        // The platform is Android only around the Rate press and is set back to LinuxEditor
        // afterwards.
        Application.platform = RuntimePlatform.Android;
        Console.WriteLine("player presses Rate on Android");
        // Rate calls OpenReview, reports button index 0 to PopupClosed and closes the popup.
        GameObject.FindObjectOfType<RateUsPopUp>().OnRatePressed();
        Console.WriteLine("saved: " + File.ReadAllText(savePath));
        Application.platform = RuntimePlatform.LinuxEditor;
        RateAppManager.Instance.GoToRateUsPage();

        // A new job with new managers; the settings file written above is kept, and IsAppReviewed
        // shows what the new RateAppManager holds.
        Job("Rate-the-app after a restart");
        ExampleScene.RegisterPopups();
        ExampleScene.StartRateApp();
        Frames(1);
        Console.WriteLine("read back: app reviewed " + RateAppManager.Instance.IsAppReviewed());
        ShowChallenges("every trigger met", 9, 9, 9, 9);
    }

    /// <summary>
    /// The counts string is only the label printed before the result.
    /// </summary>
    static void ShowChallenges(string counts, int sessionsSinceUpdate, int sessionsSinceNotNow, int highScoresBeaten, int challenges)
    {
        ExampleScene.SetRateTriggers(sessionsSinceUpdate, sessionsSinceNotNow, highScoresBeaten, challenges);
        // MenuObserver notifies each registered observer whose interest names this screen and
        // whose count passes its comparison.
        MenuObserver.Instance.ScreenShown(ScreenID.CHALLENGES_SCREEN);
        Console.WriteLine(counts + ", challenges screen shown: popup open " + PopupBase.IsTherePopupActive());
    }

    static void Rendering()
    {
        Job("Render an object to a texture");
        RenderTextureRig rig = ExampleScene.BuildRenderTextureRig(Color.green);
        rig.Init(new GameObject("CarPreview"), 64, 32);
        // The copy is found as the first child of the rig's camera, the child camera that
        // BuildRenderTextureRig made.
        Transform copy = rig.GetComponentInChildren<Camera>().transform.GetChild(0);
        Console.WriteLine("copy " + copy.name + " at " + copy.localPosition + " under the rig's camera");
        Texture2D preview = rig.Render();
        Console.WriteLine("texture " + preview.width + "x" + preview.height + ", pixel " + preview.GetPixel(0, 0));

        Job("Capture the world camera to a texture");
        // The main camera, with orthographic size 5, exists before the capture is set up.
        ExampleScene.BuildMainCamera(5);
        Utils.RenderCameraWorld world = ExampleScene.BuildRenderCameraWorld(Color.red);
        // StartCoroutine runs SetupCapture up to its first yield, so the size is printed
        // mid-setup; one frame then lets it go on before RetrieveTexture.
        world.StartCoroutine(world.SetupCapture(960, 540));
        Console.WriteLine("capture set up: orthographic size " + world.GetComponent<Camera>().orthographicSize);
        Frames(1);
        Texture2D capture = world.RetrieveTexture();
        Console.WriteLine("texture " + capture.width + "x" + capture.height + ", pixel " + capture.GetPixel(0, 0) + ", orthographic size back to " + world.GetComponent<Camera>().orthographicSize);
    }

    static void EventsAndComponents()
    {
        Job("Event channels");
        // These lambda subscribers stay on the static events after this job.
        CurrencyEvents.CurrencyUpdated += coins => Console.WriteLine("currency updated to " + coins);
        InventoryEvents.InventoryFetched += fromCache => Console.WriteLine("inventory fetched, from cache " + fromCache);
        GeneralEvents.SlowDeviceChecked += () => Console.WriteLine("slow device checked");
        CurrencyEvents.SendEventCurrencyUpdate(250);
        InventoryEvents.SendInventoryFetchedEvent(true);
        GeneralEvents.SendSlowDeviceCheckedEvent();
        // Sent with no subscriber added in this job.
        GeneralEvents.SendFacebookAccountSwappedEvent();
        Console.WriteLine("account swapped sent with none subscribed: nothing happened");

        Job("Scene components");
        GameObject car = ExampleScene.BuildCar();
        // One frame for the car's new components.
        Frames(1);
        // GetComponentsInChildren includes the car's own object, where all four components sit.
        foreach (Component component in car.GetComponentsInChildren<MonoBehaviour>())
        {
            Console.WriteLine(component.GetType().Name + " attached to " + component.name);
        }
        // Two reads of Instance; FindObjectsOfType then counts the BackgroundManager objects in
        // the scene.
        bool same = BackgroundManager.Instance == BackgroundManager.Instance;
        Console.WriteLine("background managers: " + GameObject.FindObjectsOfType<BackgroundManager>().Length + ", the same each call: " + same);
    }
}
