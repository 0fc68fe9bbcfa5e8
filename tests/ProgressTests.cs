/*
 * Tests of scene loading through LoaderUtil, of Persistance progress across Engine.Reset, and of
 * the Entity tree and PlayerProgress store. Engine.Reset keeps what Persistance saved and drops
 * keys written only to PlayerPrefs, which the "unsaved" key shows. The Entity test writes XML to a
 * memory stream whose bytes are then reused, gzipped and base64-encoded, as a stored
 * PlayerProgress.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProgressTests : GameTest
{
    [Fact]
    public void LoaderKeepsTheWantedSceneAndItsButtonsLoadEachLevel()
    {
        Load("Menu");
        // loadScene passes through the Loader scene, which takes two frames, and keeps the wanted
        // scene under "scene" in SharedPreferences.
        LoaderUtil.loadScene("Level-2");
        Engine.Frames(2);
        Assert.Equal("Loader", Application.loadedLevelName);
        Assert.Equal("Level-2", SharedPreferences.getProperty("scene"));
        var labels = Object.FindObjectsOfType<Text>().Select(t => t.text).Where(t => t.Length > 0).OrderBy(t => t).ToArray();
        // The loader builds one button per level, labelled 01 to 03; the second sits at (250,-40),
        // and clicking it loads Level-2 on the next frame.
        Assert.Equal(new[] { "01", "02", "03" }, labels);
        var second = Object.FindObjectsOfType<Text>().First(t => t.text == "02").transform.parent.gameObject;
        Assert.Equal(new Vector2(250, -40), ((RectTransform)second.transform).anchoredPosition);
        Play.Click(second);
        Engine.Frame();
        Assert.Equal("Level-2", Application.loadedLevelName);
        // Leaving a level that was never paused keeps time running.
        LoaderUtil.loadScene("Level-1");
        Engine.Frames(2);
        Assert.Equal("Loader", Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);

        var first = LoadingPrefabsUtil.createGameObjectFromPrefab("Core/prefabs/UI/ChooseLevel", "ChooseLevel");
        Assert.Equal("ChooseLevel", first.name);
        // A second create with the same name returns null and leaves one ChooseLevel object.
        Assert.Null(LoadingPrefabsUtil.createGameObjectFromPrefab("Core/prefabs/UI/ChooseLevel", "ChooseLevel"));
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "ChooseLevel");
    }

    [Fact]
    public void PersistanceKeepsProgressAcrossARestart()
    {
        Persistance.SetLevelUnlocked("Level-2", true);
        // Stars keep the best: 2 then 1 still reads 2 after the restart.
        Persistance.SetLevelStars("Level-1", 2);
        Persistance.SetLevelStars("Level-1", 1);
        Persistance.SetLevelPrize("Level-1");
        Persistance.SetLevelCompleted("Level-1");
        Persistance.SetAvatar(1);
        // Two added lives read 3 after the restart, and TryRemoveLife(4) fails without taking any.
        Persistance.AddLife(2);
        Assert.False(Persistance.TryRemoveLife(4));
        Assert.True(Persistance.TryRemoveItem("ruby", 1));
        Persistance.AddItem("key", 2);
        PlayerPrefs.SetInt("unsaved", 1);

        Engine.Reset();
        Assert.True(Persistance.GetLevelUnlocked("Level-2"));
        Assert.False(Persistance.GetLevelUnlocked("Level-1"));
        Assert.Equal(2, Persistance.GetLevelStars("Level-1"));
        Assert.Equal(-1, Persistance.GetLevelStars("Level-2"));
        Assert.True(Persistance.GetLevelPrize("Level-1"));
        Assert.Equal("Level-1", Persistance.GetLevelCompleted());
        Assert.Equal(1, Persistance.GetAvatar());
        Assert.Equal(3, Persistance.GetLife());
        Assert.Equal(0, Persistance.GetItem("ruby"));
        Assert.Equal(3, Persistance.GetItem("key"));
        Assert.False(PlayerPrefs.HasKey("unsaved"));
        // Clear wipes what was saved, so after another restart the stars are back to -1.
        Persistance.Clear();
        Engine.Reset();
        Assert.Equal(-1, Persistance.GetLevelStars("Level-1"));
    }

    [Fact]
    public void EntityTreesWriteXmlAndABadProgressIsLoggedNotThrown()
    {
        // Each Entity is built with its tag, id, parent and root; attributes keep the order they
        // were set, and quotes, ampersands and angle brackets are escaped.
        var root = new Entity("progress", "root", null, null);
        var level = new Entity("level", "Level-1", root, root);
        level.SetAttribute("stars", 3);
        level.SetAttribute("title", "<Jungle & \"Ruins\">");
        new Entity("avatar", "avatar", root, root).SetAttribute("name", "Lara");
        var stream = new MemoryStream();
        // The writer uses UTF-8 without a byte order mark, so the stream holds exactly the
        // expected text.
        using (var writer = new StreamWriter(stream, new UTF8Encoding(false))) root.ToXmlString(writer);
        Assert.Equal("<?xml version=\"1.0\" encoding=\"UTF-8\" ?><progress id=\"root\"><level id=\"Level-1\" stars=\"3\" title=\"&lt;Jungle &amp; &quot;Ruins&quot;&gt;\" /><avatar name=\"Lara\" /></progress>",
            Encoding.UTF8.GetString(stream.ToArray()));
        Assert.Same(level, root.GetChild("Level-1"));
        Assert.Equal(3, level.GetInteger("stars"));
        Assert.Same(root, level.root);

        // The first construction has no stored key, the second a string that is not base64.
        new PlayerProgress("progress");
        PlayerPrefs.SetString("progress", "not base64!");
        new PlayerProgress("progress");
        // The tree written above, stored as PlayerProgress keeps it, reads back without a fault.
        var zipped = new MemoryStream();
        using (var zip = new GZipStream(zipped, CompressionMode.Compress)) zip.Write(stream.ToArray());
        PlayerPrefs.SetString("progress", System.Convert.ToBase64String(zipped.ToArray()));
        new PlayerProgress("progress");
        // Across the three constructions exactly two lines start with Exception, so the bad
        // progress is logged rather than thrown.
        Assert.Equal(2, Engine.log.Count(l => l.StartsWith("Exception")));
        SharedPreferences.setProperty("hint", 7);
        Assert.Equal(7, SharedPreferences.getProperty("hint"));
        // A removed property reads back as null.
        SharedPreferences.removeProperty("hint");
        Assert.Null(SharedPreferences.getProperty("hint"));
    }
}
