// The host's scenes, built in code in place of Unity's scene files: every object, panel, button
// and prefab that the game's scripts reach, with their fields wired. Art and sounds are blank
// placeholders (a sprite name, a clip name).
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the host's four scenes in code, one builder per scene, from helpers that make objects,
/// buttons, covers, labels, sounds and 2D boxes. Creation order matters, because Host.Covered lets
/// a cover block only buttons made before it.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("Loading", Loading);
        Engine.RegisterScene("Menu", Menu);
        Engine.RegisterScene("SelectMap", SelectMap);
        Engine.RegisterScene("GamePlay", GamePlay);
    }

    // ---- building helpers ----

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
    {
        GameObject go = new GameObject(name);
        // The parent is set before localPosition, so x and y are offsets from the parent. For
        // example, HeroAttack0 at (0.5, 0) under Hero0 at (-7.5, 1.5) lands at (-7, 1.5) in the
        // world.
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, 0);
        // Active state is set last. An inactive object also takes every child later made under it
        // out of Show and Host.Covered, since both test activeInHierarchy.
        go.SetActive(active);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component, new() { return go.AddComponent<T>(); }

    /// <summary>An object that takes clicks and calls method on target (with its int argument, if given).</summary>
    static GameObject Button(string name, GameObject parent, GameObject target, string method, int? argument = null, float x = 0, float y = 0, bool active = true)
    {
        GameObject go = Make(name, parent, x, y, active);
        // Host.Click needs both an enabled Collider and a ClickHandler on the object; missing
        // either, it reports that nothing takes the click.
        Add<Collider>(go);
        ClickHandler h = Add<ClickHandler>(go);
        // A null target sends the message to the button itself. The card and skill buttons rely on
        // this so that OnclickMyseft reaches the controller added to that same object.
        h.target = target ?? go;
        h.method = method;
        // withArgument keeps "no argument" apart from an argument of 0: Icon0 sends 0 to
        // OnclickIcon, while Battle's OnclickBattle gets null.
        h.withArgument = argument.HasValue;
        h.argument = argument ?? 0;
        return go;
    }

    /// <summary>A cover: a Collider with no handler, which keeps clicks, while active, from its parent and what was made before it there.</summary>
    static GameObject Cover(string name, GameObject parent, bool active = true)
    {
        // Host.Covered only counts a cover made after the button whose parent is the button or one
        // of its ancestors, so a cover must be created after what it shields. For example,
        // CardCover0, made under Card0, blocks Card0 while it is active.
        GameObject go = Make(name, parent, 0, 0, active);
        Add<Collider>(go);
        return go;
    }

    static UILabel Label(string name, GameObject parent, float x = 0, float y = 0)
    {
        return Add<UILabel>(Make(name, parent, x, y));
    }

    static tk2dTextMesh TextMesh(string name, GameObject parent, float x = 0, float y = 0)
    {
        return Add<tk2dTextMesh>(Make(name, parent, x, y));
    }

    static AudioSource Audio(GameObject go, string clip)
    {
        AudioSource a = Add<AudioSource>(go);
        // Each call makes its own AudioClip with only its name set, so two sources given the same
        // name still hold different clip objects.
        a.clip = new AudioClip { name = clip };
        return a;
    }

    static BoxCollider2D Box(GameObject go, string tag, string layer, float w, float h, bool trigger = false, float offsetY = 0)
    {
        // Tag and layer are set by name on the object itself. Units use offsetY 0.6 with height
        // 1.2, so their box spans from the object's origin to 1.2 above it.
        go.tag = tag;
        go.layer = LayerMask.NameToLayer(layer);
        BoxCollider2D b = Add<BoxCollider2D>(go);
        b.size = new Vector2(w, h);
        b.offset = new Vector2(0, offsetY);
        b.isTrigger = trigger;
        return b;
    }

    // ---- Loading ----

    static void Loading()
    {
        Add<LoadingFirst>(Make("Loading"));
        GameObject audio = Make("AudioController");
        AudioController controller = Add<AudioController>(audio);
        controller.audioSound = Add<AudioSource>(audio);
        // Reflection fills each public AudioClip field, the fifteen declared in AudioController,
        // with a clip named after the field (attackBow gets a clip named attackBow). A newly added
        // clip field is filled without changes here.
        foreach (FieldInfo f in typeof(AudioController).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            f.SetValue(controller, new AudioClip { name = f.Name });
    }

    // ---- Menu ----

    static void Menu()
    {
        GameObject root = Make("Menu");
        MenuController menu = Add<MenuController>(root);
        menu.AudioMenu = Audio(root, "menu music");
        // Start targets the root, so OnclickStartGame goes to the MenuController on that object
        // rather than to the button.
        Button("Start", root, root, "OnclickStartGame");
    }

    // ---- SelectMap ----

    static readonly string[] missionNames = { "Clear stages", "Collect coins", "Summon cards", "Upgrade units", "Kill warriors", "Kill archers", "Kill mages", "Kill birds", "Kill necromancers" };

    static void SelectMap()
    {
        GameObject root = Make("SelectMap");
        SelectMapController map = Add<SelectMapController>(root);
        map.AudioSelectMap = Audio(root, "map music");
        map.LabelCoin = Label("LabelCoin", root, -5, 3.5f);
        map.LabelDiamond = Label("LabelDiamond", root, -3, 3.5f);
        map._notiCharacter = Make("NotiCharacter", root, -4, -3.5f, false);
        map._notiAllies = Make("NotiAllies", root, -2, -3.5f, false);

        Button("Battle", root, root, "OnclickBattle", null, 0, -3);
        Button("Shop", root, root, "OnclickShop", null, 5, 3.5f);
        // Of the buttons at y 3.5, only Add passes an argument: 1 to OnclickAdd.
        Button("Add", root, root, "OnclickAdd", 1, -1, 3.5f);
        Button("Summoner", root, root, "OnclickSummoner", null, 3, -3.5f);
        Button("Setting", root, root, "OnclickSetting", null, 6, 3.5f);
        for (int i = 0; i < 4; i++) Button("Icon" + i, root, root, "OnclickIcon", i, -6 + 1.5f * i, -3.5f);
        Button("Rate", root, root, "OnclickRate", null, 7, 3.5f);
        Button("Facebook", root, root, "OpenFB", null, 7, 2.5f);
        // The five ad buttons share one spot at (7, 1.5), and each calls the method of its own
        // name. They carry handlers, so none counts as a cover over another.
        foreach (string ad in new[] { "CacheAdsVideo", "CacheAdsFull", "ShowAdsVideo", "ShowAdsFull", "ShowTest" })
            Button(ad, root, root, ad, null, 7, 1.5f);

        // Panels, each hidden until opened.
        GameObject missions = Make("MissionPanel", root, 0, 0, false);
        GameObject character = Make("CharacterPanel", root, 0, 0, false);
        GameObject loadout = Make("LoadoutPanel", root, 0, 0, false);
        // Entries 1 and 2 both hold CharacterPanel, so those two indexes reach the same object.
        map.systemOfSelectMap = new[] { missions, character, character, loadout };
        map.systemCharacter = character;
        Add<SystemCharacterController>(character).cardUpgrade = new[] { 0, 0, 10, 20 };
        BuildMissions(missions);
        BuildLoadout(loadout);

        map.systemSetting = Make("SettingPanel", root, 0, 0, false);
        SetttingController setting = Add<SetttingController>(map.systemSetting);
        // Each On/OFF pair shares one position, (-1, 1) for sound and (1, 1) for music, and both
        // start active. All six setting buttons send to the panel's SetttingController.
        setting.SoundOn = Button("SoundOn", map.systemSetting, map.systemSetting, "OnclickSoundOn", null, -1, 1);
        setting.SoundOFF = Button("SoundOFF", map.systemSetting, map.systemSetting, "OnclickSoundOff", null, -1, 1);
        setting.MusicOn = Button("MusicOn", map.systemSetting, map.systemSetting, "OnclickMusicOn", null, 1, 1);
        setting.MusicOFF = Button("MusicOFF", map.systemSetting, map.systemSetting, "OnclickMusicOff", null, 1, 1);
        Button("CloseSetting", map.systemSetting, map.systemSetting, "Onclickclose", null, 3, 2);
        Button("Back", map.systemSetting, map.systemSetting, "OnclickBack", null, 0, -1);

        map.systemSummon = Make("SummonPanel", root, 0, 0, false);
        for (int type = 1; type <= 2; type++)
        {
            // Summon cards of type 1 and 2 sit at x -1 and 1 (from type * 2 - 3). Each carries its
            // UISprite on the same object, so Show prints sprite and fill beside the card's
            // position.
            GiftCard card = Add<GiftCard>(Make("SummonCard" + type, map.systemSummon, type * 2 - 3, 0));
            card.type = type;
            card.sprite = Add<UISprite>(card.gameObject);
        }

        // The bonus panel greets the player on the map; Receive takes them to the summon cards.
        map.systemBonus = Make("BonusPanel", root);
        GiftCard bonus = Add<GiftCard>(Make("BonusCard", map.systemBonus));
        bonus.sprite = Add<UISprite>(bonus.gameObject);
        // Receive sits under the bonus panel but targets the map root, so OnclickReceive runs on
        // SelectMapController. Receive1 does the same for the second bonus panel.
        Button("Receive", map.systemBonus, root, "OnclickReceive", null, 0, -1);

        map.systemBonus1 = Make("BonusPanel1", root, 0, 0, false);
        map.Leo = Make("Leo", map.systemBonus1, -2, 0, false);
        map.Purple = Make("Purple", map.systemBonus1, 0, 0, false);
        map.Wolf = Make("Wolf", map.systemBonus1, 2, 0, false);
        Button("Receive1", map.systemBonus1, root, "OnclickReceive1", null, 0, -1);

        map.systemStage = Make("StagePanel", root, 0, 0, false);
        Add<StageController>(map.systemStage);
        // CloseStage and CloseBattle target the root, not their panels, so their messages go to
        // SelectMapController.
        Button("CloseStage", map.systemStage, root, "OnclickcloseStage", null, 6, 3);

        map.systemShop = Make("ShopPanel", root, 0, 0, false);
        Add<ShopController>(map.systemShop);

        map.systemBattle = Make("BattlePanel", root, 0, 0, false);
        map.LockMap = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            // Map buttons send their index 0 to 5 and sit at x -5, -3 … 5. Each LockMap marker
            // under a button has no Collider, so it never blocks the click on it.
            GameObject button = Button("Map" + i, map.systemBattle, root, "OnclickMap", i, -5 + 2 * i, 0);
            map.LockMap[i] = Make("LockMap" + i, button);
        }
        Button("CloseBattle", map.systemBattle, root, "OnclickcloseBattle", null, 6, 3);

        map.systemTutorial = Make("TutorialPanel", root, 0, 0, false);
    }

    static void BuildMissions(GameObject panel)
    {
        MissionController missions = Add<MissionController>(panel);
        missions.btnONShop = new GameObject[2];
        missions.btnOFFShop = new GameObject[2];
        missions.allShop = new GameObject[2];
        for (int tab = 0; tab < 2; tab++)
        {
            // Tab 0 starts with its On marker shown and its Off button hidden, and tab 1 the
            // reverse, so at first only tab 1's Off button is shown. Each TabOff sends its tab
            // index to OnclickbtnShop.
            missions.btnONShop[tab] = Make("TabOn" + tab, panel, -2 + 4 * tab, 3, tab == 0);
            missions.btnOFFShop[tab] = Button("TabOff" + tab, panel, panel, "OnclickbtnShop", tab, -2 + 4 * tab, 3, tab != 0);
            missions.allShop[tab] = Make("MissionTab" + tab, panel, 0, 0, tab == 0);
        }
        Button("CloseMissions", panel, panel, "OnclickClose", null, 6, 3);
        for (int i = 0; i < 9; i++)
        {
            // Missions 0 to 4 go under MissionTab0 and 5 to 8 under MissionTab1. Each tab stacks
            // its rows down from y 2, so mission 4 sits at y -2 and mission 5 is back at y 2.
            GameObject go = Make("Mission" + i, missions.allShop[i < 5 ? 0 : 1], 0, 2 - (i % 5));
            MissionFrame frame = Add<MissionFrame>(go);
            // Goals grow by 5 per mission. The thresholds are the goal, three times it and six
            // times it, with the last repeated: mission 2 gets goal 20 and thresholds 20, 60, 120,
            // 120.
            int goal = 10 + 5 * i;
            frame.typeMission = i;
            frame.textLabelMaxClip = new[] { goal, goal * 3, goal * 6, goal * 6 };
            // Only the first three thresholds get a text, so mission 2 reads "Summon cards 20",
            // "Summon cards 60" and "Summon cards 120". missionNames needs nine entries to cover
            // the loop.
            frame.textLabelMission = frame.textLabelMaxClip.Take(3).Select(n => missionNames[i] + " " + n).ToArray();
            frame.textLabelBonus = new[] { 5, 10, 20 };
            frame.labelMission = Label("MissionText" + i, go, -4);
            frame.labelNumberClip = Label("MissionCount" + i, go, 0);
            frame.labelMaxClip = Label("MissionGoal" + i, go, 1);
            frame.Clip = Add<UISprite>(Make("MissionFill" + i, go, 2));
            frame.Stars = Enumerable.Range(0, 3).Select(s => Make("Star" + i + "_" + s, go, 3 + 0.5f * s)).ToArray();
            frame.TextBonus = Make("MissionBonusText" + i, go, 5);
            frame.labelBonus = Label("MissionBonus" + i, frame.TextBonus);
            // Each receive button targets its own row, so OnclickBtnReceive goes to that row's
            // MissionFrame.
            frame.btnReceive = Button("MissionReceive" + i, go, go, "OnclickBtnReceive", null, 6);
        }
    }

    static void BuildLoadout(GameObject panel)
    {
        SelectCharacterController loadout = Add<SelectCharacterController>(panel);
        // LoadoutPrefabs starts hidden, so the 25 Fly objects made under it stay out of Show.
        GameObject prefabs = Make("LoadoutPrefabs", panel, 0, 0, false);
        loadout.posDelete = Enumerable.Range(0, 7).Select(i => Make("Slot" + i, panel, -6 + 2 * i, -3).transform).ToArray();
        loadout.iconNotUse = new GameObject[25];
        loadout.iconUse = new GameObject[25];
        loadout.iconDotween = new GameObject[25];
        loadout.bg_select = new GameObject[25];
        for (int i = 0; i < 25; i++)
        {
            // Nine units per row: x is -6 + (i % 9) * 1.5 and y is 2 - i / 9 with integer
            // division, so Unit10 sits at (-4.5, 1).
            GameObject icon = Button("Unit" + i, panel, panel, "OnclickIconNotUse", i, -6 + (i % 9) * 1.5f, 2 - i / 9);
            // The collider starts disabled, so Host.Click refuses these icons until it is enabled.
            icon.GetComponent<Collider>().enabled = false;
            loadout.iconNotUse[i] = icon;
            loadout.bg_select[i] = Make("Lock" + i, icon);
            // Units 0 to 4 share slot 0, then each run of four shares a slot from 2 up: units 5-8
            // take slot 2, 9-12 slot 3, and so on to 21-24 in slot 6. Slot 1 gets none.
            int slot = i < 5 ? 0 : 2 + (i - 5) / 4;
            loadout.iconUse[i] = Button("Used" + i, panel, panel, "OnclickIconUse", i, 0, 0, false);
            // The world position is set after Make, so it replaces the (0, 0) local position given
            // there.
            loadout.iconUse[i].transform.position = loadout.posDelete[slot].position;
            loadout.iconDotween[i] = Make("Fly" + i, prefabs);
            Add<DeleteIcon>(loadout.iconDotween[i]);
        }
        loadout.posIconNotUse = loadout.iconNotUse.Select(g => g.transform).ToArray();
        Button("InGame", panel, panel, "OnclickIngame", null, 5, -4);
        loadout.SystemHeroSupport = Make("HeroSupportPanel", panel, 0, 0, false);
        // CloseLoadout and CloseMissions both call OnclickClose, but each targets its own panel.
        // The loadout's call reaches SelectCharacterController and the missions' call reaches
        // MissionController.
        Button("CloseLoadout", panel, panel, "OnclickClose", null, 6, 3);
    }

    // ---- GamePlay ----

    static readonly int[] heroData = { 3003, 3002, 3001, 3004, 3005 };
    /// <summary>
    /// heroData gives the data ids of unit types 0 to 4, in that order, and supportData the three
    /// support heroes' ids. Other unit types use 1000 plus the type.
    /// </summary>
    static readonly int[] supportData = { 2005, 2002, 2003 };

    static void GamePlay()
    {
        GameObject root = Make("GamePlay");
        root.tag = "Scripts";
        GamePlayController game = Add<GamePlayController>(root);
        game.energyOfSecond = 10;
        game.timeSpawnEnemy = 4f;
        game.PointInstanceUnit = Make("SpawnUnit", root, -6, -2).transform;
        game.PointInstanceEnemy = Make("SpawnEnemy", root, 8, -2).transform;
        // The Platform box is 30 wide and 0.4 tall, centred at y -2.6, so its top is at -2.4. End
        // is a thin wall at x 6.5 spanning y -4 to 2.
        Box(Make("Platform", root, 0, -2.6f), "Platform", "Platform", 30, 0.4f);
        Box(Make("End", root, 6.5f, -1), "End", "End", 0.2f, 6);
        GameObject background = Make("Background", root, 0, 0);
        Add<tk2dSprite>(background);
        Add<ScaleModifier>(background);

        // The prefab holder has no parent and starts inactive, so nothing under it appears in
        // Show. It must exist before the heroes, which take their shots from p.heroShot.
        GameObject prefabs = Make("Prefabs", null, 0, 0, false);
        Prefabs p = new Prefabs(prefabs);

        GameObject tower = Make("Tower", root, -7.5f, -1);
        Box(tower, "Tower", "Tower", 1, 4);
        TowerController towerController = Add<TowerController>(tower);
        towerController.GamePlay = game;
        towerController.clipHealth = Add<tk2dSlicedSprite>(Make("TowerBar", tower, 0, 2.3f));
        towerController.clipHealth.dimensions = new Vector2(140, 30);
        towerController.texhMeshBloodTower = TextMesh("TowerText", tower, 0, 2.6f);

        game.HeroesBase = new GameObject[6];
        for (int k = 0; k < 6; k++)
        {
            // Six base heroes start hidden, with data id 2001 + k: Hero0 uses 2001 and Hero5 uses
            // 2006.
            GameObject hero = Make("Hero" + k, root, -7.5f, 1.5f, false);
            Add<Spine.Unity.SkeletonAnimation>(hero);
            HeroShootController shoot = Add<HeroShootController>(hero);
            shoot.typeOfHero = k;
            shoot.idDataHero = 2001 + k;
            shoot.attack = Make("HeroAttack" + k, hero, 0.5f, 0).transform;
            // Heroes 2 and 3 get the same SupportShot object, since heroShot[3] is heroShot[2].
            shoot.Bow = p.heroShot[k];
            game.HeroesBase[k] = hero;
        }
        game.HeroesSupport = new GameObject[3];
        for (int k = 0; k < 3; k++)
        {
            GameObject hero = Make("Support" + k, root, -7.5f, 2.5f, false);
            Add<Spine.Unity.SkeletonAnimation>(hero);
            HeroSupportController support = Add<HeroSupportController>(hero);
            support.typeOfHero = k;
            support.idDataHero = supportData[k];
            support.attack = Make("SupportAttack" + k, hero, 0.5f, 0).transform;
            support.Bow = k == 1 ? p.heroShot[1] : p.heroShot[2];
            game.HeroesSupport[k] = hero;
        }

        game.posCard = Enumerable.Range(0, 7).Select(i => Make("CardSlot" + i, root, -7 + 1.5f * i, -4.2f).transform).ToArray();
        game.CardUnit = new GameObject[25];
        for (int i = 0; i < 25; i++)
        {
            GameObject card = Button("Card" + i, root, null, "OnclickMyseft", null, 0, -4.2f, false);
            UnitCardController c = Add<UnitCardController>(card);
            c.typeOfCard = i;
            // Card ids follow the same rule as the unit prefabs' idDataCharacter, so Card7 and
            // Unit7 both carry 1007.
            c.idData = i < 5 ? heroData[i] : 1000 + i;
            c.Unit = p.units[i];
            // Every card gets the same seven allies, prefab units 25 to 31; unit 32 is not among
            // them.
            c.Allies = p.units.Skip(25).Take(7).ToArray();
            // CardCover is active from the start and is made after its card, under it, so
            // Host.Covered keeps each card from taking clicks until its cover is hidden.
            c.bg_che = Cover("CardCover" + i, card);
            c.texhMeshNumberEnergy = TextMesh("CardEnergy" + i, card, 0, 0.4f);
            game.CardUnit[i] = card;
        }

        float[] countDown = { 8, 10, 10, 12, 12 };
        GameObject[] skills = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            GameObject card = Button("Skill" + i, root, null, "OnclickMyseft", null, 3.5f + 1.2f * i, -4.2f);
            SkillCardController s = Add<SkillCardController>(card);
            s.idSkill = i;
            s.countDown = countDown[i];
            s.skill1 = p.fireball;
            s.tornado = p.tornado;
            s.thunder = p.thunder;
            s.clipBlack = Add<tk2dClippedSprite>(Make("SkillClip" + i, card));
            // SkillCover starts hidden but SkillLock starts active, so every skill button refuses
            // clicks until its SkillLock is hidden.
            s.bg_che = Cover("SkillCover" + i, card, false);
            s.bg_che1 = Cover("SkillLock" + i, card);
            skills[i] = card;
        }

        game.Tutorial = Make("Hint", root, 0, -4.2f, false);
        EffJump jump = Add<EffJump>(game.Tutorial);
        jump.PosY = 0.3f;
        jump.timeCD = 0.5f;
        game.posTutorial = new[] { game.posCard[0], skills[0].transform, game.posCard[2] };

        // PauseButton, the cards and the skills are all made under root before PauseCover, so none
        // of them takes a click while PauseCover is shown. Continue and Menu are made after it and
        // stay clickable.
        Button("PauseButton", root, root, "OnclickPause", null, 7.5f, 4);
        game.SystemPause = Make("PausePanel", root, 0, 0, false);
        game.Bg_che = Cover("PauseCover", root, false);
        Add<SystemPause>(game.SystemPause).Bg_che = game.Bg_che;
        Button("Continue", game.SystemPause, game.SystemPause, "OnclickContinue", null, 0, 0.5f);
        Button("Menu", game.SystemPause, game.SystemPause, "OnclickMenu", null, 0, -0.5f);
        game.SystemLose = Make("LosePanel", root, 0, 0, false);
        // Enemy gets prefab entries 5 to 32, 28 in all. Entries 0 to 4 of enemies are never
        // filled.
        game.Enemy = p.enemies.Skip(5).ToArray();
    }

    /// <summary>The battle's prefabs, kept under an inactive holder.</summary>
    class Prefabs
    {
        readonly GameObject holder;
        public GameObject[] units = new GameObject[33], enemies = new GameObject[33], heroShot = new GameObject[6];
        public GameObject fireball, tornado, thunder;
        GameObject blood, bloodAdd;

        GameObject Effect(string name)
        {
            GameObject go = Make(name, holder);
            Add<DeleteIcon>(go);
            return go;
        }

        GameObject Body(string name, float gravity)
        {
            GameObject go = Make(name, holder);
            // Shots use gravity 0 and fly straight; the fireball, coin and drop box use 1 and
            // fall.
            Add<Rigidbody2D>(go).gravityScale = gravity;
            return go;
        }

        GameObject Shot(string name, int type, float w = 0.3f, float h = 0.3f)
        {
            GameObject go = Body(name, 0);
            Box(go, "Untagged", "Bullet", w, h, true);
            ProjectileController pc = Add<ProjectileController>(go);
            pc.typeOfProjectile = type;
            pc.Effofmage = Effect(name + "Hit");
            // Both hit effects point to one object named after the shot plus Hit, such as
            // HeroArrowHit.
            pc.EffofBoom = pc.Effofmage;
            return go;
        }

        TextMeshBlood Number(string name, int type)
        {
            GameObject go = Make(name, holder);
            TextMeshBlood t = Add<TextMeshBlood>(go);
            t.typeoftext = type;
            t.texhMeshBlood = Add<tk2dTextMesh>(go);
            return t;
        }

        public Prefabs(GameObject holder)
        {
            this.holder = holder;
            blood = Number("Blood", 0).gameObject;
            bloodAdd = Number("BloodAdd", 1).gameObject;
            heroShot[0] = Shot("HeroArrow", 8);
            heroShot[1] = Shot("HeroArrow2", 9);
            // SupportShot has no body or collider, unlike the other hero shots, and fills both
            // hero slots 2 and 3.
            heroShot[2] = Add<BulletSupport>(Make("SupportShot", holder)).gameObject;
            heroShot[3] = heroShot[2];
            heroShot[4] = Shot("HeroCross", 10);
            heroShot[5] = Shot("HeroGun", 11);
            fireball = Body("Fireball", 1);
            Box(fireball, "Untagged", "Bullet", 0.4f, 0.4f, true);
            GameObject blast = Effect("Blast");
            Add<Skill1>(blast);
            // The fireball's SkillGamePlay points at the Blast effect, which carries Skill1.
            Add<SkillGamePlay>(fireball).effOFskill1 = blast;
            tornado = Shot("Tornado", 12, 1, 2);
            thunder = Shot("Thunder", 13, 0.8f, 4);

            // Unit shots use projectile types 0 to 7 without 3. Each enemy version's type is the
            // unit one's plus 15, so Bomb is 4 and EnemyBomb is 19.
            GameObject[] mine = { Shot("Arrow", 0), Shot("MageBall", 1), Shot("Bullet", 2), Shot("Bomb", 4), Shot("BirdBlack", 5), Shot("BirdRed", 6), Shot("BirdYellow", 7) };
            GameObject[] theirs = { Shot("EnemyArrow", 15), Shot("EnemyMageBall", 16), Shot("EnemyBullet", 17), Shot("EnemyBomb", 19), Shot("EnemyBirdBlack", 20), Shot("EnemyBirdRed", 21), Shot("EnemyBirdYellow", 22) };
            // Bite, Coin and DropBox are bodies with no collider. Bite and Coin carry DeleteIcon
            // and DropBox does not.
            GameObject bite = Body("Bite", 0);
            Add<DeleteIcon>(bite);
            GameObject coin = Body("Coin", 1);
            Add<DeleteIcon>(coin);
            GameObject dropBox = Body("DropBox", 1);
            GameObject thunderStrike = Effect("ThunderStrike"), shield = Effect("Shield"), shieldTop = Effect("ShieldTop");
            GameObject heal = Effect("HealEffect"), buff = Effect("BuffEffect"), fire = Effect("FireEffect"), ice = Effect("IceEffect");

            for (int i = 0; i < 33; i++)
            {
                GameObject unit = Make("Unit" + i, holder);
                Box(unit, "Unit", "Unit", 0.6f, 1.2f, false, 0.6f);
                Add<Spine.Unity.SkeletonAnimation>(unit);
                UnitController u = Add<UnitController>(unit);
                u.typeOfUnit = i;
                u.idDataCharacter = i < 5 ? heroData[i] : 1000 + i;
                u.attack = Make("Attack", unit, 0.35f, 0.6f).transform;
                u.PointAttack = Make("PointAttack", unit, 0.3f, 0.8f).transform;
                u.ClipHealthBar = Add<tk2dClippedSprite>(Make("HealthBar", unit, 0, 1.4f));
                // Unit 3's bow shot is the ThunderStrike effect; every other unit uses Arrow.
                u.bulletbow = i == 3 ? thunderStrike : mine[0];
                u.bulletMage = mine[1];
                u.bulletGunner = mine[2];
                u.bulletBoom = mine[3];
                u.bulletWolf = bite;
                u.bulletBirdblack = mine[4];
                u.bulletBirdRed = mine[5];
                u.bulletBirdyellow = mine[6];
                u.shield = shield;
                u.shield1 = shieldTop;
                u.effHealth = heal;
                u.EffHealth = heal;
                u.EffOFbullet4 = buff;
                u.blood = blood;
                u.bloodAdd = bloodAdd;
                units[i] = unit;
                if (i < 5) continue;

                GameObject enemy = Make("Enemy" + i, holder);
                Box(enemy, "Enemy", "Enemy", 0.6f, 1.2f, false, 0.6f);
                Add<Spine.Unity.SkeletonAnimation>(enemy);
                EnemyController e = Add<EnemyController>(enemy);
                e.typeOfEnemy = i;
                // An enemy's data id is 1000 plus its type, the same id its unit counterpart uses.
                // DropIDEnemy is the bare type.
                e.idDataEnemy = 1000 + i;
                e.DropIDEnemy = i;
                e.attack = Make("Attack", enemy, -0.35f, 0.6f).transform;
                e.PointAttack = Make("PointAttack", enemy, -0.3f, 0.8f).transform;
                e.ClipHealthBar = Add<tk2dClippedSprite>(Make("HealthBar", enemy, 0, 1.4f));
                e.bulletbow = theirs[0];
                e.bulletMage = theirs[1];
                e.bulletGunner = theirs[2];
                e.bulletBoom = theirs[3];
                e.bulletWolf = bite;
                e.bulletBirdblack = theirs[4];
                e.bulletBirdRed = theirs[5];
                e.bulletBirdyellow = theirs[6];
                e.blood = blood;
                e.EffofBulletHero6 = fire;
                e.EffofIce = ice;
                e.Coin = coin;
                e.Dropbox = dropBox;
                enemies[i] = enemy;
            }
        }
    }
}
