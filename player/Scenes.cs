// The host's scenes: what the engine would load from scene files is built here in code from the
// game's own classes. Scene 0 holds the loading screen; "BG" holds the title screen and the hospital.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    public static class Scenes
    {
        /// <summary>The hospital of the last "BG" built (the tests reach its objects through it).</summary>
        public static Hospital Hospital { get; private set; }

        /// <summary>
        /// Pairs each scene index with its name and builder: index 0 is "Loader" (BuildLoader) and
        /// index 1 is "BG" (BuildBG). A scene requested before this call has no builder registered
        /// for it.
        /// </summary>
        public static void Register()
        {
            SceneManager.RegisterScene(0, "Loader", BuildLoader);
            SceneManager.RegisterScene(1, "BG", BuildBG);
        }

        /// <summary>
        /// Both scenes get their camera here. The "MainCamera" tag is what Camera.main looks up. An
        /// orthographicSize of 5 gives a view 10 world units tall when the camera is orthographic.
        /// </summary>
        static Camera MainCamera(Transform parent, Vector3 position)
        {
            GameObject go = Make.Node("Main Camera", parent, position, typeof(Camera), typeof(AudioListener));
            go.tag = "MainCamera";
            go.GetComponent<Camera>().orthographicSize = 5f;
            return go.GetComponent<Camera>();
        }

        /// <summary>
        /// The camera sits at z -10 on the origin, and the progress sprite is a child of the
        /// LevelLoader object. The LevelLoader gets the sprite's renderer as m_Progress, so that
        /// field is set before the scene is used.
        /// </summary>
        static void BuildLoader()
        {
            MainCamera(null, new Vector3(0f, 0f, -10f));
            GameObject loader = Make.Node("Loader", null, typeof(LevelLoader));
            GameObject bar = Make.Node("Progress", loader.transform);
            SpriteRenderer r = Make.Sprite(bar, 2f);
            // A new Material is made on every build, so each load of scene 0 has its own material
            // instance for the progress shader.
            r.sharedMaterial = new Material(Shader.Find("Loading/Progress"));
            loader.GetComponent<LevelLoader>().m_Progress = r;
            // The services object outlives scene loads, so reloading scene 0 finds it by name and
            // skips the build. A second copy would run its Awake methods again and replace the
            // static m_Instance fields that AdsController and AdsInitialize set.
            if (Make.Find("Services") == null) BuildServices();
        }

        /// <summary>The app's services, kept for the whole run (scene 0 comes back on Reload, they do not):
        /// the store, the ads, the cross-promotion video and the rate prompt.</summary>
        static void BuildServices()
        {
            // All five service components share this one object. Its children, the canvas, the
            // video image and the rate prompt, hang under it and so persist with it.
            GameObject services = Make.Node("Services", null, typeof(IAP), typeof(AdsController),
                typeof(AdsInitialize), typeof(CrossPromoteVideo), typeof(RateAndReview));
            // DontDestroyOnLoad acts only on a root object. This object has a null parent, which
            // makes it one.
            UnityEngine.Object.DontDestroyOnLoad(services);
            // This is the rotation that GetAdType reads. The counts total 5, so m_AdIndex 0 to 4
            // gives IRONSOURCE, IRONSOURCE, CROSSPROMO, KIDOZ, SUPERAWESOME. Index 5 is 5 % 5 = 0,
            // which is IRONSOURCE again.
            services.GetComponent<AdsInitialize>().m_Data.m_Data = new List<AdsInitialize.AdNetwork>
            {
                new AdsInitialize.AdNetwork { m_Name = "IRONSOURCE", m_Count = 2 }, new AdsInitialize.AdNetwork { m_Name = "CROSSPROMO", m_Count = 1 },
                new AdsInitialize.AdNetwork { m_Name = "KIDOZ", m_Count = 1 }, new AdsInitialize.AdNetwork { m_Name = "SUPERAWESOME", m_Count = 1 }
            };
            Transform canvas = Make.UI("Canvas", services.transform, Vector3.zero, typeof(Canvas)).transform;
            // The video image starts inactive and is handed to CrossPromoteVideo as m_Video.
            GameObject video = Make.UI("CrossPromoteVideo", canvas, Vector3.zero, typeof(Image));
            video.SetActive(false);
            services.GetComponent<CrossPromoteVideo>().m_Video = video;
            BuildRatePrompt(services.transform, services.GetComponent<RateAndReview>());
        }

        /// <summary>
        /// The whole scene hangs under one "BG" root: camera, canvas, remote config object,
        /// hospital and title.
        /// </summary>
        static void BuildBG()
        {
            Transform root = Make.Node("BG", null).transform;
            // The camera is placed at x 9, y 5, the same x and y that Title gives the intro
            // background.
            Camera camera = MainCamera(root, new Vector3(9f, 5f, -10f));
            // Only the duration, 1 second, is set on the camera's TweenPosition; its from and to
            // are left as they are.
            Make.Tween<TweenPosition>(camera.gameObject, 1f);
            Transform canvas = Make.UI("Canvas", root, Vector3.zero, typeof(Canvas)).transform;
            // Canvas children draw in creation order, later ones on top. The fader comes first,
            // then the KidLock, GrownUps and MoreApps panels, then the notification that Title
            // adds.
            GameObject fader = Make.UI("Fader", canvas, Vector3.zero, typeof(Fader));
            GameObject fade = Make.UI("Image", fader.transform, Vector3.zero, typeof(Image));
            fade.GetComponent<Image>().color = Color.black;
            // The black fade image gets a 0.4 s TweenTextColor.
            Make.Tween<TweenTextColor>(fade, 0.4f);

            BuildPanels(canvas);
            Make.Node("RemoteConfig", root, typeof(InitRemoteConfigBase));

            // The hospital has to exist before Title.Build, which reads its m_Game and
            // m_AppScript.
            Hospital = new Hospital(root, camera);
            Title.Build(root, canvas, Hospital);
            // The game objects start inactive, so the title is what shows. Intro holds the same
            // object as its m_Game.
            Hospital.m_Game.SetActive(false);
        }

        /// <summary>The rate prompt's own canvas: the first step's yes and no buttons and its fader.</summary>
        static void BuildRatePrompt(Transform parent, RateAndReview rate)
        {
            // This object becomes rate.m_Root and holds the prompt's own canvas.
            GameObject rateRoot = Make.Node("Rate", parent);
            Transform canvas = Make.UI("Canvas", rateRoot.transform, Vector3.zero, typeof(Canvas)).transform;
            GameObject step = Make.UI("Rate step 1", canvas, Vector3.zero, typeof(Image));
            // Step 1 gets a 0.3 s TweenScale and starts inactive, as does the fader below.
            Make.Tween<TweenScale>(step, 0.3f);
            // Yes sits at x -150 and No at x 150, both 100 units below the step's center.
            Make.Button("YesButton", step.transform, new Vector3(-150f, -100f, 0f));
            Make.Button("NoButton", step.transform, new Vector3(150f, -100f, 0f));
            step.SetActive(false);
            GameObject fader = Make.UI("Fader", canvas, Vector3.zero, typeof(Image));
            Make.Tween<TweenTextColor>(fader, 0.3f);
            fader.SetActive(false);
            rate.m_Root = rateRoot;
            // Along with m_IsFree, the component gets an empty LocalizedText array rather than
            // null.
            rate.m_IsFree = true;
            rate.m_TranslateText = new LocalizedText[0];
        }

        /// <summary>The title's overlays: the grown-up gate, the grown-ups panel, more apps, the banner.</summary>
        static void BuildPanels(Transform canvas)
        {
            // The gate panel holds a question text, an answer text, ten digit buttons and a close
            // button.
            KidLock kidLock = Make.UI("KidLock", canvas, Vector3.zero, typeof(KidLock)).GetComponent<KidLock>();
            kidLock.m_Panel = Make.UI("Panel", kidLock.transform, Vector3.zero, typeof(Image));
            kidLock.m_Question = Make.UI("Question", kidLock.m_Panel.transform, new Vector3(0f, 200f, 0f), typeof(Text)).GetComponent<Text>();
            kidLock.m_Answer = Make.UI("Answer", kidLock.m_Panel.transform, new Vector3(0f, 100f, 0f), typeof(Text)).GetComponent<Text>();
            kidLock.m_Digits = new Button[10];
            // The digits sit in one row 100 apart. Digit0 is at x -450 and Digit9 at -450 + 9 *
            // 100 = 450, so the row is centered on the panel.
            for (int i = 0; i < 10; i++)
                kidLock.m_Digits[i] = Make.Button("Digit" + i, kidLock.m_Panel.transform, new Vector3(-450f + i * 100f, -100f, 0f));
            kidLock.m_CloseButton = Make.Button("Close", kidLock.m_Panel.transform, new Vector3(500f, 300f, 0f));
            // Each panel starts hidden while its component stays active holding it as m_Panel; the
            // same goes for GrownUps and MoreApps.
            kidLock.m_Panel.SetActive(false);

            GrownUps grownUps = Make.UI("GrownUps", canvas, Vector3.zero, typeof(GrownUps)).GetComponent<GrownUps>();
            grownUps.m_Panel = Make.UI("Panel", grownUps.transform, Vector3.zero, typeof(Image));
            grownUps.m_CloseButton = Make.Button("Close", grownUps.m_Panel.transform, new Vector3(500f, 300f, 0f));
            // Text i is placed at y 250 - 60i, so Title sits at 250 and Instructions (i = 8) at
            // 250 - 480 = -230.
            string[] parts = { "Title", "Content", "Content2", "HowToPlay1", "HowToPlay2", "HowToPlay3", "HowToPlay4", "Footer", "Instructions" };
            grownUps.m_Texts = new Text[parts.Length];
            for (int i = 0; i < parts.Length; i++)
                grownUps.m_Texts[i] = Make.UI(parts[i], grownUps.m_Panel.transform, new Vector3(0f, 250f - i * 60f, 0f), typeof(Text)).GetComponent<Text>();
            // Language, Title, Content, Content2, HowToPlay1 to 4, Footer, Instructions: one entry for each language the game ships.
            string[][] languages =
            {
                new[] { "en", "For grown-ups", "A hospital to explore: four floors, an elevator and many rooms.",
                    "No rules and no scores: children play as they like.", "Drag characters and objects with a finger.",
                    "Drop items on a character to put them on.", "Tap devices, doors and drawers to switch them.",
                    "Use the elevator buttons to change floor.", "Purchases are behind a grown-up question.", "Tap the cross to close." },
                new[] { "fr", "Pour les parents", "Un hôpital à explorer : quatre étages, un ascenseur et de nombreuses pièces.",
                    "Pas de règles ni de score : les enfants jouent comme ils veulent.", "Fais glisser les personnages et les objets avec un doigt.",
                    "Dépose un objet sur un personnage pour le lui mettre.", "Touche les appareils, les portes et les tiroirs pour les actionner.",
                    "Utilise les boutons de l'ascenseur pour changer d'étage.", "Les achats sont protégés par une question pour les parents.", "Touche la croix pour fermer." },
                new[] { "de", "Für Erwachsene", "Ein Krankenhaus zum Entdecken: vier Etagen, ein Aufzug und viele Räume.",
                    "Keine Regeln und keine Punkte: Kinder spielen, wie sie möchten.", "Ziehe Figuren und Gegenstände mit dem Finger.",
                    "Lege Gegenstände auf eine Figur, um sie ihr anzuziehen.", "Tippe auf Geräte, Türen und Schubladen, um sie zu bedienen.",
                    "Benutze die Aufzugknöpfe, um die Etage zu wechseln.", "Käufe sind durch eine Frage für Erwachsene geschützt.", "Tippe auf das Kreuz, um zu schließen." },
                new[] { "it", "Per i grandi", "Un ospedale da esplorare: quattro piani, un ascensore e tante stanze.",
                    "Niente regole né punteggi: i bambini giocano come vogliono.", "Trascina personaggi e oggetti con un dito.",
                    "Lascia gli oggetti su un personaggio per farglieli indossare.", "Tocca apparecchi, porte e cassetti per azionarli.",
                    "Usa i pulsanti dell'ascensore per cambiare piano.", "Gli acquisti sono protetti da una domanda per i grandi.", "Tocca la croce per chiudere." },
                new[] { "pt", "Para adultos", "Um hospital para explorar: quatro andares, um elevador e muitas salas.",
                    "Sem regras nem pontos: as crianças brincam como quiserem.", "Arraste personagens e objetos com um dedo.",
                    "Solte objetos sobre um personagem para vesti-los.", "Toque em aparelhos, portas e gavetas para usá-los.",
                    "Use os botões do elevador para mudar de andar.", "As compras ficam atrás de uma pergunta para adultos.", "Toque no X para fechar." },
                new[] { "ru", "Для взрослых", "Больница, которую можно исследовать: четыре этажа, лифт и много комнат.",
                    "Без правил и без очков: дети играют как хотят.", "Перетаскивайте персонажей и предметы пальцем.",
                    "Положите предмет на персонажа, чтобы надеть его.", "Нажимайте на приборы, двери и ящики, чтобы включать их.",
                    "Кнопки лифта переносят на другой этаж.", "Покупки защищены вопросом для взрослых.", "Нажмите на крестик, чтобы закрыть." },
                new[] { "es", "Para adultos", "Un hospital para explorar: cuatro plantas, un ascensor y muchas salas.",
                    "Sin reglas ni puntos: los niños juegan como quieren.", "Arrastra personajes y objetos con un dedo.",
                    "Suelta objetos sobre un personaje para ponérselos.", "Toca aparatos, puertas y cajones para usarlos.",
                    "Usa los botones del ascensor para cambiar de planta.", "Las compras están protegidas por una pregunta para adultos.", "Toca la cruz para cerrar." },
            };
            // Each row is read by position: l[0] is the language code and l[1] to l[9] follow the
            // nine names in parts. A row shorter than ten entries makes the indexer throw
            // IndexOutOfRangeException.
            foreach (string[] l in languages)
                grownUps.m_Languages.Add(new GrownUpLanguage
                {
                    Language = l[0], Title = l[1], Content = l[2], Content2 = l[3], HowToPlay1 = l[4], HowToPlay2 = l[5],
                    HowToPlay3 = l[6], HowToPlay4 = l[7], Footer = l[8], Instructions = l[9]
                });
            grownUps.m_Panel.SetActive(false);

            // More apps uses the same pattern: a hidden panel with a close button at (500, 300).
            MoreAppsIOS moreApps = Make.UI("MoreApps", canvas, Vector3.zero, typeof(MoreAppsIOS)).GetComponent<MoreAppsIOS>();
            moreApps.m_Panel = Make.UI("Panel", moreApps.transform, Vector3.zero, typeof(Image));
            moreApps.m_CloseButton = Make.Button("Close", moreApps.m_Panel.transform, new Vector3(500f, 300f, 0f));
            moreApps.m_Panel.SetActive(false);
        }
    }

    /// <summary>The title screen: Intro with its buttons, the floor picker, logo and background tweens.</summary>
    public static class Title
    {
        /// <summary>
        /// Intro and the app script are linked both ways. Intro gets m_App, and m_AppScript gets
        /// the intro object as m_Intro. The hospital must therefore be built first.
        /// </summary>
        public static void Build(Transform root, Transform canvas, Hospital hospital)
        {
            GameObject introObject = Make.Node("Intro", root, typeof(Intro));
            Intro intro = introObject.GetComponent<Intro>();
            intro.m_Game = hospital.m_Game;
            intro.m_Intro = introObject;
            intro.m_App = hospital.m_AppScript;
            hospital.m_AppScript.m_Intro = introObject;
            intro.m_ButtonSound = Make.Clip("Button");
            // The notification is parented to the scene canvas at y 480, not to the intro's own
            // GUI canvas.
            intro.m_Notification = Make.UI("Notification", canvas, new Vector3(0f, 480f, 0f), typeof(CustomPushNotificationOpen)).GetComponent<CustomPushNotificationOpen>();
            intro.m_Notification.m_Banner = Make.UI("Banner", intro.m_Notification.transform, Vector3.zero, typeof(Image));

            GameObject background = Make.Node("Background", introObject.transform, new Vector3(9f, 5f, 5f));
            Make.Sprite(background, 20f);
            // Over 0.6 s the background scales from 1 to 1.3 and moves 2 units down, from local
            // (9, 5, 5) to (9, 3, 5). The from value is read from the position set on the node
            // just above.
            intro.m_BackgroundScale = Make.Tween<TweenScale>(background, 0.6f);
            intro.m_BackgroundScale.from = Vector3.one;
            intro.m_BackgroundScale.to = Vector3.one * 1.3f;
            intro.m_BackgroundPosition = Make.Tween<TweenLocalPosition>(background, 0.6f);
            intro.m_BackgroundPosition.from = background.transform.localPosition;
            intro.m_BackgroundPosition.to = background.transform.localPosition + new Vector3(0f, -2f, 0f);

            GameObject logo = Make.Node("Logo", introObject.transform, new Vector3(9f, 7.5f, 0f));
            Make.Sprite(logo, 4f);
            Make.Node("HospitalLiteSign", logo.transform);
            // The logo rises 4 units, from local (9, 7.5, 0) to (9, 11.5, 0), in the same 0.6 s.
            intro.m_LogoPosition = Make.Tween<TweenLocalPosition>(logo, 0.6f);
            intro.m_LogoPosition.from = logo.transform.localPosition;
            intro.m_LogoPosition.to = logo.transform.localPosition + new Vector3(0f, 4f, 0f);
            // Both shadows sit at (9, 7.3, 0.1), just below the logo and 0.1 behind it. Each fades
            // from alpha 0.5 to 0 over 0.6 s.
            intro.m_LogoShadow = Shadow("LogoShadow", introObject.transform);
            intro.m_LiteShadow = Shadow("LiteShadow", introObject.transform);

            Transform gui = Make.UI("GUI", introObject.transform, Vector3.zero, typeof(Canvas)).transform;
            intro.m_GUI = gui.gameObject;
            Transform playScale = Make.UI("PlayScale", gui, Vector3.zero).transform;
            intro.m_PlayButton = Make.Button("Play", playScale, Vector3.zero);
            // The first TweenScale hides the button when the floors come in; the press feedback
            // drives the last one.
            TweenScale hide = intro.m_PlayButton.GetComponent<TweenScale>();
            hide.from = Vector3.one;
            hide.to = Vector3.zero;
            // This tween is added only after hide was fetched, so the GetComponent above cannot
            // have returned it.
            Make.Tween<TweenScale>(intro.m_PlayButton.gameObject, 0.1f);

            // MoreApps and GrownUps slide 240 units in from the left edge, from x -120 to x 120.
            // Reload comes in from the right, from x 2040 to x 1800, and Back slides in at y 960.
            intro.m_MoreAppsButton = SlideButton("MoreApps", gui, new Vector3(-120f, 120f, 0f), new Vector3(120f, 120f, 0f));
            intro.m_GrownUpsButton = SlideButton("GrownUps", gui, new Vector3(-120f, 260f, 0f), new Vector3(120f, 260f, 0f));
            intro.m_ReloadButton = SlideButton("Reload", gui, new Vector3(2040f, 120f, 0f), new Vector3(1800f, 120f, 0f));
            intro.m_BackButton = SlideButton("Back", gui, new Vector3(-120f, 960f, 0f), new Vector3(120f, 960f, 0f));
            // Reload gets no label. The other four use their button name as the text key.
            foreach (Button b in new[] { intro.m_PlayButton, intro.m_MoreAppsButton, intro.m_GrownUpsButton, intro.m_BackButton })
                Label(b.transform, b.name);
            // The sign over the floor picker comes in the device language's art.
            LocalizedSprite sign = Make.UI("Sign", gui, new Vector3(960f, 1000f, 0f), typeof(Image), typeof(LocalizedSprite)).GetComponent<LocalizedSprite>();
            // Each of the seven languages in the GrownUps table gets a sprite, all of them blank
            // here.
            sign.sprite_en = Make.Blank(); sign.sprite_fr = Make.Blank(); sign.sprite_it = Make.Blank(); sign.sprite_de = Make.Blank();
            sign.sprite_ru = Make.Blank(); sign.sprite_pt = Make.Blank(); sign.sprite_es = Make.Blank();

            Transform levels = Make.UI("Levels", gui, Vector3.zero).transform;
            // The floor picker starts inactive under the GUI canvas.
            levels.gameObject.SetActive(false);
            intro.m_FloorButtons = new List<Intro.FloorButtons>();
            // Floor i's row sits at y 150 + 180i, so 330, 510, 690 and 870 for floors 1 to 4. Left
            // buttons sit at x 700 and right buttons at x 1220.
            for (int i = 1; i <= 4; i++)
            {
                intro.m_FloorButtons.Add(new Intro.FloorButtons
                {
                    m_LeftButton = FloorButton("Floor" + i + "_Left", levels, new Vector3(700f, 150f + i * 180f, 0f)),
                    m_RightButton = FloorButton("Floor" + i + "_Right", levels, new Vector3(1220f, 150f + i * 180f, 0f))
                });
            }
        }

        /// <summary>A button's text, shown in the device language.</summary>
        public static LocalizedText Label(Transform button, string key)
        {
            // The label is a child of the button carrying both Text and LocalizedText, and
            // m_TextKey is the string passed in.
            LocalizedText l = Make.UI("Label", button, Vector3.zero, typeof(Text), typeof(LocalizedText)).GetComponent<LocalizedText>();
            l.m_TextKey = key;
            return l;
        }

        static TweenSpriteColor Shadow(string name, Transform parent)
        {
            // z 0.1 places the shadow behind the logo, which sits at z 0.
            GameObject go = Make.Node(name, parent, new Vector3(9f, 7.3f, 0.1f));
            Make.Sprite(go, 4f).color = new Color(0f, 0f, 0f, 0.5f);
            TweenSpriteColor t = Make.Tween<TweenSpriteColor>(go, 0.6f);
            t.from = new Color(0f, 0f, 0f, 0.5f);
            t.to = new Color(0f, 0f, 0f, 0f);
            return t;
        }

        /// <summary>A button that slides in from off screen (Play(true)) and back out (Play(false)).</summary>
        static Button SlideButton(string name, Transform parent, Vector3 hidden, Vector3 shown)
        {
            // The button is created at its hidden position, and that same point is the tween's
            // from value.
            Button b = Make.Button(name, parent, hidden);
            TweenAnchorPosition t = Make.Tween<TweenAnchorPosition>(b.gameObject, 0.4f);
            t.from = hidden;
            t.to = shown;
            return b;
        }

        static GameObject FloorButton(string name, Transform parent, Vector3 position)
        {
            // EventTrigger takes the floor button's input, and a 0.1 s TweenScale is added for it.
            // The Locked and Unlocked child images are both created active.
            GameObject go = Make.UI(name, parent, position, typeof(Image), typeof(EventTrigger));
            Make.Tween<TweenScale>(go, 0.1f);
            Make.UI("Locked", go.transform, Vector3.zero, typeof(Image));
            Make.UI("Unlocked", go.transform, Vector3.zero, typeof(Image));
            return go;
        }
    }
}
