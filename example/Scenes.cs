// The host's part: the game's scenes in code, in build order, holding only the objects and the
// fields that the scripts use, as Unity's scene files and serializer would fill them.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene in code. Register lists the builders in build order, and each builder creates
/// its objects and fills the script fields they read.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// groundLayer objects feed airTimeMask, so touching them stops air time; barLayer is the only
    /// layer in grabMask.
    /// </summary>
    private const int groundLayer = 8, barLayer = 9;
    /// <summary>
    /// The order matters. Index 0 is the root, the joint and plate-part IDs index into this array,
    /// and jump_bone must come last because Game_LM's allowJump leaves the last child kinematic.
    /// </summary>
    private static readonly string[] partNames = { "root_spine", "spine", "head", "l_arm1", "l_arm2", "r_arm1", "r_arm2", "l_leg1", "l_leg2", "r_leg1", "r_leg2", "jump_bone" };
    /// <summary>
    /// Local (x, y) of each part, at the same index as in partNames.
    /// </summary>
    private static readonly float[,] partPositions = { { 0f, 0f }, { 0f, 0.5f }, { 0f, 1f }, { -0.2f, 0.6f }, { -0.2f, 1.2f }, { 0.2f, 0.6f }, { 0.2f, 1.2f }, { -0.15f, -0.4f }, { -0.15f, -0.9f }, { 0.15f, -0.4f }, { 0.15f, -0.9f }, { 0f, -1.2f } };
    // Each level's task: whether the plate must be touched, by which parts, and the flips it needs.
    private static readonly (bool plate, int[] plateParts, int backflips, int frontflips)[] tasks =
    {
        (true, new[] { 8, 10 }, 0, 0), (true, new[] { 8, 10 }, 0, 0), (true, new[] { 7, 8, 9, 10 }, 0, 0),
        (false, new int[0], 2, 0), (false, new int[0], 0, 1), (false, new int[0], 3, 0)
    };

    /// <summary>
    /// A builder's position in the list is its build index: 0 is the menu, 1–5 are SandboxLevel0–4
    /// and 6–11 are Level0–5. Clear keeps a second call from adding duplicate entries.
    /// </summary>
    public static void Register()
    {
        Player.scenes.Clear();
        Player.scenes.Add(("Menu", Menu));
        // Copying i into id gives each lambda its own value instead of the loop's final one.
        for (int i = 0; i < 5; i++) { int id = i; Player.scenes.Add(("SandboxLevel" + id, () => Sandbox(id))); }
        for (int i = 0; i < 6; i++) { int id = i; Player.scenes.Add(("Level" + id, () => Level(id))); }
    }

    private static void Menu()
    {
        MainCamera(null);
        var menu = Obj("MenuManager", null, typeof(AudioSource), typeof(MenuManager)).GetComponent<MenuManager>();
        menu.coinsText = Add<Text>("coins");
        menu.mainMenuAnimator = Add<Animator>("MainMenu");
        menu.buySound = Sound("buy");
        // The length of this array sets the number of sandbox levels and buttons, five here, to
        // match the five sandbox scenes.
        int[] costs = { 0, 300, 600, 1000, 1500 };
        menu.levels = costs.Select(cost => new MenuManager.Level { cost = cost }).ToArray();
        menu.levelButtons = costs.Select((cost, i) =>
        {
            // Each sandbox button gets a name text and a Lock child.
            GameObject button = Button("SandboxButton" + i, null);
            Add<Text>("sandbox-level-name-" + (i + 1), button.transform);
            Obj("Lock" + i, button.transform);
            return button;
        }).ToArray();
        menu.levelButtonsLM = Enumerable.Range(0, 6).Select(i => Button("LevelButton" + i, null)).ToArray();
        foreach (GameObject button in menu.levelButtonsLM) button.GetComponent<Button>().interactable = false;
        // Nothing keeps a reference to these buttons, but they can still be found by name, as
        // Program's commands do with GameObject.Find.
        foreach (string key in new[] { "level-mode", "sandbox-mode", "back-1", "back-2", "Unlock", "english", "russian" }) Button(key, null);

        LanguagesManager translator = Player.Prefab(Add<LanguagesManager>("Translator"));
        // The fonts differ only by name.
        translator.englishFont = new Font { name = "english" };
        translator.russianFont = new Font { name = "russian" };
        menu._translator = translator.transform;

        ChallengesHolder challenger = Player.Prefab(Add<ChallengesHolder>("Challenger"));
        challenger.challenges = new[]
        {
            Task(Challenge.ChallengeType.total, Challenge.ChallengeStat.backflips, 2, 50),
            Task(Challenge.ChallengeType.oneJump, Challenge.ChallengeStat.airTime, 3, 100),
            Task(Challenge.ChallengeType.total, Challenge.ChallengeStat.score, 300, 150),
            Task(Challenge.ChallengeType.oneJump, Challenge.ChallengeStat.frontflips, 2, 200)
        };
        menu._challenger = challenger.transform;

        AdManager ads = Add<AdManager>("AdvertismentManager");
        ads.coins = Obj("presentCoins", ads.transform, typeof(Animator), typeof(AudioSource), typeof(Text)).GetComponent<Animator>();
        ads.coins.GetComponent<AudioSource>().clip = Sound("buy");
        menu._admanager = Player.Prefab(ads).transform;

        Obj("MenuStickman", null, typeof(Rigidbody2D), typeof(MenuStickman));
    }

    private static void Sandbox(int id)
    {
        var game = Obj("Game", null, typeof(AudioSource), typeof(Game)).GetComponent<Game>();
        GameObject[] parts = Figure(typeof(StickPart), game);
        // Only the bar in sandbox 4 sits on barLayer, so it is the only thing that can be grabbed.
        game.grabMask = 1 << barLayer;
        game.grabers = new[] { Obj("l_hand", parts[4].transform), Obj("r_hand", parts[6].transform) }.Select(hand =>
        {
            // Each hand sits 0.4 above its forearm part, l_arm2 (index 4) or r_arm2 (index 6).
            hand.transform.localPosition = new Vector3(0f, 0.4f, 0f);
            return hand.transform;
        }).ToArray();

        HUD hud = Hud<HUD>("HUD");
        foreach (string key in new[] { "change-position", "end-jump", "grab", "s-restart", "s-menu" }) Button(key, hud.transform);
        hud.taskAnimator.gameObject.AddComponent<ChallengeEvent>();
        // Animation events are keyed by clip name and time. AddCoins fires at 1 s of
        // completeChallengeText, before SwitchChallenge at 1.5 s.
        hud.taskAnimator.AddEvent("bannerTop", 1f, "StartRewardText");
        hud.taskAnimator.AddEvent("completeChallengeText", 1f, "AddCoins");
        hud.taskAnimator.AddEvent("completeChallengeText", 1.5f, "SwitchChallenge");

        Solid("ground", "ground", groundLayer, 0f, -1.5f);
        // The plate sits on groundLayer like the ground, so touching it also stops air time.
        Solid("touch_plate", "touch_plate", groundLayer, 6f, -1.5f);
        if (id == 3)
        {
            Cannon cannon = Obj("Cannon", null, typeof(AudioSource), typeof(Cannon)).GetComponent<Cannon>();
            cannon.explosion = Obj("explosion", cannon.transform);
            cannon.explosion.SetActive(false);
            cannon.cannonBody = game.stickmanRoot;
            cannon.sound = cannon.GetComponent<AudioSource>();
            cannon.shot = new AudioClip { name = "shot" };
            // The water is on layer 0, so touching it does not stop air time.
            GameObject water = Solid("Water", "water", 0, -8f, -3f);
            water.AddComponent<AudioSource>().clip = Sound("water_splash");
            water.AddComponent<Water>();
        }
        if (id == 4)
        {
            Solid("bar", "bar", barLayer, 0f, 1.6f);
            // Sandbox 4 grabs the bar by itself and needs no jump.
            game.autoGrab = true;
            game.needsJump = false;
        }
        // The camera follows the root part, parts[0].
        MainCamera(parts[0].transform);
    }

    private static void Level(int id)
    {
        var game = Obj("Game_LM", null, typeof(AudioSource), typeof(Game_LM)).GetComponent<Game_LM>();
        GameObject[] parts = Figure(typeof(StickPart_LM), game);
        (game.needsTouchPlate, game.platePartsIDs, game.needBackflips, game.needFrontflips) = tasks[id];

        HUD_LM hud = Hud<HUD_LM>("HUD_LM");
        // The task text's name is changed to a per-level name.
        hud.taskText.name = "task-text-level" + id;
        hud.winGroup = Group(hud.transform, "winGroup", "JumpCompleted", "win-screen-restart", "win-screen-nextlevel", "win-screen-menu");
        // Group adds the label first and then the buttons in order, so child 2 is
        // "win-screen-nextlevel".
        hud.nextLevelButton = hud.winGroup.transform.GetChild(2).gameObject;
        hud.looseGroup = Group(hud.transform, "looseGroup", "JumpFailed", "loose-screen-restart", "loose-screen-menu");

        Solid("ground", "ground", groundLayer, 0f, -1.5f);
        // The plate exists only in levels whose task needs it.
        if (tasks[id].plate) Solid("touch_plate", "touch_plate", groundLayer, 6f, -1.5f);
        if (id == 1)
        {
            // The walls are on layer 0, so they do not stop air time. Their tag is not "stickman",
            // so touching a wall decides the level.
            Solid("wall_left", "wall", 0, -4f, 0f);
            Solid("wall_right", "wall", 0, 10f, 0f);
        }
        MainCamera(parts[0].transform);
    }

    /// <summary>The figure with its start poses, and the fields that Game and Game_LM share.</summary>
    private static GameObject[] Figure(Type partScript, Component game)
    {
        PositionManager stickman = Add<PositionManager>("stickman");
        stickman.positions = new[] { Pose(0f, 0f, 0f), Pose(0.5f, 0.3f, 0.3f), Pose(-0.5f, 0.2f, -0.3f) };
        GameObject[] parts = partNames.Select((name, i) =>
        {
            // Each part starts kinematic, so the figure holds still until Game_LM's allowJump
            // frees it.
            GameObject part = Obj(name, stickman.transform, typeof(Rigidbody2D), typeof(Collider2D), partScript);
            // This tag matches partNotInteractTags, so contacts between parts are ignored.
            part.tag = "stickman";
            part.transform.localPosition = new Vector3(partPositions[i, 0], partPositions[i, 1], 0f);
            part.GetComponent<Rigidbody2D>().isKinematic = true;
            return part;
        }).ToArray();
        stickman.jumpBone = parts[11].transform;

        // Game and Game_LM share these field names but no common type, so they are set through
        // dynamic. A field name that does not exist fails only at run time.
        dynamic g = game;
        g.stickmanRoot = parts[0].GetComponent<Rigidbody2D>();
        // The feet (8, 10) spring to jump_bone, the upper legs (7, 9) to the spine, and the
        // forearms (4, 6) to the head.
        g.jumpJoints = Joints(parts, 11, 8, 10);
        g.groupJoints = Joints(parts, 1, 7, 9);
        g.stretchJoints = Joints(parts, 2, 4, 6);
        g.partNotInteractTags = new[] { "stickman" };
        g.airTimeMask = (LayerMask)(1 << groundLayer);
        g.jumpStats = new JumpStats();
        AudioSource wind = game.GetComponent<AudioSource>();
        wind.clip = Sound("wind_sound");
        // The wind starts silent; Game_LM raises it during fast flight.
        wind.volume = 0f;
        return parts;
    }

    /// <summary>A HUD whose Text and Animator fields each get a child named after the field.</summary>
    private static T Hud<T>(string name) where T : Component
    {
        T hud = Add<T>(name);
        // Only public fields of type Text or Animator get a child; fields of any other type are
        // left as they are.
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (f.FieldType == typeof(Text)) f.SetValue(hud, Add<Text>(f.Name, hud.transform));
            if (f.FieldType == typeof(Animator)) f.SetValue(hud, Add<Animator>(f.Name, hud.transform));
        }
        dynamic h = hud;
        // Through dynamic, both HUD types must have jumpButton and textMessagePrefab fields.
        h.jumpButton = Button("start-jump", hud.transform);
        foreach (string control in new[] { "rotate-left", "rotate-right", "group", "stretch" }) Button(control, hud.transform);
        h.textMessagePrefab = Player.Prefab(Obj("textMessage", null, typeof(RectTransform), typeof(Text)).transform);
        return hud;
    }

    private static GameObject Group(Transform parent, string name, string label, params string[] buttons)
    {
        GameObject group = Obj(name, parent);
        Add<Text>(label, group.transform);
        foreach (string button in buttons) Button(button, group.transform);
        // The group stays hidden until EndGame activates it.
        group.SetActive(false);
        return group;
    }

    private static void MainCamera(Transform target)
    {
        GameObject camera = Obj("Main Camera", null, typeof(Camera), typeof(Animator));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 0f, -10f);
        // The menu passes null, so its camera gets no CameraControl.
        if (target)
        {
            CameraControl control = camera.AddComponent<CameraControl>();
            control.target = target;
            control.dampTime = 0.2f;
        }
    }

    private static SpringJoint2D[] Joints(GameObject[] parts, int connectedTo, params int[] ids)
    {
        return ids.Select(i =>
        {
            SpringJoint2D joint = parts[i].AddComponent<SpringJoint2D>();
            joint.connectedBody = parts[connectedTo].GetComponent<Rigidbody2D>();
            // The joints start off; the game's jump, group and stretch controls switch them on.
            joint.enabled = false;
            return joint;
        }).ToArray();
    }

    private static GameObject Solid(string name, string tag, int layer, float x, float y)
    {
        GameObject solid = Obj(name, null, typeof(Collider2D));
        solid.tag = tag;
        solid.layer = layer;
        solid.transform.position = new Vector3(x, y, 0f);
        return solid;
    }

    private static PositionManager.StickmanPosition Pose(float x, float y, float jumpBoneX)
    {
        // The jump bone is always at y = -1.2, the same height as its start position.
        return new PositionManager.StickmanPosition { stickPos = new Vector3(x, y, 0f), jumpBonePos = new Vector3(jumpBoneX, -1.2f, 0f) };
    }

    private static Challenge Task(Challenge.ChallengeType type, Challenge.ChallengeStat stat, int target, int reward)
    {
        return new Challenge { challengeType = type, challengeStat = stat, target = target, reward = reward };
    }

    /// <summary>
    /// Sounds come from the same "Sounds/" folder that Game_LM loads the flip sound from.
    /// </summary>
    private static AudioClip Sound(string name) { return Resources.Load<AudioClip>("Sounds/" + name); }
    private static GameObject Button(string name, Transform parent) { return Obj(name, parent, typeof(Button), typeof(Text)); }
    private static T Add<T>(string name, Transform parent = null) where T : Component { return Obj(name, parent, typeof(T)).GetComponent<T>(); }

    private static GameObject Obj(string name, Transform parent, params Type[] types)
    {
        var go = new GameObject(name, types);
        // With no parent, the object stays at the scene root.
        if (parent) go.transform.SetParent(parent);
        return go;
    }
}
