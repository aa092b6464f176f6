// The charades scene (`Velrazo`) as the Unity scene wired it: every object, serialized field, UnityEvent,
// GameEventListener, Button and animation (states, transitions, animation events) built in code under one
// inactive root, then activated so Awake/OnEnable/Start run as when Unity loads the scene.
// A tap is `send BUTTON OnPointerClick` (all the button's onClick listeners) or `send OBJECT HANDLER [ARG]`.
using System;
using System.Collections.Generic;
using Localization.Core;
using Localization.Data;
using RoboRyanTron.Unite2017.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the whole charades scene in one static Build call. Shared assets come first, then the
/// managers, the screens, and last the GameplayManager's references, each linked to the others
/// through UnityEvent listeners and animation events. Small builder helpers (Asset, Img, Txt, Loc,
/// Btn, Anim, Steps, On) each create one object or component and return it, so later steps can pass
/// it into another component's fields. Everything hangs under a root kept inactive until the end,
/// so no component starts until its fields and listeners are all set. A few parts must be built in
/// a set order, as noted where they occur.
/// </summary>
public static class VelrazoScene
{
    /// <summary>
    /// Clear is white with zero alpha. Images that must start invisible (the background photo, the
    /// splash logo) get it, so a later fade only has to change alpha.
    /// </summary>
    static readonly Color White = Color.white, Clear = new Color(1f, 1f, 1f, 0f);

    /// <summary>Each category's base colour, by CardCategory value (Songs, Animals, Sports, VelraZo, People, World, Entertainment).</summary>
    static readonly Color[] CategoryColors =
    {
        new Color(0.93f, 0.36f, 0.45f), new Color(0.98f, 0.62f, 0.16f), new Color(0.2f, 0.65f, 0.9f), new Color(0.55f, 0.35f, 0.85f),
        new Color(0.95f, 0.3f, 0.25f), new Color(0.2f, 0.75f, 0.45f), new Color(0.95f, 0.8f, 0.2f),
    };

    /// <summary>
    /// Components receive each other through the (field, value) pairs passed to Host.Add or
    /// Host.Set. Lambdas capture locals such as plaque, cardMenu or results, so later events can
    /// toggle those objects.
    /// </summary>
    public static void Build()
    {
        // Unity delays Awake and OnEnable on components under an inactive GameObject. Keeping the
        // root off means nothing added below it runs until SetActive(true) at the end of Build.
        GameObject root = Host.Make("Velrazo");
        root.SetActive(false);
        Transform r = root.transform;

        // ---- assets (ScriptableObjects shared between components, as Unity assets are) ----
        LanguageScriptableObject language = Asset<LanguageScriptableObject>("LanguageData");
        // inGameData is shared by the error plaque's texts, the settings language label and
        // LocalizedDropdown. english and spanish go to DatasetChanger alongside it.
        KZGenericDataSetScriptableObject inGameData = Asset<KZGenericDataSetScriptableObject>("InGameGenericData");
        // These two data sets are loaded through Host.Asset from the named json files, unlike the
        // rest, which are built empty by the local Asset helper.
        KZGenericDataSetScriptableObject english = Host.Asset<KZGenericDataSetScriptableObject>("generic_en.json");
        KZGenericDataSetScriptableObject spanish = Host.Asset<KZGenericDataSetScriptableObject>("generic_es-mx.json");
        // One GameEvent asset links loading to the cards. CardManager gets it as onLoadSuccess,
        // and each card, plus the debug log on the loading screen, listens to it.
        GameEvent cardsLoaded = Asset<GameEvent>("OnCardsLoaded");
        // Both tracks are 30-second clips. The menu track plays at volume 0.6 and the results
        // track at 0.5, each at pitch 1.
        BGMusicObject menuMusic = Music("MenuMusic", 0.6f), resultsMusic = Music("ResultsMusic", 0.5f);
        // Sfx defaults to a 0.3 s clip. Cues given their own length differ, for example jingle at
        // 2 s, clockAnim and timesUp at 1 s, and click and tick at 0.1 s.
        DefinedSFX select = Sfx("CardSelect"), good = Sfx("GoodAnswer"), bad = Sfx("BadAnswer"), click = Sfx("Click", 0.1f),
            error = Sfx("Error"), clockAnim = Sfx("ClockAnim", 1f), tick = Sfx("Tick", 0.1f), timesUp = Sfx("TimesUp", 1f),
            right = Sfx("Right"), wrong = Sfx("Wrong"), jingle = Sfx("ResultsJingle", 2f);
        // swoosh picks volume from 0.8 to 1 and pitch from 0.9 to 1.1 as MinMaxValues. The plaque,
        // tutorial, clocks, word area and thumbs all share this one asset.
        RandomizedSFX swoosh = Asset<RandomizedSFX>("Swoosh", ("clip", Host.Clip("Swoosh", 0.4f)),
            ("m_targetVolume", new MinMaxValues(0.8f, 1f)), ("m_targetPitch", new MinMaxValues(0.9f, 1.1f)));
        // pop holds three 0.2 s clips at a fixed volume of 0.8 and pitch of 1.
        SFXMultiple pop = Asset<SFXMultiple>("Pop", ("clips", new[] { Host.Clip("Pop1", 0.2f), Host.Clip("Pop2", 0.2f), Host.Clip("Pop3", 0.2f) }),
            ("m_targetVolume", 0.8f), ("m_targetPitch", 1f));
        // There is one category asset per colour, so the index c is also the CardCategory value. A
        // card's category number later picks categories[c], and it must be below
        // CategoryColors.Length.
        VelrazoCategoryData[] categories = new VelrazoCategoryData[CategoryColors.Length];
        for (int c = 0; c < categories.Length; c++)
        {
            // The other colours are derived from b. For b = (0.93, 0.36, 0.45): shadow ×0.6 gives
            // (0.558, 0.216, 0.27), detail Lerp 0.4 toward white gives (0.958, 0.616, 0.67), and
            // bg ×0.8 gives (0.744, 0.288, 0.36). The texture colour keeps b's rgb with alpha 0.5.
            Color b = CategoryColors[c];
            // The key is "Cat_" plus the enum name of c. The description and hint keys append
            // "_Desc" and "_Hint" to it.
            string cat = "Cat_" + (CardCategory)c;
            categories[c] = Asset<VelrazoCategoryData>(cat, ("m_CategoryKey", cat), ("m_gameActionKey", "Btn_Play"),
                ("m_MainColor", b), ("m_ShadowColor", Shade(b, 0.6f)), ("m_DetailColor", Color.Lerp(b, White, 0.4f)),
                ("m_BgColor", Shade(b, 0.8f)), ("m_BgTextureColor", new Color(b.r, b.g, b.b, 0.5f)),
                ("m_DescriptionKey", cat + "_Desc"), ("m_DescriptionHintKey", cat + "_Hint"));
        }

        // ---- set-up: language, default texts, sound (Main_Settup runs first: its Awake feeds the others) ----
        GameObject main = Host.Make("Main", r);
        // LanguageChanger and DatasetChanger share the same LanguageScriptableObject asset.
        // LanguageChanger is also handed to LocalizationManager and LocalizedDropdown later.
        LanguageChanger languageChanger = Host.Add<LanguageChanger>(main, ("_language", language));
        DatasetChanger datasetChanger = Host.Add<DatasetChanger>(main, ("_language", language), ("inGameGenericData", inGameData),
            ("englishData", english), ("spanishData", spanish));
        // The sound tree is a SoundManager parent with BGM and SFX children. The SFX child holds
        // three further children, each with its own AudioSource.
        GameObject sound = Host.Make("SoundManager", r, false);
        GameObject bgmGo = Host.Make("BGM", sound.transform, false);
        AudioSource bgmSource = Source(bgmGo);
        // BGMManager and SoundManager (as bgm_AudioSource) receive the same AudioSource, so both
        // act on one source.
        BGMManager bgm = Host.Add<BGMManager>(bgmGo, ("m_audioSource", bgmSource));
        GameObject sfxGo = Host.Make("SFX", sound.transform, false);
        // SFXManager gets a list of three separate AudioSources, one per child object SFX0 to
        // SFX2, all with playOnAwake off.
        SFXManager sfx = Host.Add<SFXManager>(sfxGo, ("aSource", new List<AudioSource> { Source(Host.Make("SFX0", sfxGo.transform, false)),
            Source(Host.Make("SFX1", sfxGo.transform, false)), Source(Host.Make("SFX2", sfxGo.transform, false)) }));
        // defaultBGMusic is menuMusic, the same asset the results menu button later transitions
        // back to.
        SoundManager soundManager = Host.Add<SoundManager>(sound, ("m_bgmManager", bgm), ("m_sfxManager", sfx),
            ("bgm_AudioSource", bgmSource), ("defaultBGMusic", menuMusic));
        // Main_Settup goes on Main after LanguageChanger and DatasetChanger, so both exist on the
        // same object when it receives them, along with the SoundManager.
        Host.Add<Main_Settup>(main, ("languageChanger", languageChanger), ("datasetChanger", datasetChanger), ("soundManager", soundManager));

        // ---- loading: cache, localization, cards, progress ----
        // The loading screen comes first: CardManager's Awake finds LoadingHandler to add its cards to the total.
        GameObject loading = Panel("Loading", r);
        // flagGroup is the CanvasGroup over spinner, bar and percent. SplashManager receives it as
        // flagAnim.
        GameObject flag = Host.Make("LoadingFlag", loading.transform);
        CanvasGroup flagGroup = flag.AddComponent<CanvasGroup>();
        Host.Add<Rotator>(Img("Spinner", flag.transform).gameObject, ("speed", 180f));
        Image bar = Img("LoadingBar", flag.transform, White);
        // The bar and percent text start at zero. LoadingHandler receives them as graphicPercent
        // and percentageText.
        bar.fillAmount = 0f;
        Text percent = Txt("Percent", flag.transform, "0");
        LoadingHandler loadingHandler = Host.Add<LoadingHandler>(loading, ("percentageText", percent), ("graphicPercent", bar));
        // CacheDatabase is added with no field values.
        Host.Add<CacheDatabase>(Host.Make("CacheDatabase", r, false));
        GameObject locGo = Host.Make("LocalizationManager", r, false);
        // LocalizationManager gets gameID "1" and an empty languageData array. Its serverURL ends
        // in an open "lang=" query.
        LocalizationManager loc = Host.Add<LocalizationManager>(locGo, ("languageChanger", languageChanger),
            ("serverURL", Host.Server + "/api/localization/?lang="), ("gameID", "1"), ("languageData", new DataEntry[0]));
        GameObject cardGo = Host.Make("CardManager", r, false);
        // CardManager's serverURL likewise ends in an open "category=" query. Its onLoadSuccess is
        // the shared cardsLoaded event.
        CardManager cardManager = Host.Add<CardManager>(cardGo, ("serverURL", Host.Server + "/api/cards/?category="),
            ("onLoadSuccess", cardsLoaded));
        // The two loaders are passed by their LoadableObject component, localization first and
        // cards second. GetComponent returns null for an object whose added component is not a
        // LoadableObject.
        loadingHandler.loadableObjects = new[] { locGo.GetComponent<LoadableObject>(), cardGo.GetComponent<LoadableObject>() };
        UILogger uiLogger = Host.Add<UILogger>(loading);
        DebugEvent debugEvent = Host.Add<DebugEvent>(loading);
        // Each time cardsLoaded fires, DebugEvent logs "Cards loaded". The listener is registered
        // with the loading object.
        Host.Listen(cardsLoaded, () => debugEvent.DebugAnEvent("Cards loaded"), loading);

        GameObject background = Host.Make("Background", r);
        // bgImage and bgPattern go both to VelrazoBackground and to gm as globalBackground and
        // globalBGPattern. Both therefore act on the same two images.
        Image bgImage = Img("BG", background.transform, new Color(0.15f, 0.2f, 0.35f));
        Image bgPattern = Img("BGPattern", background.transform, new Color(1f, 1f, 1f, 0.2f));
        VelrazoBackground globalBackground = Host.Add<VelrazoBackground>(background, ("bgImage", bgImage), ("bgPattern", bgPattern));
        // The photo starts clear. BackgroundIMGController fades it in when the splash ends and
        // when returning from results, and out when play starts.
        Image photo = Img("BGPhoto", background.transform, Clear);
        BackgroundIMGController bgPhoto = Host.Add<BackgroundIMGController>(photo.gameObject, ("_image", photo));

        // The card menu: active from the start (the loading screen covers it), so the cards' listeners hear
        // CardManager.onLoadSuccess while loading.
        GameObject cardMenu = Panel("CardMenu", r);
        Loc("MenuTitle", cardMenu.transform, "Menu_Title");
        GameObject cardList = Host.Make("CardList", cardMenu.transform);
        // The scrollbar starts at value 1. ScrollArrowHandler gets this Scrollbar in its
        // scrollRect field, with a 0.12 threshold for the down arrow.
        Scrollbar cardsScrollbar = Host.Add<Scrollbar>(Host.Make("CardsScrollbar", cardMenu.transform), ("value", 1f));
        Host.Add<ScrollArrowHandler>(cardsScrollbar.gameObject, ("downArrow", Img("CardsDownArrow", cardMenu.transform).gameObject),
            ("scrollRect", cardsScrollbar), ("threshold", 0.12f));


        // The download error plaque: DownloadErrorHandler's visual events show/hide it; its buttons retry or play now.
        GameObject plaque = Panel("DownloadError", loading.transform, false);
        DownloadErrorHandler errorHandler = Host.Add<DownloadErrorHandler>(plaque);
        InternetPlaqueSounds plaqueSounds = Host.Add<InternetPlaqueSounds>(plaque, ("swoosh", swoosh), ("popSFX", pop), ("errorCue", error));
        // The plaque shakes itself as its own circle, with an empty canvasGroups array.
        ShakeWrapper plaqueShake = Host.Add<ShakeWrapper>(plaque, ("circle", plaque), ("canvasGroups", new CanvasGroup[0]));
        // Appear is a single 0.5 s state. PlayWoosh runs at event time 0 and PlayPop at event time
        // 1.
        Animator plaqueAnim = Anim(plaque, "Appear:0.5");
        plaqueAnim.AddEvent("Appear", 0f, plaqueSounds.PlayWoosh);
        plaqueAnim.AddEvent("Appear", 1f, plaqueSounds.PlayPop);
        // The three plaque texts read inGameData by key. They also go into multipleTexts, so a
        // language change can refresh them.
        UIChangeTextOnEnable errorTitle = GenericText("ErrorTitle", plaque.transform, inGameData, "NO_INTERNET");
        Button retry = Btn("RetryButton", plaque.transform, errorHandler.RetryBtn);
        UIChangeTextOnEnable retryLabel = GenericText("RetryLabel", retry.transform, inGameData, "RETRY");
        Button playNow = Btn("PlayNowButton", plaque.transform, errorHandler.PlayNow);
        UIChangeTextOnEnable playNowLabel = GenericText("PlayNowLabel", playNow.transform, inGameData, "LETS_PLAY");
        // An error shows the plaque, plays the error cue and shakes it, as listeners added in that
        // order. onDefault only hides the plaque.
        On(errorHandler.onError, () => plaque.SetActive(true), plaqueSounds.PlayError, plaqueShake.ShakeCircle);
        On(errorHandler.onDefault, () => plaque.SetActive(false));
        // "Play now" per error: fall back to the bundled default language, or play the cached data unpatched.
        On(errorHandler.onUnknownError, loc.SetDefaultedLanguage, loc.RemovePatchCheck, loc.Retry);
        On(errorHandler.onUnavailableLanguage, loc.SetDefaultedLanguage, loc.RemovePatchCheck, loc.Retry);
        On(errorHandler.onDataPatchFailed, loc.RemovePatchCheck, loc.Retry);

        // Both the download start and the local load start tell the error handler a download is
        // being tried.
        On(loc.onDataDownloadStart, errorHandler.TryingToDownload);
        On(loc.onDataLoadStart, errorHandler.TryingToDownload);
        // A network failure from localization and a card load failure both reach
        // ServerDataFetchFailed. They then travel the same path to TriggerVisualError.
        On(loc.onInternetFailed, loadingHandler.ServerDataFetchFailed);
        On(loc.onLocalFailed, loadingHandler.LocalFilesFailed);
        // Cards begin loading only when localization reports everything finished, so card text
        // keys exist before UpdateCardContent runs.
        On(loc.onAllFinishedLoading, cardManager.BeginCardLoad);
        On(cardManager.onLoadFail, loadingHandler.ServerDataFetchFailed);
        On(loadingHandler.onServerFailed, errorHandler.TriggerVisualError);
        On(loadingHandler.onLocalFailed, errorHandler.TriggerVisualError);

        // The splash after loading (once per session), then the card menu.
        GameObject splashGo = Host.Make("SplashManager", r);
        // The splash panel starts inactive with alpha 0. SplashManager fades it over 0.5 s, pauses
        // 1 s and scales the logo toward 1.2.
        GameObject splash = Panel("Splash", splashGo.transform, false);
        CanvasGroup splashGroup = splash.AddComponent<CanvasGroup>();
        splashGroup.alpha = 0f;
        Image logo = Img("SplashLogo", splash.transform, Clear);
        SplashManager splashManager = Host.Add<SplashManager>(splashGo, ("fadingDuration", 0.5f), ("pauseDuration", 1f),
            ("splashCG", splashGroup), ("logoTargetSize", 1.2f), ("logoImg", logo), ("flagAnim", flagGroup));
        Btn("SkipSplashButton", splash.transform, splashManager.SkipSplash);
        // A successful load is logged first, then the splash starts.
        On(loadingHandler.onLoadSuccess, () => uiLogger.Log("Loading finished"), splashManager.SplashHandling);
        On(splashManager.OnSplashStart, () => splash.SetActive(true));
        // When the splash ends, it and the loading screen are switched off, and the background
        // photo fades in.
        On(splashManager.OnInitFinished, () => splash.SetActive(false), () => loading.SetActive(false), bgPhoto.FadeIn);

        // ---- gameplay ----
        GameObject gmGo = Host.Make("GameplayManager", r);
        // GameplayManager is added bare, without Host.Add. Its references are assigned at the end
        // of Build, once every target object exists.
        GameplayManager gm = gmGo.AddComponent<GameplayManager>();
        // AccelerometerHandler is added with no field values.
        Host.Add<AccelerometerHandler>(Host.Make("AccelerometerHandler", r, false));

        // The game cover: the chosen card's colours and texts, shown through its CanvasGroup.
        GameObject cover = Panel("GameCover", r);
        CanvasGroup coverGroup = cover.AddComponent<CanvasGroup>();
        // Hide keeps the cover active but invisible and not clickable. gm later receives this
        // group as gameCoverWindow.
        Hide(coverGroup);
        Image reactive = Img("ReactiveImg", cover.transform), corner = Img("ReactiveCorner", cover.transform),
            reactiveShadow = Img("ReactiveShadow", cover.transform);
        // The cover texts start on the keys of card 0_1_2. gm receives them as globalCatTitle,
        // globalDescription and globalHint.
        LocalizedObject coverTitle = Loc("CoverTitle", cover.transform, "Card_0_1_2_Title"),
            coverDescription = Loc("CoverDescription", cover.transform, "Card_0_1_2_Desc"),
            coverHint = Loc("CoverHint", cover.transform, "Card_0_1_2_Hint");
        Transform coverCards = Host.Make("CoverCards", cover.transform).transform;

        // The 15 category cards, one per CardManager.allCardsID key ("difficulty|category|modality"); a tap selects
        // the card and leaves the menu, as SelectRandomCard does.
        string[] ids = CardManager.allCardsID.Split(';');
        GameObject[] coverCardViews = new GameObject[ids.Length];
        for (int i = 0; i < ids.Length; i++)
        {
            string[] p = ids[i].Split('|');
            int d = int.Parse(p[0]), c = int.Parse(p[1]), m = int.Parse(p[2]);
            string key = "Card_" + d + "_" + c + "_" + m;
            // Every card gets its own GamePage asset holding its id string and the three enum
            // values.
            GamePage page = Asset<GamePage>("GamePage_" + key);
            page.id = ids[i];
            page.cardDifficulty = (CardDifficulty)d;
            page.cardCategory = (CardCategory)c;
            page.cardModality = (CardModality)m;
            // The menu card and its cover copy share category and title key. The cover copy starts
            // inactive at index i of coverCardViews, which gm receives as cards.
            GameObject cardGoI = CardView("Card" + i, cardList.transform, categories[c], key + "_Title");
            // indexID is the same i that indexes coverCardViews. All cards share the select cue.
            GameCard card = Host.Add<GameCard>(cardGoI, ("gameCardData", page), ("titleKey", key + "_Title"),
                ("descriptionKey", key + "_Desc"), ("hintKey", key + "_Hint"), ("indexID", i), ("sfxOnSelected", select));
            Host.Listen(cardsLoaded, card.UpdateCardContent, cardGoI);
            // A tap first runs Selected, then hides the card menu.
            On(cardGoI.AddComponent<Button>().onClick, card.Selected, () => cardMenu.SetActive(false));
            // Pressing a card moves it 8 units down.
            Host.Add<MoveOnButtonPress>(cardGoI, ("offset", new Vector2(0f, -8f)));
            coverCardViews[i] = CardView("CoverCard" + i, coverCards, categories[c], key + "_Title");
            coverCardViews[i].SetActive(false);
        }
        Button random = Btn("RandomCardButton", cardMenu.transform, gm.SelectRandomCard);
        // Tinting uses the Image that Btn added to the random button, at 0.8 grey.
        Host.Add<TintOnButtonPress>(random.gameObject, ("m_tintColor", new Color(0.8f, 0.8f, 0.8f)), ("m_image", random.GetComponent<Image>()));
        // The cover's play button starts MiniTutGo. The back button calls GoBackToCardsMenu.
        Button play = Btn("PlayButton", cover.transform, gm.MiniTutGo);
        Loc("PlayLabel", play.transform, "Btn_Play");
        Host.Add<MoveOnButtonPress>(play.gameObject, ("offset", new Vector2(0f, -8f)));
        Btn("CoverBackButton", cover.transform, gm.GoBackToCardsMenu);

        // The in-game tutorial: tilts drive its animator (first time), its steps are animation events,
        // the forehead hold on the last slide starts play.
        GameObject tutorial = Panel("Tutorial", r, false);
        // The tutorial has its own VelrazoBackground on its own images, with separate tutorial
        // background and tile colours.
        Image tutBg = Img("TutBG", tutorial.transform), tutPattern = Img("TutPattern", tutorial.transform);
        VelrazoBackground tutBackground = Host.Add<VelrazoBackground>(tutorial, ("bgImage", tutBg), ("bgPattern", tutPattern),
            ("tutBgColor", new Color(0.1f, 0.5f, 0.6f)), ("tutTileColor", new Color(1f, 1f, 1f, 0.3f)));
        VelrazoTutorial velrazoTutorial = Host.Add<VelrazoTutorial>(tutorial, ("title", Txt("TutTitle", tutorial.transform)),
            ("categoryDescription", Txt("TutCategory", tutorial.transform)), ("hintDescription", Txt("TutHint", tutorial.transform)));
        // The tutorial card uses categories[1]'s colours. TutorialFeeder gets its VelrazoCard
        // through GetComponent.
        GameObject tutCard = CardView("TutCard", tutorial.transform, categories[1], "Tut_OnHead");
        tutCard.AddComponent<Tutorial_PhonesTweener>();
        LocalizedObject tutText = Loc("TutText", tutorial.transform, "Tut_TiltDown");
        GameObject tutModal = Panel("TutModal", tutorial.transform);
        CanvasGroup tutModalGroup = tutModal.AddComponent<CanvasGroup>();
        Hide(tutModalGroup);
        Loc("TutModalTitle", tutModal.transform, "Pause_Title");
        // Intro lasts 0.5 s and moves to TiltDown. TiltDown, TiltUp and LastSlide default to 1 s
        // with no automatic next state.
        Animator tutAnimator = Anim(tutorial, "Intro:0.5>TiltDown", "TiltDown", "TiltUp", "LastSlide");
        TutorialAnimatedEvents tutEvents = Host.Add<TutorialAnimatedEvents>(tutorial, ("localizedContentObject", tutText),
            ("tutAnimator", tutAnimator), ("modalWindow", tutModalGroup), ("tutorialMainWindow", tutorial));
        // OnHadOnForehead is created here so that On at the end of the tutorial setup has an event
        // to add its listeners to.
        PhoneForehead forehead = Host.Add<PhoneForehead>(tutorial, ("OnHadOnForehead", new UnityEvent()), ("tutorialAnimatedEvents", tutEvents));
        InGameTutAudio tutAudio = Host.Add<InGameTutAudio>(tutorial, ("swoosh", swoosh), ("popSFX", pop));
        Host.Add<TutorialFeeder>(tutorial, ("velrazoCard", tutCard.GetComponent<VelrazoCard>()),
            ("velrazoBackground", tutBackground), ("velrazoTutorial", velrazoTutorial));
        // Triggers walk the slides: TiltDownward moves TiltDown to TiltUp, and TiltUpward moves
        // TiltUp to LastSlide. LastSlide has no way out.
        tutAnimator.AddTransition("TiltDown", "TiltDownward", "TiltUp");
        tutAnimator.AddTransition("TiltUp", "TiltUpward", "LastSlide");
        tutAnimator.AddEvent("Intro", 0f, tutAudio.PlayWoosh);
        // At the start of each slide, the expected gesture is set, the text key is swapped, and a
        // pop plays, in that order.
        Steps(tutAnimator, "TiltDown", tutEvents.SetSwipeDownEvent, () => tutEvents.ChangeLocalizedVal("Tut_TiltDown"), tutAudio.PlayPop);
        Steps(tutAnimator, "TiltUp", tutEvents.SetSwipeUp, () => tutEvents.ChangeLocalizedVal("Tut_TiltUp"), tutAudio.PlayPop);
        // Forehead listening starts only on the last slide, so a forehead hold earlier does
        // nothing.
        Steps(tutAnimator, "LastSlide", tutEvents.SetOnHead, () => tutEvents.ChangeLocalizedVal("Tut_OnHead"), forehead.StartListening, tutAudio.PlayPop);
        Btn("TutNextButton", tutorial.transform, tutEvents.CompleteTutorialStep);
        Btn("TutCloseButton", tutorial.transform, tutEvents.TutorialModalOpen);
        // Yes first marks the tutorial canceled, then runs ModalYes.
        Btn("TutModalYes", tutModal.transform, tutEvents.CanceledTutorial, tutEvents.ModalYes);
        Btn("TutModalNo", tutModal.transform, tutEvents.ModalNo);
        // The forehead hold starts gameplay and fades the background photo out.
        On(forehead.OnHadOnForehead, gm.GameplayInit, bgPhoto.FadeOut);

        // The play screen: clock (intro, 3-2-1, time up), mini clock, word area, answer feedback, results, pause.
        GameObject gamePlay = Panel("GamePlay", r, false);
        GameObject clock = Host.Make("Clock", gamePlay.transform);
        CanvasGroup clockGroup = clock.AddComponent<CanvasGroup>();
        // Hidden is the default state. Intro lasts 4 s then goes to Shown, Shown lasts 0.1 s, and
        // TimeUp lasts 1.5 s.
        Animator clockAnimator = Anim(clock, "Hidden", "Intro:4>Shown", "Shown:0.1", "TimeUp:1.5");
        Host.Add<testAnimatorReenable>(clock);
        ClockAudios clockAudios = Host.Add<ClockAudios>(clock, ("swoosh", swoosh), ("clockAnimSFX", clockAnim), ("clockTick", tick), ("timesUpSFX", timesUp));
        GenericAnimationEvents clockEvents = Host.Add<GenericAnimationEvents>(clock);
        Image clockShadow = Img("ClockShadow", clock.transform);
        clockShadow.gameObject.AddComponent<PaintClockShadow>();
        LocalizedObject prompt = Loc("Prompt", clock.transform, "Prompt_Get_Ready");
        Text count = Txt("Count", clock.transform);
        GameObject wordArea = Host.Make("WordArea", gamePlay.transform);
        wordArea.SetActive(false);
        // ChangeTextOnTick writes the prompt through the LocalizedObject and its Text, and the
        // countdown into count. It holds the word area to switch on.
        ChangeTextOnTick ticker = Host.Add<ChangeTextOnTick>(clock, ("textLabel", prompt.txt), ("numLabel", count),
            ("localizationRef", prompt), ("wordGuezzArea", wordArea));
        // Begin starts Intro from Hidden or from Shown, so a new round can restart the clock.
        // TimeUp can only leave Shown.
        clockAnimator.AddTransition("Hidden", "Begin", "Intro");
        clockAnimator.AddTransition("Shown", "Begin", "Intro");
        clockAnimator.AddTransition("Shown", "TimeUp", "TimeUp");
        clockAnimator.AddBehaviour("Intro", Asset<BigClockAppear>("BigClockAppear"));
        // At Intro start the clock becomes visible, raises onAnimAppear (hiding the word area),
        // plays the swoosh and clears the ticker text.
        Steps(clockAnimator, "Intro", () => clockGroup.alpha = 1f, clockEvents.InvokeOnAppear, clockAudios.PlaySwoosh, ticker.SetNone);
        // The countdown events run in order: the clock cue at 0.1, ready at 0.25, set at 0.5, go
        // at 0.75, and the word area switches on at 0.95.
        clockAnimator.AddEvent("Intro", 0.1f, clockAudios.PlayClockAnimSFX);
        clockAnimator.AddEvent("Intro", 0.25f, ticker.GetReady);
        clockAnimator.AddEvent("Intro", 0.5f, ticker.GetSet);
        clockAnimator.AddEvent("Intro", 0.75f, ticker.GetGo);
        clockAnimator.AddEvent("Intro", 0.95f, ticker.ActivateGuezzArea);
        clockAnimator.AddEvent("TimeUp", 0f, clockAudios.PlayTimesUp);
        // At the end of TimeUp, onAnimDisappear hides the word area and opens the results.
        clockAnimator.AddEvent("TimeUp", 1f, clockEvents.InvokeOnDisappear);

        GameObject miniClock = Host.Make("MiniClock", gamePlay.transform);
        miniClock.SetActive(false);
        // Idle is the default state. A "tick" trigger, registered with no source state, plays the
        // 0.3 s Tick, which returns to Idle and plays the tick cue at its start.
        Animator miniClockAnimator = Anim(miniClock, "Idle", "Tick:0.3>Idle");
        miniClockAnimator.AddTransition(null, "tick", "Tick");
        // The mini clock has its own ClockAudios, fed the same four sound assets as the big clock.
        ClockAudios miniClockAudios = Host.Add<ClockAudios>(miniClock, ("swoosh", swoosh), ("clockAnimSFX", clockAnim), ("clockTick", tick), ("timesUpSFX", timesUp));
        miniClockAnimator.AddEvent("Tick", 0f, miniClockAudios.ClockTick);
        Text timer = Txt("Timer", miniClock.transform);

        // Appear lasts 0.2 s then goes to Shown, and Disappear lasts 0.3 s then goes to Hidden,
        // each with a woosh at start. Restart jumps straight to Hidden, which has no event, so it
        // plays no sound.
        Animator wordAnimator = Anim(wordArea, "Hidden", "Appear:0.2>Shown", "Shown", "Disappear:0.3>Hidden");
        wordAnimator.AddTransition(null, "Appear", "Appear");
        wordAnimator.AddTransition(null, "Disappear", "Disappear");
        wordAnimator.AddTransition(null, "Restart", "Hidden");
        RightWrongSFX wordSounds = Host.Add<RightWrongSFX>(wordArea, ("swoosh", swoosh), ("rightSFX", right), ("wrongSFX", wrong), ("pop", pop));
        wordAnimator.AddEvent("Appear", 0f, wordSounds.PlayWoosh);
        wordAnimator.AddEvent("Disappear", 0f, wordSounds.PlayWoosh);
        Text currentWord = Txt("Word", wordArea.transform);
        // GuessAreaSFX is added with no field values.
        Host.Add<GuessAreaSFX>(wordArea);

        GameObject response = Host.Make("WordResponse", gamePlay.transform);
        response.SetActive(false);
        // Each response plays a pop at the start of its 0.8 s Show state. At event time 1 it
        // deactivates its own object.
        Animator responseAnimator = Anim(response, "Show:0.8");
        GenericAnimationEvents responseEvents = Host.Add<GenericAnimationEvents>(response);
        RightWrongSFX responseSounds = Host.Add<RightWrongSFX>(response, ("swoosh", swoosh), ("rightSFX", right), ("wrongSFX", wrong), ("pop", pop));
        responseAnimator.AddEvent("Show", 0f, responseSounds.PlayPop);
        responseAnimator.AddEvent("Show", 1f, responseEvents.DeactivateGameObject);
        Image responseColor = Img("ResponseColor", response.transform);
        // Thumb returns each thumb inactive. The right one cues PlayRight and the wrong one
        // PlayWrong when shown.
        GameObject thumbsUp = Thumb("ThumbsUp", response.transform, swoosh, right, wrong, pop, true);
        GameObject thumbsDown = Thumb("ThumbsDown", response.transform, swoosh, right, wrong, pop, false);
        LocalizedObject responseText = Loc("ResponseText", response.transform, "Feed_Super");

        GameObject results = Panel("Results", gamePlay.transform, false);
        // The results jingle plays through its own AudioSource on the results panel.
        Host.Add<SelfPlayingAudio>(results, ("audioSource", Source(results)), ("audioObject", jingle));
        Loc("ResultsTitle", results.transform, "Results_Title");
        Text finalScore = Txt("FinalScore", results.transform, "0");
        // Rows go into the holder inside a viewport. The vertical layout spaces them by 10, and
        // ContentSizeFitter sizes the holder's height to its rows.
        GameObject holder = Host.Make("ResultsHolder", Host.Make("ResultsViewport", results.transform).transform);
        Host.Add<VerticalLayoutGroup>(holder, ("spacing", 10f));
        Host.Add<ContentSizeFitter>(holder, ("verticalFit", ContentSizeFitter.FitMode.PreferredSize));
        Scrollbar resultsScrollbar = Host.Add<Scrollbar>(Host.Make("ResultsScrollbar", results.transform), ("value", 1f));
        GameObject downArrow = Img("ResultsDownArrow", results.transform).gameObject;
        Txt("Glyph", downArrow.transform, "\u25BC");
        Btn("PlayAgainButton", results.transform, gm.RestartGame);
        // Back from the results runs BackButtonBehaviour, switches the music to the menu track and
        // fades the photo in.
        Btn("ResultsMenuButton", results.transform, gm.BackButtonBehaviour, () => soundManager.TransitionBGM(menuMusic), bgPhoto.FadeIn);
        // The word area is hidden when the clock appears. ActivateGuezzArea switches it back on at
        // the end of the countdown.
        On(clockEvents.onAnimAppear, () => wordArea.SetActive(false));
        On(clockEvents.onAnimDisappear, () => wordArea.SetActive(false), () => results.SetActive(true));

        // The results row prefab: a template kept under an inactive holder, Instantiate'd by ShowResults.
        GameObject prefabs = Host.Make("Prefabs", r);
        // The template sits under an inactive object, so its components do not run. gm receives it
        // as resultPrefab.
        prefabs.SetActive(false);
        GameObject resultPrefab = Host.Make("ResultBlock", prefabs.transform);
        Host.Add<ResultBlock>(resultPrefab, ("colorImg", resultPrefab.AddComponent<Image>()), ("textLabel", Txt("ResultWord", resultPrefab.transform)));
        ((RectTransform)resultPrefab.transform).sizeDelta = new Vector2(600f, 200f);

        GameObject pause = Panel("PauseModal", gamePlay.transform, false);
        Loc("PauseTitle", pause.transform, "Pause_Title");
        // The in-game pause button calls BackButtonBehaviour, the same method the results menu
        // button calls.
        Btn("PauseButton", gamePlay.transform, gm.BackButtonBehaviour);
        // The three pause choices are resume (PauseGameplay(false)), GoBackToStart(true), and back
        // to the menu followed by resetting the background colour.
        Btn("ResumeButton", pause.transform, () => gm.PauseGameplay(false));
        Btn("PauseExitButton", pause.transform, () => gm.GoBackToStart(true));
        Btn("PauseMenuButton", pause.transform, gm.GoBackToInitMenu, globalBackground.ResetToDefaultColor);

        // The how-to-play slider: pages snapped by ScrollRectSnap, stars and texts by TutorialScreen.
        GameObject howTo = Panel("HowToPlay", r, false);
        // The how-to panel starts inactive with alpha 0. Both ShakeWrappers receive its group to
        // show or hide it.
        CanvasGroup howToGroup = howTo.AddComponent<CanvasGroup>();
        howToGroup.alpha = 0f;
        VelrazoBackground howToBackground = Host.Add<VelrazoBackground>(howTo, ("bgImage", Img("HowToBG", howTo.transform)),
            ("bgPattern", Img("HowToPattern", howTo.transform)), ("tutBgColor", new Color(0.1f, 0.5f, 0.6f)), ("tutTileColor", new Color(1f, 1f, 1f, 0.3f)));
        Animator howToAnimator = Anim(howTo, "Appear:0.5");
        // When the panel appears, its own background switches to the tutorial colours.
        howToAnimator.AddEvent("Appear", 0f, howToBackground.ChangeToTutorialColor);
        GameObject slider = Host.Make("TutorialSlider", howTo.transform);
        GameObject pages = Host.Make("TutorialPages", slider.transform);
        // The snap component gets the pages' RectTransform and an 800-unit page width. The
        // ScrollRect scrolls the same content horizontally only.
        ScrollRectSnap snap = Host.Add<ScrollRectSnap>(slider, ("panel", (RectTransform)pages.transform), ("pageWidth", 800f));
        Host.Add<ScrollRect>(slider, ("content", (RectTransform)pages.transform), ("horizontal", true), ("vertical", false));
        Host.Add<ScrollRectEvents>(slider, ("scrollRect", snap));
        Image[] stars = new Image[5];
        for (int i = 0; i < 5; i++)
        {
            GameObject page = Host.Make("Page" + i, pages.transform);
            // Pages sit 800 apart to match pageWidth: page i sits at x = 800·i, so the fifth page
            // is at 3200.
            page.transform.localPosition = new Vector3(800f * i, 0f, 0f);
            stars[i] = Img("Star" + i, howTo.transform, new Color(0.5f, 0.5f, 0.5f));
        }
        // GetChild(4) is the fifth page made by the loop, which matches desiredTickIndex 4 on
        // MockupTick.
        GameObject mockup = Host.Make("Mockup", pages.transform.GetChild(4));
        Animator mockupAnimator = Anim(mockup, "Idle", "Tick:0.3>Idle");
        mockupAnimator.AddTransition(null, "tick", "Tick");
        ClockAudios mockupAudios = Host.Add<ClockAudios>(mockup, ("swoosh", swoosh), ("clockAnimSFX", clockAnim), ("clockTick", tick), ("timesUpSFX", timesUp));
        mockupAnimator.AddEvent("Tick", 0f, mockupAudios.ClockTick);
        Host.Add<MockupTick>(howTo, ("m_animator", mockupAnimator), ("scrollRectSnap", snap), ("theshold", 1f), ("desiredTickIndex", 4));
        // The five keys line up with the five stars by index. An index change lights its star and
        // swaps the text.
        TutorialScreen tutorialScreen = Host.Add<TutorialScreen>(howTo, ("scrollRect", snap), ("starOnColor", new Color(1f, 0.85f, 0.2f)),
            ("stars", stars), ("keys", new[] { "Tut_Slide_1", "Tut_Slide_2", "Tut_Slide_3", "Tut_Slide_4", "Tut_Slide_5" }),
            ("tutorialText", Loc("HowToText", howTo.transform, "Tut_Slide_1")));
        On(tutorialScreen.OnIndexChange, tutorialScreen.IlluminateStar, tutorialScreen.ChangeTutorialText);
        Button howToOpen = Btn("HowToPlayButton", cardMenu.transform);
        ShakeWrapper opener = Host.Add<ShakeWrapper>(howToOpen.gameObject, ("circle", howToOpen.gameObject), ("canvasGroups", new[] { howToGroup }));
        PlaySound clickSound = Host.Add<PlaySound>(howToOpen.gameObject, ("sfx", click));
        // Opening shakes the button, shows the how-to group and plays the click, in that order.
        On(howToOpen.onClick, opener.ShakeCircle, opener.AppearButtons, clickSound.PlayASound);
        Button howToClose = Btn("HowToPlayClose", howTo.transform);
        ShakeWrapper closer = Host.Add<ShakeWrapper>(howToClose.gameObject, ("circle", howToClose.gameObject), ("canvasGroups", new[] { howToGroup }));
        // Closing only hides the how-to group through the second ShakeWrapper.
        On(howToClose.onClick, closer.DisappearButtons);

        // Settings: round length, volumes and language, in a panel its animator shows and hides.
        GameObject roundCanvas = Host.Make("RoundCanvas", r);
        // Hidden is the default state. The shouldAppear conditions switch between Hidden and
        // Shown.
        Animator roundAnimator = Anim(roundCanvas, "Hidden", "Shown");
        roundAnimator.AddTransition(null, "shouldAppear=true", "Shown");
        roundAnimator.AddTransition(null, "shouldAppear=false", "Hidden");
        RoundCanvasController roundController = Host.Add<RoundCanvasController>(roundCanvas, ("m_animator", roundAnimator));
        GenericAnimationEvents roundEvents = Host.Add<GenericAnimationEvents>(roundCanvas);
        // Entering Shown raises onAnimAppear, which shows the settings and refreshes the round
        // duration. Entering Hidden raises onAnimDisappear, which hides them.
        roundAnimator.AddEvent("Shown", 0f, roundEvents.InvokeOnAppear);
        roundAnimator.AddEvent("Hidden", 0f, roundEvents.InvokeOnDisappear);
        GameObject settings = Panel("Settings", roundCanvas.transform, false);
        settings.AddComponent<VolumeControl>();
        GameObject roundGo = Host.Make("RoundDuration", settings.transform);
        Button more = Btn("MoreTimeButton", roundGo.transform), less = Btn("LessTimeButton", roundGo.transform);
        // The round length steps by 30 between 30 and 120, giving 30, 60, 90 and 120. The buttons
        // use the click and error cues.
        RoundDurationComponent roundDuration = Host.Add<RoundDurationComponent>(roundGo, ("_roundDuration", Txt("RoundTime", roundGo.transform)),
            ("gameManager", gm), ("_moreButton", more), ("_lessButton", less), ("clickSFX", click), ("errorSFX", error),
            ("maxTime", 120f), ("minTime", 30f), ("timeIncreaseInterval", 30f));
        On(more.onClick, roundDuration.RaiseTime);
        On(less.onClick, roundDuration.DecreaseTime);
        // Each slider runs from 0 to 1 and starts at 1. The music slider feeds OnBGMChange and the
        // effects slider OnSFXChange.
        VolumeSlider music = Volume("MusicVolume", settings.transform, true), effects = Volume("SfxVolume", settings.transform, false);
        On(music.GetComponent<Slider>().onValueChanged, music.OnBGMChange);
        On(effects.GetComponent<Slider>().onValueChanged, effects.OnSFXChange);
        UIChangeTextOnEnable languageLabel = GenericText("LanguageLabel", settings.transform, inGameData, "LANGUAGE");
        GameObject dropdownGo = Host.Make("LanguageDropdown", settings.transform);
        Dropdown dropdown = Host.Add<Dropdown>(dropdownGo, ("captionText", Txt("LanguageCaption", dropdownGo.transform)));
        // The refresh list holds the language label and the plaque's three texts, the only
        // generic-data texts built here.
        ChangeMultipleLocalizedTexts multipleTexts = Host.Add<ChangeMultipleLocalizedTexts>(dropdownGo,
            ("uIChangeTextOnEnable", new[] { languageLabel, errorTitle, retryLabel, playNowLabel }));
        // The option keys are in this order, so dropdown index 0 is LANG_ES and index 1 is
        // LANG_EN.
        LocalizedDropdown localizedDropdown = Host.Add<LocalizedDropdown>(dropdownGo, ("m_dropdown", dropdown), ("inGameData", inGameData),
            ("optionsKeys", new List<string> { "LANG_ES", "LANG_EN" }), ("languageChanger", languageChanger),
            ("datasetChanger", datasetChanger), ("multipleLocalizedTexts", multipleTexts));
        On(dropdown.onValueChanged, localizedDropdown.ChangeLanguage);
        On(roundEvents.onAnimAppear, () => settings.SetActive(true), roundDuration.Redecorate);
        On(roundEvents.onAnimDisappear, () => settings.SetActive(false));
        Button settingsOpen = Btn("SettingsButton", cardMenu.transform, roundController.Open);
        // The settings button first calls Open, then plays the click from its own PlaySound.
        On(settingsOpen.onClick, Host.Add<PlaySound>(settingsOpen.gameObject, ("sfx", click)).PlayASound);
        Btn("SettingsClose", settings.transform, roundController.Close);

        // Leaving the game: the facts scene, or the main app (its store page when not installed).
        Button factz = Btn("FactzButton", cardMenu.transform);
        SceneTransitionProxy proxy = factz.gameObject.AddComponent<SceneTransitionProxy>();
        // The facts button loads the "Factz" scene asynchronously through its
        // SceneTransitionProxy.
        On(factz.onClick, () => proxy.ChangeSceneAsync("Factz"));
        // RedirectToApp gets a store link and an identifier for Android, and a store link and URL
        // scheme for iOS. A Button added to its object calls OpenMainApp.
        RedirectToApp redirect = Host.Add<RedirectToApp>(Host.Make("MainAppButton", cardMenu.transform),
            ("androidStoreURL", "https://play.google.com/store/apps/details?id=com.example.mainapp"), ("androidBundleID", "com.example.mainapp"),
            ("iOSURL", "https://apps.apple.com/app/id000000000"), ("iOSScheme", "mainapp://"));
        On(redirect.gameObject.AddComponent<Button>().onClick, redirect.OpenMainApp);

        // ---- GameplayManager's references ----
        gm.clockAnimator = clockAnimator;
        gm.miniClockAnimator = miniClockAnimator;
        gm.gamePlayCanvas = gamePlay;
        gm.successColor = new Color(0.3f, 0.8f, 0.35f);
        gm.failColor = new Color(0.9f, 0.3f, 0.3f);
        gm.thumbsUp = thumbsUp;
        gm.thumbsDown = thumbsDown;
        gm.wordResponseColor = responseColor;
        gm.timer = timer;
        gm.currentWord = currentWord;
        gm.rightWrongLocRef = responseText;
        gm.tutorialCanvas = tutorial;
        gm.tutorialAnimator = tutAnimator;
        gm.globalBackground = bgImage;
        gm.globalBGPattern = bgPattern;
        gm.globalCatTitle = coverTitle;
        gm.globalDescription = coverDescription;
        gm.globalHint = coverHint;
        gm.cards = coverCardViews;
        gm.resultsScrollbar = resultsScrollbar;
        // kZZBackground and KBG both receive the same VelrazoBackground component.
        gm.kZZBackground = globalBackground;
        gm.KBG = globalBackground;
        gm.clockShadow = clockShadow;
        gm.reactiveImg = reactive;
        gm.reactiveCorner = corner;
        gm.reactiveShadow = reactiveShadow;
        gm.gameCoverWindow = coverGroup;
        gm.modalWindow = pause;
        gm.cardWindow = cardMenu;
        gm.resultsWindow = results;
        gm.downArrow = downArrow;
        gm.resultsHolderScroll = (RectTransform)holder.transform;
        gm.generalTutorialWindow = howTo;
        gm.finalScoreTxt = finalScore;
        // The three events are created here so the listeners below can be added to them.
        gm.OnGameFinish = new UnityEvent();
        gm.OnDeviceUp = new UnityEvent();
        gm.OnDeviceDown = new UnityEvent();
        Host.Set(gm, "resultsHolder", holder.transform);
        Host.Set(gm, "resultPrefab", resultPrefab);
        Host.Set(gm, "wordResponseAnim", responseAnimator);
        Host.Set(gm, "wordGuezzAnim", wordAnimator);
        Host.Set(gm, "badAnswerSFX", bad);
        Host.Set(gm, "goodAnswerSFX", good);
        // OnDeviceUp shows the bad response and OnDeviceDown the good one.
        On(gm.OnDeviceUp, gm.ShowBadWordResponse);
        On(gm.OnDeviceDown, gm.ShowGoodWordResponse);
        // Finishing the game sets the score, fires the clock's TimeUp trigger (which leads to the
        // results), and switches to the results music.
        On(gm.OnGameFinish, gm.SetFinalScore, () => clockAnimator.SetTrigger("TimeUp"), () => soundManager.TransitionBGM(resultsMusic));

        // Kept across scenes: the scene changer (a second copy from another scene destroys itself).
        GameObject transitions = Host.Make("SceneTransitionManager", null, false);
        transitions.SetActive(false);
        transitions.AddComponent<SceneTransitionManager>();

        // Host.Screens gets twelve screen objects, from loading to the pause modal.
        Host.Screens.AddRange(new[] { loading, plaque, splash, cardMenu, settings, howTo, cover, tutorial, tutModal, gamePlay, results, pause });
        // This one call starts Awake, OnEnable and Start for everything under root.
        root.SetActive(true);
        // The scene changer is switched on only after root.
        transitions.SetActive(true);
    }

    // ---- builders ----

    static T Asset<T>(string name, params (string field, object value)[] fields) where T : ScriptableObject
    {
        // Fields are set by name in the order given. A repeated name overwrites the earlier value.
        T asset = Host.Asset<T>();
        asset.name = name;
        foreach (var (field, value) in fields)
        {
            Host.Set(asset, field, value);
        }
        return asset;
    }

    static DefinedSFX Sfx(string name, float seconds = 0.3f)
    {
        // Every Sfx plays at volume 1 and pitch 1. The clip shares the asset's name.
        return Asset<DefinedSFX>(name, ("clip", Host.Clip(name, seconds)), ("m_targetVolume", 1f), ("m_targetPitch", 1f));
    }

    static BGMusicObject Music(string name, float volume)
    {
        // Music clips are 30 s long at pitch 1. Only the volume varies.
        return Asset<BGMusicObject>(name, ("clip", Host.Clip(name, 30f)), ("m_targetVolume", volume), ("m_targetPitch", 1f));
    }

    static AudioSource Source(GameObject go)
    {
        AudioSource source = go.AddComponent<AudioSource>();
        // Turning playOnAwake off keeps every source built here silent when root is activated.
        source.playOnAwake = false;
        return source;
    }

    static Color Shade(Color c, float f)
    {
        // Shade scales rgb and keeps alpha. For example, 0.5 with f 0.6 gives 0.3.
        return new Color(c.r * f, c.g * f, c.b * f, c.a);
    }

    static GameObject Panel(string name, Transform parent, bool active = true)
    {
        GameObject go = Host.Make(name, parent);
        // Panel defaults to active. Screens that must wait pass false.
        go.SetActive(active);
        return go;
    }

    static void Hide(CanvasGroup group)
    {
        // Hide sets all three values, so a hidden group neither shows nor takes clicks.
        group.alpha = 0f;
        group.interactable = false;
        group.blocksRaycasts = false;
    }

    static Image Img(string name, Transform parent, Color? color = null)
    {
        Image image = Host.Make(name, parent).AddComponent<Image>();
        // The parameter is a nullable Color because a Color cannot be a constant default. A
        // missing colour becomes White.
        image.color = color ?? White;
        return image;
    }

    static Text Txt(string name, Transform parent, string text = "")
    {
        Text t = Host.Make(name, parent).AddComponent<Text>();
        // Txt defaults to an empty string.
        t.text = text;
        return t;
    }

    /// <summary>A Text showing the localized value of its key.</summary>
    static LocalizedObject Loc(string name, Transform parent, string key)
    {
        Text text = Txt(name, parent);
        // The Text goes in as txt, so callers reach it again through .txt, as the clock prompt and
        // card title do.
        return Host.Add<LocalizedObject>(text.gameObject, ("key", key), ("type", DlDataType.TEXT), ("txt", text));
    }

    /// <summary>A Text showing the generic data set's value of its key.</summary>
    static UIChangeTextOnEnable GenericText(string name, Transform parent, KZGenericDataSetScriptableObject data, string key)
    {
        Text text = Txt(name, parent);
        // The data set, Text and key go in as three separate fields.
        return Host.Add<UIChangeTextOnEnable>(text.gameObject, ("data", data), ("text", text), ("key", key));
    }

    static Button Btn(string name, Transform parent, params UnityAction[] onClick)
    {
        GameObject go = Host.Make(name, parent);
        // The Image is added before the Button, so every button has a graphic. With no actions
        // given, onClick starts empty and callers add listeners later.
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        On(button.onClick, onClick);
        return button;
    }

    static VolumeSlider Volume(string name, Transform parent, bool music)
    {
        GameObject go = Host.Make(name, parent);
        // The slider's range and value are set before VolumeSlider is added. isBGM tells it
        // whether it controls music or effects.
        Slider slider = go.AddComponent<Slider>();
        slider.minValue = 0f;
        slider.maxValue = 1f;
        slider.value = 1f;
        return Host.Add<VolumeSlider>(go, ("m_slider", slider), ("isBGM", music));
    }

    /// <summary>A category card's look: base, shadow and detail images and its title, coloured by VelrazoCard.</summary>
    static GameObject CardView(string name, Transform parent, VelrazoCategoryData category, string titleKey)
    {
        GameObject go = Host.Make(name, parent);
        // The card root carries the base image. Shadow and Detail are child images, and the
        // title's Text goes in as actionText.
        Image baseImage = go.AddComponent<Image>();
        LocalizedObject title = Loc("Title", go.transform, titleKey);
        Host.Add<VelrazoCard>(go, ("m_baseImage", baseImage), ("m_shadowImage", Img("Shadow", go.transform)),
            ("m_bgImage", Img("Detail", go.transform)), ("actionText", title.txt), ("m_categoryData", category));
        return go;
    }

    /// <summary>A thumb icon whose pop animation plays the right or wrong cue each time it is shown.</summary>
    static GameObject Thumb(string name, Transform parent, SFXObject swoosh, SFXObject right, SFXObject wrong, SFXObject pop, bool isRight)
    {
        GameObject go = Img(name, parent).gameObject;
        Animator animator = Anim(go, "Pop:0.3");
        RightWrongSFX sounds = Host.Add<RightWrongSFX>(go, ("swoosh", swoosh), ("rightSFX", right), ("wrongSFX", wrong), ("pop", pop));
        // The cast to Action gives the conditional a type. isRight picks PlayRight, otherwise
        // PlayWrong, at the start of Pop.
        animator.AddEvent("Pop", 0f, isRight ? (Action)sounds.PlayRight : sounds.PlayWrong);
        go.SetActive(false);
        return go;
    }

    /// <summary>An Animator with states given as "Name[:length][>next]"; the first is the default.</summary>
    static Animator Anim(GameObject go, params string[] states)
    {
        Animator animator = go.AddComponent<Animator>();
        foreach (string spec in states)
        {
            // "Intro:4>Shown" splits into "Intro:4" and "Shown", then into "Intro" and "4", giving
            // a 4 s state that moves to Shown. A bare "Shown" gets length 1 and no next state.
            string[] named = spec.Split('>');
            string[] timed = named[0].Split(':');
            // InvariantCulture makes "0.5" parse the same under any device locale.
            animator.AddState(timed[0], timed.Length > 1 ? float.Parse(timed[1], System.Globalization.CultureInfo.InvariantCulture) : 1f,
                named.Length > 1 ? named[1] : null);
        }
        return animator;
    }

    /// <summary>Animation events at the start of a state.</summary>
    static void Steps(Animator animator, string state, params Action[] actions)
    {
        // Steps puts every action at time 0 in the order given.
        foreach (Action action in actions)
        {
            animator.AddEvent(state, 0f, action);
        }
    }

    /// <summary>
    /// AddListener is called once per call in the order given, so a call passed twice is added
    /// twice.
    /// </summary>
    static void On(UnityEvent e, params UnityAction[] calls)
    {
        foreach (UnityAction call in calls)
        {
            e.AddListener(call);
        }
    }

    /// <summary>
    /// The generic form handles events carrying a value, such as a slider's or dropdown's
    /// onValueChanged and the how-to index change.
    /// </summary>
    static void On<T>(UnityEvent<T> e, params UnityAction<T>[] calls)
    {
        foreach (UnityAction<T> call in calls)
        {
            e.AddListener(call);
        }
    }
}
