// The scenes of the game, built in code as the engine would load them from scene files: Title, Stage, Game and
// Tutorial, with their prefabs. Art and sound are blank placeholders: objects and clips that carry only a name.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Solid puts colliders on this layer, and the player's collisionMask is 1 &lt;&lt; 8 = 256, so
    /// its controller's rays meet only those colliders.
    /// </summary>
    public const int GroundLayer = 8;
    /// <summary>
    /// Replaced by Begin each time a scene is built, so Prefab may only be called after Begin in
    /// the same build.
    /// </summary>
    static Transform _prefabs;

    public static void Register()
    {
        Engine.RegisterScene("Title", Title);
        Engine.RegisterScene("Stage", Stage);
        // Game and Tutorial share one builder, told apart by the flag.
        Engine.RegisterScene("Game", () => World(false));
        Engine.RegisterScene("Tutorial", () => World(true));
    }

    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var g = new GameObject(name);
        // The position is set after parenting, so x and y are relative to the parent; z is always
        // 0.
        if (parent != null) g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    // Prefabs sit under an inactive holder, so they never wake; Instantiate copies them out.
    static GameObject Prefab(string name, float x = 0, float y = 0) { return Obj(name, _prefabs, x, y); }

    /// <summary>
    /// Returns the same object so that creating and hiding can be chained.
    /// </summary>
    static GameObject Hidden(GameObject g)
    {
        g.SetActive(false);
        return g;
    }

    /// <summary>
    /// A trigger only reports overlaps; a non-trigger box is solid.
    /// </summary>
    static GameObject Box(GameObject g, float width, float height, bool trigger, string tag = null)
    {
        var box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        if (tag != null) g.tag = tag;
        return g;
    }

    /// <summary>
    /// Solid ground must be non-trigger and on GroundLayer, or the player's rays pass through it.
    /// </summary>
    static GameObject Solid(GameObject g, float width, float height)
    {
        g.layer = GroundLayer;
        return Box(g, width, height, false);
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        var label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// The clip carries only its name, which is what shows up in the sound log.
    /// </summary>
    static AudioClip Clip(string name) { return new AudioClip { name = name }; }

    static AudioSource Source(GameObject g, string clip)
    {
        var source = g.AddComponent<AudioSource>();
        source.clip = Clip(clip);
        return source;
    }

    // What every scene holds: the prefab holder and the SoundManager with a clip for each of its fields.
    static Transform Begin()
    {
        // The holder is made inactive before any prefab is added, so prefabs parented to it start
        // out inactive.
        _prefabs = Hidden(new GameObject("Prefabs")).transform;
        var g = new GameObject("SoundManager");
        var sound = g.AddComponent<SoundManager>();
        // Every public AudioClip field gets a clip named after the field, so a played sound is
        // logged under that field's name. The arrays and the AudioSource fields that follow are
        // set by hand.
        foreach (var field in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            field.SetValue(sound, Clip(field.Name));
        sound.enemyDies = new[] { Clip("enemyDie1"), Clip("enemyDie2"), Clip("enemyDie3") };
        sound.bgMusics = new[] { Clip("backgroundMusic"), Clip("titleMusic") };
        sound.bgBosses = new[] { Clip("bossMusic") };
        sound.soundStepSource = Source(g, "step");
        sound.lightFireSource = Source(g, "fireLight");
        sound.explosionSound = Source(g, "explosion");
        sound.flyBossSound = Source(g, "bossFly");
        // The returned canvas is the parent for each scene's UI.
        return new GameObject("Canvas").transform;
    }

    static void Title()
    {
        Transform canvas = Begin();
        var managers = new GameObject("Managers");
        managers.AddComponent<WeaponManager>();
        managers.AddComponent<AccountManager>();
        var title = canvas.gameObject.AddComponent<TitleCanvasHandler>();
        // All panels start hidden, to be shown by the title handler.
        title.dailyRewardPanel = Hidden(Obj("DailyRewardPanel", canvas));
        title.optionPanel = Hidden(Obj("OptionPanel", canvas));
        title.modeSelectPanel = Hidden(Obj("ModeSelectPanel", canvas));
        title.accountPanel = Hidden(Obj("AccountPanel", canvas));
        title.missionPanel = Hidden(Obj("MissionPanel", canvas));
        // Its MissionManager lives on the hidden panel, so the missions line of "show" appears
        // only while this panel is open.
        title.missionPanel.AddComponent<MissionManager>();
        title.freecoinPanel = Hidden(Obj("FreeCoinPanel", canvas));
        title.freecoinPanel.AddComponent<FreeCoinUI>();

        title.confirmBoxPanel = Hidden(Obj("ConfirmBoxPanel", canvas));
        var box = title.confirmBoxPanel.AddComponent<ConfirmBoxUI>();
        // Which of the three buttons shows is set by ConfirmBoxUI.updateBoxType.
        box.txtInfo = Label("Info", box.transform);
        box.yesButton = Obj("YesButton", box.transform);
        box.noButton = Obj("NoButton", box.transform);
        box.okButton = Obj("OkButton", box.transform);

        title.shopPanel = Hidden(Obj("ShopPanel", canvas));
        var shop = title.shopPanel.AddComponent<ShopSkillUI>();
        shop.txtCoin = Label("ShopCoin", shop.transform);
        var coinTab = Obj("CoinTab", shop.transform);
        var skillTab = Obj("SkillTab", shop.transform);
        shop.tabs = new[] { coinTab, skillTab };
        // The sub-tab names end in "Tab", so "show" lists them whenever they are active.
        skillTab.AddComponent<SkillTabUI>().subTabs = new[] { "SwordTab", "ShurikenTab", "SkillsTab" }.Select(n => Obj(n, skillTab.transform)).ToArray();
        var iap = title.shopPanel.AddComponent<MyIAPManager>();
        iap.messageUI = Label("Message", coinTab.transform);
        iap.vip1Btn = Obj("Vip1Button", coinTab.transform).AddComponent<Button>();
        iap.vip1Txt = Label("Vip1", iap.vip1Btn.transform, "VIP 1");
        iap.vip2Btn = Obj("Vip2Button", coinTab.transform).AddComponent<Button>();
        iap.vip2Txt = Label("Vip2", iap.vip2Btn.transform, "VIP 2");
        // Read from the environment, and empty when the variable is unset.
        iap.serverAPIURL = Environment.GetEnvironmentVariable("SERVER_API_URL") ?? "";

        title.txtTimeDue = Label("TimeDue", canvas);
        title.noticeImg = Hidden(Obj("Notice", canvas));
        title.missionNoticeImg = Hidden(Obj("MissionNotice", canvas));
        title.txtMissionAvailable = Label("MissionAvailable", title.missionNoticeImg.transform);
        title.shopNoticeImg = Hidden(Obj("ShopNotice", canvas));
        title.txtShopAvailable = Label("ShopAvailable", title.shopNoticeImg.transform);
    }

    static void Stage()
    {
        Transform canvas = Begin();
        var stage = canvas.gameObject.AddComponent<StageCanvasHandler>();
        // Range(1, 5) yields World1 to World5.
        stage.worlds = Enumerable.Range(1, 5).Select(i => Obj("World" + i, canvas)).ToArray();
        stage.preButton = Obj("PreviousButton", canvas);
        stage.nextButton = Obj("NextButton", canvas);
        stage.titleInfo = Label("WorldTitle", canvas);
        stage.backgroundImg = Obj("Background", canvas).AddComponent<Image>();
    }

    // The Game and Tutorial scenes: the player, the managers, the HUD and the platforms.
    static void World(bool tutorial)
    {
        // Begin must run first: it creates the holder that the effect prefabs below are put under.
        Transform canvas = Begin();
        var effects = new GameObject("EffectManager").AddComponent<EffectManager>();
        effects.floodEffect = Prefab("FloodEffect");
        effects.floodEffectSmall = Prefab("FloodEffectSmall");
        effects.explosionEffect = Prefab("Explosion");
        effects.explosionEffectBig = Prefab("BigExplosion");
        effects.weaponHit = Prefab("WeaponHit");

        var managers = new GameObject("Managers");
        managers.AddComponent<WeaponManager>();
        var score = managers.AddComponent<ScoreManager>();
        score.txtScore = Label("Score", canvas);
        score.txtCoin = Label("Coin", canvas);
        score.txtHit = Label("Hit", canvas);
        var power = managers.AddComponent<PowerManager>();
        power.txtLife = Label("Life", canvas);
        power.txtPower = Label("Power", canvas);
        power.txtShuriken = Label("Shuriken", canvas);
        // Hidden at start; its name ends in "Bar", so it appears under "shown" once activated.
        power.bossHealthBar = Hidden(Obj("BossHealthBar", canvas)).transform;
        power.txtBossHealth = Label("BossHealth", power.bossHealthBar);

        var controller = Obj("Controller", canvas);
        var input = controller.AddComponent<ControllerInput>();
        input.meleeButton = Obj("MeleeButton", controller.transform);
        input.rangeButton = Obj("RangeButton", controller.transform);
        input.skill1Button = Obj("Skill1Button", controller.transform);
        // The Skill2 and Skill3 buttons are kept in no field and appear only by name.
        Obj("Skill2Button", controller.transform);
        Obj("Skill3Button", controller.transform);
        canvas.gameObject.AddComponent<GameCanvasHandler>().controller = controller;

        var game = managers.AddComponent<GameManager>();
        Hero();
        var camera = Obj("Camera", null, 4, 0);
        camera.AddComponent<PlayerCamera>();
        // Children of the camera, so these edge triggers 14 units to each side move with it. Each
        // is 40 units tall.
        Box(Obj("EndOfWeaponRight", camera.transform, 14, 0), 1, 40, true, "end_of_weapon");
        Box(Obj("EndOfWeaponLeft", camera.transform, -14, 0), 1, 40, true, "end_of_weapon");
        // A 40-unit-wide trigger 14 units below the origin.
        Box(Obj("DeadLine", null, 0, -14), 40, 1, true).AddComponent<DeadLine>();

        if (tutorial)
        {
            // The tutorial has no bosses.
            game.bossPrefabs = new GameObject[0];
            var tut = managers.AddComponent<PlatformManagerTut>();
            tut.platformBackgroundPrefabs = new[] { Platform("Flat", 0, _prefabs), Platform("OneWay", 1, _prefabs) };
            // Built straight into the scene, not under the holder, so it is active from the start.
            var first = Platform("FirstPlatform", 0, null);
            first.GetComponent<PlatformBackground>().isFirstBg = true;
            // The second slot starts empty.
            tut.savedBgs = new[] { first, null };
            managers.AddComponent<TutorialManager>();
            managers.AddComponent<TutorialSoundHelper>();
            // Value 0 stands on the ground; value 1 hangs in the air, where a jump meets it.
            Box(Obj("CheckPoint0", null, 6, -2), 1, 3, true).AddComponent<TutorialCheckPoint>();
            // At y = 1 this checkpoint sits in the air; the one above stands on the ground at y =
            // -2.
            Box(Obj("CheckPoint1", null, 12, 1), 1, 3, true).AddComponent<TutorialCheckPoint>().checkPointVal = 1;
            return;
        }

        // Two enemy kinds, from which EnemyManager picks at random.
        managers.AddComponent<EnemyManager>().enemyPrefabs = new[] { Archer(), Flyer() };
        game.bossPrefabs = new[] { Boss<Boss>("Boss", 100), Boss<Boss1>("Boss1", 150), Boss<Boss3>("Boss3", 200) };
        // Stage 0 puts 2 enemies on each platform and stage 1 puts 5. The indexes 0 to 3 match the
        // positions of Flat, OneWay, Wall and Pit in the array below.
        game.stageSettings = new[] {
            new StageSetting { numberOfEnemiesPerPlatform = 2, platformIndexes = new[] { 0, 1 } },
            new StageSetting { numberOfEnemiesPerPlatform = 5, platformIndexes = new[] { 2, 3 } } };
        var platforms = managers.AddComponent<PlatformManager>();
        platforms.platformBackgroundPrefabs = new[] { Platform("Flat", 0, _prefabs), Platform("OneWay", 1, _prefabs), Platform("Wall", 2, _prefabs), Platform("Pit", 3, _prefabs) };
        platforms.starterPlatformPrefabs = new[] { Platform("Starter0", 0, _prefabs), Platform("Starter1", 1, _prefabs) };
        platforms.savedBgs = new GameObject[2];
    }

    static void Hero()
    {
        // The platform pivot is at y = -4.76 and the ground top 1.76 above it, at -3.0. The
        // player's 1.4-unit box centred at -2 has its feet at -2.7, so it starts 0.3 above the
        // ground and lands.
        var g = Obj("Player", null, 0, -2);
        g.tag = "Player";
        g.AddComponent<Animator>();
        var player = g.AddComponent<Player>();
        g.GetComponent<BoxCollider2D>().size = new Vector2(0.8f, 1.4f);
        // 1 << 8 = 256 selects GroundLayer alone.
        g.GetComponent<Controller2D>().collisionMask = 1 << GroundLayer;
        player.moveSpeed = 6;
        player.numberOfJumpMax = 2;
        player.maxHealth = 100;
        // ControllerInput shows the melee, range and skill 1 buttons from these flags.
        player.allowMeleeAttack = player.allowRangeAttack = player.allowSlideWall = true;
        player.wallJumpClimb = new Vector2(7.5f, 16);
        player.wallJumpOff = new Vector2(8.5f, 7);
        player.wallLeap = new Vector2(18, 17);
        player.soundFx = Source(g, "wallSlide");
        player.soundFx.loop = true;

        // FirePoint and SwordArea sit under the sprite on its +x side, so scaling the sprite
        // mirrors them with it. The slide effects below are children of the player and stay put.
        Transform sprite = Obj("Sprite", g.transform).transform;
        player.playerSpriteObject = sprite;
        player.playerImage = Obj("Image", sprite);
        player.swordRangeArea = Box(Obj("SwordArea", sprite, 1, 0), 1.6f, 1.6f, true, "ninja_weapon_sword");
        player.firePoint = Obj("FirePoint", sprite, 0.6f, 0).transform;
        player.slideWallEffectRight = Hidden(Obj("SlideWallEffectRight", g.transform, 0.4f, 0));
        player.slideWallEffectLeft = Hidden(Obj("SlideWallEffectLeft", g.transform, -0.4f, 0));
        player.ninjaRotationObject = Hidden(Obj("NinjaRotation", g.transform));
        player.JumpEffect = Prefab("JumpEffect");
        // Each jump effect copy removes itself after 0.5 s.
        player.JumpEffect.AddComponent<AutoDestroy>().destroyAfterTime = 0.5f;

        // One prefab for each two levels, up to the highest level the shop sells.
        int kinds = WeaponManager.upgradePrices.Length / 2 + 1;
        // Damage rises with the level index: darts deal 5, 8, 11 and so on, light balls 20, 25,
        // 30. Speeds are 15 and 12.
        player.dartPrefabs = Enumerable.Range(0, kinds).Select(i => Shot("Dart" + i, "ninja_weapon_shuriken", 5 + 3 * i, 15)).ToArray();
        player.LightBallPrefabs = Enumerable.Range(0, kinds).Select(i => Shot("LightBall" + i, "ninja_weapon_skill1", 20 + 5 * i, 12)).ToArray();
        player.dragonRecallPrefabs = new[] { Shot("DragonRecall", "ninja_weapon_skill3", 100, 10) };
        player.swordSecondSlashPrefab = Shot("SwordSlash", "ninja_weapon_sword2", 10, 12);
    }

    static NinjaBullet Shot(string name, string tag, int damage, float speed)
    {
        // The tag tells hit targets which weapon struck. Every player shot is a 0.6 × 0.4 trigger.
        var shot = Box(Prefab(name), 0.6f, 0.4f, true, tag).AddComponent<NinjaBullet>();
        shot.damage = damage;
        shot.speed = speed;
        return shot;
    }

    static EnemyBullet EnemyShot(string name, float width, float speed, int damage)
    {
        // Enemy shots are untagged triggers, 0.3 units tall.
        var shot = Box(Prefab(name), width, 0.3f, true).AddComponent<EnemyBullet>();
        shot.speed = speed;
        shot.damage = damage;
        return shot;
    }

    static GameObject Archer()
    {
        var g = Box(Prefab("Archer"), 0.8f, 1.4f, true);
        g.AddComponent<Animator>();
        var archer = g.AddComponent<Archer>();
        // The attack point lies left of the archer, at x = -0.5.
        archer.attackPoint = Obj("AttackPoint", g.transform, -0.5f, 0.2f).transform;
        archer.aheadAttackDistance = 12;
        archer.firePerSecond = 1.5f;
        // Each arrow is 0.6 wide, flies at speed 8 and deals 5 damage; the archer fires 1.5 per
        // second.
        archer.bulletPrefab = EnemyShot("Arrow", 0.6f, 8, 5);
        return g;
    }

    static GameObject Flyer()
    {
        var g = Box(Prefab("FlyingEnemy"), 0.8f, 0.8f, true);
        var flyer = g.AddComponent<EnemyFlying>();
        // The flyer attacks from its own position.
        flyer.attackPoint = g.transform;
        flyer.aheadAttackDistance = 10;
        flyer.endAttackDistance = 3;
        flyer.speed = 4;
        flyer.health = 5;
        flyer.coinValue = 3;
        flyer.isSelfDamage = true;
        return g;
    }

    // Bosses wait far off until their Start places them ahead of the player.
    static GameObject Boss<T>(string name, int health) where T : Boss
    {
        // Placed 100 units up so that it waits far above the action.
        var g = Box(Prefab(name, 0, 100), 2, 2, true);
        var boss = g.AddComponent<T>();
        boss.anim = g.AddComponent<Animator>();
        boss.attackPoint = Obj("AttackPoint", g.transform, -1.2f, 0).transform;
        boss.health = health;
        // Only the plain Boss fires in a loop. Boss1 gets a loop timer of 3 and the others 1, and
        // Boss3 also fires after it moves by itself. Each boss's shot is named after it, such as
        // "Boss1Fire".
        boss.isFiringLoop = typeof(T) == typeof(Boss);
        boss.loopTimer = typeof(T) == typeof(Boss1) ? 3 : 1;
        if (boss is Boss3 boss3) boss3.fireAfterAutoMoving = true;
        boss.firePrefab = EnemyShot(name + "Fire", 0.8f, 7, 10);
        return g;
    }

    // One 24-unit piece whose ground top is 1.76 above its pivot: 0 flat, 1 with a one-way ledge, 2 with a low
    // wall, 3 with a pit in the middle.
    static GameObject Platform(string name, int kind, Transform parent)
    {
        // For a root piece this is its world position: the ground then runs from x = -7.8 to 16.2
        // with its top at y = -3.0.
        var g = Obj(name, parent, -7.8f, -4.76f);
        var piece = g.AddComponent<PlatformBackground>();
        if (kind == 3)
        {
            // Two 10-wide slabs centred at 5 and 19 cover 0–10 and 14–24, leaving a pit 4 units
            // wide.
            Solid(Obj("Ground", g.transform, 5, 0.76f), 10, 2);
            Solid(Obj("Ground2", g.transform, 19, 0.76f), 10, 2);
        }
        else Solid(Obj("Ground", g.transform, 12, 0.76f), 24, 2);
        // A 4-wide ledge whose top is 3.91 above the pivot, 2.15 above the ground. The "Through"
        // tag makes Controller2D let the player pass it from below and drop through it.
        if (kind == 1) Solid(Obj("Ledge", g.transform, 12, 3.76f), 4, 0.3f).tag = "Through";
        // A 2.5-tall wall centred at 3.01, so its base rests on the ground top at 1.76 and its top
        // reaches 4.26.
        if (kind == 2) Solid(Obj("Wall", g.transform, 16, 3.01f), 1, 2.5f);
        // The next piece joins at x = 24, the end of this one.
        piece.nextPoint = Obj("NextPoint", g.transform, 24, 0).transform;
        // A 20-tall trigger centred 5 up at mid-piece, spanning -5 to 15 above the pivot.
        piece.needMoreBgObject = Box(Obj("Marker", g.transform, 12, 5), 1, 20, true);
        piece.needMoreBgObject.AddComponent<NeedMoreBackground>();
        // Enemy points stand 2.5 above the pivot, 0.74 over the ground top.
        piece.enemyPos = new[] { 4f, 8f, 11f, 14f, 18f, 22f }.Select(x => Obj("EnemyPoint", g.transform, x, 2.5f).transform).ToArray();
        return g;
    }
}
