using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Starts the game through the host example's scene builders, on a fresh save folder.</summary>
static class Host
{
    static bool registered;

    /// <summary>A new save folder and an empty engine; the next Start is a first run.</summary>
    public static void Fresh()
    {
        if (!registered) { Scenes.Register(); registered = true; }
        Engine.Reset();
        Application.persistentDataPath = Directory.CreateTempSubdirectory("wordsearch").FullName;
    }

    /// <summary>Loads SplashScene and runs until MainScene has started.</summary>
    public static void Start()
    {
        Engine.Reset();
        Engine.LoadScene("SplashScene");
        Engine.Run(1.2f);
        Assert.Equal("MainScene", Engine.loadedScene);
    }

    /// <summary>Changes the save as a previous run would have left it.</summary>
    public static void Save(System.Action change)
    {
        GameData.ReadSaveData();
        change();
        GameData.WriteSaveData();
    }

    public static T Find<T>() where T : Component
    {
        foreach (GameObject go in Engine.sceneObjects)
            if (go.TryGetComponent(out T c)) return c;
        return null;
    }

    public static GameObject Object(string path)
    {
        return Engine.sceneObjects.FirstOrDefault(go => go.transform.path == path);
    }

    public static string Text(string path)
    {
        return Object(path).GetComponent<Text>().text;
    }

    /// <summary>The active texts on screen.</summary>
    public static string[] Screen()
    {
        return Engine.sceneObjects.Where(go => go.activeInHierarchy && go.TryGetComponent(out Text t) && t.text != "")
            .Select(go => go.GetComponent<Text>().text).ToArray();
    }

    public static void PressEscape()
    {
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
    }
}
