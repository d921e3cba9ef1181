/*
 * Tests for the GraphicUtils tweens and for MiniDebugConsole. Each Frames step advances the
 * coroutines by 0.25 s, so a one-second tween is a quarter done after one frame and finished after
 * four. The tests check values at the start, at the quarter mark and at the end, along with the
 * completion callbacks, the delay and the alpha clamp. The console tests cover its line limit, its
 * numbering and colour tags, its slide animation, and logging once an older console has been
 * destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TweenAndConsoleTests : SceneTest
{
    [Fact]
    public void EachTweenStartsPassesBetweenAndEndsOnItsTarget()
    {
        var canvas = new GameObject("Canvas");
        Image image = canvas.AddComponent<Image>();
        CanvasGroup group = canvas.AddComponent<CanvasGroup>();
        SpriteRenderer sprite = canvas.AddComponent<SpriteRenderer>();
        Text label = ExampleScene.AddText(canvas.transform, "Label", "Go!");
        Transform car = new GameObject("Car").transform;
        Transform flag = ExampleScene.Child(car, "Flag").transform;
        Transform coin = new GameObject("Coin").transform;
        var curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 0.75f), new Keyframe(1, 1));
        // Count how many times each completion callback runs.
        int faded = 0, arrived = 0;

        image.StartCoroutine(GraphicUtils.MakeGraphicInvisibleInTime(image));
        image.StartCoroutine(GraphicUtils.MakeCanvasGroupAlphaInTime(group, 0, 1, Ease.Type.LINEAR, 1, 0, () => faded++));
        image.StartCoroutine(GraphicUtils.MakeSpriteVisibleInTime(sprite));
        image.StartCoroutine(GraphicUtils.MakeTransformScaleInTime(car, 1, 3));
        image.StartCoroutine(GraphicUtils.MakeTransformPositionInTime(car, new Vector3(0, 0, 0), new Vector3(4, 0, 0), Ease.Type.LINEAR, 1, 0, () => arrived++));
        image.StartCoroutine(GraphicUtils.MakeTransformPositionInTime(coin, new Vector3(0, 0, 0), new Vector3(0, 8, 0), curve));
        image.StartCoroutine(GraphicUtils.MakeTransformLocalPositionInTime(flag, new Vector3(0, 0, 0), new Vector3(0, 2, 0)));
        image.StartCoroutine(GraphicUtils.ChangeColorInTime(label, Color.white, Color.black));
        // No frame has run yet, so the scale and the label colour still hold their start values.
        Assert.Equal(1, car.localScale.x);
        Assert.Equal(1, label.color.r);

        Frames(1);
        // At 0.25 s, fading 1 to 0 gives 0.75, scaling 1 to 3 gives 1.5, moving 0 to 4 gives 1,
        // and white to black leaves red at 0.75. The coin reaches 3 of 8 where a straight line
        // would give 2, because its height follows the curve.
        Assert.Equal(new[] { 0.75f, 0.25f, 0.25f, 1.5f, 1, 3, 0.5f, 0.75f }, new[] { image.color.a, group.alpha, sprite.color.a, car.localScale.x, car.position.x, coin.position.y, flag.localPosition.y, label.color.r });
        // Callbacks wait until the end, so none has fired at the quarter mark.
        Assert.Equal(0, faded + arrived);

        // Four more frames bring the total to 1.25 s, past the one-second length, yet every value
        // lands exactly on its target.
        Frames(4);
        Assert.Equal(new[] { 0f, 1, 1, 3, 4, 8, 2, 0 }, new[] { image.color.a, group.alpha, sprite.color.a, car.localScale.x, car.position.x, coin.position.y, flag.localPosition.y, label.color.r });
        // Each callback fires exactly once.
        Assert.Equal(new[] { 1, 1 }, new[] { faded, arrived });
    }

    [Fact]
    public void TweenWaitsOutItsDelayAndAlphaIsClampedAboveOneOnly()
    {
        Image image = new GameObject("Image").AddComponent<Image>();
        // Scale 0 to 1 over one second, after a 0.5 s delay.
        image.StartCoroutine(GraphicUtils.MakeTransformScaleInTime(image.transform, 0, 1, Ease.Type.LINEAR, 1, 0.5f));
        Frames(1);
        // At 0.25 s the delay is still running, so the scale has not moved.
        Assert.Equal(0, image.transform.localScale.x);
        Frames(1);
        // After two frames the scale reads 0.25.
        Assert.Equal(0.25f, image.transform.localScale.x);

        GraphicUtils.SetGraphicAlpha(image, 3);
        // Alpha above one is capped at one.
        Assert.Equal(1, image.color.a);
        GraphicUtils.SetGraphicAlpha(image, -0.5f);
        // Negative alpha is stored as given.
        Assert.Equal(-0.5f, image.color.a);
    }

    [Fact]
    public void ConsoleKeepsTheLastNumberedLinesWithColourTagsAndSlides()
    {
        // The argument 2 limits how many lines the console shows.
        MiniDebugConsole console = ExampleScene.BuildConsole(2);
        MiniDebugConsole.Log("engine started");
        MiniDebugConsole.Log("server timeout", MiniDebugConsole.DebugColor.red);
        MiniDebugConsole.Log("retrying");
        // Lines are numbered from 1 in log order. Only the last two remain, the red line is
        // wrapped in colour tags, and lines are joined with a newline.
        Assert.Equal("2><color=red>server timeout</color>\n3>retrying", console.GetComponentInChildren<Text>().text);

        // Pressing down plays Intro on the Animator and releasing plays Outro.
        console.OnPressedDown();
        Assert.Equal("Intro", console.GetComponent<Animator>().currentState);
        console.OnPressedUp();
        Assert.Equal("Outro", console.GetComponent<Animator>().currentState);
    }

    [Fact]
    public void DestroyingAnOlderConsoleKeepsLoggingToTheNewerOne()
    {
        MiniDebugConsole older = ExampleScene.BuildConsole(2);
        MiniDebugConsole newer = ExampleScene.BuildConsole(2);
        Object.Destroy(older.gameObject);
        MiniDebugConsole.Log("still here");
        // The newer console receives the line, numbered 1.
        Assert.Equal("1>still here", newer.GetComponentInChildren<Text>().text);
    }
}
