/*
 * Plays the charades scene end to end, the way a player and a device would. Each test launches
 * through Game on a temporary data folder, drives the game with clicks, drags, tilts and waits,
 * and checks the `show` dump, engine components and the JSON the game writes into the folder. Text
 * lookups find dump lines by their path under Velrazo/. A polling helper steps frames of 0.03
 * seconds until a condition holds. Round helpers move through card choice, tutorial, words and
 * results in the order the game expects. Serve edits a single file of a copied content tree, so
 * the server can disagree with the cached texts or cards, or lack a file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using ContentServerStandIn;
using Localization.Core;
using Localization.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The charades scene (jobs V1–V13) as the example host builds and drives it.</summary>
public class VelrazoTests : IClassFixture<ServerFixture>
{
    /// <summary>
    /// A fragment of one shipped localization entry, the menu title with its stamp. Tests replace
    /// it to change the served text or stamp, and Serve fails if a replacement finds nothing.
    /// </summary>
    const string Cached = "\"value\":\"Elige una carta\",\"data_type\":\"TEXT\",\"last_mod\":\"1700000000\"";
    /// <summary>
    /// Dump paths read by several tests, each relative to the scene root.
    /// </summary>
    const string Word = "GamePlay/WordArea/Word", TutText = "Tutorial/TutText", RoundTime = "RoundCanvas/Settings/RoundDuration/RoundTime";
    readonly string server;

    public VelrazoTests(ServerFixture fixture)
    {
        server = fixture.Server.BaseUrl;
    }

    // ---------------------------------------------------------------- the player's and the device's means

    static string Do(params string[] commands) => Game.Do(commands);

    /// <summary>
    /// The first line of the dump lists the open screens, bottom first.
    /// </summary>
    static string Screens() => Do("show").Split('\n')[0];

    /// <summary>The texts shown at Velrazo/PATH (with the panel's colour, if any).</summary>
    static string[] Lines(string path) => Do("show").Split('\n').Where(l => l.StartsWith("Velrazo/" + path + ": ")).Select(l => l.Substring(path.Length + 10)).ToArray();

    /// <summary>
    /// Lines cuts "Velrazo/" (8 characters), the path and ": " (2 characters) from each match. For
    /// "Velrazo/CardMenu/MenuTitle: Elige una carta" it returns "Elige una carta". Text returns
    /// null when nothing is shown at the path.
    /// </summary>
    static string Text(string path) => Lines(path).FirstOrDefault();

    /// <summary>
    /// Looked up on each use, because launches and scene loads replace the scene's objects.
    /// </summary>
    static GameplayManager Gm => UnityEngine.Object.FindObjectOfType<GameplayManager>();

    /// <summary>
    /// Throws when no object of that name is active, which fails the test.
    /// </summary>
    static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    /// <summary>The clips that `show` lists as playing.</summary>
    static string[] Playing() => Do("show").Split('\n').Where(l => l.Contains(" plays ")).Select(l => l.Split(" plays ")[1].Split(" volume ")[0]).ToArray();

    /// <summary>
    /// RRGGBBAA in upper case, the form the dump prints in its colour brackets.
    /// </summary>
    static string Hex(Color color) => ColorUtility.ToHtmlStringRGBA(color);

    /// <summary>
    /// The card's words joined with |, the same form the cache's words field uses, so the two
    /// compare directly.
    /// </summary>
    static string CardWords(int card) => string.Join("|", Find<GameCard>("Card" + card).gameCardData.wordList);

    /// <summary>
    /// Prefs are parsed as JSON here, so LANG is read as a value rather than searched in text.
    /// </summary>
    static JsonNode Prefs(string data) => JsonNode.Parse(File.ReadAllText(Path.Combine(data, "playerprefs.json")));

    /// <summary>The cached cards of the device: id → "words@last_mod" (a repeated id throws).</summary>
    static Dictionary<string, string> Pages(string data) => JsonNode.Parse(File.ReadAllText(Path.Combine(data, "Cache_es-mx", "gamePages.json")))["entries"]
        .AsArray().ToDictionary(e => (string)e["id"], e => e["words"] + "@" + e["last_mod"]);

    /// <summary>Frames pass until DONE holds (at most SECONDS of game time).</summary>
    static void Until(Func<bool> done, float seconds = 10f)
    {
        // The condition is checked before each wait. The limit is seconds × 30 checks: the default
        // 10 seconds allows 300 waits of 0.03 seconds, about 9 seconds of game time.
        for (int frame = 0; !done(); frame++)
        {
            Assert.True(frame < seconds * 30f, "timed out");
            Do("wait 0.03");
        }
    }

    /// <summary>Starts the game (on DATA, a device used before) and waits out the loading and the splash.</summary>
    static string Menu(string server, string data = null, bool online = true)
    {
        // A fixed 3.5-second wait; callers check for themselves whether the menu is up.
        data = Game.Launch("velrazo", server, data, null, online);
        Do("wait 3.5");
        return data;
    }

    /// <summary>A device where the player chose English in the settings (nothing English downloaded yet).</summary>
    static string English(string server)
    {
        // The language changes 0.1 seconds after launch while Spanish is still loading; option
        // index 1 is English (V10).
        string data = Game.Launch("velrazo", server);
        Do("wait 0.1", "send SettingsButton OnPointerClick", "wait 0.1", "send LanguageDropdown ChangeLanguage 1");
        return data;
    }

    /// <summary>Card N, then the first-time tutorial by tilts and the phone held on the forehead.</summary>
    static void Tutorial(int card)
    {
        // Tilting down, upright, up and upright with 1-second waits completes both tutorial steps
        // of a first-time player. Later rounds skip them (V6).
        Do($"send Card{card} OnPointerClick", "send PlayButton OnPointerClick", "tilt 1", "wait 1", "tilt 0", "wait 1", "tilt -1", "wait 1", "tilt 0");
    }

    /// <summary>Until a word shows, and a moment more (the player holds the phone upright as it comes).</summary>
    static void ToWord()
    {
        // Polls the manager's state rather than the dump, then gives the word 0.1 seconds to show.
        Until(() => Gm.gameState == GameState.ShowingWord);
        Do("wait 0.1");
    }

    /// <summary>For each Z: the phone turned (1 face down: a point, -1 face up: a pass), upright again, the next word.</summary>
    static void Answer(params int[] tilts)
    {
        foreach (int z in tilts)
        {
            // Each answer is held for 0.2 seconds, then the phone is upright for 1.4 seconds
            // before the next word is read.
            Do($"tilt {z}", "wait 0.2", "tilt 0", "wait 1.4");
        }
    }

    /// <summary>
    /// Allows up to 40 seconds of game time for the results to open over the gameplay screen.
    /// </summary>
    static void Results() => Until(() => Screens() == "screens: GamePlay, Results", 40f);

    /// <summary>A content server over a copy of the shipped data with FILE edited (removed when EDIT is null).</summary>
    static ContentServer Serve(string file, Func<string, string> edit)
    {
        // Copies the whole shipped tree, keeping relative paths, into a new folder, so edits never
        // reach the shared server.
        string from = Path.Combine(AppContext.BaseDirectory, "data"), to = Directory.CreateTempSubdirectory("velrazo-server").FullName;
        foreach (string path in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(to, Path.GetRelativePath(from, path));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(path, target);
        }
        string changed = Path.Combine(to, file);
        // A null edit deletes the file, so the server has nothing to answer for it.
        if (edit == null)
        {
            File.Delete(changed);
        }
        else
        {
            string text = File.ReadAllText(changed);
            // The edit must change the text, so a fragment missing from the shipped data fails
            // here instead of serving the file unchanged. The edit runs twice and must give the
            // same result both times.
            Assert.NotEqual(text, edit(text));
            File.WriteAllText(changed, edit(text));
        }
        // The caller owns the returned server and disposes it with a using declaration.
        return new ContentServer(0, to);
    }

    // ---------------------------------------------------------------- one test a job

    [Fact]
    public void V1_StartUp_ProgressThenTheSplashOncePerSession()
    {
        string data = Game.Launch("velrazo", server);
        Do("wait 0.1");
        // At 0.1 seconds the loading percent is strictly between 0 and 100. By then the screen is
        // landscape, LANG defaults to es-mx and the menu music plays at 0.60.
        Assert.InRange(int.Parse(Text("Loading/LoadingFlag/Percent")), 1, 99);
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        Assert.Equal("es-mx", (string)Prefs(data)["LANG"]);
        Assert.Contains("Velrazo/SoundManager/BGM plays MenuMusic volume 0.60\n", Do("show"));
        // After one more second the splash is open between the loading screen and the card menu,
        // and skipping it leaves the menu alone.
        Do("wait 1");
        Assert.Equal("screens: Loading, Splash, CardMenu", Screens());
        Do("send SkipSplashButton OnPointerClick");
        Assert.Equal("screens: CardMenu", Screens());
        // Reloading the scene in the same session does not bring the splash back.
        Do("load Velrazo", "wait 1.5");
        Assert.Equal("screens: CardMenu", Screens());
        // A new session: the splash fades in, stays and fades out, then gives way by itself.
        Game.Launch("velrazo", server, data);
        // Two seconds into the new session the splash is still up, and one second later it is gone
        // without any click.
        Do("wait 2");
        Assert.Equal("screens: Loading, Splash, CardMenu", Screens());
        Do("wait 1");
        Assert.Equal("screens: CardMenu", Screens());
    }

    [Fact]
    public void V2_Localization_SeedsTheBundledCacheAndKeepsItWhileStampsMatch()
    {
        // The server has another text under a stamp of the same number: the cached text stays.
        using ContentServer other = Serve("es-mx/localization_1.json", t => t.Replace(Cached, "\"value\":\"Escoge una carta\",\"data_type\":\"TEXT\",\"last_mod\":\"01700000000\""));
        // The served stamp is written "01700000000", the same number as the cached "1700000000",
        // so the cached text stays. The bundled cache is copied to the data folder unchanged, and
        // the pages asset is unpacked under tmp/assets.
        string data = Menu(other.BaseUrl);
        string bundled = Path.Combine(AppContext.BaseDirectory, "StreamingAssets", "Cache_es-mx", "locCache.json");
        Assert.True(File.Exists(Path.Combine(data, "tmp", "assets", "Cache_es-mx", "gamePages.json")));
        Assert.Equal(File.ReadAllText(bundled), File.ReadAllText(Path.Combine(data, "Cache_es-mx", "locCache.json")));
        Assert.Equal("Elige una carta", Text("CardMenu/MenuTitle"));
        // Card titles are printed with their colour in brackets.
        Assert.Equal("Animales: Sonidos (#FA9E29FF)", Text("CardMenu/CardList/Card0/Title"));
        // A card tapped while the texts still load: back on the menu, its texts come all the same.
        Game.Launch("velrazo", other.BaseUrl, data);
        // The card is tapped at 0.1 seconds, during loading, and the cover is left 3.5 seconds
        // later.
        Do("wait 0.1", "send Card0 OnPointerClick", "wait 3.5", "send CoverBackButton OnPointerClick");
        Assert.Equal("Elige una carta", Text("CardMenu/MenuTitle"));
    }

    [Fact]
    public void V3_CardWords_EachCardTakesItsCachedWords()
    {
        using ContentServer other = Serve("es-mx/cards.json", t => t.Replace("Perro|Gato|Vaca|Pato|León", "Perro|Gato"));
        // The served card 0 lost words but kept its stamp, so the cache is kept. All 15 cards
        // match their cache entries, stamp 1700000000 included, and card 0 keeps its five words.
        string data = Menu(other.BaseUrl);
        Dictionary<string, string> pages = Pages(data);
        GameCard[] cards = UnityEngine.Object.FindObjectsOfType<GameCard>();
        Assert.Equal(15, cards.Length);
        foreach (GameCard card in cards)
        {
            Assert.Equal(pages[card.gameCardData.id], string.Join("|", card.gameCardData.wordList) + "@1700000000");
        }
        Assert.Equal("Perro|Gato|Vaca|Pato|León", CardWords(0));
    }

    [Fact]
    public void V4_DownloadError_OfflineWithoutCacheThenRetryOnline()
    {
        // English chosen on a fresh device, then relaunched offline with nothing English cached.
        // After 1 second the download error shows in English with the NoInternetConnection kind.
        string data = English(server);
        Game.Launch("velrazo", server, data, null, false);
        Do("wait 1");
        string shown = Do("show");
        Assert.StartsWith("screens: Loading, DownloadError, CardMenu\n", shown);
        Assert.Contains("DownloadError/ErrorTitle: No connection\n", shown);
        Assert.Contains("DownloadError/RetryButton/RetryLabel: Retry", shown);
        Assert.Equal(DataLoadError.NoInternetConnection, DownloadErrorHandler.dataLoadError);
        // Going online and retrying loads the English texts and cards.
        Do("online", "send RetryButton OnPointerClick", "wait 4");
        Assert.Equal("screens: CardMenu", Screens());
        Assert.Equal("Choose a card", Text("CardMenu/MenuTitle"));
        Assert.Equal("Dog|Cat|Cow|Duck|Lion", CardWords(0));
    }

    [Fact]
    public void V5_ChooseCard_TheCoverTakesTheCardsLookAndTexts()
    {
        Menu(server);
        // The category is read before the click so the cover's colours can be compared with it.
        VelrazoCategoryData category = Find<GameCard>("Card0").kCard.m_categoryData;
        Do("send Card0 OnPointerClick");
        string shown = Do("show");
        Assert.StartsWith("screens: GameCover\n", shown);
        Assert.Contains("GameCover/CoverTitle: Animales: Sonidos\nVelrazo/GameCover/CoverDescription: Haz su sonido\nVelrazo/GameCover/CoverHint: Para toda la familia\n", shown);
        Assert.Equal(new[] { "Animales: Sonidos (#FA9E29FF)" }, Lines("GameCover/CoverCards/CoverCard0/Title"));
        // Exactly one card line appears on the cover.
        Assert.Single(shown.Split('\n'), l => l.Contains("/CoverCards/"));
        Assert.Equal(Hex(category.MainColor), Hex(Find<Image>("ReactiveImg").color));
        Assert.Equal(Hex(category.BGColor), Hex(Find<Image>("BG").color));
        Assert.Contains("CardSelect", Playing());
        // For a random card, the single cover card's title is the cover title followed by its
        // colour in brackets.
        Do("send CoverBackButton OnPointerClick", "send RandomCardButton OnPointerClick");
        string[] covers = Do("show").Split('\n').Where(l => l.Contains("/CoverCards/")).ToArray();
        Assert.Single(covers);
        Assert.StartsWith(Text("GameCover/CoverTitle") + " (#", covers[0].Substring(covers[0].IndexOf(": ") + 2));
        // The tutorial takes the chosen card's category: Sports, its localized texts and colours.
        Do("send CoverBackButton OnPointerClick");
        // Card 3's category is read to check the tutorial's background against it.
        VelrazoCategoryData sports = Find<GameCard>("Card3").kCard.m_categoryData;
        Do("send Card3 OnPointerClick", "send PlayButton OnPointerClick");
        Assert.Equal(new[] { "Deportes", "Adivina el deporte", "Actúalo" }, new[] { Text("Tutorial/TutTitle"), Text("Tutorial/TutCategory"), Text("Tutorial/TutHint") });
        Assert.Equal(Hex(sports.BGColor), Hex(Find<Image>("TutBG").color));
    }

    [Fact]
    public void V6_Tutorial_TiltsTheFirstTimeThenStraightToTheForehead()
    {
        Menu(server);
        // First time: the tutorial starts with the tilt-down step, then the tilt-up step.
        Do("send Card0 OnPointerClick", "send PlayButton OnPointerClick", "wait 1");
        Assert.Equal("Inclina hacia abajo para anotar", Text(TutText));
        Do("tilt 1", "wait 1", "tilt 0", "wait 1");
        Assert.Equal("Inclina hacia arriba para pasar", Text(TutText));
        Do("tilt -1", "wait 1", "tilt 0", "wait 2");
        Assert.Equal("Pon el teléfono en tu frente", Text(TutText));
        // Tilting on the forehead step: 2.5 seconds later the tutorial is still open, and 0.2
        // seconds after that gameplay takes over.
        Do("tilt 1", "wait 0.1", "tilt 0", "wait 2.4");
        Assert.Equal("screens: Tutorial", Screens());
        Do("wait 0.2");
        Assert.Equal("screens: GamePlay", Screens());
        // Leaving through pause and pressing play again skips the tilt steps: the forehead prompt
        // shows at once, and gameplay follows within 1.6 seconds.
        Do("send PauseButton OnPointerClick", "send PauseExitButton OnPointerClick", "send PlayButton OnPointerClick", "wait 1");
        Assert.Equal("Pon el teléfono en tu frente", Text(TutText));
        Do("wait 1.6");
        Assert.Equal("screens: GamePlay", Screens());
    }

    [Fact]
    public void V7_Round_CountdownPointsPassesTimeUpAndColouredResults()
    {
        Menu(server);
        // One press of less time sets the round to 30 seconds (V9), so the timer reads 30 when the
        // first word shows.
        Do("send SettingsButton OnPointerClick", "wait 0.1", "send LessTimeButton OnPointerClick", "send SettingsClose OnPointerClick");
        Tutorial(0);
        // The countdown shows 3, 2 and 1, each with its own prompt.
        foreach (var (count, prompt) in new[] { ("3", "¡Prepárate!"), ("2", "¡Listos!"), ("1", "¡Ya!") })
        {
            Until(() => Text("GamePlay/Clock/Count") == count);
            Assert.Equal(prompt, Text("GamePlay/Clock/Prompt"));
        }
        ToWord();
        Assert.Equal("30", Text("GamePlay/MiniClock/Timer"));
        string[] words = new string[4];
        words[0] = Text(Word);
        // Tilting down scores and plays the good-answer clip; tilting up passes and plays the
        // bad-answer clip.
        Do("tilt 1", "wait 0.1");
        Assert.Equal("¡Súper!", Text("GamePlay/WordResponse/ResponseText"));
        Assert.Contains("GoodAnswer", Playing());
        Do("tilt 0", "wait 1.5");
        words[1] = Text(Word);
        Do("tilt -1", "wait 0.1");
        Assert.Equal("¡Uy!", Text("GamePlay/WordResponse/ResponseText"));
        Assert.Contains("BadAnswer", Playing());
        Do("tilt 0", "wait 1.5");
        words[2] = Text(Word);
        Answer(1);
        words[3] = Text(Word);
        Answer(-1);
        // Four answers give four different words.
        Assert.Equal(4, words.Distinct().Count());
        // When time runs out the prompt says so, and the score is 2 for the two points. The
        // results list the words in order, coloured with the manager's success or fail colour.
        Results();
        Do("wait 0.1");
        Assert.Equal("¡Se acabó el tiempo!", Text("GamePlay/Clock/Prompt"));
        Assert.Equal("2", Text("GamePlay/Results/FinalScore"));
        string good = " (#" + Hex(Gm.successColor) + ")", bad = " (#" + Hex(Gm.failColor) + ")";
        Assert.Equal(new[] { words[0] + good, words[1] + bad, words[2] + good, words[3] + bad },
            Lines("GamePlay/Results/ResultsViewport/ResultsHolder/ResultBlock(Clone)/ResultWord"));
        Assert.StartsWith("▼", Text("GamePlay/Results/ResultsDownArrow/Glyph"));
        Assert.Contains("Velrazo/SoundManager/BGM plays ResultsMusic volume ", Do("show"));
    }

    [Fact]
    public void V8_PauseAndBack_ToTheCoverTheMenuAndAgain()
    {
        Menu(server);
        // Leaving the cover returns to the card menu.
        Do("send Card0 OnPointerClick", "send CoverBackButton OnPointerClick");
        Assert.Equal("screens: CardMenu", Screens());
        Tutorial(0);
        ToWord();
        Do("send PauseButton OnPointerClick");
        Assert.Equal("screens: GamePlay, PauseModal", Screens());
        Do("send PauseExitButton OnPointerClick");
        Assert.Equal("screens: GameCover", Screens());
        // 0.5 seconds into the tutorial, the back behaviour returns to the cover.
        Do("send PlayButton OnPointerClick", "wait 0.5", "send GameplayManager BackButtonBehaviour");
        Assert.Equal("screens: GameCover", Screens());
        Do("send PlayButton OnPointerClick");
        ToWord();
        // Paused twice: resuming still goes on with the word.
        Do("send PauseButton OnPointerClick", "send PauseButton OnPointerClick", "send ResumeButton OnPointerClick");
        // Five points use up card 0's five words, which ends the round before its time.
        Answer(1, 1, 1, 1, 1);
        Results();
        // Play again goes through the tutorial, without its tilt steps, and back to gameplay.
        Do("send PlayAgainButton OnPointerClick");
        Assert.Equal("screens: Tutorial", Screens());
        ToWord();
        Assert.Equal("screens: GamePlay", Screens());
        Answer(1, 1, 1, 1, 1);
        Results();
        Do("send ResultsMenuButton OnPointerClick");
        Assert.Equal("screens: CardMenu", Screens());
    }

    [Fact]
    public void V9_RoundLength_LoweredAndKeptAcrossStarts()
    {
        // The default is 60. One less-time press gives 30, and a relaunch on the same folder keeps
        // it.
        string data = Menu(server);
        Do("send SettingsButton OnPointerClick", "wait 0.1");
        Assert.Equal("60", Text(RoundTime));
        Do("send LessTimeButton OnPointerClick");
        Assert.Equal("30", Text(RoundTime));
        Menu(server, data);
        Do("send SettingsButton OnPointerClick", "wait 0.1");
        Assert.Equal("30", Text(RoundTime));
    }

    [Fact]
    public void V10_Language_EnglishIsSavedAndTheDefaultTextsSwap()
    {
        // Choosing index 1 switches the label, option names and caption to English and saves LANG
        // as en.
        string data = Menu(server);
        Do("send SettingsButton OnPointerClick", "wait 0.1");
        Assert.Equal("Idioma", Text("RoundCanvas/Settings/LanguageLabel"));
        Assert.Equal(new[] { "Español", "Inglés" }, Find<Dropdown>("LanguageDropdown").options.Select(o => o.text));
        Do("send LanguageDropdown ChangeLanguage 1");
        Assert.Equal("Language", Text("RoundCanvas/Settings/LanguageLabel"));
        Assert.Equal(new[] { "Spanish", "English" }, Find<Dropdown>("LanguageDropdown").options.Select(o => o.text));
        Assert.Equal("English", Text("RoundCanvas/Settings/LanguageDropdown/LanguageCaption"));
        Assert.Equal("en", (string)Prefs(data)["LANG"]);
    }

    [Fact]
    public void V11_Sound_MusicFromTheStartEffectsFromThePool()
    {
        Menu(server);
        // Menu music plays from the start. Tapping a card plays CardSelect, and opening the how-to
        // plays Click.
        Assert.Contains("Velrazo/SoundManager/BGM plays MenuMusic volume 0.60\n", Do("show"));
        Do("send Card0 OnPointerClick");
        Assert.Contains("CardSelect", Playing());
        Do("send CoverBackButton OnPointerClick", "send HowToPlayButton OnPointerClick");
        Assert.Contains("Click", Playing());
        Do("send HowToPlayClose OnPointerClick", "send Card0 OnPointerClick", "send PlayButton OnPointerClick", "wait 0.1");
        // Opening the tutorial plays a Swoosh clip and, within 1 second, a Pop clip.
        Assert.Contains(Playing(), c => c.StartsWith("Swoosh"));
        Until(() => Playing().Any(c => c.StartsWith("Pop")), 1f);
        // After the tutorial's tilt steps and 4 more seconds, the menu music is still listed at
        // volume 0.00.
        Do("tilt 1", "wait 1", "tilt 0", "wait 1", "tilt -1", "wait 1", "tilt 0", "wait 4");
        Assert.Contains("Velrazo/SoundManager/BGM plays MenuMusic volume 0.00\n", Do("show"));
    }

    [Fact]
    public void V12_TutorialSlider_SnapsLightsTheStarAndTicksOnTheLastPage()
    {
        Menu(server);
        // The how-to opens over the menu on its first page.
        Do("send HowToPlayButton OnPointerClick", "wait 0.5");
        Assert.Equal("screens: CardMenu, HowToPlay", Screens());
        Assert.Equal("Elige una carta", Text("HowToPlay/HowToText"));
        // Dragging by -800 shows the second page and lights only Star1.
        Do("drag TutorialSlider -800", "wait 1");
        Assert.Equal("Pon el teléfono en tu frente", Text("HowToPlay/HowToText"));
        string on = Hex(Find<TutorialScreen>("HowToPlay").starOnColor);
        Assert.Equal(new[] { false, true, false }, new[] { "Star0", "Star1", "Star2" }.Select(s => Hex(Find<Image>(s).color) == on));
        // Pages sit 800 units apart: a drag of -500 from the second page snaps to x = -1600, the
        // third page, instead of stopping midway.
        Do("drag TutorialSlider -500", "wait 1");
        Assert.Equal(-1600f, ((RectTransform)GameObject.Find("TutorialPages").transform).anchoredPosition.x, 0);
        Assert.Equal("Inclina hacia abajo si adivinan", Text("HowToPlay/HowToText"));
        // A further drag of -1600 reaches the last page, where Tick plays within 1.5 seconds.
        Do("drag TutorialSlider -1600", "wait 0.5");
        Assert.Equal("¡Gánale al reloj!", Text("HowToPlay/HowToText"));
        Until(() => Playing().Contains("Tick"), 1.5f);
        Do("send HowToPlayClose OnPointerClick", "wait 0.5");
        Assert.Equal("screens: CardMenu", Screens());
    }

    [Fact]
    public void V13_Effects_SpinnerPhotoAndPressedButtons()
    {
        Game.Launch("velrazo", server);
        Do("wait 0.1");
        // The spinner turns 18 degrees per 0.1 seconds (180 per second), checked to one decimal
        // place.
        float angle = GameObject.Find("Spinner").transform.eulerAngles.z;
        Do("wait 0.1");
        Assert.Equal(angle + 18f, GameObject.Find("Spinner").transform.eulerAngles.z, 1);
        // The background photo starts transparent and is fully opaque after 4.5 seconds.
        Assert.Equal(0f, Find<Image>("BGPhoto").color.a);
        Do("wait 4.5");
        Assert.Equal(1f, Find<Image>("BGPhoto").color.a);
        // A pressed button is tinted CCCCCCFF and goes back to white on release. A pressed card
        // moves 8 units down and returns on release.
        Do("send RandomCardButton OnPressed");
        Assert.Equal("CCCCCCFF", Hex(Find<Image>("RandomCardButton").color));
        Do("send RandomCardButton OnReleased", "send Card0 OnPressed");
        Assert.Equal("FFFFFFFF", Hex(Find<Image>("RandomCardButton").color));
        Assert.Equal(new Vector2(0f, -8f), ((RectTransform)GameObject.Find("Card0").transform).anchoredPosition);
        Do("send Card0 OnReleased");
        Assert.Equal(Vector2.zero, ((RectTransform)GameObject.Find("Card0").transform).anchoredPosition);
    }

    // ---------------------------------------------------------------- the rules the jobs rest on

    [Fact]
    public void Localization_AChangedStampDownloadsAllAndTheImageIsCachedThenFound()
    {
        using ContentServer newer = Serve("es-mx/localization_1.json", t => t.Replace(Cached, "\"value\":\"Escoge una carta\",\"data_type\":\"TEXT\",\"last_mod\":\"1800000000\""));
        // A new stamp on one text reloads the texts: the served title shows, and the cache holds
        // 89 entries with id 0.
        string data = Menu(newer.BaseUrl);
        Assert.Equal("Escoge una carta", Text("CardMenu/MenuTitle"));
        string file = Path.Combine(data, "Cache_es-mx", "locCache.json"), image = data + "/Cache_es-mx/Images/Img_Logo.png", saved = File.ReadAllText(file);
        JsonArray entries = JsonNode.Parse(saved)["entries"].AsArray();
        Assert.Equal(89, entries.Count(e => (int)e["id"] == 0));
        Assert.Contains(entries, e => (string)e["key"] == "Menu_Title" && (string)e["value"] == "Escoge una carta" && (string)e["last_mod"] == "1800000000");
        // The logo is saved as a file under Cache_es-mx/Images, and its entry's value is that
        // path.
        Assert.Contains(entries, e => (string)e["key"] == "Img_Logo" && (string)e["value"] == image && (string)e["data_type"] == "IMAGE");
        // The file starts with the PNG signature bytes.
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(image).Take(4));
        // Again: the cache matches the server, so it is read as it is and the picture is not fetched again.
        StringWriter requests = new StringWriter();
        // Requests are logged from here on to check that no image is fetched on the next start.
        newer.Log = requests;
        Menu(newer.BaseUrl, data);
        Assert.Equal(saved, File.ReadAllText(file));
        Assert.DoesNotContain("/images/", requests.ToString());
        // The image lookup returns the cached path.
        Assert.Equal(image, LocalizationManager.Instance.GetLocalizedValue(DlDataType.IMAGE, "Img_Logo"));
        Assert.Equal("Escoge una carta", Text("CardMenu/MenuTitle"));
        // A picture that cannot be fetched is left out of the cache and the loading goes on.
        using ContentServer noImage = Serve("es-mx/localization_1.json", t => t.Replace(Cached, "\"value\":\"Escoge una carta\",\"data_type\":\"TEXT\",\"last_mod\":\"1800000000\"").Replace("{host}/images/", "http://127.0.0.1:9/"));
        // The image URL is rewritten to an address that answers no request. Loading still reaches
        // the menu, and the cache holds no Img_Logo entry.
        data = Menu(noImage.BaseUrl);
        Assert.Equal("screens: CardMenu", Screens());
        Assert.DoesNotContain("Img_Logo", File.ReadAllText(Path.Combine(data, "Cache_es-mx", "locCache.json")));
    }

    [Fact]
    public void Cards_AChangedCardIsRewrittenOnceAMissingCardDownloadsThemAll()
    {
        using ContentServer newer = Serve("es-mx/cards.json", t => t.Replace("Perro|Gato|Vaca|Pato|León\",\"last_mod\":\"1700000000", "Perro|Gato|Lobo\",\"last_mod\":\"1800000000")
            .Replace("Mono|Serpiente|Canguro|Pingüino|Rana", "Mono|Oso"));
        // Card 0|1|2 has new words and a new stamp, while 0|1|1 has new words under the old stamp.
        // Only the stamp change is taken: 0|1|2 is rewritten and 0|1|1 keeps its cached words.
        string data = Menu(newer.BaseUrl);
        Dictionary<string, string> pages = Pages(data);
        Assert.Equal(15, pages.Count);
        Assert.Equal("Perro|Gato|Lobo@1800000000", pages["0|1|2"]);
        Assert.Equal("Mono|Serpiente|Canguro|Pingüino|Rana@1700000000", pages["0|1|1"]);
        Assert.Equal("Perro|Gato|Lobo", CardWords(0));
        Assert.Equal("Mono|Serpiente|Canguro|Pingüino|Rana", CardWords(2));
        // A card gone from the cache: every card comes from the server.
        string file = Path.Combine(data, "Cache_es-mx", "gamePages.json");
        JsonNode cache = JsonNode.Parse(File.ReadAllText(file));
        JsonArray list = cache["entries"].AsArray();
        // Removing 0|0|3 from the cache makes every card come from the server, so 0|1|1's served
        // words replace the cache even under the same stamp.
        list.Remove(list.First(e => (string)e["id"] == "0|0|3"));
        File.WriteAllText(file, cache.ToJsonString());
        Menu(newer.BaseUrl, data);
        pages = Pages(data);
        Assert.Equal(15, pages.Count);
        Assert.Equal("Mono|Oso@1700000000", pages["0|1|1"]);
        Assert.Equal("Mono|Oso", CardWords(2));
        // Card 1, unchanged on the server, keeps its words.
        Assert.Equal("Las Mañanitas|Cielito Lindo|La Bamba|Los Pollitos", CardWords(1));
        // A served card that is no card (its words a list): the update check goes on, the cached card stays.
        using ContentServer listed = Serve("es-mx/cards.json", t => t.Replace("\"Perro|Gato|Vaca|Pato|León\"", "[\"Perro\"]"));
        // A fresh device against a served card whose words are a list: loading goes on, and card 0
        // keeps its bundled words.
        Menu(listed.BaseUrl);
        Assert.Equal("Perro|Gato|Vaca|Pato|León", CardWords(0));
    }

    [Fact]
    public void DownloadErrors_PlayNowFallsBackPerError()
    {
        // DataPatchFailed: no server for the patch check; play now uses the cache unpatched.
        Game.Launch("velrazo", null);
        // With a null server, Game launches against its fixed fallback address, and the patch
        // check fails with DataPatchFailed.
        Until(() => Screens().Contains("DownloadError"));
        Assert.Equal(DataLoadError.DataPatchFailed, DownloadErrorHandler.dataLoadError);
        // Play now reaches the menu with the bundled Spanish texts.
        Do("send PlayNowButton OnPointerClick", "wait 4");
        Assert.Equal("screens: CardMenu", Screens());
        Assert.Equal("Elige una carta", Text("CardMenu/MenuTitle"));
        // NoInternetConnection from the texts' download: English chosen, nothing English cached, offline; play now goes back to the bundled Spanish.
        Game.Launch("velrazo", server, English(server), null, false);
        // Offline, with English chosen and nothing English cached, the error kind is
        // NoInternetConnection. Play now returns to the bundled Spanish.
        Until(() => Screens().Contains("DownloadError"));
        Assert.Equal(DataLoadError.NoInternetConnection, DownloadErrorHandler.dataLoadError);
        Do("send PlayNowButton OnPointerClick", "wait 6");
        Assert.Equal("Elige una carta", Text("CardMenu/MenuTitle"));
        // Unknown: a card download answers an HTTP error (onLoadFail); play now goes back to the bundled language.
        using ContentServer noCards = Serve("en/cards.json", null);
        // English chosen on a server that has no English cards file.
        string data = English(noCards.BaseUrl);
        Game.Launch("velrazo", noCards.BaseUrl, data);
        Until(() => Screens().Contains("DownloadError"));
        // The failed card request gives the Unknown kind, and play now falls back to the bundled
        // Spanish cards.
        Assert.Equal(DataLoadError.Unknown, DownloadErrorHandler.dataLoadError);
        Do("send PlayNowButton OnPointerClick", "wait 4");
        Assert.Equal("screens: CardMenu", Screens());
        Assert.Equal("Perro|Gato|Vaca|Pato|León", CardWords(0));
        // NoInternetConnection: English texts are cached now, no card is, and the device is offline.
        Game.Launch("velrazo", noCards.BaseUrl, data, null, false);
        // Same folder, offline: the English texts are cached now but no card is, and the kind is
        // NoInternetConnection.
        Until(() => Screens().Contains("DownloadError"));
        Assert.Equal(DataLoadError.NoInternetConnection, DownloadErrorHandler.dataLoadError);
        Do("send PlayNowButton OnPointerClick", "wait 4");
        Assert.Equal("screens: CardMenu", Screens());
        // After play now, the cover shows card 0's Spanish title.
        Do("send Card0 OnPointerClick");
        Assert.Equal("Animales: Sonidos", Text("GameCover/CoverTitle"));
        // A downloaded card that is no card (its words a list): the error shows, and nothing of it is cached.
        using ContentServer listed = Serve("en/cards.json", t => t.Replace("\"Dog|Cat|Cow|Duck|Lion\"", "[\"Dog\"]"));
        // English chosen on a server whose English card 0 has a list for its words. The error
        // shows, and the card is not cached.
        data = English(listed.BaseUrl);
        Game.Launch("velrazo", listed.BaseUrl, data);
        Until(() => Screens().Contains("DownloadError"));
        // A later start on the same folder against the shipped server loads the English card
        // normally.
        Menu(server, data);
        Assert.Equal("Dog|Cat|Cow|Duck|Lion", CardWords(0));
    }

    [Fact]
    public void Gameplay_TransitionAndPauseTiltsCountNothingWordsRunOutOnceScoreCountsPoints()
    {
        Menu(server);
        Tutorial(0);
        // A pass tilted during the transition, before the word shows, counts nothing, and the same
        // word stays.
        Until(() => Gm.gameState == GameState.OnTransition);
        string first = Text(Word);
        Do("tilt -1", "wait 0.1", "tilt 0");
        ToWord();
        Do("wait 2");
        Assert.Equal(first, Text(Word));
        string timer = Text("GamePlay/MiniClock/Timer");
        // Tilts while paused count nothing, and both the word and the timer stay frozen. After
        // resuming, the timer runs again.
        Do("send PauseButton OnPointerClick", "tilt 1", "wait 0.5", "tilt 0", "wait 3");
        Assert.Equal("screens: GamePlay, PauseModal", Screens());
        Assert.Equal((first, timer), (Text(Word), Text("GamePlay/MiniClock/Timer")));
        Do("send ResumeButton OnPointerClick", "wait 1");
        Assert.Equal("screens: GamePlay", Screens());
        Assert.Equal(first, Text(Word));
        Assert.NotEqual(timer, Text("GamePlay/MiniClock/Timer"));
        List<string> words = new List<string> { first };
        // One point and four passes go through all five of card 0's words, each exactly once.
        // Results then open within 2 seconds with a score of 1.
        Answer(1);
        for (int i = 0; i < 4; i++)
        {
            words.Add(Text(Word));
            Answer(-1);
        }
        // Ordinal ordering keeps accented words in a fixed place, whatever the culture.
        Assert.Equal(new[] { "Gato", "León", "Pato", "Perro", "Vaca" }, words.OrderBy(w => w, StringComparer.Ordinal));
        Until(() => Screens() == "screens: GamePlay, Results", 2f);
        Assert.Equal("1", Text("GamePlay/Results/FinalScore"));
    }

    [Fact]
    public void Tutorial_ModalYesCancelsToTheFirstStepNoGoesOn()
    {
        Menu(server);
        // Closing the tutorial opens its modal. Yes returns to the cover, and the next play starts
        // again at the first tilt step.
        Do("send Card0 OnPointerClick", "send PlayButton OnPointerClick", "wait 1", "send TutCloseButton OnPointerClick");
        Assert.Equal("screens: Tutorial, TutModal", Screens());
        Do("send TutModalYes OnPointerClick");
        Assert.Equal("screens: GameCover", Screens());
        Do("send PlayButton OnPointerClick", "wait 1");
        Assert.Equal("Inclina hacia abajo para anotar", Text(TutText));
        // No closes the modal and the tutorial goes on from the step it was on.
        Do("send TutCloseButton OnPointerClick", "send TutModalNo OnPointerClick", "tilt 1", "wait 1", "tilt 0", "wait 1");
        Assert.Equal(("screens: Tutorial", "Inclina hacia arriba para pasar"), (Screens(), Text(TutText)));
        Do("tilt -1", "wait 1", "tilt 0", "wait 2.6");
        Assert.Equal("screens: GamePlay", Screens());
    }

    [Fact]
    public void RoundLength_Between30And120WithAnErrorSoundAtEachLimit()
    {
        Menu(server);
        // From 60, two more-time presses give 120, so each press moves 30. A third press stays at
        // 120 and plays Error.
        Do("send SettingsButton OnPointerClick", "wait 0.1", "send MoreTimeButton OnPointerClick", "send MoreTimeButton OnPointerClick");
        Assert.Equal("120", Text(RoundTime));
        Assert.DoesNotContain("Error", Playing());
        Do("send MoreTimeButton OnPointerClick");
        Assert.Equal("120", Text(RoundTime));
        Assert.Contains("Error", Playing());
        // The 0.5-second wait comes before the later check that no Error plays. Three less-time
        // presses reach 30, and a fourth stays at 30 and plays Error.
        Do("wait 0.5", "send LessTimeButton OnPointerClick", "send LessTimeButton OnPointerClick", "send LessTimeButton OnPointerClick");
        Assert.Equal("30", Text(RoundTime));
        Assert.DoesNotContain("Error", Playing());
        Do("send LessTimeButton OnPointerClick");
        Assert.Equal("30", Text(RoundTime));
        Assert.Contains("Error", Playing());
    }

    [Fact]
    public void Volumes_ApplyAtOnceAndAreKeptAcrossARestart()
    {
        string data = Menu(server);
        // A music slider at 0.4 plays menu music at 0.24, which is 0.4 × the default 0.60. An
        // effects slider at 0.7 plays effects at 0.70.
        Do("send SettingsButton OnPointerClick", "wait 0.1", "send MusicVolume OnBGMChange 0.4", "send SfxVolume OnSFXChange 0.7");
        Assert.Contains("BGM plays MenuMusic volume 0.24\n", Do("show"));
        // Quit, then relaunch on the same folder: both slider values and the music volume are
        // kept.
        Application.Quit();
        Menu(server, data);
        Assert.Contains("BGM plays MenuMusic volume 0.24\n", Do("show"));
        Do("send SettingsButton OnPointerClick", "wait 0.1");
        Assert.Equal(0.4f, Find<Slider>("MusicVolume").value, 3);
        Assert.Equal(0.7f, Find<Slider>("SfxVolume").value, 3);
        Do("send SettingsClose OnPointerClick", "send Card0 OnPointerClick");
        Assert.Contains(" plays CardSelect volume 0.70\n", Do("show"));
    }
}
