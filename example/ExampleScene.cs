/*
 * Builds, in code, the objects and popup prefabs that Program's jobs run against, and fills their
 * private serialized fields through PlayerLoop.SetField. Several builders make the root inactive,
 * add its components, set their fields and only then activate it, so each component's Awake sees
 * its fields already filled. Popup prefabs are registered under a Resources path, and
 * PopupBase.ShowPopup later loads and copies them. BuildInventory and SetRateTriggers set the
 * singletons and counts that the debug page and the rate-the-app flow read, and StartRateApp adds
 * the managers of that flow.
 */
using System.Collections.Generic;
using Kanga;
using Kanga.Market;
using KangaObjects;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the objects and prefabs that the editor would have made, and sets their serialized fields as a
/// scene load would, before they wake.
/// </summary>
public static class ExampleScene
{
    /// <summary>
    /// Resources path of the rate-us popup prefab; the prefab made for it is named RateUsPopup, the
    /// text after the last slash.
    /// </summary>
    public const string RATE_US_POPUP = "Prefabs/Popups/RateUsPopup";

    // Parented before it gets components, so that they wake with the scene or stay asleep in a prefab.
    public static GameObject Child(Transform parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent);
        return child;
    }

    /// <summary>
    /// The Text goes on its own child object so that a caller can add components beside it, as
    /// RegisterPopup does with UITextLookup, which reads the Text on its own object.
    /// </summary>
    public static Text AddText(Transform parent, string name, string text)
    {
        Text added = Child(parent, name).AddComponent<Text>();
        added.text = text;
        return added;
    }

    /// <summary>
    /// Components added under an inactive object don't wake until SetActive(true), which gives the
    /// builders time to set fields first.
    /// </summary>
    static GameObject Inactive(string name)
    {
        var inactive = new GameObject(name);
        inactive.SetActive(false);
        return inactive;
    }

    static GameObject Prefab(string path)
    {
        // Names the object after the last path segment: "Prefabs/Debug/DebugText" gives
        // "DebugText"; a path with no slash gives LastIndexOf -1, so Substring(0) keeps the whole
        // path.
        var prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        // Registered under the same path that PopupBase.ShowPopup and the builders' callers pass
        // to Resources.Load.
        Resources.Register(path, prefab);
        return prefab;
    }

    // Each popup prefab: the popup on the root, a TextHeader and a body Text with its UITextLookup.
    public static void RegisterPopups()
    {
        RegisterPopup<PopupNoConnection>(PopupNoConnection.PREFAB_NAME, "No connection", "Please try again later.");
        RegisterPopup<PopupPausedAfterSoftReset>(PopupPausedAfterSoftReset.PREFAB_NAME, "Paused", "Tap to go on.");
        RegisterPopup<RateUsPopUp>(RATE_US_POPUP, "Enjoying the game?", "Rate us in the store.");
    }

    static void RegisterPopup<T>(string path, string header, string body) where T : PopupBase
    {
        GameObject prefab = Prefab(path);
        // The popup sits on the prefab root, where ShowPopup finds it with GetComponent<T> on the
        // instantiated copy.
        T popup = prefab.AddComponent<T>();
        AddText(prefab.transform, "TextHeader", header);
        // UITextLookup goes on the body Text's own object because its SetText writes through
        // GetComponent<Text>() on that object.
        UITextLookup bodyLookup = AddText(prefab.transform, "TextBody", body).gameObject.AddComponent<UITextLookup>();
        // Only PopupNoConnection gets its body lookup wired; the other two prefabs keep just the
        // plain Texts.
        if (popup is PopupNoConnection)
        {
            PlayerLoop.SetField(popup, "m_bodyTextUILookup", bodyLookup);
        }
    }

    public static MiniDebugConsole BuildConsole(int bufferSize)
    {
        GameObject root = Inactive("MiniDebugConsole");
        // Program reads this Animator's currentState after the press handlers run.
        root.AddComponent<Animator>();
        var console = root.AddComponent<MiniDebugConsole>();
        PlayerLoop.SetField(console, "m_text", AddText(root.transform, "Text", ""));
        // Number of lines the console keeps; Program passes 3 and then logs four messages.
        PlayerLoop.SetField(console, "m_bufferSize", bufferSize);
        // Waking here, after both fields are set.
        root.SetActive(true);
        return console;
    }

    public static EllavioDebugMenu BuildDebugMenu()
    {
        GameObject textPrefab = Prefab("Prefabs/Debug/DebugText");
        var debugText = textPrefab.AddComponent<EllavioDebugText>();
        // The EllavioDebugText and the Text it writes share the prefab's one object.
        PlayerLoop.SetField(debugText, "m_text", textPrefab.AddComponent<Text>());
        GameObject buttonPrefab = Prefab("Prefabs/Debug/DebugButton");
        // ShowPage colours each copy through GetComponent<Image>() and labels it through
        // GetComponentInChildren<Text>(), so the button prefab needs the Image on its root and the
        // Label child below.
        buttonPrefab.AddComponent<Image>();
        var button = buttonPrefab.AddComponent<Button>();
        AddText(buttonPrefab.transform, "Label", "");

        GameObject root = Inactive("EllavioDebugMenu");
        var menu = root.AddComponent<EllavioDebugMenu>();
        PlayerLoop.SetField(menu, "m_textPrefab", debugText);
        PlayerLoop.SetField(menu, "m_buttonPrefab", button);
        // ShowPage instantiates every text and button under this Content transform.
        PlayerLoop.SetField(menu, "m_content", Child(root.transform, "Content").transform);
        root.SetActive(true);
        return menu;
    }

    // The theme's accessors, and the server's inventory, which holds an item for each of the given IDs.
    public static void BuildInventory(string[] accessorIDs, string[] serverItemIDs)
    {
        GameObject root = Inactive("InventoryItemThemeManager");
        var accessors = new List<InventoryItemAccessor>();
        foreach (string clientID in accessorIDs)
        {
            // Each accessor sits on a child object named by its client ID.
            var accessor = Child(root.transform, clientID).AddComponent<InventoryItemAccessor>();
            accessor.clientID = clientID;
            accessors.Add(accessor);
        }
        // The list is set while the root is inactive, so MonoSingleton's Awake, which records the
        // manager as Instance, runs with the accessors already in place.
        PlayerLoop.SetField(root.AddComponent<InventoryItemThemeManager>(), "m_accessors", accessors);
        root.SetActive(true);

        // Plain objects rather than components, assigned over any managers left from an earlier
        // job.
        InventoryItemManager.Instance = new InventoryItemManager();
        MutationHistoryManager.Instance = new MutationHistoryManager();
        foreach (string clientID in serverItemIDs)
        {
            // Each server item's code is "CODE_" plus its ID, so car_gold gets CODE_car_gold; an
            // accessor ID not in serverItemIDs, such as car_blue in Program, has no server item.
            InventoryItemManager.Instance.items.Add(new InventoryItem { clientID = clientID, code = "CODE_" + clientID });
        }
    }

    // The car's scene components, which are empty by design.
    public static GameObject BuildCar()
    {
        // Created active, so each component wakes as soon as it is added.
        var car = new GameObject("Car");
        car.AddComponent<CarBody>();
        car.AddComponent<CarShadow>();
        car.AddComponent<CarCamera>();
        car.AddComponent<CoinCollectable>();
        return car;
    }

    public static Camera BuildMainCamera(float orthographicSize)
    {
        // Tagged MainCamera, the tag Unity's Camera.main looks for; Program builds it before the
        // world capture.
        var main = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        main.orthographicSize = orthographicSize;
        return main;
    }

    public static RenderTextureRig BuildRenderTextureRig(Color background)
    {
        GameObject root = Inactive("RenderTextureRig");
        // The rig's camera is on a child object, and Program later finds the rendered copy as that
        // camera's first child.
        var rigCamera = Child(root.transform, "Camera").AddComponent<Camera>();
        rigCamera.backgroundColor = background;
        var rig = root.AddComponent<RenderTextureRig>();
        PlayerLoop.SetField(rig, "m_camera", rigCamera);
        root.SetActive(true);
        return rig;
    }

    public static Utils.RenderCameraWorld BuildRenderCameraWorld(Color background)
    {
        GameObject root = Inactive("RenderCameraWorld");
        // Here the camera is on the root itself, and Program reads its orthographicSize through
        // GetComponent<Camera>().
        var worldCamera = root.AddComponent<Camera>();
        worldCamera.backgroundColor = background;
        var world = root.AddComponent<Utils.RenderCameraWorld>();
        PlayerLoop.SetField(world, "m_CameraRenderer", worldCamera);
        root.SetActive(true);
        return world;
    }

    // The boot scene's managers of the rate-the-app flow; the settings are sent before the first frame.
    public static void StartRateApp()
    {
        // GameSettingsManager is added first and wakes at once, decoding the GameSettings resource
        // in Init; its Start, which runs on the next frame, sends GameSettingsUpdated, and by then
        // RateAppManager exists too.
        new GameObject("GameSettingsManager").AddComponent<Evrario.GameSettingsManager>();
        new GameObject("RateAppManager").AddComponent<RateAppManager>();
    }

    // The counts that the game keeps, as each trigger of the rate prompt reads them.
    public static void SetRateTriggers(int sessionsSinceUpdate, int sessionsSinceNotNow, int highScoresBeaten, int challenges)
    {
        // Instance makes a MenuObserver if none is live.
        MenuObserver observer = MenuObserver.Instance;
        // Each call overwrites the stored count, and a trigger that is never set reads 0 in
        // Passes. GREATER needs the count to exceed the interest's value: against a value of 2, a
        // count of 2 fails and 3 passes.
        observer.SetTriggerValue(MenuObserver.Triggers.SESSIONS_SINCE_UPDATE, sessionsSinceUpdate);
        observer.SetTriggerValue(MenuObserver.Triggers.SESSIONS_SINCE_RATING_NOT_NOW, sessionsSinceNotNow);
        observer.SetTriggerValue(MenuObserver.Triggers.TIMES_HIGHSCORE_BEATEN, highScoresBeaten);
        observer.SetTriggerValue(MenuObserver.Triggers.COMPLETED_CHALLENGE, challenges);
    }
}
