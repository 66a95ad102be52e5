/*
 * Checks that GameData's save file round-trips. A first ReadSaveData with no file writes the
 * defaults and loads them, and the fields set before a write come back on the next read. A file
 * that holds another serialized type is refused. Each test gets an empty temporary save folder,
 * and tests run one at a time because GameData's fields and Application.persistentDataPath are
 * static and shared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameDataTests
{
    public GameDataTests()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory("wordsearch").FullName;
    }

    [Fact]
    public void FirstReadWritesTheDefaultsAndAWriteIsReadBack()
    {
        GameData.ReadSaveData();

        Assert.True(File.Exists(Application.persistentDataPath + "/search.z"));
        Assert.Equal("eng", GameData.languageName);
        Assert.Equal(5, GameData.hintCount);
        Assert.Equal(6, GameData.multiLevel);
        Assert.True(GameData.isSoundOn && GameData.isTimerOn);
        // -1 stands for no best time yet for that category and difficulty.
        Assert.Equal(-1, GameData.bestTime[0][2]);

        GameData.languageName = "fr";
        GameData.hintCount = 2;
        GameData.isTimerOn = false;
        GameData.winCount = 3;
        GameData.currentLevel[1] = 7;
        GameData.bestTime[1][0] = 42;
        GameData.tuto[0] = true;
        GameData.WriteSaveData();
        GameData.ReadSaveData();

        Assert.Equal("fr", GameData.languageName);
        Assert.Equal(2, GameData.hintCount);
        Assert.False(GameData.isTimerOn);
        Assert.Equal(3, GameData.winCount);
        Assert.Equal(7, GameData.currentLevel[1]);
        Assert.Equal(42, GameData.bestTime[1][0]);
        Assert.True(GameData.tuto[0]);
    }

    [Fact]
    public void ASaveFileHoldingAnotherTypeIsRefused()
    {
        // The stream itself is well formed; only its root type differs from what a save holds.
        using (FileStream file = File.Create(Application.persistentDataPath + "/search.z"))
            new BinaryFormatter().Serialize(file, new List<string> { "not a save" });

        Assert.Throws<SerializationException>(() => GameData.ReadSaveData());
    }
}
