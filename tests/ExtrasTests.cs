using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

/// <summary>The smaller parts: screenshots, DisableOn, the tween examples, the VR cursor, helpers.</summary>
public class ExtrasTests : TestGame
{
    [Fact]
    public void KeySWritesAScreenshotNamedWithThePrefixAndTheDate()
    {
        var printed = Play("key S", "wait 0.1");

        var path = printed.Split('\n').Single(l => l.StartsWith("Screenshot: ")).Substring(12);
        Assert.StartsWith("Screenshot_" + DateTime.Now.Year + "_" + DateTime.Now.Month + "_" + DateTime.Now.Day + "_", Path.GetFileName(path));
        Assert.True(File.Exists(path));
        File.Delete(path);
    }

    [Fact]
    public void DisableOnHidesItsObjectOnAndroidOnly()
    {
        var android = new GameObject("Android only");
        android.AddComponent<DisableOn>();
        var ios = new GameObject("iOS only");
        ios.SetActive(false);
        ios.AddComponent<DisableOn>()._Disable = DisableOn.Disable.iOS;
        ios.SetActive(true);

        Assert.False(android.activeSelf);
        Assert.True(ios.activeSelf);
    }

    [Fact]
    public void TheTweenExamplesMoveTheirTargets()
    {
        var basics = new GameObject("Basics").AddComponent<Basics>();
        basics.cubeA = new GameObject("A").transform;
        basics.cubeB = new GameObject("B").transform;
        basics.cubeB.position = new Vector3(1, 1);
        var sequences = new GameObject("Sequences").AddComponent<Sequences>();
        sequences.target = new GameObject("Target").transform;

        Play("wait 1");
        Assert.Equal(-2, basics.cubeA.position.x, 1);
        Assert.Equal(3, basics.cubeB.position.y, 1);
        Assert.Equal(2, sequences.target.position.y, 1);
        Assert.Equal(135, sequences.target.localEulerAngles.y, 1);
        Assert.Equal(3, sequences.target.position.x, 1);

        Play("wait 1");
        Assert.Equal(0, basics.cubeA.position.x, 1);
        Assert.Equal(0.2f, sequences.target.localScale.y, 1);
        Assert.Equal(4, sequences.target.position.x, 1);
    }

    [Fact]
    public void TheVrCursorFollowsTheMouseAndSubmitsToWhatItTouches()
    {
        var cursor = new GameObject("Cursor").AddComponent<VRCursor>();
        cursor.xSens = cursor.ySens = 0.01f;
        var trigger = cursor.gameObject.AddComponent<Collider>();
        trigger.isTrigger = true;
        var target = new GameObject("Target");
        target.transform.position = new Vector3(5, 9);
        target.AddComponent<Collider>();
        int pressed = 0;
        target.AddComponent<Button>().onClick.AddListener(() => pressed++);

        Input.mousePosition = new Vector3(500, 1000);
        Play("wait 0.03");
        Assert.Equal(new Vector3(5, 9), cursor.transform.position);
        Assert.Equal(new Vector3(5, 9), VRInputModule.cursorPosition);

        Input.PressMouse();
        Play("wait 0.03");
        Assert.Equal(1, pressed);
    }

    [Fact]
    public void MultiKeyDictionaryAddsInnerDictionariesOnReadAndContainsAnyMatchesAnyValue()
    {
        var table = new MultiKeyDictionary<string, int, string>();
        Assert.False(table.ContainsKey("a", 1));
        Assert.False(table.ContainsKey("a"));
        table["a"][1] = "one";
        Assert.True(table.ContainsKey("a", 1));
        Assert.False(table.ContainsKey("a", 2));

        Assert.True("purchase failed".ContainsAny("x", "fail"));
        Assert.False("purchase".ContainsAny("x", "y"));
        Assert.False("".ContainsAny(""));
        Assert.False("text".ContainsAny());
    }

    [Fact]
    public void TheStoreReviewDialogIsForIosOnly()
    {
        Assert.Throws<NotImplementedException>(() => StoreReviewBinding.RequestReviewDialog());
    }
}
