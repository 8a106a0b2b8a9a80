// Rules of shared widgets and example scripts: the combo bar in fever, asset bundles from the writable path and WWW,
// the scene's coin widget.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using MiniJson;
using UnityEngine;
using Xunit;

public class WidgetTests
{
    // a PNG header (signature + IHDR) of the given size
    public static byte[] Png(int width, int height)
    {
        // 33 bytes hold the 8-byte signature, the 4-byte length, the 4-byte IHDR type, 13 data
        // bytes and a 4-byte CRC. The CRC and the remaining fields stay zero.
        byte[] png = new byte[33];
        new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' }.CopyTo(png, 0);
        // Width and height are stored big-endian in the low two bytes of each 4-byte field. For
        // example, 64 gives png[18] = 0 and png[19] = 64, so only sizes up to 65535 fit.
        png[18] = (byte)(width >> 8); png[19] = (byte)width; png[22] = (byte)(height >> 8); png[23] = (byte)height;
        return png;
    }

    [Fact]
    public void HitsInFeverKeepTheComboBarFull()
    {
        using var game = new GameHarness();
        GameObject panel = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Widgets/TestPanel"));
        panel.GetComponent<UIComponent>();
        ProgressBar bar = panel.transform.Find("bar").GetComponent<ProgressBar>();
        var configs = new List<ComboConfig>();
        // Two combo levels: level 1 after 2 hits adds 5, level 2 after 3 more hits adds 10.
        foreach (string json in new[] { "{\"id\":1,\"count\":2,\"add\":5}", "{\"id\":2,\"count\":3,\"add\":10}" })
        {
            configs.Add(new ComboConfig());
            configs[configs.Count - 1].Load(JsonUtility.ToObject(json));
        }
        bar.Init(configs);
        // Seven hits 0.6 s apart pass both thresholds and reach fever. The extra hits in fever
        // keep the bar at level 2 with the slider at 1.
        for (int i = 0; i < 7; i++)
        {
            bar.UpdateBar(true);
            game.Wait(0.6f);
        }
        Assert.Equal(2, bar.GetCurLevel());
        Assert.Equal(1f, bar.uislider.sliderValue);
    }

    [Fact]
    public void TheScenesCoinWidgetShowsTheCoinsAndOpensTheStore()
    {
        using var game = new GameHarness();
        Assert.Equal("" + PlayerInfo.GetInstance().Coin, game.Label("CoinBtnWidget(Clone)/num"));
        game.Tap("CoinBtnWidget(Clone)/coinBtn");
        Assert.NotNull(game.Find("StorePanel(Clone)"));
    }

    [Fact]
    public void BundlesLoadFromTheWritablePathAndThroughWWW()
    {
        using var game = new GameHarness();
        // The bundle is a zip file in the writable AssetBundle folder, holding one entry,
        // logo.bytes, with a 64 x 16 header.
        string file = Path.Combine(game.DataDir, "AssetBundle", "logo.unity3d");
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        using (ZipArchive zip = ZipFile.Open(file, ZipArchiveMode.Create))
        using (Stream s = zip.CreateEntry("logo.bytes").Open())
            s.Write(Png(64, 16));
        GameManager.GetInstance().LoadMvpAB("logo");
        game.Wait(0.2f);
        // After a short wait the bundle is registered under "logo", and its asset comes back as a
        // TextAsset with all 33 bytes.
        Assert.Equal(33, ((TextAsset)GameManager.GetInstance().GetAssetBundle("logo").Load("logo")).bytes.Length);

        GameObject obj = new GameObject("bundleTry");
        TestLoadImage image = obj.AddComponent<TestLoadImage>();
        image.AssetName = "logo";
        obj.AddComponent<Renderer>();
        CachingLoadExample loader = obj.AddComponent<CachingLoadExample>();
        (loader.BundleURL, loader.loadImage) = (new Uri(file).AbsoluteUri, image);
        game.Wait(0.2f);
        // The texture's height of 16 is read from the IHDR bytes written by Png.
        Assert.Equal(16, image.renderer.material.mainTexture.height);
    }
}
