/*
 * Tests static helpers for player data and utilities: storing an avatar in the shared profile and
 * decoding it back to a sprite, a disc crop, texture resampling, country flag lookup, cash
 * formatting, hex text conversion, platform tags in PlayerPrefs, and mesh renderer toggling. A
 * second group covers one-shot and looping runtime sounds, raycast target and altitude checks,
 * flat and 3D distances with a range flag, and saving ints and string lists to files. Textures
 * come from Pattern, so each pixel can be told apart by its position.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using SelmeBex.LoginController;
using UnityEngine;
using Xunit;
using B = SelmeBex.LoginController.BBStaticData;
using C = galladex.utility.BBCommonStaticData;

public class StaticDataTests : GameTest
{
    /// <summary>
    /// Gives each pixel its own colour: red is x*17/255 and green is y*17/255, so pixel (2,4) has
    /// red 34/255 and green 68/255. Up to 16 columns and rows stay distinct, which lets the tests
    /// compare pixels by position.
    /// </summary>
    static Texture2D Pattern(int w, int h)
    {
        var t = new Texture2D(w, h);
        for (int x = 0; x < w; x++)
            for (int y = 0; y < h; y++) t.SetPixel(x, y, new Color(x * 17 / 255f, y * 17 / 255f, 0.2f, 1f));
        return t;
    }

    /// <summary>
    /// Switches to the invariant culture so the group separator is a comma on any machine. The
    /// finally block restores the caller's culture even if the call throws.
    /// </summary>
    static string Cash(float value)
    {
        CultureInfo old = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        try { return B.getCashValueFromFloat(value); } finally { CultureInfo.CurrentCulture = old; }
    }

    [Fact]
    public void J39_ProfileKeepsAvatarAsBase64PngThatDecodesBack()
    {
        Texture2D avatar = Pattern(3, 2);
        new GameObject("Login").AddComponent<ProductionLoginController>().setLocalPlayerData("Ace", "a***@x.org", avatar);
        Assert.Equal("Ace", MultiplayerCommonStaticData.sharedPlayerName);
        Assert.Equal("a***@x.org", MultiplayerCommonStaticData.hiddenPlayerEmail);
        Assert.Same(avatar, MultiplayerCommonStaticData.avatarImageTexture);

        // The stored bytes must decode to a 3 by 2 sprite with a centred pivot and the avatar's
        // exact pixels.
        Sprite s = B.getSpriteFromBytes(MultiplayerCommonStaticData.avatarImageByte);
        Assert.Equal(new Rect(0, 0, 3, 2), s.rect);
        Assert.Equal(new Vector2(0.5f, 0.5f), s.pivot);
        Assert.Equal(avatar.GetPixels(), s.texture.GetPixels());
    }

    [Fact]
    public void DiscCropShiftsTheDiscToTheOriginAndClearsOutside()
    {
        Texture2D src = Pattern(8, 8);
        // The asserts treat this call as a disc of radius 2 about source pixel (4,4), shifted so
        // that the centre lands at (2,2).
        Texture2D disc = B.CalculateTexture(4, 4, 2f, 4f, 4f, src);
        Assert.Equal(src.GetPixel(4, 4), disc.GetPixel(2, 2));
        Assert.Equal(src.GetPixel(2, 4), disc.GetPixel(0, 2)); // on the rim: kept
        Assert.Equal(Color.clear, disc.GetPixel(0, 0));
        // Output (3,0) comes from source (5,2), which is about 2.24 from the centre and so lies
        // outside the radius.
        Assert.Equal(Color.clear, disc.GetPixel(3, 0));
    }

    [Fact]
    public void ScaleTextureResamplesToTheTargetSize()
    {
        Texture2D src = Pattern(2, 2);
        Texture2D big = B.ScaleTexture(src, 4, 3);
        Assert.Equal((4, 3), (big.width, big.height));
        Assert.Equal(src.GetPixel(0, 0), big.GetPixel(0, 0));
        Assert.Equal(src.GetPixel(1, 0), big.GetPixel(3, 0));
        // Output x 2 must be the exact midpoint of source columns 0 and 1, while the end columns
        // keep the source colours.
        Assert.Equal(Color.Lerp(src.GetPixel(0, 0), src.GetPixel(1, 0), 0.5f), big.GetPixel(2, 0));
    }

    [Theory]
    [InlineData("IT", "IT")]
    [InlineData("XX", "NULL")]
    [InlineData("", "NULL")]
    public void CountryFlagLoadsTheCodeOrNullForNoCode(string code, string texture)
    {
        // Only IT exists as a resource. An unknown or empty code must yield the texture named
        // NULL.
        StandIn.Resource("IT", () => new Texture2D(2, 2) { name = "IT" });
        Assert.Equal(texture, B.getImageFromCountryCode(code).name);
    }

    [Fact]
    public void J42_CashHexPlatformTagAndMeshRenderers()
    {
        Assert.Equal("12,346", Cash(12345.6f));
        Assert.Equal("5a616c6c61204e6f72", B.ConvertStringToHex("Zalla Nor"));
        Assert.Equal("Zalla Nor", B.ConvertHexToString("5a616c6c61204e6f72"));
        B.SetPlayerPlatform();
        // Run with the platform StandIn starts with, the tag is [LNX].
        Assert.Equal("[LNX]", PlayerPrefs.GetString("Player_Platform"));

        GameObject heli = Sortie.Child(null, "Heli", typeof(MeshRenderer));
        GameObject rotor = Sortie.Child(heli, "Rotor", typeof(MeshRenderer));
        // The child is inactive, but setMeshRenderer must still switch its renderer both off and
        // back on.
        rotor.SetActive(false);
        B.setMeshRenderer(heli, false);
        Assert.False(heli.GetComponent<MeshRenderer>().enabled || rotor.GetComponent<MeshRenderer>().enabled);
        B.setMeshRenderer(heli, true);
        Assert.True(heli.GetComponent<MeshRenderer>().enabled && rotor.GetComponent<MeshRenderer>().enabled);
    }

    [Theory]
    [InlineData(5f, "5")]
    [InlineData(7.6f, "8")]
    [InlineData(-1234f, "-1234")]
    [InlineData(1234567f, "1,234,567")]
    public void CashFormatRoundsWithGroupsFromTen(float value, string text)
    {
        Assert.Equal(text, Cash(value));
    }

    [Fact]
    public void HexIsTwoDigitsPerCharAndOddLengthThrows()
    {
        Assert.Equal("0a", B.ConvertStringToHex("\n"));
        // Three digits cannot form whole pairs, so the conversion must throw.
        Assert.Throws<System.ArgumentOutOfRangeException>(() => B.ConvertHexToString("414"));
    }

    [Theory]
    [InlineData(RuntimePlatform.Android, "[AND]")]
    [InlineData(RuntimePlatform.IPhonePlayer, "[IOS]")]
    [InlineData(RuntimePlatform.WindowsEditor, "[DEV]")]
    [InlineData(RuntimePlatform.OSXEditor, "[MAC]")]
    [InlineData(RuntimePlatform.OSXPlayer, "[MAC]")]
    [InlineData(RuntimePlatform.WSAPlayerARM, "[WIN8]")]
    [InlineData(RuntimePlatform.WSAPlayerX64, "[WIN8]")]
    [InlineData(RuntimePlatform.WSAPlayerX86, "[WIN8]")]
    [InlineData(RuntimePlatform.WindowsPlayer, "[WIN]")]
    [InlineData(RuntimePlatform.WebGLPlayer, "[???]")]
    public void PlatformTags(RuntimePlatform platform, string tag)
    {
        // Each row fakes the runtime platform. WebGL is not in the mapping and falls to [???].
        StandIn.platform = platform;
        B.SetPlayerPlatform();
        Assert.Equal(tag, PlayerPrefs.GetString("Player_Platform"));
    }

    [Fact]
    public void J43_RunTimeSoundPlaysItsClipThenGoesUnlessLooping()
    {
        // A half-second clip: the one-shot object must still exist at 0.55 s and be gone by 0.75
        // s, while the looping one is still there at 5.75 s.
        var clip = new AudioClip { length = 0.5f };
        C.executeRunTimeSound(clip, new Vector3(1, 2, 3));
        C.executeRunTimeSound(clip, Vector3.zero, true);
        Run(0.1f);
        GameObject once = GameObject.Find("SoundRunTime"), loop = GameObject.Find("loopSound");
        Assert.Equal(new Vector3(1, 2, 3), once.transform.position);
        AudioSource a = once.GetComponent<AudioSource>();
        Assert.True(a.isPlaying && a.clip == clip && !a.loop);
        Assert.True(loop.GetComponent<AudioSource>().loop && loop.GetComponent<AudioSource>().isPlaying);
        Run(0.45f);
        Assert.True(once != null);
        Run(0.2f);
        Assert.True(once == null);
        Run(5f);
        Assert.True(loop != null);
        NoErrors();
    }

    [Fact]
    public void RayFindsFlakAheadAndAltitudeMeasuresToTheGround()
    {
        GameObject eye = new GameObject("Eye");
        Assert.False(C.gotTargetRayCasted(eye.transform));
        Assert.Equal(0f, C.getAltitude(eye.transform));
        GameObject target = Sortie.Child(null, "flakTower", new Vector3(0, 0, 20), typeof(BoxCollider));
        Assert.False(C.gotTargetRayCasted(eye.transform));
        // The object counts as a target only under this exact name; the lower-case name 20 m ahead
        // was not found.
        target.name = "FlakTower";
        Assert.True(C.gotTargetRayCasted(eye.transform));

        // A 100 by 100 slab whose top is at y 0, so an eye at y 50 measures an altitude of 50.
        Sortie.Child(null, "Ground", new Vector3(0, -0.5f, 0), typeof(BoxCollider)).transform.localScale = new Vector3(100, 1, 100);
        eye.transform.position = new Vector3(0, 50, 0);
        Assert.Equal(50f, C.getAltitude(eye.transform), 3);
    }

    [Fact]
    public void DistancesFlattenAndRangeIsStrict()
    {
        Vector3 a = Vector3.zero, b = new Vector3(30, 99, 40);
        // Flattened, (30,99,40) gives 50. Unflattened it is about 110.9, which is why the 60 m
        // range check fails.
        Assert.Equal(50f, C.getDistance(a, b, true), 3);
        Assert.Equal(b.magnitude, C.getDistance(a, b, false), 3);
        C.getDistance(a, b, true, out bool inRange, 50f);
        // The range test is strict: a distance of exactly 50 is out of range at 50 and in range at
        // 50.01.
        Assert.False(inRange);
        C.getDistance(a, b, true, out inRange, 50.01f);
        Assert.True(inRange);
        C.getDistance(a, b, false, out inRange, 60f);
        Assert.False(inRange);
    }

    [Fact]
    public void SavedIntAndStringListReadBackInOrder()
    {
        Assert.False(C._fileExists("score"));
        // Reading a key that was never saved throws instead of returning a default.
        Assert.Throws<FileNotFoundException>(() => C.getSavedInt("score"));
        C.saveInt(-42, "score");
        Assert.True(C._fileExists("score"));
        Assert.Equal(-42, C.getSavedInt("score"));
        var names = new List<string> { "Zed", "", "Ace" };
        // The empty name in the middle must come back in its place, in order.
        C.saveStringList(names, "names");
        Assert.Equal(names, C.getStringList("names"));
    }
}
