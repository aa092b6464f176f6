/*
 * Plays the facts scene end to end through the Game helpers. Each test launches the scene on a
 * temporary data folder against the class's shared content server. It then sends host commands
 * (waits, clicks, VuMark scans, permission changes) and checks the printed screen list, engine
 * objects and the files the game writes into that folder. A one-time download is kept in a static
 * field and copied for each caller, so tests can start from a device that already holds the es-mx
 * content without downloading again. Serve starts a separate server over an edited copy of the
 * shipped data to reach update and failure paths. The assembly runs tests one at a time, which the
 * static cache and the engine's static state depend on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ContentServerStandIn;
using ElnoVik.UIStack;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using Xunit;

/// <summary>The facts scene (jobs F1–F11) as the example host builds and drives it.</summary>
public class FactzTests : IClassFixture<ServerFixture>
{
    /// <summary>
    /// Base URL of the fixture's server, copied once per instance; xunit builds a new instance for
    /// each test but keeps one fixture for the class.
    /// </summary>
    readonly string server;
    /// <summary>A device where the es-mx content was downloaded once (tutorial not yet seen).</summary>
    static string downloaded;

    public FactzTests(ServerFixture fixture)
    {
        server = fixture.Server.BaseUrl;
    }

    /// <summary>
    /// The first line of the `show` dump lists the open screens, bottom first, as "screens: A, B";
    /// the other lines describe widgets and are read only by tests that need them.
    /// </summary>
    static string Screens() => Game.Do("show").Split('\n')[0];

    static string Copy(string from)
    {
        // Each copy gets its own temporary folder, so a test can write progress and prefs or
        // delete files without touching the cached download or other tests. Only top-level files
        // are copied, not subfolders.
        string to = Directory.CreateTempSubdirectory("factz").FullName;
        foreach (string file in Directory.GetFiles(from))
        {
            File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
        }
        return to;
    }

    string Downloaded()
    {
        // The first caller pays for the download: it launches with no data folder, waits until the
        // tutorial shows and keeps that folder. The field is static because each test gets a new
        // instance, so the cache lasts for the whole run.
        if (downloaded == null)
        {
            string data = Game.Launch("factz", server);
            Game.Do("wait 5.5");
            // Guards the cache: without this check, a launch that never reached the tutorial would
            // be copied into every later test.
            Assert.Equal("screens: TutorialSlider", Screens());
            downloaded = data;
        }
        // Callers always get a copy, never the cached folder itself, so the cache stays as the
        // download left it.
        return Copy(downloaded);
    }

    /// <summary>Starts on DATA and plays on to the main screen (Let's play, the new-season notice closed).</summary>
    static void ToMain(string server, string data, string arguments = null, bool online = true)
    {
        Game.Launch("factz", server, data, arguments, online);
        // The clicks pass the tutorial and close the new-season notice. The last wait lets the
        // notice's exit animation end, so the list holds the main screen alone (F3 shows a closed
        // popup still listed 0.3 seconds later).
        Game.Do("wait 4.1", "send LetsPlayButton OnPointerClick", "send NewSeasonOkButton OnPointerClick", "wait 0.3");
        Assert.Equal("screens: MainScreen", Screens());
    }

    /// <summary>Opens the camera, scans each VuMark and closes its fact, then goes back to the main screen.</summary>
    static void Scan(params int[] ids)
    {
        Game.Do("send FindAFactButton OnPointerClick");
        foreach (int id in ids)
        {
            // Closing the fact after each scan puts the camera screen back on top before the next
            // scan. A repeated id is scanned again, and F7 checks that it counts once.
            Game.Do("vumark " + id, "send FactCloseButton OnPointerClick");
        }
        Game.Do("send SnapBackButton OnPointerClick");
    }

    /// <summary>A content server over a copy of the shipped data with FILE replaced by TEXT (removed when null).</summary>
    static ContentServer Serve(string file, string text)
    {
        // Copies the whole shipped data tree into a new temporary folder, keeping relative paths.
        // Edits therefore never reach the shared server or the result of another Serve call.
        string from = Path.Combine(AppContext.BaseDirectory, "data"), to = Directory.CreateTempSubdirectory("factz-server").FullName;
        foreach (string path in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(to, Path.GetRelativePath(from, path));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(path, target);
        }
        // A null text deletes the file, so the server has nothing to answer for it. Any other text
        // overwrites the file.
        if (text == null)
        {
            File.Delete(Path.Combine(to, file));
        }
        else
        {
            File.WriteAllText(Path.Combine(to, file), text);
        }
        // The caller owns the returned server and disposes it with a using block.
        return new ContentServer(0, to);
    }

    /// <summary>
    /// Raw text of the saved prefs; tests search it for entries such as TUTORIAL_SEEN and LANG
    /// instead of parsing it.
    /// </summary>
    static string Prefs(string data) => File.ReadAllText(Path.Combine(data, "playerprefs.json"));

    /// <summary>
    /// Downloaded fact pictures are saved in the data folder as Fact*.png. Sorting the names keeps
    /// array comparisons independent of file-system order.
    /// </summary>
    static string[] Pictures(string data) => Directory.GetFiles(data, "Fact*.png").Select(Path.GetFileName).OrderBy(f => f).ToArray();

    /// <summary>
    /// Reads the manager's private _screenStack field through Host.Get, so the number of pushed
    /// screens can be checked apart from the printed list.
    /// </summary>
    static Stack<FlowAnimation> Stack() => Host.Get<Stack<FlowAnimation>>(UnityEngine.Object.FindObjectOfType<OverlayUIStackManager>(), "_screenStack");

    // ---------------------------------------------------------------- one test a job

    [Fact]
    public void F1_StartUp_SplashThenStoredContentThenFirstScreen()
    {
        // Starts from a device that already holds the es-mx content, so after the splash the
        // tutorial opens with no download screen in between.
        string data = Downloaded();
        Game.Launch("factz", server, data);
        Game.Do("wait 0.1");
        // At 0.1 seconds only the splash is open, and the orientation is already portrait.
        Assert.Equal("screens: SplashScreen", Screens());
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        // Four seconds later the splash has given way, and the tutorial's button label is the
        // stored Spanish text.
        Game.Do("wait 4");
        string screen = Game.Do("show");
        Assert.StartsWith("screens: TutorialSlider\n", screen);
        Assert.Contains("LetsPlayButton/Label: ¡A jugar!", screen);
    }

    [Fact]
    public void F2_Download_FlagFillsAfterEveryPictureThenTutorial()
    {
        // A fresh device: once the splash ends, the language download screen opens.
        string data = Game.Launch("factz", server);
        Game.Do("wait 4.1");
        Assert.Equal("screens: PreparingLanguage", Screens());
        var seen = new List<int>();
        // Samples the flag at most 60 times, 0.03 seconds apart (about 1.8 seconds of game time),
        // or until the screen changes.
        for (int frame = 0; frame < 60 && Screens() == "screens: PreparingLanguage"; frame++)
        {
            // The percent is the number after the last space of the first dump line ending in %.
            // For example, a line ending in " 42%" gives 42.
            string percent = Game.Do("show").Split('\n').First(l => l.EndsWith("%"));
            int value = int.Parse(percent.Substring(percent.LastIndexOf(' ') + 1).TrimEnd('%'));
            // A reading of 100 is allowed only once all six pictures are on disk, so the flag may
            // not fill before the last picture is saved.
            Assert.True(value < 100 || Pictures(data).Length == 6, "100% before every picture: " + string.Join(",", Pictures(data)));
            seen.Add(value);
            Game.Do("wait 0.03");
        }
        // Readings never go down, at least one falls strictly between 0 and 100, and the last one
        // sampled before the tutorial takes over is 100.
        Assert.Equal(seen.OrderBy(v => v), seen);
        Assert.Contains(seen, v => v > 0 && v < 100);
        Assert.Equal(100, seen.Last());
        Assert.Equal("screens: TutorialSlider", Screens());
        // Every index and save file of the language is written next to the pictures, under names
        // that end in the language code.
        foreach (string file in new[] { "GenericData_es-mx.json", "Seasons_es-mx.json", "Season1_es-mx.json", "Season2_es-mx.json", "SeasonSave1_es-mx.json" })
        {
            Assert.True(File.Exists(Path.Combine(data, file)), file);
        }
        Assert.Equal(6, Pictures(data).Length);
    }

    [Fact]
    public void F3_ScreenStack_PopupAnimatesInAndOutOverTheMainScreen()
    {
        ToMain(server, Downloaded());
        // Opening the popup pushes it over the main screen: two screens are listed and two are on
        // the stack.
        Game.Do("send SeasonsButton OnPointerClick");
        Assert.Equal("screens: MainScreen, SeasonsPopup", Screens());
        Assert.Equal(2, Stack().Count);
        // 0.3 seconds after closing, the popup is still listed while its exit runs; after another
        // 0.3 seconds it is gone and the stack holds the main screen alone.
        Game.Do("send SeasonsCloseButton OnPointerClick", "wait 0.3");
        Assert.Equal("screens: MainScreen, SeasonsPopup", Screens());
        Game.Do("wait 0.3");
        Assert.Equal("screens: MainScreen", Screens());
        Assert.Single(Stack());
    }

    [Fact]
    public void F4_TutorialEnd_SavesSeenAndOpensMain()
    {
        string data = Downloaded();
        Game.Launch("factz", server, data);
        // Ending the tutorial writes TUTORIAL_SEEN to the prefs at once. A second launch on the
        // same folder then skips the tutorial and lands on the main screen.
        Game.Do("wait 4.1", "send LetsPlayButton OnPointerClick");
        Assert.StartsWith("screens: MainScreen", Screens());
        Assert.Contains("\"TUTORIAL_SEEN\": 1", Prefs(data));
        Game.Launch("factz", server, data);
        Game.Do("wait 4.1");
        Assert.Equal("screens: MainScreen", Screens());
    }

    [Fact]
    public void F5_Seasons_RowsPerStateAndACompletedSeasonsReset()
    {
        string data = Downloaded();
        ToMain(server, data);
        // With nothing found, no reset button is shown. After the four season 1 facts are scanned,
        // the bottom shows 04 found and the button appears.
        Assert.DoesNotContain("BottomResetButton", Game.Do("show"));
        Scan(101, 102, 103, 104);
        Assert.Contains("SeasonsBottom/Found: 04", Game.Do("show"));
        Assert.Contains("BottomResetButton", Game.Do("show"));
        Game.Do("send SeasonsButton OnPointerClick");
        string popup = Game.Do("show");
        Assert.Contains("Seasons/Season1/Completed: 04", popup);
        Assert.Contains("Seasons/Season1/ResetButton/Label", popup);
        // Season 2 is listed as coming soon, with no completed count, and its row cannot be
        // clicked.
        Assert.Contains("Seasons/Season2/Name: Temporada 2 (próximamente)", popup);
        Assert.DoesNotContain("Season2/Completed", popup);
        Assert.False(GameObject.Find("Season2").GetComponent<Button>().interactable);
        // The reset goes through a confirmation screen, and each step waits 0.3 seconds for the
        // animations. Afterwards the season's save file has no found fact, both counters read 00
        // and no reset button remains.
        Game.Do("send Season1/ResetButton OnPointerClick", "wait 0.3", "send ResetConfirmButton OnPointerClick", "wait 0.3");
        Assert.DoesNotContain("\"isFound\":true", File.ReadAllText(Path.Combine(data, "SeasonSave1_es-mx.json")));
        string after = Game.Do("show");
        Assert.Contains("SeasonsBottom/Found: 00", after);
        Assert.Contains("Seasons/Season1/Completed: 00", after);
        Assert.DoesNotContain("ResetButton", after);
    }

    [Fact]
    public void F6_FindAFact_ScanShowsTheFactAndMarksItFound()
    {
        string data = Downloaded();
        ToMain(server, data);
        // Opening the camera screen enables the AR behaviour and sets continuous autofocus.
        Game.Do("send FindAFactButton OnPointerClick", "wait 0.1");
        Assert.Equal("screens: SnapTarget", Screens());
        Assert.True(VuforiaBehaviour.Instance.enabled);
        Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO, CameraDevice.Instance.CurrentFocusMode);
        // Scanning 102 pushes the fact view with its text and a 4x4 picture, and season 1's save
        // marks the fact found before the view is closed.
        Game.Do("vumark 102");
        string fact = Game.Do("show");
        Assert.StartsWith("screens: SnapTarget, FactView\n", fact);
        Assert.Contains("FactView/FactText: La miel nunca se echa a perder.", fact);
        Assert.Contains("FactView/FactImage picture 4x4", fact);
        Assert.Contains("{\"factID\":102,\"isFound\":true}", File.ReadAllText(Path.Combine(data, "SeasonSave1_es-mx.json")));
        // Closing the fact and leaving the camera disables the AR behaviour, restores the system
        // sleep setting and leaves one found fact on the main screen's bottom.
        Game.Do("send FactCloseButton OnPointerClick", "send SnapBackButton OnPointerClick");
        Assert.False(VuforiaBehaviour.Instance.enabled);
        Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
        Assert.Contains("SeasonsBottom/Found: 01", Game.Do("show"));
    }

    [Fact]
    public void F7_Progress_FoundFactsCountOnceAndLastAcrossStarts()
    {
        string data = Downloaded();
        ToMain(server, data);
        // Scanning 101 twice and 103 once gives two found facts. A new launch on the same folder
        // reads them back as 2 of 4, with the slider at 0.5.
        Scan(101, 101, 103);
        Game.Launch("factz", server, data);
        Game.Do("wait 4.1");
        string main = Game.Do("show");
        Assert.Contains("SeasonsBottom/Found: 02", main);
        Assert.Contains("SeasonsBottom/Total: 04", main);
        Assert.Equal(0.5f, GameObject.Find("SeasonsBottom/Progress").GetComponent<Slider>().value);
    }

    [Fact]
    public void F8_HostBridge_LaunchLanguageAndExit()
    {
        // A fresh device launched offline with "fr" as its argument has LANG saved as fr already
        // at 0.1 seconds.
        string data = Game.Launch("factz", server, null, "fr", online: false);
        Game.Do("wait 0.1");
        Assert.Contains("\"LANG\": \"fr\"", Prefs(data));
        // With no stored content and no connection, the no-connection screen opens with the title
        // "Sin conexión".
        Game.Do("wait 4");
        string screen = Game.Do("show");
        Assert.StartsWith("screens: NoInternet\n", screen);
        Assert.Contains("NoInternet/Title: Sin conexión", screen);
        // The exit button asks the application to quit.
        Game.Do("send ExitButton OnPointerClick");
        Assert.True(Application.QuitRequested);
    }

    [Fact]
    public void F9_MainApp_StorePageUnlessInstalled()
    {
        // English and offline on a fresh device. While the package is missing from the host's
        // installed list, the button opens only the store page.
        ToMain(server, null, "en", online: false);
        Game.Do("send MainAppButton OnPointerClick");
        Assert.Equal(new[] { "https://play.google.com/store/apps/details?id=com.example.mainapp" }, Application.OpenedURLs);
        // Once the package is listed as installed, the button starts its activity, and the URL
        // list still holds the single earlier entry.
        AndroidHost.InstalledPackages.Add("com.example.mainapp");
        Game.Do("send MainAppButton OnPointerClick");
        Assert.Equal(new[] { "com.example.mainapp" }, AndroidHost.StartedActivities);
        Assert.Single(Application.OpenedURLs);
    }

    [Fact]
    public void F10_SceneChange_ToCharadesAndBack()
    {
        ToMain(server, null, "en", online: false);
        // Kept so the manager can be checked after the round trip: it must be the same object, and
        // the only one.
        SceneTransitionManager kept = SceneTransitionManager.Instance;
        Game.Do("send CharadesButton OnPointerClick", "wait 0.1");
        Assert.Null(GameObject.Find("Factz"));
        Assert.NotNull(GameObject.Find("Velrazo"));
        // No scene wires the sync change to a button: called as its UnityEvent would.
        UnityEngine.Object.FindObjectOfType<SceneTransitionProxy>().ChangeSceneSync("Factz");
        // The sync change loads the facts scene within the call, before any wait.
        Assert.NotNull(GameObject.Find("Factz"));
        Game.Do("wait 0.1");
        Assert.Same(kept, SceneTransitionManager.Instance);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<SceneTransitionManager>());
    }

    [Fact]
    public void F11_ScreenSleep_NeverWhileTheSceneRuns()
    {
        // While the facts scene runs the screen never sleeps; loading the charades scene restores
        // the system setting.
        Game.Launch("factz", server, null, "en", online: false);
        Game.Do("wait 0.1");
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Game.Do("load Velrazo", "wait 0.1");
        Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
    }

    // ---------------------------------------------------------------- the rules the jobs rest on

    [Fact]
    public void Intro_ContentCheck_NewerServerStoredOnlyAndNeither()
    {
        // Stored index and a server with a newer one: update. (Equal stamps: F1; server only: F2; neither, not the default language: F8.)
        using (ContentServer newer = Serve("es-mx/seasons.json", "{\"Last_mod\":1700000001,\"Count\":2,\"Entries\":[{\"ID\":1},{\"ID\":2}]}"))
        {
            // The served seasons index carries another stamp than the stored one, so the launch
            // goes to the download screen instead of the tutorial.
            Game.Launch("factz", newer.BaseUrl, Downloaded());
            Game.Do("wait 4.1");
            Assert.Equal("screens: PreparingLanguage", Screens());
        }
        // Empty generic texts from the server: the whole splash, then no connection.
        using (ContentServer empty = Serve("es-mx/generic_2.json", "{\"Entries\":[]}"))
        {
            // A fresh device whose server sends empty generic texts: the splash is still up at 0.1
            // seconds, and 6 seconds later the no-connection screen replaces it.
            Game.Launch("factz", empty.BaseUrl);
            Game.Do("wait 0.1");
            Assert.Equal("screens: SplashScreen", Screens());
            Game.Do("wait 6");
            Assert.Equal("screens: NoInternet", Screens());
        }
        // Stored only: the stored content.
        ToMain(server, Downloaded(), online: false);
        // Offline with a stored download, the stored Spanish season name is shown.
        Assert.Contains("SeasonsBottom/SeasonName: Temporada 1", Game.Do("show"));
        // Stored only, but without the stored generic texts: no built-in content for es-mx.
        string data = Downloaded();
        File.Delete(Path.Combine(data, "GenericData_es-mx.json"));
        Game.Launch("factz", server, data, online: false);
        Game.Do("wait 4.1");
        Assert.Equal("screens: NoInternet", Screens());
        // Neither, in the default language: the built-in season and pictures.
        ToMain(server, null, "en", online: false);
        Assert.Contains("SeasonsBottom/SeasonName: Season 1", Game.Do("show"));
        Game.Do("send FindAFactButton OnPointerClick", "vumark 104");
        string fact = Game.Do("show");
        Assert.Contains("FactText: A day on Venus is longer than its year.", fact);
        Assert.Contains("FactImage picture 4x4", fact);
    }

    [Fact]
    public void PrepareLanguage_FailuresSaveNoIndexAndPicturesComeFromPackDiskServer()
    {
        // With season 2's file gone, the download ends on the no-connection screen and no seasons
        // index is written, so the next launch finds no index of unfinished content.
        using (ContentServer noSeason = Serve("es-mx/season_2.json", null))
        {
            string data = Game.Launch("factz", noSeason.BaseUrl);
            Game.Do("wait 4.5");
            string screen = Game.Do("show");
            Assert.StartsWith("screens: NoInternet\n", screen);
            Assert.Contains("NoInternet/Title: Sin conexión", screen);
            Assert.False(File.Exists(Path.Combine(data, "Seasons_es-mx.json")));
        }
        // A missing picture fails the download the same way, and again no index is written.
        using (ContentServer noPicture = Serve("images/f202.png", null))
        {
            string data = Game.Launch("factz", noPicture.BaseUrl);
            Game.Do("wait 4.5");
            Assert.Equal("screens: NoInternet", Screens());
            Assert.False(File.Exists(Path.Combine(data, "Seasons_es-mx.json")));
            // The picture found on the disk is not asked for: the retry finishes.
            File.Copy(Path.Combine(data, "Fact201_es201_es-mx.png"), Path.Combine(data, "Fact202_es202_es-mx.png"));
            // Retrying in the same running game reaches the tutorial within 1.5 seconds and writes
            // the index.
            Game.Do("send RetryButton OnPointerClick", "wait 1.5");
            Assert.Equal("screens: TutorialSlider", Screens());
            Assert.True(File.Exists(Path.Combine(data, "Seasons_es-mx.json")));
        }
        // In English season 1's pictures are in the bundled pack: only season 2's are downloaded.
        string english = Game.Launch("factz", server, null, "en");
        Game.Do("wait 5.5");
        Assert.Equal("screens: TutorialSlider", Screens());
        Assert.Equal(new[] { "Fact201_en201_en.png", "Fact202_en202_en.png" }, Pictures(english));
    }

    [Fact]
    public void SeasonSaveInfo_CreatedSavedLoadedCountedReset()
    {
        string data = Directory.CreateTempSubdirectory("factz-save").FullName;
        // Save files go to the engine's persistent data path, so it points at a new empty folder
        // here.
        Application.persistentDataPath = data;
        KZSeasonData season = new KZSeasonData { Season_ID = 7, Entries = new[] { new KZFactData { ID = 1 }, new KZFactData { ID = 2 } } };
        // Construction writes SeasonSave<Season_ID>_<language>.json at once (here
        // SeasonSave7_en.json) with nothing found: 0 found, 0.0 and not all found.
        SeasonSaveInfo save = new SeasonSaveInfo(season, "en");
        Assert.True(File.Exists(Path.Combine(data, "SeasonSave7_en.json")));
        Assert.Equal((0, 0f, false), (save.GetFoundCount(), save.GetFoundPercentage(), save.HasFoundAllFacts()));
        // Setting 2 counts, while 99 is not a fact of the season and changes nothing: 1 of 2 found
        // gives 0.5.
        save.SetFound(2);
        save.SetFound(99);
        Assert.Equal((1, 0.5f), (save.GetFoundCount(), save.GetFoundPercentage()));
        // Nothing has been saved yet, so a new instance over the same file still counts 0:
        // SetFound changes only memory until Save.
        Assert.Equal(0, new SeasonSaveInfo(season, "en").GetFoundCount());
        save.Save();
        // After Save, a fresh load has 2 found and 1 not. Another language uses its own file and
        // counts 0.
        SeasonSaveInfo loaded = new SeasonSaveInfo(season, "en");
        Assert.Equal((false, true), (loaded.WasFound(1), loaded.WasFound(2)));
        Assert.Equal(0, new SeasonSaveInfo(season, "es-mx").GetFoundCount());
        loaded.SetFound(1);
        // Finding 1 as well gives 2 of 2, a percentage of 1.0 and all facts found.
        Assert.Equal((2, 1f, true), (loaded.GetFoundCount(), loaded.GetFoundPercentage(), loaded.HasFoundAllFacts()));
        // Reset clears only memory: the file still holds fact 2 as found, so a fresh load counts
        // 1.
        loaded.Reset();
        Assert.Equal(0, loaded.GetFoundCount());
        Assert.Equal(1, new SeasonSaveInfo(season, "en").GetFoundCount());
    }

    [Fact]
    public void FactDeliverer_UnfoundOnceEachThenRepeats()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory("factz-save").FullName;
        // Four facts, of which the save knows only 1 to 3, with 1 found.
        KZFactData[] facts = Enumerable.Range(1, 4).Select(i => new KZFactData { ID = i }).ToArray();
        // Fact 4 is not in the save: it is never new, only a repeat.
        SeasonSaveInfo save = new SeasonSaveInfo(new KZSeasonData { Season_ID = 8, Entries = facts.Take(3).ToArray() }, "en");
        save.SetFound(1);
        // The save is processed after all facts are added. That leaves 2 remaining (facts 2 and 3)
        // of 4 in total, and 0.5 completed.
        FactDeliverer deliverer = new FactDeliverer(8);
        foreach (KZFactData fact in facts)
        {
            deliverer.AddFact(fact);
        }
        deliverer.ProcessFactzSaveData(save);
        Assert.Equal((2, 4, 0.5f), (deliverer.GetRemainingFactz(), deliverer.GetTotalFactz(), deliverer.PercentageCompleted()));
        // The two unfound facts pop first, in either order. After that no new fact is left, and
        // further pops draw from all four facts, repeats included.
        Assert.Equal(new[] { 2, 3 }, new[] { deliverer.PopAFact().ID, deliverer.PopAFact().ID }.OrderBy(i => i));
        Assert.False(deliverer.AreNewFactsAvailable());
        Assert.All(Enumerable.Range(0, 20).Select(_ => deliverer.PopAFact()), f => Assert.Contains(f, facts));
        // A deliverer with no facts pops null.
        Assert.Null(new FactDeliverer(9).PopAFact());
    }

    [Fact]
    public void SeasonPack_StatesChangeAndNewSeasonNoticeOnce()
    {
        // The built-in season: the notice for one season.
        string data = Game.Launch("factz", server, null, "en", online: false);
        Game.Do("wait 4.1", "send LetsPlayButton OnPointerClick", "wait 0.3");
        Assert.Equal("screens: MainScreen, NewSeason", Screens());
        Game.Do("send NewSeasonOkButton OnPointerClick", "wait 0.3");
        // Two seasons downloaded (season 2 expired): the notice again, once.
        using (ContentServer expired = Serve("en/season_2.json", File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "en", "season_2.json")).Replace("\"State\":1", "\"State\":2")))
        {
            // Same folder, with a server whose season 2 State is changed from 1 to 2. The download
            // brings the notice back.
            Game.Launch("factz", expired.BaseUrl, data);
            Game.Do("wait 5.5");
            Assert.Equal("screens: MainScreen, NewSeason", Screens());
            // Season 1 shows 00 completed. Season 2 is named Closed in red, with 02 in total, and
            // its row cannot be clicked.
            Game.Do("send NewSeasonOkButton OnPointerClick", "send SeasonsButton OnPointerClick");
            string popup = Game.Do("show");
            Assert.Contains("Seasons/Season1/Completed: 00", popup);
            Assert.Contains("Seasons/Season2/Name: Season 2 - <color=#CC1A1AFF>Closed</color>", popup);
            Assert.Contains("Seasons/Season2/Total: 02", popup);
            Assert.False(GameObject.Find("Season2").GetComponent<Button>().interactable);
            // A third launch on the same folder against the same seasons shows no notice.
            Game.Launch("factz", expired.BaseUrl, data);
            Game.Do("wait 4.1");
            Assert.Equal("screens: MainScreen", Screens());
        }
        // Season 2 active: choosing it shows its progress and opens its facts.
        using (ContentServer active = Serve("es-mx/season_2.json", File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "es-mx", "season_2.json")).Replace("\"State\":1", "\"State\":0")))
        {
            // Fresh Spanish device with season 2's State set to 0.
            Game.Launch("factz", active.BaseUrl);
            Game.Do("wait 5.5", "send LetsPlayButton OnPointerClick", "send NewSeasonOkButton OnPointerClick", "wait 0.3");
            // Choosing season 2 in the popup closes it and moves the bottom to season 2 with two
            // facts. Scanning 201 then counts as found, unlike in the camera test where season 1
            // is selected.
            Game.Do("send SeasonsButton OnPointerClick", "send Season2 OnPointerClick", "wait 0.6");
            string main = Game.Do("show");
            Assert.StartsWith("screens: MainScreen\n", main);
            Assert.Contains("SeasonsBottom/SeasonName: Temporada 2", main);
            Assert.Contains("SeasonsBottom/Total: 02", main);
            Scan(201);
            Assert.Contains("SeasonsBottom/Found: 01", Game.Do("show"));
        }
    }

    [Fact]
    public void ScreenStack_UnknownIdsPopsAndBothFlowAnimationsCallbacks()
    {
        ToMain(server, null, "en", online: false);
        OverlayUIStackManager manager = UnityEngine.Object.FindObjectOfType<OverlayUIStackManager>();
        // Unknown ids are ignored by both push calls, so the stack keeps the main screen alone.
        manager.Push("Nope");
        manager.FastPush("Nope");
        Assert.Single(Stack());
        // Simple flow: push callbacks at once (the camera opens).
        manager.Push("SnapTarget");
        Assert.True(VuforiaBehaviour.Instance.enabled);
        // Pop all: instant exits, no pop callbacks (the camera stays on, the screen awake); popping an empty stack does nothing.
        manager.PopAll();
        // Pop and FastPop on the emptied stack do nothing, and `show` lists no screens.
        manager.Pop();
        manager.FastPop();
        Assert.Empty(Stack());
        Assert.Equal("screens: ", Screens());
        Assert.True(VuforiaBehaviour.Instance.enabled);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        // Simple flow: pop callbacks at once (the camera closes, the main screen comes back).
        manager.Push("SnapTarget");
        manager.Pop();
        Assert.False(VuforiaBehaviour.Instance.enabled);
        Assert.Equal("screens: MainScreen", Screens());
        // Fast push and pop skip them: the camera waits for a frame, the main screen is not pushed again (nor its bottom updated).
        manager.FastPush("SnapTarget");
        Assert.False(VuforiaBehaviour.Instance.enabled);
        // The camera is on after 0.04 seconds, so the scan pushes the fact view. The two fast pops
        // remove it and then the camera screen, leaving one screen, and the bottom still reads 00.
        Game.Do("wait 0.04", "vumark 101");
        manager.FastPop();
        manager.FastPop();
        Assert.Single(Stack());
        Assert.Contains("SeasonsBottom/Found: 00", Game.Do("show"));
        // Mecanim flow: callbacks from its animation's events (ResetConfirm's pop end updates the bottom).
        manager.Push("ResetConfirm");
        Game.Do("wait 0.3");
        // The push waited 0.3 seconds for its entry to end. Right after Pop the bottom still reads
        // 00; 0.3 seconds later the pop end has updated it to 01 for fact 101, found earlier.
        manager.Pop();
        Assert.Contains("SeasonsBottom/Found: 00", Game.Do("show"));
        Game.Do("wait 0.3");
        string main = Game.Do("show");
        Assert.StartsWith("screens: MainScreen\n", main);
        Assert.Contains("SeasonsBottom/Found: 01", main);
        // The newest screen draws on top; its push start (the rows) waits for the animation.
        manager.Push("SeasonsPopup");
        // Sibling index 1 places the popup after the main screen, so it is drawn over it.
        Assert.Equal(1, Stack().Peek().transform.GetSiblingIndex());
        Assert.DoesNotContain("Season1", Game.Do("show"));
        Game.Do("wait 0.04");
        Assert.Contains("Seasons/Season1/Name: Season 1", Game.Do("show"));
    }

    [Fact]
    public void Camera_DeniedPermissionTrackingStatusesAndAnotherSeasonsFact()
    {
        string data = Downloaded();
        ToMain(server, data);
        // With the permission denied, opening the camera pushes the permission notice instead of
        // the camera screen, and its OK button closes it.
        Game.Do("permission denied", "send FindAFactButton OnPointerClick", "wait 0.3");
        Assert.Equal("screens: MainScreen, AndCamPermission", Screens());
        Game.Do("send AndCamOkButton OnPointerClick", "wait 0.3");
        Assert.Equal("screens: MainScreen", Screens());
        Game.Do("permission granted", "send FindAFactButton OnPointerClick");
        // Sets the mark's tracking status directly. LIMITED and NO_POSE push nothing, while
        // DETECTED, TRACKED and EXTENDED_TRACKED each push one screen.
        VuMarkBehaviour mark = UnityEngine.Object.FindObjectOfType<VuMarkBehaviour>();
        foreach ((TrackableBehaviour.Status status, int pushed) in new[] { (TrackableBehaviour.Status.LIMITED, 0), (TrackableBehaviour.Status.DETECTED, 1),
            (TrackableBehaviour.Status.NO_POSE, 0), (TrackableBehaviour.Status.TRACKED, 1), (TrackableBehaviour.Status.EXTENDED_TRACKED, 1) })
        {
            int before = Stack().Count;
            mark.HostSetStatus(status);
            Assert.Equal(before + pushed, Stack().Count);
        }
        // A fact of a season not selected: shown nowhere, saved nowhere.
        Game.Do("vumark 201");
        // Fact 201 belongs to season 2 while season 1 is selected: the view shows an empty text,
        // and neither season's save file records it.
        Assert.Contains("FactView/FactText: \n", Game.Do("show"));
        Assert.DoesNotContain("true", File.ReadAllText(Path.Combine(data, "SeasonSave1_es-mx.json")) + File.ReadAllText(Path.Combine(data, "SeasonSave2_es-mx.json")));
    }
}
