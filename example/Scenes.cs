// The host's part of the two scenes, which Unity would read from the scene files: the objects the
// scripts look up (shared/SCENES.md), with blank placeholder art, sounds and fonts, what the inspector
// sets, and the clips and animator states with their events.
using UnityEngine;

static class Scenes
{
    /// <summary>
    /// Each builder is handed to Host under the name Program.Main and the scripts load it by.
    /// </summary>
    public static void Register()
    {
        Host.AddScene("Loading", Loading);
        Host.AddScene("Soba", Soba);
    }

    /// <summary>
    /// The parent is set before the position, so position is local to the parent, or world when
    /// there is none; scale is set to one as well.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, Vector3 position = default(Vector3))
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = position;
        go.transform.localScale = Vector3.one;
        return go;
    }

    // Places an object at a screen point, depth units in front of the camera.
    static GameObject OnScreen(string name, GameObject parent, Camera camera, float x, float y, float depth)
    {
        GameObject go = Obj(name, parent);
        // Set as a world position after parenting: for the interface camera at z -20 looking along
        // +z, depth 10 puts the object at z -10.
        go.transform.position = camera.ScreenToWorldPoint(new Vector3(x, y, depth));
        return go;
    }

    static T With<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

    static Renderer Art(GameObject go, string material)
    {
        // Button passes its own name as the material name, so show prints a button's name as its
        // material.
        Renderer r = With<MeshRenderer>(go);
        r.material = new Material(material);
        return r;
    }

    static BoxCollider Box(GameObject go, float width, float height)
    {
        BoxCollider box = With<BoxCollider>(go);
        // A thin box, 0.1 deep, is enough for rays cast along z.
        box.size = new Vector3(width, height, 0.1f);
        return box;
    }

    // A button: art and a collider on the given layer.
    static GameObject Button(string name, GameObject parent, Camera camera, float x, float y, float depth, float size, int layer = 0)
    {
        GameObject go = OnScreen(name, parent, camera, x, y, depth);
        Art(go, name);
        Box(go, size, size);
        go.layer = layer;
        return go;
    }

    // A label: its text and, as the box its text is fitted into, a collider.
    static GameObject Label(string name, GameObject parent, string text, Vector3 position, float width = 1f, float height = 0.3f)
    {
        GameObject go = Obj(name, parent, position);
        TextMesh mesh = With<TextMesh>(go);
        mesh.text = text;
        // The size labels start from; AdjustFontSize only makes it smaller.
        mesh.characterSize = 0.01f;
        Art(go, "Font material");
        // A width of 0 leaves the label without a collider, so AdjustFontSize leaves its text and
        // size as they are.
        if (width > 0) Box(go, width, height);
        return go;
    }

    static AnimationClip Clip(float length, params object[] events)
    {
        AnimationClip clip = new AnimationClip { length = length };
        // Events come in pairs of time and function name: Clip(1f, 0.1f, "StartAnimation", 1f,
        // "EndAnimation") fires at 0.1 and 1 s. Times must be passed as floats such as 0.3f, since
        // the unboxing cast takes no ints or doubles.
        for (int i = 0; i < events.Length; i += 2)
            clip.AddEvent(new AnimationEvent { time = (float)events[i], functionName = (string)events[i + 1] });
        return clip;
    }

    static Animation Clips(GameObject go, params object[] namesAndClips)
    {
        Animation animation = With<Animation>(go);
        // Pairs of name and clip, in the opposite order from AddClip's arguments.
        for (int i = 0; i < namesAndClips.Length; i += 2) animation.AddClip((AnimationClip)namesAndClips[i + 1], (string)namesAndClips[i]);
        return animation;
    }

    static Camera NewCamera(string name, GameObject parent, Vector3 position, bool orthographic)
    {
        GameObject go = Obj(name, parent, position);
        Camera camera = With<Camera>(go);
        camera.orthographic = orthographic;
        return camera;
    }

    /// <summary>The loading screen, with the managers kept across loads.</summary>
    static void Loading()
    {
        // Tagged MainCamera, this camera is what Camera.main returns in the loading scene.
        NewCamera("Loading Camera", null, new Vector3(0, 0, -10), true).tag = "MainCamera";
        With<IntroLoading>(Obj("IntroLoading"));
        With<ZenvirixCMS>(Obj("CMS"));
        With<ZenvirixManager>(Obj("Manager"));

        GameObject fake = Obj("FakeLoading");
        With<FakeLoading>(fake);
        GameObject popup = Obj("Loading popup", fake);
        Art(Obj("Loading pozadina", popup), "Loading pozadina");
        Art(Obj("Loading logo", popup), "Loading logo");
        // The popup and its art are built under FakeLoading and start hidden.
        popup.SetActive(false);

        GameObject sounds = Obj("SoundManager");
        With<SoundManager>(sounds);
        // One AudioSource child per sound, named as the list gives them.
        foreach (string name in new[] { "SoundClick", "SoundShutter", "SoundStars", "SoundBuy", "SoundPopout", "SoundPoeni" })
            With<AudioSource>(Obj(name, sounds));
    }

    /// <summary>The room. Each camera looks along +z at its own part of the world, so a ray of one
    /// never reaches what another sees; labels and panels that nobody taps stand where no camera
    /// looks. Start runs in the order the scripts are built: the strip builds its items before
    /// MainClass opens the first category and LanguageManager sets their BUY labels, and
    /// Notifikacije checks last, when all it needs is there.</summary>
    static void Soba()
    {
        // Camera.main: the interface's orthographic camera, with the vertical list and the photo
        // view in its view.
        Camera ui = NewCamera("Camera interfejs", null, new Vector3(0, 0, -20), true);
        // The tag goes to the interface camera, not to the object named "Main Camera", so
        // Camera.main in this scene is this one.
        ui.tag = "MainCamera";
        // The strip is built first, and its script with it, so its Start runs before MainClass's.
        Strip(ui);

        // The doll, its stand and the camera that turns around it.
        GameObject holder = Obj("holder kamere", null, new Vector3(-6.25f, 26.9478f, 5.88f));
        // MainClass casts its tap rays through the camera on its own object, so the category
        // buttons below sit in this camera's view.
        Camera main = NewCamera("Main Camera", holder, Vector3.zero, false);
        main.fieldOfView = 18;
        With<MainClass>(main.gameObject);
        With<RotateGirl>(main.gameObject).thisCamera = main;

        Obj("HolderPozadine", null, new Vector3(-6.5f, 27.19028f, 40f));
        GameObject stand = Obj("Postolje", null, new Vector3(-6.5f, 26.05f, 30f));
        GameObject body = Obj("Devojka_Telo_Smooth_Renamed", stand);
        foreach (string part in new[] { "Grudi_Gore", "Stomak_Ledja_Gore", "Stomak_Ledja_Dole", "Kukovi_Guza", "Noga_Butina_Levo_Gore", "Noga_Butina_Desno_Gore", "Rame_Levo", "Rame_Desno" })
            Art(Obj(part, body), "Koza");
        foreach (string model in new[] { "Majica_1", "Majica_2", "Pantalone_1", "Suknja_1", "Haljina_1", "Haljina_2" })
        {
            // Models sit directly under the body, where MainClass finds each by item.model with
            // FindChild; they start hidden until the saved outfit puts them on.
            GameObject clothes = Obj(model, body);
            Art(clothes, model);
            clothes.SetActive(false);
        }
        // A separate object at the stand's place carries the doll's collider, 1.2 by 3; the body
        // and its parts have none.
        Box(Obj("DevojkaHolder", null, new Vector3(-6.5f, 26.05f, 30f)), 1.2f, 3f);

        string[] categories = { "Majice", "Pantalone", "Haljine" };
        // MainClass opens a category whose name matches the button tapped, so the buttons carry
        // the category names; they stand at screen x 70, y 800, 660 and 520.
        for (int i = 0; i < categories.Length; i++) Button(categories[i], main.gameObject, main, 70, 800 - 140 * i, 10, 0.25f);

        GameObject list = Obj("Lista predmeta", ui.gameObject, Vector3.zero);
        With<SkrolujPredmete>(list);
        // Three list buttons at screen x 650, y 800, 660 and 520, in the interface camera's view.
        for (int i = 0; i < 3; i++) Button("Item lista_" + i, list, ui, 650, 800 - 140 * i, 10, 0.8f);

        GameObject photo = Obj("PhoneCamera holder", ui.gameObject, new Vector3(0, 0, 10));
        GameObject phoneCamera = Obj("PhoneCamera", photo);
        Art(phoneCamera, "Kamera");
        With<PhoneCamera>(phoneCamera);

        Intro();
        Interface();
        Languages();
        // Kept across loads by its own Awake.
        With<Notifikacije>(Obj("Notifikacije"));
    }

    static void Intro()
    {
        // At x 1000 this camera looks at its own part of the world, clear of the others.
        Camera camera = NewCamera("Camera intro", null, new Vector3(1000, 0, -10), true);
        With<Intro>(camera.gameObject);
        GameObject root = Obj("Intro", null, new Vector3(1000, 0, 0));
        GameObject mask = Obj("intro maska", root);
        Animator animator = With<Animator>(mask);
        animator.AddState("Intro izlazi", Clip(1f, 0.1f, "StartAnimation", 1f, "EndAnimation"), "Start", 1);
        With<IntroAnimation>(mask);

        // Play's label is a child at the button's centre, and both sit on layer 9 with the other
        // intro buttons.
        GameObject play = Button("Interfejs splash ekran_1", root, camera, 360, 950, 10, 0.6f, 9);
        Label("Play", play, "Play", Vector3.zero);
        Button("Interfejs splash ekran_2", root, camera, 360, 820, 10, 0.6f, 9);
        // Button returns the button, so the label becomes its child.
        Label("RemoveAds", Button("Interfejs splash ekran_0.5", root, camera, 150, 300, 10, 0.6f, 9), "Remove ads", Vector3.zero);
        Label("Restore", Button("Interfejs splash ekran_0", root, camera, 570, 300, 10, 0.6f, 9), "Restore", Vector3.zero);
        GameObject language = OnScreen("ButtonLanguage", root, camera, 620, 1180, 10);
        // The button's sprite starts as "_en", the same name as the first flag.
        With<SpriteRenderer>(language).sprite = new Sprite("_en");
        Box(language, 0.6f, 0.6f);
        language.layer = 9;
    }

    static void Languages()
    {
        Camera camera = NewCamera("Jezici kamera", null, new Vector3(2000, -3.2f, -10), true);
        LanguageManager manager = With<LanguageManager>(camera.gameObject);
        manager.regularFont = new Font("Regular");
        manager.fallBackFont = new Font("Fallback");
        manager.koreanFont = new Font("Korean");
        GameObject panel = Obj("Jezici panel", Obj("Jezici", camera.gameObject));
        // A 0.5 s clip with no events.
        Clips(panel, "Language ulazi", Clip(0.5f));

        GameObject slider = Obj("Jezici slajder", null, new Vector3(2000, 0, 0));
        // Clear of the columns of Play, the studio button and ButtonLanguage, which Intro.Update
        // presses first when the scrolled list brings a flag over them.
        float x = 60;
        // The flags are named by their codes and stand at screen x 60, 260 and 460, 200 px apart,
        // at y 1050.
        foreach (string code in new[] { "_en", "_ar", "_kor" })
        {
            GameObject flag = OnScreen(code, slider, camera, x, 1050, 10);
            With<SpriteRenderer>(flag).sprite = new Sprite(code);
            Box(flag, 0.8f, 0.8f);
            flag.layer = 11;
            x += 200;
        }
    }

    /// <summary>The item strip at the bottom of the screen. HorizontalMultyScroll puts its column
    /// 0.34 left of Camera.main's right edge, and its camera starts the strip at the view's left
    /// edge.</summary>
    static void Strip(Camera ui)
    {
        // 5 * 720 / 1280 = 2.8125, the half-width of an orthographic view of size 5 on a 720 by
        // 1280 screen.
        const float itemSize = 1.2f, halfView = 5f * 720 / 1280;
        // With the interface camera at x 0, the column lies at 2.8125 - 0.34 = 2.4725.
        float column = ui.transform.position.x + halfView - 0.34f;
        // The camera goes to 2.4725 - 0.6 + 2.8125 = 4.685, so its left edge, at 1.8725, meets the
        // first item's left edge.
        GameObject parent = Obj("Scroll holder", null, new Vector3(column - itemSize / 2 + halfView, -1000, -10));
        Camera camera = NewCamera("scroll_Camera", parent, Vector3.zero, true);
        HorizontalMultyScroll scroll = With<HorizontalMultyScroll>(camera.gameObject);
        // The column sits 4.2 below the strip's camera, at y -1004.2.
        scroll.listScrollsGameObject.Add(Obj("Kolona", null, new Vector3(column, -1004.2f, 0)));
        scroll.sizePoolOfScroll = 6;
        // The strip follows the finger one to one, then glides on.
        scroll.forcePower = 1;

        // The prefab stands at y -3000, out of every camera's view.
        GameObject item = Obj("Predmet", null, new Vector3(0, -3000, 0));
        item.transform.localScale = new Vector3(itemSize, itemSize, 1);
        Art(item, "Predmet");
        With<BoxCollider>(item);
        With<QuadItem>(item);
        // Price labels of width 0 get no collider and keep their size.
        Label("Cena spustena", item, string.Empty, new Vector3(0, -0.3f, -0.1f), 0);
        Label("Cena", item, string.Empty, new Vector3(0, -0.4f, -0.1f), 0);
        GameObject buy = Obj("BUY", item, new Vector3(0, 0, -0.2f));
        Art(buy, "BUY");
        With<Buy>(buy);
        // The hide clip fires SklanjaSeAnimacijaGotova at its very end, 0.3 s.
        Clips(buy, "BUY izlazi", Clip(0.3f), "Buy se sklanja", Clip(0.3f, 0.3f, "SklanjaSeAnimacijaGotova"));
        Label("BUY tekst", buy, "Buy", Vector3.zero, 0);
        With<ParticleSystem>(Obj("coins buy", item));
        Art(Obj("Kartica pokloni_1", item), "Kartica pokloni");
        scroll.prefabItem = item;
    }

    /// <summary>Labels, panels and popups.</summary>
    static void Interface()
    {
        // Everything here stands at y 5000, where no camera looks.
        GameObject ui = Obj("Interfejs", null, new Vector3(0, 5000, 0));
        Label("Money", ui, "0", new Vector3(-2, 4, 0));
        Label("Free coins tekst", ui, "Free coins", new Vector3(-1, 4, 0));
        Label("Collect", ui, "Collect", new Vector3(0, 4, 0), 0.8f);
        Label("Share tekst", Obj("ShareButton", ui, new Vector3(1, 4, 0)), "Share", Vector3.zero, 0.8f);
        Label("WatchVideoIText", ui, "Watch Video", new Vector3(2, 4, 0));
        Label("WatchVideoAText", ui, "Watch Video", new Vector3(3, 4, 0));

        GameObject daily = Obj("Claim money_2", ui, new Vector3(0, 3, 0));
        With<DailyRewards>(daily);
        Clips(daily, "Colect coins sialzi", Clip(0.5f));
        Label("Claim money_0 tekst", Obj("Claim money_0", daily), "100", Vector3.zero, 0.5f);
        // Its collider starts disabled.
        Box(Obj("Claim money_1", daily), 1f, 0.4f).enabled = false;
        With<ParticleSystem>(Obj("coins collected", daily));
        With<ParticleSystem>(Obj("Plusici", ui));

        GameObject shop = Obj("InApp1", ui, new Vector3(0, 2, 0));
        With<InApp1>(shop);
        Box(shop, 4f, 3f);
        // The clip starts with CloseEvent and ends with OpenEvent: showInApp(true) plays it
        // forward from 0, and showInApp(false) plays it backward from 0.9999.
        Clips(shop, "Inapp izlazi", Clip(0.5f, 0f, "CloseEvent", 0.5f, "OpenEvent"));
        for (int i = 0; i < 3; i++)
            Label("InAppGet_Button" + i + " tekst", Obj("InAppGet_Button" + i, shop, new Vector3(i - 1, 0, 0)), "Free coins", Vector3.zero, 0.8f, 0.25f);

        GameObject gifts = Obj("Pokloni", ui, new Vector3(0, 0, 0));
        With<Pokloni>(gifts);
        // The same clip name as the shop's, which ResetCategory plays forward from 0; here it has
        // only OpenEvent, at 0.
        Clips(gifts, "Inapp izlazi", Clip(0.5f, 0f, "OpenEvent"));
        for (int i = 1; i <= 3; i++) Art(Obj("Item" + i, gifts, new Vector3(i - 2, 0, 0)), "Item" + i);
        // The card's renderer starts disabled.
        Art(Obj("Kartica pokloni_0", gifts, new Vector3(0, -1, 0)), "Sat").enabled = false;
        Label("textGore", gifts, string.Empty, new Vector3(0, 1, 0), 1.5f);
        Label("textDole", gifts, string.Empty, new Vector3(0, -0.5f, 0), 1.5f);

        GameObject messages = Obj("SystemMessaging", ui, new Vector3(0, -2, 0));
        With<SystemMessaging>(messages);
        GameObject notice = Obj("Poruka", messages);
        With<Animator>(notice).AddState("SystemMesage", Clip(2f), null, 0);
        Label("Poruka tekst", notice, string.Empty, Vector3.zero, 2f);

        GameObject flash = Obj("Blic", ui, new Vector3(0, -3, 0));
        With<Animator>(flash).AddState("Blic", Clip(0.3f, 0.3f, "startBlic"), "Start", 1);
        With<Blic>(flash);

        Art(Obj("CameraPlay", ui, new Vector3(-1, -4, 0)), "CameraPlay");
        Art(Obj("Interfejs splash ekran_6", ui, new Vector3(0, -4, 0)), "Promeni kameru");
        GameObject glow = Obj("Main Camera2", ui, new Vector3(1, -4, 0));
        // A looping 1 s clip, played at once.
        Clips(glow, "Main Camera2 svetli", new AnimationClip { length = 1f, wrapMode = WrapMode.Loop }).Play();

        With<FacebookManager>(Obj("FacebookManager"));
        Art(Obj("LikeFacebook", ui, new Vector3(2, -4, 0)), "LikeFacebook");

        GameObject reset = Obj("ResetDugmici", ui, new Vector3(3, -4, 0));
        With<ResetDugmici>(reset);
        Clips(reset, "Reset idugmici izlaze", Clip(0.3f, 0f, "DisableResetButton"));

        // One fixed line of Arabic letters and a run of digits, given to all three Arabic text
        // components.
        const string arabic = "مرحبا بكم في اللعبة 2024";
        GameObject text3d = Obj("Arapski tekst", ui, new Vector3(0, -5, 0));
        // The TextMesh and its material are added before the component that writes the text.
        With<TextMesh>(text3d).characterSize = 0.01f;
        Art(text3d, "Font material");
        With<Fix3dTextCS>(text3d).text = arabic;
        GameObject guiText = Obj("Arapski GUI tekst", ui, new Vector3(0, -6, 0));
        // The GUIText comes before the component that sets its text.
        With<GUIText>(guiText);
        With<FixGUITextCS>(guiText).text = arabic;
        GameObject example = Obj("Arapski primer", ui, new Vector3(0, -7, 0));
        With<GUIText>(example);
        With<SetArabicTextExample>(example).text = arabic;
    }
}
