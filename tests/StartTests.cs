/*
 * Tests game startup. Tests check the save file, the loaded game data and language, and the switch
 * from the splash scene to the main scene. They also check that each of the three string tables
 * loads fully, and how the plist-style string reader handles trailing whitespace and an empty
 * dict. The last test checks that every word category in every language can fill the two largest
 * boards. It uses the placement check from WordPlaceModuleTests.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Secret;
using UnityEngine;
using Xunit;

public class StartTests
{
    /// <summary>
    /// xUnit builds a new instance for each fact, so Host.Fresh runs before every test here.
    /// </summary>
    public StartTests() { Host.Fresh(); }

    [Fact]
    public void FirstStartWritesTheSaveLoadsTheDataAndMainSceneAfterOneSecond()
    {
        Engine.Reset();
        Engine.LoadScene("SplashScene");
        Engine.Run(0.9f);

        Assert.Equal("SplashScene", Engine.loadedScene);
        Assert.True(File.Exists(Application.persistentDataPath + "/search.z"));
        Assert.Equal(4, GameData.m_catagories.Length);
        Assert.True(GameData.locked[3]);
        Assert.Equal(60, (GameData.m_dictForWords["Animals"] as List<object>).Count);
        Assert.Equal("eng", LanguageHandler.language.name);
        Assert.Equal(new Vector2(1080, 1920), GameData.can_Size);

        Engine.Run(0.2f);
        Assert.Equal("MainScene", Engine.loadedScene);
    }

    [Fact]
    public void ALaterStartReadsTheSavedLanguageBack()
    {
        // The lambda sets the values that get saved. The later Host.Start should read them back
        // instead of the first-start defaults.
        Host.Save(() => { GameData.languageName = "es"; GameData.hintCount = 1; });

        Host.Start();

        Assert.Equal("es", LanguageHandler.language.name);
        Assert.Equal("Animales", GameData.m_catagories[0]["displayName"]);
        Assert.Equal(1, GameData.hintCount);
    }

    [Fact]
    public void AllThreeStringTablesLoadWithEveryKey()
    {
        Host.Start();
        foreach (string lang in new[] { "eng", "fr", "es" })
        {
            GameData.languageName = lang;
            LanguageHandler.InitializeLanguage();

            Assert.Equal(lang, LanguageHandler.language.name);
            // Reflection checks every public string field of the Language object. The assert
            // message names both the language and the field, so a missing key is easy to find.
            foreach (FieldInfo field in typeof(LanguageWrapper.Language).GetFields())
                if (field.FieldType == typeof(string))
                    Assert.False(string.IsNullOrEmpty((string)field.GetValue(LanguageHandler.language)), lang + " " + field.Name);
            Assert.Equal(4, LanguageHandler.language.categories.Count);
        }
    }

    [Fact]
    public void AStringTableEndsWithAnyWhitespaceAfterItsLastStringAndMayBeEmpty()
    {
        // The table is written under Resources/tests. The reader finds it by the key
        // "tests/strings", with no extension.
        string dir = Directory.CreateDirectory(Path.Combine(System.AppContext.BaseDirectory, "Resources", "tests")).FullName;
        string entries = "<plist>\n  <dict>\n    <key>play</key>\n    <string>Play</string>\n    <key>you</key>\n    <string>You</string>";

        // The same two entries are parsed once with whitespace before the closing tag and once
        // with none. Both must give the same dictionary.
        foreach (string tail in new[] { "\n  ", "" })
        {
            File.WriteAllText(Path.Combine(dir, "strings.xml"), entries + tail + "</dict>\n</plist>\n");
            Assert.Equal(new Dictionary<string, string> { { "play", "Play" }, { "you", "You" } }, JsonReader.GetDictionaryFromJson("tests/strings"));
        }
        // A dict with no key/string pairs must give an empty dictionary.
        File.WriteAllText(Path.Combine(dir, "strings.xml"), "<dict>\n</dict>\n");
        Assert.Empty(JsonReader.GetDictionaryFromJson("tests/strings"));
    }

    [Fact]
    public void EveryWordListFillsTheLargestBoards()
    {
        foreach (string lang in new[] { "eng", "fr", "es" })
        {
            var words = SA.Data.Json.Parser.Parse((Resources.Load("words/word_search_" + lang) as TextAsset).text) as Dictionary<string, object>;
            foreach (var category in words)
                foreach (var (rows, count) in new[] { (13, 20), (12, 19) })
                {
                    WordPlaceModule.Initialize(category.Value as List<object>);
                    int[][] board = new int[rows][];
                    for (int i = 0; i < rows; i++) board[i] = new int[11];

                    WordPlaceModule.Place(board, count);

                    Assert.Equal(count, WordPlaceModule.GetSelectedWords().Length);
                    WordPlaceModuleTests.AssertPlaced(board, WordPlaceModule.GetSelectedWords(), WordPlaceModule.GetWordPosition());
                }
        }
    }
}
