// The facts scene ("Factz") as the Unity scene wired it, built in code: the screen stack and its
// screens with their flow animations and push/pop callbacks, the start-up and download controllers,
// the seasons popup, the AR camera with its VuMark, the shared assets and the GameEvents joined to
// their handlers. Taps are `send NAME OnPointerClick` on the named Button (see README).
using System.Collections.Generic;
using ElnoVik.UIStack;
using RoboRyanTron.Unite2017.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Vuforia;
using ZalnoLix;

/// <summary>
/// Builds the facts scene entirely in code: shared ScriptableObject assets, an inactive root
/// holding the controllers, a canvas with an OverlayUIStackManager whose screens are registered one
/// by one, the AR camera with its VuMark, and the GameEvents bound to listeners. Build fills the
/// static screens dictionary through AddScreen and On, then hands its values to the manager as its
/// initial screen setup. So every AddScreen and On call must come after manager is assigned and
/// before those final Host.Set calls. Label, Tap, Graphic and Scheme create the UI pieces, and a
/// keyed Label reads the static texts asset, so texts must be set first.
/// </summary>
public static class FactzScene
{
    /// <summary>The manager's screen list being built: id, flow animation, push/pop callbacks.</summary>
    static Dictionary<string, UIStackScreen> screens;
    /// <summary>
    /// The in-game generic text set; Label hands it to every keyed UIChangeTextOnEnable, so Build
    /// assigns it before the first Label with a key.
    /// </summary>
    static KZGenericDataSetScriptableObject texts;
    /// <summary>
    /// The stack manager the screens belong to; AddScreen parents each flow object under its
    /// transform, and the tap lambdas push screens by id through it.
    /// </summary>
    static OverlayUIStackManager manager;

    /// <summary>
    /// Creates and wires the whole scene in one pass; screens is replaced at the start, so a second
    /// call starts from an empty screen list rather than adding to the old one.
    /// </summary>
    public static void Build()
    {
        screens = new Dictionary<string, UIStackScreen>();

        // ---- assets (ScriptableObjects the scene references) ----
        var language = Host.Asset<LanguageScriptableObject>();
        // The English and Spanish generic texts come from JSON; the English set also serves as the
        // default generic data for several controllers below.
        var genericEn = Host.Asset<KZGenericDataSetScriptableObject>("generic_en.json");
        var genericEs = Host.Asset<KZGenericDataSetScriptableObject>("generic_es-mx.json");
        // The chained assignment makes the in-game generic set also the static texts that every
        // keyed label reads.
        var inGameGeneric = texts = Host.Asset<KZGenericDataSetScriptableObject>();
        // Created without a JSON file, so each starts with its default field values and is named
        // after its type; localSeasons and internetSeasons therefore share a name.
        var localGeneric = Host.Asset<KZGenericDataSetScriptableObject>();
        var localSeasons = Host.Asset<KZSeasonsGroupScriptableObject>();
        var internetSeasons = Host.Asset<KZSeasonsGroupScriptableObject>();
        var inGamePack = Host.Asset<KZSeasonPack>();
        var defaultPack = Host.Asset<KZSeasonPack>("default_season_pack.json");
        // Both packs get the same language asset, so the in-game and the default pack refer to one
        // language object.
        Host.Set(inGamePack, "language", language);
        Host.Set(defaultPack, "language", language);
        var imagePack = Host.Asset<KZCachedImagePack>("image_pack.json");
        // Every cached image of the pack gets its own new 4×4 texture from Host.Blank.
        foreach (KZCachedImage image in Host.Get<List<KZCachedImage>>(imagePack, "images"))
        {
            image.Image = Host.Blank();
        }
        var onDownloadFailed = Host.Asset<GameEvent>();
        var onDownloadSuccess = Host.Asset<GameEvent>();
        var onChangedSeason = Host.Asset<GameEvent>();
        var onFactFound = Host.Asset<GameEvent>();
        // Host.Asset names an asset after its type, which would give all four events the name
        // GameEvent; each is renamed so they can be told apart.
        onDownloadFailed.name = "OnDownloadFailed";
        onDownloadSuccess.name = "OnDownloadSuccess";
        onChangedSeason.name = "OnChangedSeason";
        onFactFound.name = "OnFactFound";
        // One shared int reference: the bottom reset button and each season button are given it,
        // and ResetSeason_Controller reads it as seasonToReset.
        var resetRef = Host.Asset<RefIntScriptableObject>();

        // ---- scene objects ----
        GameObject root = Host.Make("Factz", null, false);
        // Kept inactive while everything below is added and wired; it is activated only at the end
        // of Build.
        root.SetActive(false);

        // controllerGo carries LanguageChanger now, GameController later (once manager exists) and
        // the two download listeners at the end.
        GameObject controllerGo = Host.Make("GameController", root.transform, false);
        var languageChanger = Host.Add<LanguageChanger>(controllerGo, ("_language", language));
        var progress = Host.Add<FactzProgress>(Host.Make("FactzProgress", root.transform, false));
        // After GameController in the hierarchy: the launch intent's language overrides the saved one.
        var nativeBridge = Host.Add<NativeBridge>(Host.Make("NativeBridge", root.transform, false), ("_language", language));
        var datasetChanger = Host.Add<DatasetChanger>(Host.Make("DatasetChanger", root.transform, false),
            ("_language", language), ("inGameGenericData", inGameGeneric), ("englishData", genericEn), ("spanishData", genericEs));
        var defaultSetter = Host.Add<SetDefaultData>(Host.Make("SetDefaultData", root.transform, false),
            ("defaultGenericData", genericEn), ("inGameGenericData", inGameGeneric), ("defaultSeason", defaultPack),
            ("defaultImagePack", imagePack), ("inGameSeasonPack", inGamePack));
        // Copies the default season pack into the in-game pack; both were given the same language
        // above.
        Host.Add<DoCopyScriptableObject>(Host.Make("DoCopyScriptableObject", root.transform, false), ("from", defaultPack), ("to", inGamePack));
        // Never-sleep is the start value and the system setting the destroy value; SnapTarget's
        // callbacks switch between the same two.
        var sleep = Host.Add<SleepTimeoutProxy>(Host.Make("SleepTimeout", root.transform, false),
            ("_startValue", SleepTimeoutProxy.SleepConfig.NeverSleep), ("_destroyValue", SleepTimeoutProxy.SleepConfig.SystemSetting));

        GameObject canvas = Host.Make("Canvas", root.transform);
        GameObject stack = Host.Make("UIStack", canvas.transform);
        // manager must be set here, before the first AddScreen, since AddScreen parents every flow
        // object under manager.transform.
        manager = stack.AddComponent<OverlayUIStackManager>();
        // Added to the same controllerGo as LanguageChanger; Host.Add returns an existing
        // component of the type, so only one GameController ends up on it.
        var gameController = Host.Add<GameController>(controllerGo, ("_uiManager", manager), ("_defaultData", genericEn),
            ("_inGameGenericData", inGameGeneric), ("nativeBridge", nativeBridge), ("factzProgress", progress),
            ("_languageData", language), ("languageChanger", languageChanger));

        // The AR camera (Vuforia) and the VuMark it tracks: world objects beside the canvas.
        GameObject arCamera = Host.Make("ARCamera", root.transform, false);
        // Added disabled; the camera is opened through OnTryOpenCam on SnapTarget's push end and
        // closed through OnCloseCam on its pop start.
        Host.Add<VuforiaBehaviour>(arCamera).enabled = false;
        var vuforia = Host.Add<VuforiaInitializator>(arCamera, ("_openOnStart", false));
        GameObject vumark = Host.Make("VuMark", root.transform, false);
        vumark.AddComponent<VuMarkBehaviour>();
        var markHandler = vumark.AddComponent<KZMarkTrackableBehaviour>();
        // (added, not Host.Add: KZMarkTrackableBehaviour is a KZTrackableBehaviour too)
        Host.Set(vumark.AddComponent<KZTrackableBehaviour>(), "eventTriggered", onFactFound);
        // Gives the VuMark its own stack proxy so the OnFactFound listener on it can push
        // FactView.
        var vumarkStack = Host.Add<EditorUIStackManagerProxy>(vumark, ("_manager", manager));

        // SplashScreen: the intro and the content check.
        GameObject splash = AddScreen("SplashScreen", false);
        // Both images start fully transparent (alpha 0).
        Image splashImage = Graphic<Image>("SplashImage", splash, new Color(1f, 1f, 1f, 0f));
        Image introFlag = Graphic<Image>("IntroFlag", splash, new Color(1f, 1f, 1f, 0f));
        var intro = Host.Add<Intro_Controller>(splash, ("splashImage", splashImage), ("uIStackManager", manager),
            ("_gameController", gameController), ("_languageData", language),
            ("requestSeasonsURL", Host.Server + "/api/seasons/"), ("genericDataRequestURL", Host.Server + "/api/genericdata/"),
            ("localSeasonsData", localSeasons), ("internetSeasonsData", internetSeasons), ("defaultGenericData", genericEn),
            ("inGameGenericData", inGameGeneric), ("inGameSeasonPack", inGamePack), ("defaultSetter", defaultSetter),
            ("OnDownloadFailed", onDownloadFailed), ("defaultImagePack", imagePack), ("introFlag", introFlag));
        // Three SplashScreen handlers, run in the order added: the language is saved and the
        // default data changed when the push starts, and the intro runs when it ends.
        On("SplashScreen", pushStart: languageChanger.SaveLanguage);
        On("SplashScreen", pushStart: datasetChanger.ChangeDefaultData);
        On("SplashScreen", pushEnd: intro.OnScreenPushed);

        // PreparingLanguage: downloads the language's content with a progress flag.
        GameObject preparing = AddScreen("PreparingLanguage", false);
        GameObject flag = Host.Make("PercentageFlag", preparing.transform);
        Image flagFill = Graphic<Image>("FlagFill", flag, Color.white);
        // The flag starts empty with its label at 0%.
        flagFill.fillAmount = 0f;
        var percentage = Host.Add<PercentageFlagView>(flag, ("flagFill", flagFill), ("numberTextfield", Label("Percent", flag, "0%")));
        var prepare = Host.Add<PrepareLanguage_Controller>(preparing, ("localSeasonsMetaData", localSeasons),
            ("internetSeasonsMetaData", internetSeasons), ("localGenericData", localGeneric), ("inGameGenericData", inGameGeneric),
            ("defaultGenericData", genericEn), ("inGameSeasonPack", inGamePack), ("_languageData", language),
            ("percentageFlag", percentage), ("factProgressContainer", progress), ("OnDownloadFailed", onDownloadFailed),
            ("OnDownloadSuccess", onDownloadSuccess), ("defaultImagePack", imagePack),
            ("requestSeasonsURL", Host.Server + "/api/seasons/"), ("genericDataRequestURL", Host.Server + "/api/genericdata/"),
            ("seasonFactsURL", Host.Server + "/api/facts/"));
        // prepare.OnPopped runs when PreparingLanguage finishes being pushed.
        On("PreparingLanguage", pushEnd: prepare.OnPopped);

        // NoInternet: the download failed; retry or leave.
        GameObject noInternet = AddScreen("NoInternet", false);
        // With a key, the title shows the in-game generic text for NO_INTERNET instead of fixed
        // text.
        Label("Title", noInternet, key: "NO_INTERNET");
        // Retry takes its label from the RETRY key; exit shows the fixed text X.
        Tap("RetryButton", noInternet, "RETRY", null, gameController.OnGameNeedsUpdate);
        Tap("ExitButton", noInternet, null, "X", nativeBridge.RequestExit);
        // Entering NoInternet changes the default data, as the splash does on its push start.
        On("NoInternet", pushStart: datasetChanger.ChangeDefaultData);

        // TutorialSlider: its pages, then Let's play.
        GameObject tutorial = AddScreen("TutorialSlider", false);
        GameObject pages = Host.Make("Pages", tutorial.transform);
        // Three pages side by side 1080 units apart: Page1 at x 0, Page2 at 1080, Page3 at 2160,
        // matching ScrollRectSnap's pageWidth.
        for (int i = 0; i < 3; i++)
        {
            ((RectTransform)Graphic<Image>("Page" + (i + 1), pages, Color.white).transform).anchoredPosition = new Vector2(i * 1080f, 0f);
        }
        Host.Add<ScrollRectSnap>(tutorial, ("panel", (RectTransform)pages.transform), ("pageWidth", 1080f));
        GameObject letsPlay = Host.Make("LetsPlayButton", tutorial.transform);
        // The proxy is added before Tutorial_LetsPlayBtn so that GetComponent finds it for
        // _uiManager.
        Host.Add<ParentUIStackManagerProxy>(letsPlay);
        var letsPlayBtn = Host.Add<Tutorial_LetsPlayBtn>(letsPlay, ("_uiManager", letsPlay.GetComponent<ParentUIStackManagerProxy>()));
        Tap(letsPlay, "LETS_PLAY", null, letsPlayBtn.OnClick);
        // OnTutorialPopped runs once the tutorial's pop has ended.
        On("TutorialSlider", popEnd: gameController.OnTutorialPopped);

        // MainScreen: find a fact, the selected season's progress, seasons, other apps.
        GameObject main = AddScreen("MainScreen", false);
        GameObject findGo = Host.Make("FindAFactButton", main.transform);
        var findFact = Host.Add<FindAFactController>(findGo, ("_uiManager", findGo.AddComponent<ParentUIStackManagerProxy>()),
            ("_seasonPack", inGamePack), ("_lang", language));
        Tap(findGo, "FIND_FACT", null, findFact.OnFindAFactPressed);
        GameObject bottomGo = Host.Make("SeasonsBottom", main.transform);
        GameObject bottomReset = Host.Make("BottomResetButton", bottomGo.transform);
        var bottom = Host.Add<SeasonsBottom_Controller>(bottomGo, ("seasonPack", inGamePack),
            ("seasonNameText", Label("SeasonName", bottomGo)), ("totalFactsText", Label("Total", bottomGo)),
            ("foundFactsText", Label("Found", bottomGo)), ("slider", Host.Add<Slider>(Host.Make("Progress", bottomGo.transform))),
            ("resetButton", Host.Add<Button>(bottomReset)), ("resetIntRef", resetRef));
        // The bottom reset first hands the shown season to the shared reference, then pushes
        // ResetConfirm; onClick runs them in that order. Tap reuses the Button already added for
        // resetButton.
        Tap(bottomReset, null, "↺", bottom.SetResetReference, () => manager.Push("ResetConfirm"));
        // A season change refreshes the bottom bar through a listener on its own object.
        Host.Listen(onChangedSeason, bottom.UpdateView, bottomGo);
        GameObject seasonsBtn = Host.Make("SeasonsButton", main.transform);
        Tap(seasonsBtn, "SEASONS", null, () => manager.Push("SeasonsPopup"));
        var redirect = Host.Add<RedirectToApp>(Host.Make("MainAppButton", main.transform),
            ("androidStoreURL", "https://play.google.com/store/apps/details?id=com.example.mainapp"),
            ("androidBundleID", "com.example.mainapp"), ("iOSURL", "https://apps.apple.com/app/id000000000"), ("iOSScheme", "mainapp://"));
        // Tapping the main-app button calls OpenMainApp with the store and scheme values set just
        // above.
        Tap(redirect.gameObject, null, "[app]", redirect.OpenMainApp);
        var toCharades = Host.Add<SceneTransitionProxy>(Host.Make("CharadesButton", main.transform));
        // Loads the other scene by the name Program registers it under.
        Tap(toCharades.gameObject, null, "[charades]", () => toCharades.ChangeSceneAsync("Velrazo"));
        // Each time MainScreen is pushed the bottom view is refreshed first, then
        // FindAFactController.OnPushed runs.
        On("MainScreen", pushEnd: bottom.UpdateView);
        On("MainScreen", pushEnd: findFact.OnPushed);

        // NewSeason: a popup once per new season.
        GameObject newSeason = AddScreen("NewSeason", true);
        Label("Title", newSeason, key: "NEW_SEASON");
        GameObject newSeasonOk = Host.Make("NewSeasonOkButton", newSeason.transform);
        // OK pops the top screen through a proxy on the button itself.
        Tap(newSeasonOk, null, "OK", newSeasonOk.AddComponent<ParentUIStackManagerProxy>().Pop);

        // SnapTarget: the camera looking for a VuMark.
        GameObject snap = AddScreen("SnapTarget", false);
        snap.AddComponent<ConstatlyTurnOnVuforia>();
        GameObject snapBack = Host.Make("SnapBackButton", snap.transform);
        Tap(snapBack, null, "<", snapBack.AddComponent<ParentUIStackManagerProxy>().Pop);
        // SnapTarget opens the camera and stops sleep once shown; on leaving, the camera closes at
        // pop start, and at pop end sleep goes back to the system setting and MainScreen is pushed
        // again, in that order.
        On("SnapTarget", pushEnd: vuforia.OnTryOpenCam);
        On("SnapTarget", pushEnd: sleep.SetNeverSleep);
        On("SnapTarget", popStart: vuforia.OnCloseCam);
        On("SnapTarget", popEnd: sleep.SetSystemSetting);
        On("SnapTarget", popEnd: () => manager.Push("MainScreen"));

        // The camera-permission prompts.
        GameObject andCam = AddScreen("AndCamPermission", true);
        Label("Title", andCam, key: "CAMERA_PERMISSION");
        GameObject andOk = Host.Make("AndCamOkButton", andCam.transform);
        // The Android and iOS permission prompts are built alike, each OK button with its own
        // proxy for the controller.
        var andPrompt = Host.Add<PleezKalAndroid_Controller>(andOk, ("_uiManager", andOk.AddComponent<ParentUIStackManagerProxy>()));
        Tap(andOk, null, "OK", andPrompt.OnOkayPressed);
        GameObject iosCam = AddScreen("IOSCamPermission", true);
        Label("Title", iosCam, key: "CAMERA_PERMISSION");
        GameObject iosOk = Host.Make("IOSCamOkButton", iosCam.transform);
        var iosPrompt = Host.Add<PleezKaliOS_Controller>(iosOk, ("_uiManager", iosOk.AddComponent<ParentUIStackManagerProxy>()));
        Tap(iosOk, null, "OK", iosPrompt.OnOkayPressed);

        // FactView: the scanned fact.
        GameObject factView = AddScreen("FactView", false);
        GameObject picture = Host.Make("FactImage", factView.transform);
        // DisplayFact gets a fresh empty fact asset of its own.
        var display = Host.Add<DisplayFact>(factView, ("_fact", Host.Asset<KZFactSpriptableObject>()),
            ("_factBodyText", Label("FactText", factView)), ("_factImage", Host.Add<RawImage>(picture)),
            ("fitter", Host.Add<AspectRatioFitter>(picture)));
        var factViewController = Host.Add<FactViewController>(factView, ("seasonPack", inGamePack), ("displayFact", display));
        // The trackable's handler needs FactViewController, which exists only now, so its field is
        // set here rather than when the VuMark was made.
        Host.Set(markHandler, "factView", factViewController);
        GameObject factClose = Host.Make("FactCloseButton", factView.transform);
        Tap(factClose, null, "X", factClose.AddComponent<ParentUIStackManagerProxy>().Pop);
        // When OnFactFound is raised (the KZTrackableBehaviour on the VuMark carries it) FactView
        // is pushed through the VuMark's proxy.
        Host.Listen(onFactFound, () => vumarkStack.Push("FactView"), vumark);

        // SeasonsPopup: one button per season (from an inactive template), closed by its animator.
        GameObject popup = AddScreen("SeasonsPopup", true);
        // SeasonsPopup is a Mecanim screen, so its parent flow object already has the Animator
        // AddScreen gave it.
        Animator popupAnimator = popup.transform.parent.GetComponent<Animator>();
        Label("Title", popup, key: "SEASONS");
        GameObject list = Host.Make("Seasons", popup.transform);
        // The inactive template becomes buttonPrefab; the buttons for each season are placed under
        // the Seasons list.
        var popupController = Host.Add<SeasonsPopup_Controller>(popup, ("seasonPack", inGamePack),
            ("buttonPrefab", SeasonButtonTemplate(popup, inGamePack, inGameGeneric, onChangedSeason, resetRef)),
            ("buttonParent", list.transform), ("popupAnimator", popupAnimator));
        GameObject closer = Host.Make("SeasonsCloseButton", popup.transform);
        // The closer shares the pack, the season-change event and the popup's Animator with the
        // controller.
        var seasonCloser = Host.Add<SeasonCloser>(closer, ("seasonPack", inGamePack), ("OnChangedSeason", onChangedSeason), ("m_anim", popupAnimator));
        Tap(closer, null, "X", seasonCloser.OnClicked);
        // "disappear" (a season chosen or the popup closed) plays the popup out, then pops it.
        var popupStack = popup.transform.parent.gameObject.AddComponent<ParentUIStackManagerProxy>();
        // A 0.25 s Disappear state on the flow Animator, reached by the disappear trigger; its
        // event at the end (1f) pops the popup through the flow object's proxy.
        popupAnimator.AddState("Disappear", 0.25f);
        popupAnimator.AddTransition(null, "disappear", "Disappear");
        popupAnimator.AddEvent("Disappear", 1f, popupStack.Pop);
        // Each push start of the popup runs the controller's OnPushed.
        On("SeasonsPopup", pushStart: popupController.OnPushed);

        // ResetConfirm: clears the stored season's progress.
        GameObject confirm = AddScreen("ResetConfirm", true);
        Label("Title", confirm, key: "RESET_SEASON");
        GameObject confirmBtn = Host.Make("ResetConfirmButton", confirm.transform);
        var reset = Host.Add<ResetSeason_Controller>(confirmBtn, ("seasonToReset", resetRef), ("seasonPack", inGamePack));
        var confirmStack = confirmBtn.AddComponent<ParentUIStackManagerProxy>();
        // OK runs the reset first and then pops the confirm, so the reset is done before the
        // pop-end handlers below run.
        Tap(confirmBtn, null, "OK", reset.OnConfirmReset, confirmStack.Pop);
        GameObject cancelBtn = Host.Make("ResetCancelButton", confirm.transform);
        Tap(cancelBtn, null, "X", cancelBtn.AddComponent<ParentUIStackManagerProxy>().Pop);
        // After the confirm has popped, the bottom view is refreshed and the seasons popup
        // controller's OnPushed runs again.
        On("ResetConfirm", popEnd: bottom.UpdateView);
        On("ResetConfirm", popEnd: popupController.OnPushed);

        // The download results and the trackable's event, joined to their handlers.
        Host.Listen(onDownloadFailed, gameController.OnGameDownloadFailed, controllerGo);
        Host.Listen(onDownloadSuccess, gameController.OnGameDownloadSuccess, controllerGo);

        // The manager is configured last, from every screen AddScreen registered, with an empty
        // push list so no screen is pushed by it at start.
        Host.Set(manager, "_resetScreensOnInit", true);
        Host.Set(manager, "_initialScreenSetup", new List<UIStackScreen>(screens.Values));
        Host.Set(manager, "_initialScreenPush", new List<ScreenPushCommand>());

        // Kept across scenes: its own root, as in Unity.
        GameObject transitions = Host.Make("SceneTransitionManager", null, false);
        // Its own root, kept inactive until the scene root has been switched on.
        transitions.SetActive(false);
        transitions.AddComponent<SceneTransitionManager>();

        // The scene root is activated before the transition manager.
        root.SetActive(true);
        transitions.SetActive(true);
    }

    /// <summary>
    /// A screen: "<id>Flow" holds the flow animation, its child "<id>" is the panel shown. Mecanim screens
    /// animate in and out (0.25 s) and fire their callbacks from animation events.
    /// </summary>
    static GameObject AddScreen(string id, bool mecanim)
    {
        // The panel starts inactive and is added to Host.Screens so the show command can list it.
        GameObject flowGo = Host.Make(id + "Flow", manager.transform);
        GameObject panel = Host.Make(id, flowGo.transform);
        panel.SetActive(false);
        Host.Screens.Add(panel);
        FlowAnimation flow;
        if (mecanim)
        {
            Animator animator = flowGo.AddComponent<Animator>();
            // Hidden and Shown have no duration; Enter and Exit last 0.25 s and lead on to Shown
            // and Hidden.
            animator.AddState("Hidden");
            animator.AddState("Enter", 0.25f, "Shown");
            animator.AddState("Shown");
            animator.AddState("Exit", 0.25f, "Hidden");
            // Each direction has a normal trigger and a skip trigger; the skip triggers go
            // straight to Shown or Hidden.
            animator.AddTransition(null, "enter", "Enter");
            animator.AddTransition(null, "skipEnter", "Shown");
            animator.AddTransition(null, "exit", "Exit");
            animator.AddTransition(null, "skipExit", "Hidden");
            var mf = Host.Add<MecanimFlowAnimation>(flowGo, ("_targetAnimator", animator), ("_animatorEnterTrigger", "enter"),
                ("_animatorSkipToEnterTrigger", "skipEnter"), ("_animatorExitTrigger", "exit"), ("_animatorSkipToExitTrigger", "skipExit"));
            // Events at 0 fire as a state starts and at 1 as it ends: the panel is switched on
            // before EnterStart and off before ExitEnd, and Shown and Hidden set it directly so
            // the skip triggers also show or hide it.
            animator.AddEvent("Enter", 0f, () => { panel.SetActive(true); mf.EnterStart(); });
            animator.AddEvent("Enter", 1f, mf.EnterEnd);
            animator.AddEvent("Shown", 0f, () => panel.SetActive(true));
            animator.AddEvent("Exit", 0f, mf.ExitStart);
            animator.AddEvent("Exit", 1f, () => { panel.SetActive(false); mf.ExitEnd(); });
            animator.AddEvent("Hidden", 0f, () => panel.SetActive(false));
            flow = mf;
        }
        else
        {
            // Other screens hand their panel to SimpleFlowAnimation as its target child.
            flow = Host.Add<SimpleFlowAnimation>(flowGo, ("_targetChild", panel));
        }
        // Each callback gets a new UnityEvent so On can add listeners without null checks; a
        // repeated id replaces the earlier entry.
        screens[id] = new UIStackScreen
        {
            _id = id, _uiAnimationObject = flow, _onPushStartCallback = new UnityEvent(), _onPushEndCallback = new UnityEvent(),
            _onPopStartCallback = new UnityEvent(), _onPopEndCallback = new UnityEvent(),
        };
        return panel;
    }

    /// <summary>Adds a handler to a screen's push/pop callbacks (the UIStackScreen's UnityEvents).</summary>
    static void On(string id, UnityAction pushStart = null, UnityAction pushEnd = null, UnityAction popStart = null, UnityAction popEnd = null)
    {
        // An id AddScreen has not registered throws KeyNotFoundException; null actions are
        // skipped, so one call can add to any subset of the four events.
        UIStackScreen entry = screens[id];
        if (pushStart != null) entry._onPushStartCallback.AddListener(pushStart);
        if (pushEnd != null) entry._onPushEndCallback.AddListener(pushEnd);
        if (popStart != null) entry._onPopStartCallback.AddListener(popStart);
        if (popEnd != null) entry._onPopEndCallback.AddListener(popEnd);
    }

    /// <summary>The seasons popup's button template: a ChangeSeasonButton with its texts, bar and reset button.</summary>
    static ChangeSeasonButton SeasonButtonTemplate(GameObject popup, KZSeasonPack pack, KZGenericDataSetScriptableObject generic,
        GameEvent onChangedSeason, RefIntScriptableObject resetRef)
    {
        GameObject template = Host.Make("ChangeSeasonButton", popup.transform);
        // Inactive, so it serves as buttonPrefab without showing in the popup.
        template.SetActive(false);
        GameObject resetGo = Host.Make("ResetButton", template.transform);
        var button = Host.Add<ChangeSeasonButton>(template, ("seasonPack", pack), ("button", Host.Add<Button>(template)),
            ("nameText", Label("Name", template)), ("completedText", Label("Completed", template)),
            ("totalText", Label("Total", template)), ("slashText", Label("Slash", template, "/")),
            ("sliderBack", Graphic<Image>("BarBack", template, Color.white)), ("sliderFront", Graphic<Image>("BarFront", template, Color.white)),
            ("fillSlider", Host.Add<Slider>(Host.Make("Bar", template.transform))), ("resetButton", Host.Add<Button>(resetGo)),
            ("_genericData", generic), ("OnChangedSeason", onChangedSeason), ("refInt", resetRef),
            ("activeColorScheme", Scheme(new Color(0.2f, 0.2f, 0.2f), new Color(0.9f, 0.2f, 0.2f))),
            ("expiredScheme", Scheme(new Color(0.5f, 0.5f, 0.5f), new Color(0.8f, 0.1f, 0.1f))),
            ("comingSoonColorScheme", Scheme(new Color(0.6f, 0.6f, 0.6f), new Color(0.6f, 0.6f, 0.6f))));
        // The template's own Button, created for the button field, calls OnClicked.
        template.GetComponent<Button>().onClick.AddListener(button.OnClicked);
        // Tap reuses the Button already on resetGo; the button's reset handler runs before
        // ResetConfirm is pushed.
        Tap(resetGo, null, "↺", button.OnResetPressed, () => manager.Push("ResetConfirm"));
        return button;
    }

    /// <summary>
    /// A colour scheme with the given title and red colours, each fill bar getting a new blank
    /// sprite.
    /// </summary>
    static FactzColorScheme Scheme(Color title, Color red)
    {
        var scheme = new FactzColorScheme();
        Host.Set(scheme, "titleColor", title);
        Host.Set(scheme, "redColor", red);
        Host.Set(scheme, "fillbarBack", Host.BlankSprite());
        Host.Set(scheme, "fillbarFront", Host.BlankSprite());
        return scheme;
    }

    static T Graphic<T>(string name, GameObject parent, Color color) where T : UnityEngine.UI.Graphic
    {
        // The child gets a RectTransform from Host.Make, then the graphic of type T and its
        // colour.
        T graphic = Host.Add<T>(Host.Make(name, parent.transform));
        graphic.color = color;
        return graphic;
    }

    /// <summary>A Text; with a key, its UIChangeTextOnEnable shows that in-game generic text.</summary>
    static Text Label(string name, GameObject parent, string text = "", string key = null)
    {
        Text label = Graphic<Text>(name, parent, Color.black);
        label.text = text;
        // Only a keyed label gets UIChangeTextOnEnable, which reads the static texts, so texts
        // must be set before any keyed label.
        if (key != null)
        {
            Host.Add<UIChangeTextOnEnable>(label.gameObject, ("data", texts), ("text", label), ("key", key));
        }
        return label;
    }

    /// <summary>A Button on the named object (created under parent) whose onClick runs the handlers.</summary>
    static Button Tap(string name, GameObject parent, string key, string text, params UnityAction[] onClick)
    {
        // The object is made under parent, then wired like any existing object.
        return Tap(Host.Make(name, parent.transform), key, text, onClick);
    }

    /// <summary>Its label shows the generic text for key, else the fixed text (an icon in Unity).</summary>
    static Button Tap(GameObject go, string key, string text, params UnityAction[] onClick)
    {
        // Host.Add returns a Button already on go, as on the reset buttons, instead of adding a
        // second one.
        Button button = Host.Add<Button>(go);
        // Handlers are added in argument order, which is the order onClick runs them.
        foreach (UnityAction action in onClick)
        {
            button.onClick.AddListener(action);
        }
        // A label is made only for a key or fixed text; with a key and no text it starts empty and
        // takes the key's text through UIChangeTextOnEnable.
        if (key != null || text != null)
        {
            Label("Label", go, text ?? "", key);
        }
        return button;
    }
}
