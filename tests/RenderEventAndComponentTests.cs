/*
 * Tests of the render-texture rig, the world capture camera, the static event channels and the
 * scene's plain components. Each test runs on the SceneTest base, which clears the scene, the
 * event subscribers and the save folder before it starts. Coroutines are driven one 0.25 s frame
 * at a time through Frames.
 */
using System.Collections.Generic;
using System.Linq;
using Core.Events;
using UnityEngine;
using Utils;
using Xunit;

public class RenderEventAndComponentTests : SceneTest
{
    [Fact]
    public void RigRendersACopyOfThePrefabThroughItsCamera()
    {
        RenderTextureRig rig = ExampleScene.BuildRenderTextureRig(Color.green);
        // Init gets a prefab and a 4 by 2 output size, which the texture size is checked against
        // later.
        rig.Init(new GameObject("CarPreview"), 4, 2);
        Transform rigCamera = rig.GetComponentInChildren<Camera>().transform;
        // The copy keeps the prefab's name and sits 1000 units along the camera's local z axis.
        Assert.Equal(("CarPreview", 1000f), (rigCamera.GetChild(0).name, rigCamera.GetChild(0).localPosition.z));

        // Makes an 8x8 texture the active one so the test can check that Render puts it back
        // afterwards.
        var gameView = new RenderTexture(8, 8, 24);
        RenderTexture.active = gameView;
        Texture2D texture = rig.Render();
        // Pixel (3, 1) is the top-right corner of the 4 by 2 texture, and it holds the rig's
        // green.
        Assert.Equal((4, 2, Color.green), (texture.width, texture.height, texture.GetPixel(3, 1)));
        Assert.Same(gameView, RenderTexture.active);
    }

    [Fact]
    public void WorldCaptureReadsItsCameraAndRestoresIt()
    {
        // The main camera's size of 7 is the value the world camera is expected to return to.
        ExampleScene.BuildMainCamera(7);
        RenderCameraWorld world = ExampleScene.BuildRenderCameraWorld(Color.red);
        Camera worldCamera = world.GetComponent<Camera>();
        // StartCoroutine runs the capture up to its first yield at once, so the size is already
        // 2.5 before any frame.
        world.StartCoroutine(world.SetupCapture(4, 540));
        Assert.Equal(2.5f, worldCamera.orthographicSize);
        // One frame lets the capture run past its yield before the target texture is read.
        Frames(1);
        RenderTexture target = worldCamera.targetTexture;

        Texture2D texture = world.RetrieveTexture();
        Assert.Equal((4, 540, Color.red), (texture.width, texture.height, texture.GetPixel(3, 539)));
        // After retrieval, the earlier target compares equal to null, and neither the camera nor
        // the active slot holds a texture.
        Assert.True(target == null && worldCamera.targetTexture == null && RenderTexture.active == null);
        Assert.Equal(7, worldCamera.orthographicSize);
    }

    [Fact]
    public void ChannelsHandEachEventToItsSubscribersOnly()
    {
        // These sends happen before anyone subscribes, so they must not throw and must not show up
        // in the list.
        CurrencyEvents.SendEventCurrencyUpdate(1);
        InventoryEvents.SendInventoryFetchedEvent(false);
        GeneralEvents.SendSystemBackPressedEvent();
        var got = new List<string>();
        CurrencyEvents.CurrencyUpdated += coins => got.Add("coins " + coins);
        InventoryEvents.InventoryFetched += fromCache => got.Add("inventory from cache " + fromCache);
        GeneralEvents.SystemBackPressed += () => got.Add("back");
        GeneralEvents.FacebookAccountSwapped += () => got.Add("account swapped");
        GeneralEvents.SlowDeviceChecked += () => got.Add("slow device");

        CurrencyEvents.SendEventCurrencyUpdate(250);
        InventoryEvents.SendInventoryFetchedEvent(true);
        GeneralEvents.SendSystemBackPressedEvent();
        GeneralEvents.SendFacebookAccountSwappedEvent();
        GeneralEvents.SendSlowDeviceCheckedEvent();
        // Each handler fired once, in send order, with the values from the second round only.
        Assert.Equal(new[] { "coins 250", "inventory from cache True", "back", "account swapped", "slow device" }, got);
    }

    [Fact]
    public void EmptyComponentsAttachAndBackgroundManagerIsOneObject()
    {
        GameObject car = ExampleScene.BuildCar();
        Frames(1);
        // Exactly these four behaviours sit under the car, listed in the order
        // GetComponentsInChildren returns them.
        Assert.Equal(new[] { "CarBody", "CarShadow", "CarCamera", "CoinCollectable" }, car.GetComponentsInChildren<MonoBehaviour>().Select(component => component.GetType().Name));

        Assert.Same(BackgroundManager.Instance, BackgroundManager.Instance);
        // Repeated Instance reads give the same object, and the scene holds only one of them.
        Assert.Single(Object.FindObjectsOfType<BackgroundManager>());
    }
}
