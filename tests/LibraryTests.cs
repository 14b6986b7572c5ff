/*
 * Exercises the shared helpers through their public entry points: Utility.Instance for timed
 * moves, screen capture, random strings, Base64 and the online check, and the extension methods
 * for formatting, rounding, random picks, enum parsing and panel animations. Timed work is
 * advanced with Engine.Run so that moves and captures finish inside the test, and the last test
 * fixes which exception each bad input raises.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>Jobs 45 (Utility) and 46 (MyExtension).</summary>
public class LibraryTests : GameTest
{
    [Fact]
    public void UtilityMovesObjectsCapturesTheScreenAndEncodes()
    {
        var box = new GameObject("Box").transform;
        var other = new GameObject("Other").transform;
        other.position = new Vector3(0, 0, 4);
        // The four-argument form starts at the given point, so halfway through its 1 second the
        // box should be near x = 5. The three-argument form starts from the object's current z = 4
        // and reaches z = 8 in 0.5 s.
        Utility.Instance.MoveObject(box, Vector3.zero, new Vector3(10, 0, 0), 1f);
        Utility.Instance.MoveObject(other, new Vector3(0, 0, 8), 0.5f);
        byte[] png = null;
        Sprite sprite = null;
        Utility.Instance.TakeScreenshot(bytes => png = bytes);
        Utility.Instance.GetScreenshotSprite(s => sprite = s);
        // The moves and both capture callbacks only progress as frames pass. After 0.5 s plus 0.6
        // s every move is past its end, so each object must sit exactly on its target.
        Engine.Run(0.5f);
        Assert.InRange(box.position.x, 4f, 6f);
        Engine.Run(0.6f);
        Assert.Equal(new Vector3(10, 0, 0), box.position);
        Assert.Equal(new Vector3(0, 0, 8), other.position);

        var image = new Texture2D(1, 1);
        // The captured bytes must decode as an image at the engine's screen size, and so must the
        // sprite's texture.
        Assert.True(image.LoadImage(png));
        Assert.Equal((1280, 720), (image.width, image.height));
        Assert.Equal((1280, 720), (sprite.texture.width, sprite.texture.height));

        string random = Utility.Instance.GetRandomStringOfSize(12);
        Assert.Matches("^[a-z0-9]{12}$", random);
        Assert.Equal("héllo wörld", Utility.Instance.Base64Decode(Utility.Instance.Base64Encode("héllo wörld")));
        Assert.True(Utility.Instance.HasInternetConnection());
        Engine.Online = false;
        Assert.False(Utility.Instance.HasInternetConnection());
    }

    [Fact]
    public void ExtensionsFormatRoundPickParseAndAnimatePanels()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Assert.Equal(("HelloBigWorld", "", "TwoSpaces"), ("hello big world".ToPascalCase(), "".ToPascalCase(), "two  spaces".ToPascalCase()));
        Assert.Equal("1,234,567", 1234567.ConvertToCommaSeparatedValue());
        Assert.Equal("0", 0.ConvertToCommaSeparatedValue());
        // Halves go to the even ten: 25 gives 20 and 35 gives 40, while 246 simply rounds to the
        // nearest ten, 250.
        Assert.Equal(new[] { 20f, 40f, 250f }, new[] { 25f.RoundToTen(), 35f.RoundToTen(), 246f.RoundToTen() });
        Assert.Contains(new List<int> { 3, 5, 7 }.GetRandomObject(), new[] { 3, 5, 7 });
        Assert.Equal(TouchPhase.Moved, "moved".ToEnum<TouchPhase>());

        var panel = new GameObject("Panel").AddComponent<Try_Again_Panel>();
        var animation = panel.gameObject.AddComponent<Animation>();
        // Open and Close are checked only through the clip each one starts on the panel's
        // Animation.
        panel.Open();
        Assert.True(animation.IsPlaying("Open"));
        panel.Close();
        Assert.True(animation.IsPlaying("Close"));
    }

    [Fact]
    public void BadInputThrowsAsDocumented()
    {
        Assert.Throws<FormatException>(() => Utility.Instance.Base64Decode("not base64!"));
        Assert.Throws<ArgumentOutOfRangeException>(() => new List<string>().GetRandomObject());
        Assert.Throws<ArgumentException>(() => "Sideways".ToEnum<TouchPhase>());
    }
}
