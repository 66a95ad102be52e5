// The host example: does Unity's part for the game. It registers the scene builders, sets the
// screen to 1080 x 1920, loads SplashScene, runs a few seconds of game time and prints each active
// Text (path and text): the screen. An optional argument names the save folder.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        Application.persistentDataPath = args.Length > 0 ? args[0]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WordSearch");
        Directory.CreateDirectory(Application.persistentDataPath);
        Screen.width = 1080;
        Screen.height = 1920;
        Scenes.Register();
        Engine.LoadScene("SplashScene");
        Engine.Run(3f);
        Console.WriteLine("== " + Engine.loadedScene);
        foreach (GameObject go in Engine.sceneObjects)
            if (go.activeInHierarchy && go.TryGetComponent(out Text text) && text.text != "")
                Console.WriteLine(go.transform.path + ": " + text.text.Replace("\n", " / "));
        return 0;
    }
}
