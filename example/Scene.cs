// The game's scene, built in code as a designer lays it out in the editor: objects, components and their fields.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the whole game scene in code and returns its root, left inactive. Build makes a hidden
/// prefab holder and the root, then adds in order the camera, managers, log, Vars with the shop
/// items, the world, the UI screens and the GameController, filling each component's fields. Static
/// fields carry shared state between the helpers during one Build: the sprite cache and its
/// texture, the prefab parent, and the particle prefabs. BuildVars creates those particle prefabs,
/// and every SpellPrefab call copies them, so BuildVars must run before any spell is made. Private
/// fields that the components do not expose are set by reflection through SetPrivate.
/// </summary>
public static class Scene
{
    /// <summary>
    /// themes and themeColors are parallel: index i pairs a theme with its base color. Every
    /// per-theme loop reads both arrays by the same index, so they must keep the same length and
    /// order.
    /// </summary>
    private static readonly GameController.Theme[] themes = { GameController.Theme.Cyan, GameController.Theme.Pink, GameController.Theme.Red, GameController.Theme.Violet };
    private static readonly Color[] themeColors = { new Color(0f, 1f, 1f), new Color(1f, 0.5f, 0.8f), new Color(1f, 0.2f, 0.2f), new Color(0.6f, 0.3f, 1f) };

    /// <summary>
    /// The sprite cache is keyed by name, so within one Build the same name always returns the same
    /// Sprite object.
    /// </summary>
    private static Dictionary<string, Sprite> sprites;
    /// <summary>
    /// One 4 x 4 texture backs every sprite that Spr makes.
    /// </summary>
    private static Texture2D texture;
    /// <summary>
    /// Every prefab is parented here. Its object is inactive, so nothing under it is active in the
    /// hierarchy.
    /// </summary>
    private static Transform prefabs;
    /// <summary>
    /// BuildVars sets these and SpellPrefab reads them. They are null until BuildVars has run.
    /// </summary>
    private static GameObject particleShoot, particleTrail, particleHitWall, particleHitChar, particleHitBonus;

    /// <summary>
    /// Builds the scene under an inactive root and returns that root; the prefabs stay under
    /// another GameObject that is never activated.
    /// </summary>
    public static GameObject Build()
    {
        // A new cache and texture on each Build keep a second Build from reusing the first one's
        // sprites.
        sprites = new Dictionary<string, Sprite>();
        texture = new Texture2D(4, 4);
        GameObject prefabsRoot = new GameObject("Prefabs");
        // The holder is deactivated before any prefab is added below it.
        prefabsRoot.SetActive(false);
        prefabs = prefabsRoot.transform;
        GameObject root = new GameObject("Game");
        root.SetActive(false);
        Transform r = root.transform;

        GameObject cameraObject = Make("Main Camera", r);
        // z -10 sets the camera back from the sprites, which sit at z 0.
        cameraObject.transform.localPosition = new Vector3(0f, 0f, -10f);
        cameraObject.tag = "MainCamera";
        Camera camera = cameraObject.AddComponent<Camera>();
        // orthographicSize is half the view height, so 5 shows 10 units tall. At 16:9 the view is
        // about 17.8 units wide, x from about -8.9 to 8.9.
        camera.orthographicSize = 5f;
        camera.aspect = 16f / 9f;
        Make("EventSystem", r).AddComponent<EventSystem>();

        BuildManagers(Make("Managers", r).transform);
        GameObject ui = Make("UI", r, true);
        Logger1 logger = Make("Log", ui.transform, true).AddComponent<Logger1>();
        logger.Text_Messages = Label("Text", logger.transform, string.Empty);
        // BuildVars runs before BuildWorld because the enemy spells made there also need the
        // particle prefabs that BuildVars creates.
        BuildVars(Make("Vars", r).AddComponent<Vars>());

        GameObject world = Make("World", r);
        EnemyDropAnimator drops;
        // The drop animator comes back through out, so one call yields both objects that the
        // controller is wired to below.
        EnemySpawner spawner = BuildWorld(world.transform, out drops);
        // BuildUI adds the UIManager to the same UI object that already holds the Log.
        UIManager uiManager = BuildUI(ui);

        GameObject controllerObject = Make("GameController", r);
        controllerObject.AddComponent<Pause>();
        GameController controller = controllerObject.AddComponent<GameController>();
        controller.moveSpeed = 15f;
        controller.spawnDelayForFirstWave = 2f;
        controller.uiManager = uiManager;
        controller.enemySpawner = spawner;
        controller.enemyDropAnimator = drops;
        // The player container sits at (-6, -2.5), the same point most state character points use.
        controller.playerContainer = Make("PlayerContainer", world.transform, -6f, -2.5f).transform;
        Transform points = Make("StatePoints", world.transform).transform;
        // One GameStateInfo per enum value, in enum order, each with its own camera point and
        // character point under StatePoints.
        Array states = Enum.GetValues(typeof(GameController.GameState));
        foreach (GameController.GameState state in states)
        {
            // The shops and the bank look closely at the character; the rest show the whole field.
            bool shop = state == GameController.GameState.CharacterShop || state == GameController.GameState.SpellShop || state == GameController.GameState.Bank;
            GameStateInfo info = new GameStateInfo();
            info.stateType = state;
            // Point names are the state name plus a suffix, for example "StartCamera" and
            // "StartCharacter".
            info.cameraTransform = Make(state + "Camera", points).transform;
            // Shop and bank states put the camera at (-5, -1.5) with size 3, a view 6 units tall,
            // close to the character at x -6. All other states keep the camera at the origin with
            // size 5.
            info.cameraTransform.localPosition = shop ? new Vector3(-5f, -1.5f, -10f) : new Vector3(0f, 0f, -10f);
            // The character stands at x -6 in every state except Finish_To_Game, where it stands 1
            // unit further left, at -7.
            info.characterTransform = Make(state + "Character", points, state == GameController.GameState.Finish_To_Game ? -7f : -6f, -2.5f).transform;
            info.cameraSize = shop ? 3f : 5f;
            info.transitionTime = new List<StateTransitionTime>();
            // Each info holds one entry per source state, its own included, so N states give N * N
            // entries in all.
            foreach (GameController.GameState from in states)
            {
                StateTransitionTime time = new StateTransitionTime();
                time.fromStateType = from;
                // The entry for a state to itself keeps whatever a new StateTransitionTime holds.
                // Every other entry gets 0.2, 0.3 and 0.5.
                if (from != state)
                {
                    time.animationHideTime = 0.2f;
                    time.changeStateTime = 0.3f;
                    time.moveTime = 0.5f;
                }
                info.transitionTime.Add(time);
            }
            controller.GameStatesInfo.Add(info);
        }
        return root;
    }

    private static void BuildManagers(Transform parent)
    {
        ManagerSounds sounds = Make("ManagerSounds", parent).AddComponent<ManagerSounds>();
        DataSound music = new DataSound();
        // A stereo clip of 44100 * 90 = 3,969,000 samples per channel at 44100 Hz, which is 90
        // seconds, registered under the name "background".
        music.sound = AudioClip.Create("background", 44100 * 90, 2, 44100, false);
        music.soundName = "background";
        sounds.arraySounds.Add(music);
        ManagerAds ads = Make("ManagerAds", parent).AddComponent<ManagerAds>();
        ads.appIdANDROID = "YOUR_APPODEAL_APP_KEY";
        ads.securityTokenANDROID = "YOUR_SECURITY_TOKEN";
        Make("ManagerPurchase", parent).AddComponent<ManagerPurchase>();
        Make("ManagerPlayServices", parent).AddComponent<ManagerPlayServices>();
        ManagerSocial social = Make("ManagerSocial", parent).AddComponent<ManagerSocial>();
        social.AndroidAppID = "YOUR_FACEBOOK_APP_ID";
        ManagerPlugin plugin = Make("ManagerPlugin", parent).AddComponent<ManagerPlugin>();
        plugin.enableCommon = true;
        plugin.enableCamera = true;
        plugin.enableProximitySensor = true;
    }

    private static void BuildVars(Vars vars)
    {
        // The trail gets a deleteTime of -1 and the other four get 1.
        particleShoot = Particle("ParticleShoot", 1f);
        particleTrail = Particle("ParticleTrail", -1f);
        particleHitWall = Particle("ParticleHitWall", 1f);
        particleHitChar = Particle("ParticleHitChar", 1f);
        particleHitBonus = Particle("ParticleHitBonus", 1f);
        // ids and prices are parallel. Each id gets a spell priced 60 * i (0, 60, 120) and a
        // character priced prices[i] (0, 100, 300).
        string[] ids = { "harry", "ron", "dobby" };
        int[] prices = { 0, 100, 300 };
        for (int i = 0; i < ids.Length; i++)
        {
            // Each starting spell fires one bullet with no recharge time, and its icon is named
            // "spell_" plus the id.
            vars.spellGameItems.Add(Item<GameItem>(ids[i], "spell_", 60 * i, SpellPrefab(ids[i], 1, 0f, false).gameObject));
            CharacterGameItem character = Item<CharacterGameItem>(ids[i], "icon_", prices[i], PlayerPrefab(ids[i]));
            // A character's default spell is the spell made with the same id in this same loop
            // pass.
            character.defaultSpellId = ids[i];
            vars.characterGameItems.Add(character);
        }
        // A spell for sale that casts three bullets one after another.
        vars.spellGameItems.Add(Item<GameItem>("hermione", "spell_", 120, SpellPrefab("hermione", 3, 0.15f, false).gameObject));
    }

    /// <summary>
    /// The icon sprite name is the prefix plus the id, so "icon_" with an id gives "icon_" + id. T
    /// needs a parameterless constructor.
    /// </summary>
    private static T Item<T>(string id, string icon, int price, GameObject prefab) where T : GameItem, new()
    {
        T item = new T();
        item.id = id;
        item.icon = Spr(icon + id);
        item.price = price;
        item.prefab = prefab;
        return item;
    }

    private static EnemySpawner BuildWorld(Transform world, out EnemyDropAnimator drops)
    {
        EnvironmentController environment = Make("Environment", world).AddComponent<EnvironmentController>();
        environment.horizonSpeed = 0.5f;
        environment.moonSpeedAnimation = 0.5f;
        environment.canvasHeight = 1300f;
        // The background starts with no sprite. The per-theme background sprites go into
        // backgroundThemes further down.
        environment.backgroundRenderer = Renderer("Background", environment.transform, null, 0f, 0f);
        // The moon sits at the origin of its orbit object, which itself stands at (5, 3.5).
        environment.moonRenderer = Renderer("Moon", Make("MoonOrbit", environment.transform, 5f, 3.5f).transform, Spr("moon"), 0f, 0f);
        environment.horizonParent = Make("Horizons", environment.transform, 0f, -1f).transform;
        DecorationStarsController stars = Make("Stars", environment.transform).AddComponent<DecorationStarsController>();
        // The star template is built under the inactive prefab holder, not in the world, and it
        // carries its own sprite, Star and Animator.
        GameObject star = Make("Star", prefabs);
        star.AddComponent<SpriteRenderer>().sprite = Spr("star");
        stars.star = star.AddComponent<Star>();
        stars.star.starAnimator = star.AddComponent<Animator>();
        stars.star.minMaxAnimationSpeed = new Vector2(0.5f, 1.5f);
        stars.minMaxStarScale = new Vector2(0.5f, 1f);
        // Vector2 fields hold min/max pairs: 3 to 6 stars, scale 0.5 to 1, and positions in the
        // box from (-8, 1) to (8, 4.5).
        stars.minMaxStarsCount = new Vector2(3f, 6f);
        stars.minStarPos = new Vector2(-8f, 1f);
        stars.maxStarPos = new Vector2(8f, 4.5f);
        DecorationCloudsController clouds = Make("Clouds", environment.transform).AddComponent<DecorationCloudsController>();
        GameObject cloud = Make("Cloud", prefabs);
        cloud.AddComponent<SpriteRenderer>().sprite = Spr("cloud", 2f);
        clouds.cloudPrefab = cloud.AddComponent<Cloud>();
        clouds.minMaxCount = new Vector2(2f, 3f);
        clouds.minMaxSpeed = new Vector2(0.3f, 0.8f);
        clouds.minMaxYPos = new Vector2(2f, 4f);
        // The cloud spawn and removal x positions, 11 and -11, both lie beyond the camera's
        // half-width of about 8.9.
        clouds.spawnPosX = 11f;
        clouds.destroyPosX = -11f;
        // The land sits at y -4.5, the bottom edge of the size-5 camera view.
        Transform land = Make("Land", environment.transform, 0f, -4.5f).transform;
        for (int i = 0; i < 3; i++)
        {
            // Three grounds 8 units apart: 8 * (i - 1) places them at x -8, 0 and 8.
            Ground ground = Make("Ground" + (i + 1), land, 8f * (i - 1), 0f).AddComponent<Ground>();
            // The stones sprite is 8 units wide, the same as the spacing between grounds.
            ground.stones.Add(Renderer("Stones", ground.transform, Spr("stones", 8f), 0f, 0f));
            // Each ground's parts are stacked by y offset: floor edge 0.5, floor 0.3, curves -0.2,
            // curves shadow -0.3, wall -0.6. Their sprites start as null.
            ground.floor = Renderer("Floor", ground.transform, null, 0f, 0.3f);
            ground.floorEdge = Renderer("FloorEdge", ground.transform, null, 0f, 0.5f);
            ground.curves = Renderer("Curves", ground.transform, null, 0f, -0.2f);
            ground.curvesShadow = Renderer("CurvesShadow", ground.transform, null, 0f, -0.3f);
            ground.wall = Renderer("Wall", ground.transform, null, 0f, -0.6f);
            environment.land.Add(ground);
        }
        for (int i = 0; i < themes.Length; i++)
        {
            GameController.Theme theme = themes[i];
            Color color = themeColors[i];
            // Each theme gets a background sprite named "background_" plus the theme, for example
            // background_Cyan.
            environment.backgroundThemes.Add(Themed(theme, "background"));
            ColorThemeConformity moon = new ColorThemeConformity();
            moon.theme = theme;
            moon.color = color;
            environment.moonThemes.Add(moon);
            GroundThemeConformity groundColors = new GroundThemeConformity();
            groundColors.theme = theme;
            // Shade scales the base color, so Cyan (0, 1, 1) gives stones of (0, 0.8, 0.8) and
            // curves of (0, 0.6, 0.6).
            groundColors.stonesColor = Shade(color, 0.8f);
            groundColors.floorColor = color;
            groundColors.floorEdgeColor = Color.white;
            groundColors.curvesColor = Shade(color, 0.6f);
            groundColors.curvesShadowColor = Shade(color, 0.4f);
            groundColors.wallColor = Shade(color, 0.5f);
            environment.groundThemes.Add(groundColors);
            HorizonThemeConformity horizon = new HorizonThemeConformity();
            horizon.theme = theme;
            // One horizon prefab per theme, such as HorizonCyan. Its 18-unit sprite matches the
            // width of 18 given to Horizon.
            GameObject horizonPrefab = Make("Horizon" + theme, prefabs);
            horizonPrefab.AddComponent<SpriteRenderer>().sprite = Spr("horizon_" + theme, 18f);
            horizon.horizon = horizonPrefab.AddComponent<Horizon>();
            horizon.horizon.width = 18f;
            environment.horizonThemes.Add(horizon);
        }
        environment.starsController = stars;
        environment.cloudsController = clouds;

        // The towers come in from the right and stop at x 4.9..5.1, their top at y -2.3.
        EnemySpawner spawner = Make("EnemySpawner", world).AddComponent<EnemySpawner>();
        // The spawner keeps the environment controller so that it has access to the theme
        // settings.
        spawner.environmentController = environment;
        // Two towers are built, each starting at x 9.5 and inactive (see NewTower).
        spawner.currentTower = NewTower("TowerA", spawner.transform);
        spawner.spareTower = NewTower("TowerB", spawner.transform);
        // The spawn range differs only in x, from 4.9 to 5.1, with y fixed at -3.8.
        spawner.minTowerSpawnPos = new Vector2(4.9f, -3.8f);
        spawner.maxTowerSpawnPos = new Vector2(5.1f, -3.8f);
        spawner.startPosX = 9.5f;
        spawner.spawnPosX = -9.5f;
        spawner.finishPosX = -12f;
        // enemySpells pairs with themes by index. The second and fourth themes share one id, and
        // the dictionary gives them one shared Spell prefab rather than two.
        string[] enemySpells = { "malfoi", "umbridge", "voldemort", "umbridge" };
        Dictionary<string, Spell> spells = new Dictionary<string, Spell>();
        for (int i = 0; i < themes.Length; i++)
        {
            if (!spells.ContainsKey(enemySpells[i]))
            {
                // Lightning bullets are used only for the one id compared in this call.
                spells[enemySpells[i]] = SpellPrefab(enemySpells[i], 1, 0f, enemySpells[i] == "voldemort");
            }
            spawner.towerThemes.Add(Themed(themes[i], "tower"));
            EnemyThemeConformity enemy = new EnemyThemeConformity();
            enemy.theme = themes[i];
            // The enemy prefab is named after its theme, for example EnemyCyan, and takes its
            // sprite name from its spell.
            enemy.enemy = EnemyPrefab(themes[i], spells[enemySpells[i]]);
            spawner.enemyThemes.Add(enemy);
        }

        drops = Make("EnemyDrops", world).AddComponent<EnemyDropAnimator>();
        // The coin and diamond templates sit under the prefab holder, each with its own sprite.
        drops.coinPrefab = Make("Coin", prefabs);
        drops.coinPrefab.AddComponent<SpriteRenderer>().sprite = Spr("coin");
        drops.diamondPrefab = Make("Diamond", prefabs);
        drops.diamondPrefab.AddComponent<SpriteRenderer>().sprite = Spr("diamond");
        drops.coinsToDiamond = 5;
        return spawner;
    }

    private static Tower NewTower(string name, Transform parent)
    {
        // The tower starts at (9.5, -3.8), just past the right edge of the camera view, and is
        // deactivated once it is set up.
        GameObject gameObject = Make(name, parent, 9.5f, -3.8f);
        Tower tower = gameObject.AddComponent<Tower>();
        tower.spriteRenderer = gameObject.AddComponent<SpriteRenderer>();
        tower.towerAnimator = gameObject.AddComponent<Animator>();
        // The tower's trigger box is tagged "tower" and measures 0.8 wide by 3 tall around its
        // origin.
        Box(gameObject, "tower", 0.8f, 3f);
        // The character point sits 1.5 above the origin, exactly at the top of the 3-tall box.
        tower.characterPoint = Make("CharacterPoint", gameObject.transform, 0f, 1.5f).transform;
        gameObject.SetActive(false);
        return tower;
    }

    /// <summary>
    /// A character 1 x 2 around its origin; the shot point sits 1 to the right of the shoulder,
    /// outside the character's own box at any angle up to maxAngle.
    /// </summary>
    private static GameObject PlayerPrefab(string id)
    {
        GameObject gameObject = Make(id, prefabs);
        gameObject.AddComponent<SpriteRenderer>().sprite = Spr(id, 1f);
        // The character box sits on the root itself, so the player's own hit area spans x -0.5 to
        // 0.5 and y -1 to 1.
        Box(gameObject, "character", 1f, 2f);
        Player player = gameObject.AddComponent<Player>();
        player.animator = gameObject.AddComponent<Animator>();
        player.shoulder = Make("Shoulder", gameObject.transform, 0.2f, 0.5f).transform;
        // ShotPoint is a child of Shoulder, so it turns with it. Unrotated it sits at (1.2, 0.5).
        // Turned 60 degrees up it is at about (0.7, 1.37), still past the box's right edge at 0.5.
        player.shotPoint = Make("ShotPoint", player.shoulder, 1f, 0f).transform;
        // The rotation speed and the maxAngle of 60 degrees are set on the Player here.
        player.rotationSpeed = 20f;
        player.maxAngle = 60f;
        return gameObject;
    }

    /// <summary>
    /// An enemy standing on its origin: body 1 x 1.5 above it, head 1 x 1.2 on top, and a shot
    /// point turned to face left, 0.9 in front of the shoulder.
    /// </summary>
    private static Enemy EnemyPrefab(GameController.Theme theme, Spell spell)
    {
        GameObject gameObject = Make("Enemy" + theme, prefabs);
        // The enemy's sprite takes the spell's name, so themes that share a spell also share a
        // sprite.
        gameObject.AddComponent<SpriteRenderer>().sprite = Spr(spell.spellName, 1f);
        Enemy enemy = gameObject.AddComponent<Enemy>();
        enemy.animator = gameObject.AddComponent<Animator>();
        enemy.spell = spell;
        // Body centered at 0.75 and 1.5 tall spans y 0 to 1.5. The head, centered at 2.1 and 1.2
        // tall, spans 1.5 to 2.7, so the two triggers meet without a gap.
        enemy.bodyTrigger = Make("Body", gameObject.transform, 0f, 0.75f).AddComponent<TriggerProvider>();
        Box(enemy.bodyTrigger.gameObject, "character", 1f, 1.5f);
        enemy.headTrigger = Make("Head", gameObject.transform, 0f, 2.1f).AddComponent<TriggerProvider>();
        Box(enemy.headTrigger.gameObject, "character", 1f, 1.2f);
        // The shoulder sits at 1.3, inside the body box.
        enemy.shoulder = Make("Shoulder", gameObject.transform, 0f, 1.3f).transform;
        enemy.shotPoint = Make("ShotPoint", enemy.shoulder, -0.9f, 0f).transform;
        // A 180-degree turn about y makes the shot point's local right face world left, toward the
        // player's side.
        enemy.shotPoint.localRotation = Quaternion.Euler(0f, 180f, 0f);
        return enemy;
    }

    private static Spell SpellPrefab(string name, int count, float rechargeTime, bool lightning)
    {
        // The spell object is named with the id plus "Spell" and lives under the prefab holder.
        Spell spell = Make(name + "Spell", prefabs).AddComponent<Spell>();
        spell.spellName = name;
        spell.rechargeTime = rechargeTime;
        spell.power = 10f;
        spell.prefabParticleShoot = particleShoot;
        spell.prefabParticleHitBonus = particleHitBonus;
        // Players' spells leave a trail and hit effects; the enemies' fly plain.
        if (name != "malfoi" && name != "umbridge" && !lightning)
        {
            spell.prefabParticleTrail = particleTrail;
            spell.prefabParticleHitWall = particleHitWall;
            spell.prefabParticleHitChar = particleHitChar;
        }
        else
        {
            // Spells without trail and hit effects get a power of 12 instead of the 10 set above.
            spell.power = 12f;
        }
        List<Bullet> bullets = new List<Bullet>();
        // count bullets are made as children of the spell, for example three for the spell of
        // three bullets in BuildVars.
        for (int i = 0; i < count; i++)
        {
            GameObject bullet = Make("Bullet", spell.transform);
            // Every bullet gets a 0.4 x 0.4 trigger box tagged "bullet", even when it is disabled
            // just below.
            BoxCollider2D box = Box(bullet, "bullet", 0.4f, 0.4f);
            if (lightning)
            {
                // The lightning strikes by itself once it reaches the player, so it collides with nothing.
                box.enabled = false;
                VoldemortBullet voldemortBullet = bullet.AddComponent<VoldemortBullet>();
                // The lightning child carries its own animator and starts inactive.
                GameObject light = Make("Lightning", bullet.transform);
                voldemortBullet.lightAnimator = light.AddComponent<Animator>();
                light.SetActive(false);
                bullets.Add(voldemortBullet);
            }
            else
            {
                bullets.Add(bullet.AddComponent<Bullet>());
            }
            // Each bullet is deactivated after it is set up, whichever kind it is.
            bullet.SetActive(false);
        }
        // bullets is a private field, set by reflection. The list keeps the order in which the
        // bullets were made.
        SetPrivate(spell, "bullets", bullets);
        return spell;
    }

    private static GameObject Particle(string name, float deleteTime)
    {
        GameObject gameObject = Make(name, prefabs);
        gameObject.AddComponent<ParticleSystem>();
        // ItemParticle gets the deleteTime passed in by BuildVars.
        gameObject.AddComponent<ItemParticle>().deleteTime = deleteTime;
        return gameObject;
    }

    private static UIManager BuildUI(GameObject ui)
    {
        UIManager manager = ui.AddComponent<UIManager>();
        // The coin counter label starts at "-1".
        Image coins = Picture("Coins", ui.transform, Spr("coin"));
        manager.animatorCoins = coins.gameObject.AddComponent<Animator>();
        manager.coinsText = Label("Count", coins.transform, "-1");

        // NewScreen appends each screen to manager.screens, so the list follows the order of these
        // calls.
        StartScreen start = NewScreen<StartScreen>(manager, GameController.GameState.Start);
        start.topPanelAnimator = Animated(Make("TopPanel", start.transform, true));
        start.bestScoreText = Label("HighScore", start.topPanelAnimator.transform, string.Empty);
        start.messageText = Label("Message", start.topPanelAnimator.transform, string.Empty);
        start.messages = new List<string> { "Hold to aim, let go to cast!", "Aim at the head for more coins", "Three head shots in a row pay a bonus" };
        // The Play button calls ShowGameScreen. Its TapToPlay label is a child with its own
        // animator.
        start.Button_Start = Btn("Play", start.transform, start.ShowGameScreen);
        start.text_taptoplay = Animated(Label("TapToPlay", start.Button_Start.transform, "TAP TO PLAY").gameObject);
        start.CG_Bottom = Make("Bottom", start.transform, true).AddComponent<CanvasGroup>();
        start.evenlyGroup = Group(start.CG_Bottom.transform);
        // Bottom returns the button and also adds its image to the screen's buttonsImage list.
        Bottom(start.evenlyGroup, "Shop", start.ShowShopScreen, start.buttonsImage);
        Bottom(start.evenlyGroup, "Rate", start.Rate, start.buttonsImage);
        // The Mute button gets an Icon child whose image becomes muteImage.
        start.muteImage = Picture("Icon", Bottom(start.evenlyGroup, "Mute", start.MuteSounds, start.buttonsImage).transform, null);
        Bottom(start.evenlyGroup, "Leaderboard", start.ShowLeaderboard, start.buttonsImage);
        start.soundOnSprite = Spr("sound_on");
        start.soundOffSprite = Spr("sound_off");
        // Themed with a prefix returns one sprite per theme, in the order of themes.
        start.buttonsImageTheme = Themed("button");

        GameScreen game = NewScreen<GameScreen>(manager, GameController.GameState.Game);
        game.scoreText = Label("Score", game.transform, "0");
        game.scoreAnimator = Animated(game.scoreText.gameObject);
        game.skull = Picture("Skull", game.transform, Spr("skull")).gameObject;
        // The skull starts hidden.
        game.skull.SetActive(false);
        // The Pause button is named "Pause", so a typed "tap Pause" reaches it.
        Btn("Pause", game.transform, game.ShowPauseScreen);
        game.messageBackground = Picture("Message", game.transform, Spr("message"));
        game.messageText = Label("Text", game.messageBackground.transform, string.Empty);
        game.bigMessageBackground = Picture("BigMessage", game.transform, Spr("big_message"));
        game.bigMessageText = Label("Text", game.bigMessageBackground.transform, string.Empty);
        game.tutorialPanel = Picture("Tutorial", game.transform, Spr("tutorial")).gameObject;
        Label("Text", game.tutorialPanel.transform, "Hold your finger on the screen to aim, lift it to cast");
        Btn("CloseTutorial", game.tutorialPanel.transform, game.CloseTutorial);
        // The tutorial panel and its close button start hidden.
        game.tutorialPanel.SetActive(false);
        game.bonusMessages = new List<string> { "BONUS!", "Triple head shot!" };
        game.recordMessage = "NEW RECORD!";
        game.startMessages = new List<string> { "Fight!", "Here they come!" };
        game.headShotMessages = new List<string> { "Head shot!", "Right between the eyes!" };
        game.bodyShotMessages = new List<string> { "Hit!", "Got him!" };
        game.diedMessages = new List<string> { "You died!", "Ouch!" };

        PauseScreen pause = NewScreen<PauseScreen>(manager, GameController.GameState.Pause);
        pause.scoreText = Label("Score", pause.transform, "0");
        // pauseButtons and pauseActions are parallel: button i calls action i.
        string[] pauseButtons = { "Continue", "Replay", "Home", "Mute", "Leaderboard" };
        UnityAction[] pauseActions = { pause.Continue, pause.Replay, pause.ShowStartScreen, pause.Mute, pause.ShowLeaderboard };
        for (int i = 0; i < pauseButtons.Length; i++)
        {
            Button button = Btn(pauseButtons[i], pause.transform, pauseActions[i]);
            pause.buttonsImage.Add(button.image);
            pause.buttonsAnimator.Add(Animated(button.gameObject));
        }
        // buttonsImage[3] is the Mute button only because it comes fourth in both arrays.
        // Reordering them would move the icon to another button.
        pause.muteImage = Picture("Icon", pause.buttonsImage[3].transform, null);
        // The pause screen reuses the start screen's sound sprites rather than making new ones.
        pause.soundOnSprite = start.soundOnSprite;
        pause.soundOffSprite = start.soundOffSprite;
        pause.buttonThemes = Themed("button");

        BuildFinish(NewScreen<FinishScreen>(manager, GameController.GameState.Finish));

        CharacterShopScreen characters = NewScreen<CharacterShopScreen>(manager, GameController.GameState.CharacterShop);
        // Shop must run before the next lines, because it sets Button_Back, selectButtonImage and
        // bottomPanelAnimator, which they read.
        Shop(characters, "CHARACTERS", characters.ShowStartScreen, characters.ShowBankScreen);
        characters.backButtonAnimator = Animated(characters.Button_Back.gameObject);
        // Button_Select is the Select button's GameObject, found through its image.
        characters.Button_Select = characters.selectButtonImage.gameObject;
        characters.Button_Rate = Btn("Rate", characters.bottomPanelAnimator.transform, characters.Trigger_Button_Rate).gameObject;
        characters.spellPanelAnimator = Animated(Make("SpellPanel", characters.transform, true));
        characters.spellButton = Btn("Spells", characters.spellPanelAnimator.transform, characters.ShowSpellShopScreen);
        characters.spellIconImage = Picture("SpellIcon", characters.spellButton.transform, null);
        characters.spellButtonTheme = Themed("spells");
        // The character shop's item prefab is built with a CharacterShopItem.
        characters.shopItemPrefab = ShopItemPrefab<CharacterShopItem>("CharacterItem");

        SpellShopScreen spells = NewScreen<SpellShopScreen>(manager, GameController.GameState.SpellShop);
        Shop(spells, "SPELLS", spells.ShowCharacterScreen, spells.ShowBankScreen);
        // The spell shop is given a shot angle of 30.
        spells.shotAngle = 30f;
        spells.shopItemPrefab = ShopItemPrefab<SpellShopItem>("SpellItem");

        BankScreen bank = NewScreen<BankScreen>(manager, GameController.GameState.Bank);
        bank.contentAnimator = Animated(Make("Content", bank.transform, true));
        Transform content = bank.contentAnimator.transform;
        // Each pack is a button with a Price label child. The label, not the button, is kept on
        // the bank screen.
        bank.pack1Price = Label("Price", Btn("Pack1", content, bank.Buy1300Coins).transform, string.Empty);
        bank.pack2Price = Label("Price", Btn("Pack2", content, bank.Buy4300Coins).transform, string.Empty);
        bank.pack3Price = Label("Price", Btn("Pack3", content, bank.Buy5200Coins).transform, string.Empty);
        Button buyAll = Btn("BuyAll", content, bank.BuyAllCharacterAndRemoveAds);
        bank.buyAllPrice = Label("Price", buyAll.transform, string.Empty);
        // The "bought" check marks start hidden.
        bank.buyAllChecker = Picture("Bought", buyAll.transform, Spr("check")).gameObject;
        bank.buyAllChecker.SetActive(false);
        Button noAds = Btn("NoAds", content, bank.BuyNoAds);
        bank.noAdsPrice = Label("Price", noAds.transform, string.Empty);
        bank.buyNoAdsChecker = Picture("Bought", noAds.transform, Spr("check")).gameObject;
        bank.buyNoAdsChecker.SetActive(false);
        // Only the Restore button's image is kept, next to its themed sprites.
        bank.restorePurchase = Btn("Restore", content, bank.RestorePurchase).image;
        bank.restorePurchaseThemes = Themed("restore");
        Btn("Back", bank.transform, bank.ShowCharacterShop);
        bank.messagePanel = Picture("MessagePanel", bank.transform, Spr("panel")).gameObject;
        bank.messageText = Label("Text", bank.messagePanel.transform, string.Empty);
        // The purchase message panel starts hidden.
        bank.messagePanel.SetActive(false);
        bank.purchasingMessage = "Purchasing";
        bank.failedPurchaseMessage = "Purchase failed!";
        bank.cancelPurchaseMessage = "Purchase canceled";
        return manager;
    }

    private static void BuildFinish(FinishScreen finish)
    {
        finish.CG_TopPanel = Make("TopPanel", finish.transform, true).AddComponent<CanvasGroup>();
        Transform top = finish.CG_TopPanel.transform;
        finish.scoreText = Label("Score", top, string.Empty);
        finish.recordImage = Picture("Record", top, Spr("record"));
        finish.starsAnimator = Animated(Make("Stars", top, true));
        // A one-channel clip of 22050 samples at 44100 Hz, which is half a second long.
        finish.starsAnimator.gameObject.AddComponent<StarClipSoundPlayer>().starClip = AudioClip.Create("star", 22050, 1, 44100, false);
        // Its animation sounds the star as the star comes up.
        finish.starsAnimator.defaultState = "stars_show";
        finish.starsAnimator.AddEvent("stars_show", 0.5f, "PlayStarClip");
        finish.messageBox = Make("MessageBox", top, true);
        finish.messageImage = Picture("Face", finish.messageBox.transform, null);
        // The face sprites are listed in this order: sad, angry, crying.
        finish.messages = new List<Sprite> { Spr("face_sad"), Spr("face_angry"), Spr("face_crying") };
        finish.content = Make("Content", finish.transform, true);
        Button revive = Btn("Revive", finish.content.transform, finish.BuyBackBuyCoins);
        finish.buyBackByCoinsButtonImage = revive.image;
        // The revive price icon starts with no sprite.
        finish.buyBackPriceImage.Add(Picture("PriceIcon", revive.transform, null));
        finish.buyBackByCoinsPriceText = Label("Price", revive.transform, string.Empty);
        finish.Button_BuyBackVideo = Btn("Video", finish.content.transform, finish.BuyBackBuyAds);
        finish.buyBackByAdsButtonImage = finish.Button_BuyBackVideo.image;
        finish.CanvasGroup_BuyBackVideo = finish.Button_BuyBackVideo.gameObject.AddComponent<CanvasGroup>();
        finish.Text_BuyBackVideo = Label("Text", finish.Button_BuyBackVideo.transform, string.Empty);
        // This button group hangs directly under the finish screen, not under a panel as it does
        // on the start screen.
        finish.evenlyGroup = Group(finish.transform);
        Bottom(finish.evenlyGroup, "Home", finish.ShowStartScreen, finish.buttonsImage);
        Bottom(finish.evenlyGroup, "Shop", finish.ShowShopScreen, finish.buttonsImage);
        Bottom(finish.evenlyGroup, "Restart", finish.Restart, finish.buttonsImage);
        Bottom(finish.evenlyGroup, "Leaderboard", finish.Leaderboard, finish.buttonsImage);
        Bottom(finish.evenlyGroup, "Share", finish.Share, finish.buttonsImage);
        finish.giftPanel = Picture("GiftPanel", finish.transform, Spr("gift")).gameObject;
        Label("Text", finish.giftPanel.transform, "A gift for you: 250 coins! Spend them in the shop");
        Btn("Gift", finish.giftPanel.transform, finish.GoToShopScreenFromGift);
        finish.giftPanel.SetActive(false);
        finish.buttonThemes = Themed("button");
        finish.buyBackPriceThemes = Themed("price");
        // Coin revive colors are the base colors. Ad revive colors are shaded to 0.7, so Red (1,
        // 0.2, 0.2) gives (0.7, 0.14, 0.14).
        for (int i = 0; i < themes.Length; i++)
        {
            ColorThemeConformity coinsColor = new ColorThemeConformity();
            coinsColor.theme = themes[i];
            coinsColor.color = themeColors[i];
            finish.buyBackByCoinsThemes.Add(coinsColor);
            ColorThemeConformity adsColor = new ColorThemeConformity();
            adsColor.theme = themes[i];
            adsColor.color = Shade(themeColors[i], 0.7f);
            finish.buyBackByAdsThemes.Add(adsColor);
        }
        // The value is boxed as an int, so the private field must be an int for SetValue to accept
        // it.
        SetPrivate(finish, "coinsToRevive", 50);
    }

    /// <summary>
    /// What both shops share: the scroll of items, Back, Bank with its glows, and the Select button.
    /// </summary>
    private static void Shop(ShopScreen shop, string title, UnityAction back, UnityAction bank)
    {
        Animator titleAnimator = Animated(Label("Title", shop.transform, title).gameObject);
        // The cast to RectTransform holds because Make with ui set to true creates objects with a
        // RectTransform.
        shop.scrollViewContent = (RectTransform)Make("Content", Make("Scroll", shop.transform, true).transform, true).transform;
        // Items are placed straight into the scroll content.
        shop.itemsParentTransform = shop.scrollViewContent;
        Animator bottomPanel = Animated(Make("BottomPanel", shop.transform, true));
        Button select = Btn("Select", bottomPanel.transform, shop.SelectOrBuyItem);
        shop.selectButtonImage = select.image;
        shop.selectTextImage = Picture("SelectText", select.transform, Spr("select_text"));
        shop.buyText = Label("Price", select.transform, string.Empty);
        // The price label starts hidden.
        shop.buyText.gameObject.SetActive(false);
        shop.selectButtonImageTheme = Themed("select");
        shop.Button_Back = Btn("Back", shop.transform, back);
        Button bankButton = Btn("Bank", shop.transform, bank);
        shop.glowCoinAnimator = Animated(Make("GlowCoin", bankButton.transform, true));
        shop.glowGetCoinsAnimator = Animated(Make("GlowGetCoins", bankButton.transform, true));
        // Only the character shop keeps the title animator. Every other shop stores the bottom
        // panel on the spell shop fields.
        CharacterShopScreen characters = shop as CharacterShopScreen;
        SpellShopScreen spells = shop as SpellShopScreen;
        if (characters != null)
        {
            characters.titleAnimator = titleAnimator;
            characters.bottomPanelAnimator = bottomPanel;
        }
        else
        {
            spells.bottomPanelAnimator = bottomPanel;
        }
    }

    /// <summary>
    /// An item of a shop's scroll: its "unlock_item" animation takes the lock off at its end.
    /// </summary>
    private static T ShopItemPrefab<T>(string name) where T : ShopItem
    {
        // The item prefab is a UI object under the prefab holder.
        GameObject gameObject = Make(name, prefabs, true);
        T item = gameObject.AddComponent<T>();
        // Each item prefers a width of 300 in its layout.
        gameObject.AddComponent<LayoutElement>().preferredWidth = 300f;
        item.animator = gameObject.AddComponent<Animator>();
        item.animator.AddEvent("unlock_item", 0.5f, "Trigger_DisableDisablePanel");
        item.itemIcon = Picture("Icon", gameObject.transform, null);
        // The select button is named "Item" and gets no listener here. Game.TapName lets it answer
        // to its item's id.
        item.selectButton = Btn("Item", gameObject.transform, null);
        item.blackCover = Picture("Cover", gameObject.transform, Spr("cover"));
        item.disablePanel = Picture("Locked", gameObject.transform, Spr("lock")).gameObject;
        return item;
    }

    private static T NewScreen<T>(UIManager manager, GameController.GameState type) where T : Screen
    {
        // The screen object is named after its type, for example "StartScreen".
        GameObject gameObject = Make(typeof(T).Name, manager.transform, true);
        // Every screen starts inactive.
        gameObject.SetActive(false);
        T screen = gameObject.AddComponent<T>();
        screen.type = type;
        manager.screens.Add(screen);
        return screen;
    }

    private static EvenlyGroup Group(Transform parent)
    {
        // The group's RectTransform is sized 1000 x 150.
        GameObject gameObject = Make("Buttons", parent, true);
        ((RectTransform)gameObject.transform).sizeDelta = new Vector2(1000f, 150f);
        EvenlyGroup group = gameObject.AddComponent<EvenlyGroup>();
        group.canvasGroup = gameObject.AddComponent<CanvasGroup>();
        // Buttons go into Container, where Bottom places them, not onto the group itself.
        group.GO_Container = Make("Container", gameObject.transform, true);
        return group;
    }

    private static Button Bottom(EvenlyGroup group, string name, UnityAction action, List<Image> images)
    {
        Button button = Btn(name, group.GO_Container.transform, action);
        ButtonDown down = button.gameObject.AddComponent<ButtonDown>();
        down.button = button;
        down.buttonsImage = button.image;
        down.rectTransform = (RectTransform)button.transform;
        // Each bottom button is 150 x 150.
        down.rectTransform.sizeDelta = new Vector2(150f, 150f);
        group.arrayButtons.Add(down);
        images.Add(button.image);
        return button;
    }

    private static GameObject Make(string name, Transform parent, bool ui = false)
    {
        // With ui set to true the object gets a RectTransform from the start, which is needed
        // wherever a caller casts transform to RectTransform.
        GameObject gameObject = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // SetParent with worldPositionStays set to false keeps the local values, so a new object
        // sits at its parent's origin.
        gameObject.transform.SetParent(parent, false);
        return gameObject;
    }

    private static GameObject Make(string name, Transform parent, float x, float y)
    {
        GameObject gameObject = Make(name, parent);
        // The position is local, and z is 0.
        gameObject.transform.localPosition = new Vector3(x, y, 0f);
        return gameObject;
    }

    private static SpriteRenderer Renderer(string name, Transform parent, Sprite sprite, float x, float y)
    {
        SpriteRenderer renderer = Make(name, parent, x, y).AddComponent<SpriteRenderer>();
        renderer.sprite = sprite;
        return renderer;
    }

    private static BoxCollider2D Box(GameObject gameObject, string tag, float width, float height)
    {
        gameObject.tag = tag;
        BoxCollider2D box = gameObject.AddComponent<BoxCollider2D>();
        // Every box built here is a trigger.
        box.isTrigger = true;
        box.size = new Vector2(width, height);
        return box;
    }

    private static Text Label(string name, Transform parent, string text)
    {
        Text label = Make(name, parent, true).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static Image Picture(string name, Transform parent, Sprite sprite)
    {
        Image image = Make(name, parent, true).AddComponent<Image>();
        image.sprite = sprite;
        return image;
    }

    private static Button Btn(string name, Transform parent, UnityAction action)
    {
        // The button's graphic is an Image with no sprite, named like the button.
        Image image = Picture(name, parent, null);
        Button button = image.gameObject.AddComponent<Button>();
        button.image = image;
        if (action != null)
        {
            // A null action adds no listener.
            button.onClick.AddListener(action);
        }
        return button;
    }

    private static Animator Animated(GameObject gameObject)
    {
        return gameObject.AddComponent<Animator>();
    }

    /// <summary>
    /// A blank placeholder sprite of the given width in world units.
    /// </summary>
    private static Sprite Spr(string name, float width = 1f)
    {
        Sprite sprite;
        if (!sprites.TryGetValue(name, out sprite))
        {
            // The pixels-per-unit value of 4 / width makes the 4-pixel texture span width units,
            // so a width of 8 gives 0.5 and a sprite 8 units wide. The width applies only on the
            // first request for a name; later requests return the cached sprite whatever width
            // they pass.
            sprite = Sprite.Create(texture, new Rect(0f, 0f, 4f, 4f), new Vector2(0.5f, 0.5f), 4f / width);
            sprite.name = name;
            sprites[name] = sprite;
        }
        return sprite;
    }

    private static Color Shade(Color color, float k)
    {
        // The three-argument constructor sets alpha to 1, so the original alpha is dropped.
        return new Color(color.r * k, color.g * k, color.b * k);
    }

    private static SpriteThemeConformity Themed(GameController.Theme theme, string prefix)
    {
        SpriteThemeConformity item = new SpriteThemeConformity();
        item.theme = theme;
        // The sprite name is the prefix, an underscore and the theme name, for example
        // "button_Cyan".
        item.sprite = Spr(prefix + "_" + theme);
        return item;
    }

    private static List<SpriteThemeConformity> Themed(string prefix)
    {
        List<SpriteThemeConformity> list = new List<SpriteThemeConformity>();
        foreach (GameController.Theme theme in themes)
        {
            list.Add(Themed(theme, prefix));
        }
        return list;
    }

    /// <summary>
    /// Sets a private serialized field, as the editor's inspector does.
    /// </summary>
    private static void SetPrivate(object target, string field, object value)
    {
        // GetField finds only a non-public instance field declared on the runtime type itself, not
        // a private field of a base class. When none is found it returns null, and SetValue on it
        // throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
