// Scene 1, gameplay, as the Unity scene holds it: the camera and EventSystem; GamePlayMng outside the GamePlay object
// that it switches off and on; under GamePlay the scrolling background, BgManager, PathController, PoolManager with
// its groups, CheckEnemyCam, the Player (inactive: MapManager turns it on), PetCtrl with the four pets and
// MapManager; a canvas with the HUD, TutorialPet and PopupManager's popups; the pool prefabs under the inactive
// "Prefabs" holder. Fields are filled before any Awake runs (the engine defers Awake/OnEnable while a scene builds).
// DataController, SoundController and AdsManager come from scene 0, kept across loads.
using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene builder passed to Engine.RegisterScene(1, …) in Commands.Start; it only creates and wires
/// objects and fields, leaving behaviour to the components.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// These counts size the prefab lists and pool groups in Pool and the per-gun and per-outfit
    /// name lists in Player.
    /// </summary>
    public const int Guns = 7, Pets = 4, EnemyBullets = 38, Items = 4, Outfits = 4, Backgrounds = 3;

    /// <summary>Enemy bullet pools whose bullets stun instead of hurting (Enemy5's and Enemy10's aimed shots).</summary>
    public static readonly int[] StunBullets = { 4, 9 };

    /// <summary>The class of each EName, in enum order (the value indexes PoolManager's EnemiesPrefab and GEnemy).</summary>
    static readonly Type[] EnemyTypes =
    {
        typeof(Enemy1), typeof(Enemy2), typeof(Enemy3), typeof(Enemy4), typeof(Enemy5),
        typeof(Enemy6), typeof(Enemy7), typeof(Enemy8), typeof(Enemy9), typeof(Enemy10),
        typeof(Enemy11), typeof(Enemy12), typeof(Enemy13), typeof(Enemy14), typeof(Enemy15),
        typeof(Enemy16), typeof(Enemy17), typeof(Enemy18), typeof(Enemy19), typeof(Enemy20),
        typeof(Miniboss1), typeof(Miniboss2), typeof(Miniboss3), typeof(Miniboss4), typeof(MiniBoss5),
        typeof(Miniboss6), typeof(Miniboss7), typeof(Miniboss8), typeof(Miniboss9), typeof(Miniboss10),
        typeof(Boss2Cs),
    };

    /// <summary>
    /// Indexed by pet id 0..3 in the same order as Pet1..Pet4; the loops read them with i &lt;
    /// Pets, so each array must hold at least Pets entries.
    /// </summary>
    static readonly Type[] PetTypes = { typeof(Pet1Cs), typeof(Pet2Cs), typeof(Pet3Cs), typeof(Pet4Cs) };
    static readonly Type[] PetBulletTypes = { typeof(PetBull1), typeof(PetBullet2), typeof(PetBull3), typeof(PetBull4) };

    /// <summary>Pickups by pool id (PoolManager.GetItem): 0 coin, 1 HP, 2 cooldown, 3 magnet, each with the IdItem
    /// that PlayerControl.CheckItem reads (0 coin, 2 HP, 1 cooldown, 3 magnet).</summary>
    static readonly (string name, int idItem)[] ItemKinds = { ("ItemCoin", 0), ("ItemHp", 2), ("ItemCooldown", 1), ("ItemMagnet", 3) };

    public static void Build()
    {
        // Comes before Field, whose pool and enemy prefabs are parented under Make.Prefabs.
        Make.NewPrefabHolder();

        Make.CameraAndEventSystem();

        // Made first, so that its OnEnable (ResetGameplay: GamePlay off, then on) wakes the field once.
        GamePlayMng mng = Make.Add<GamePlayMng>("GamePlayMng");
        // GamePlay and Canvas sit at the scene root, beside GamePlayMng.
        GameObject gamePlay = Make.Go("GamePlay");
        Transform canvas = Make.Go("Canvas").transform;

        // Set before any Awake runs, since the engine defers Awake and OnEnable until the scene is
        // built.
        mng.GamePlay = gamePlay;
        Field(mng, gamePlay.transform, canvas);
        Hud(mng, canvas);
        Popups(canvas);
    }

    // ---- the field: everything under GamePlay ----

    static void Field(GamePlayMng mng, Transform field, Transform canvas)
    {
        Background(field);
        Make.Add<BgManager>("BgManager", field);
        PathController paths = Make.Add<PathController>("PathController", field);
        PoolManager pool = Pool(field);

        CheckEnemyCam check = Make.Add<CheckEnemyCam>("CheckEnemyCam", field);
        // Mask turns a layer index into a one-bit LayerMask: layer 9 becomes 1 << 9 = 512.
        check.LayerEnemy = Mask(Make.LayerEnemy);

        // Local positions under the field: the player's place at (-5, 0) and the win fly-off point
        // at (12, 0).
        Transform posPlayer = Point("PosPlayer", field, -5, 0);
        Transform flyWin = Point("PointFlyWin", field, 12, 0);

        // The canvas is passed so the player's TutMove hint can live on the UI.
        PlayerControl player = Player(field, pool, posPlayer, flyWin, canvas);
        mng.Player = player.gameObject;
        PetGroup(field, pool);

        // Built last, after the player and path group it is given.
        MapManager map = Make.Add<MapManager>("MapManager", field);
        map.Player = player.gameObject;
        map.PathGroup = paths.gameObject;
        // Left empty here.
        map.LstPosEscapade = new List<Transform>();
        map.LstEnemyCount = new List<int>();
    }

    /// <summary>Three scrolling layers; BgManager.IdBg (the stage) picks each one's material.</summary>
    static void Background(Transform field)
    {
        Transform bg = Make.Go("Background", field).transform;
        // One speed per layer, from 0.02 to 0.1, so the first layer scrolls slowest.
        float[] speeds = { 0.02f, 0.05f, 0.1f };
        for (int i = 0; i < speeds.Length; i++)
        {
            Renderer rend = Make.Add<Renderer>("BgScroll" + (i + 1), bg);
            Scroll scroll = rend.gameObject.AddComponent<Scroll>();
            scroll.speed = speeds[i];
            scroll.isRightLeft = true;
            scroll.LstMaterials = new List<Material>();
            // Each layer gets one material per stage, named by stage and layer: stage 2 on layer 2
            // is "Bg2Layer2", and its texture is made under the same name.
            for (int b = 0; b < Backgrounds; b++)
            {
                Material m = new Material(Shader.Find("Unlit/Texture"));
                m.name = "Bg" + b + "Layer" + (i + 1);
                m.mainTexture = Make.Texture(m.name);
                scroll.LstMaterials.Add(m);
            }
        }
    }

    static PlayerControl Player(Transform field, PoolManager pool, Transform posPlayer, Transform flyWin, Transform canvas)
    {
        // Made inactive at world (-10, 0).
        GameObject go = Make.Go("Player", field, false);
        Transform t = go.transform;
        t.position = new Vector3(-10, 0);
        SkeletonAnimation ani = go.AddComponent<SkeletonAnimation>();
        // Clip names with their lengths in seconds; the attack clips carry "attack1" and "attack2"
        // events at the given times.
        ani.skeletonDataAsset = Make.Skeleton("Player",
            Make.Anim("move2", 0.667f),
            Make.Anim("attack-mix", 0.5f, ("attack1", 0.1f), ("attack2", 0.35f)),
            Make.Anim("transitultimate", 0.533f),
            Make.Anim("ultimate-mix", 0.4f, ("attack1", 0.1f), ("attack2", 0.3f)),
            Make.Anim("transitultimatepet3-mix", 0.433f),
            Make.Anim("ultimatepet3-mix", 0.5f),
            Make.Anim("die", 1f));
        Rigidbody2D body = go.AddComponent<Rigidbody2D>();
        // Gravity off so the craft moves only where its code puts it.
        body.gravityScale = 0;
        Collider(go, Make.LayerPlayer, 0.5f);

        PlayerControl pc = go.AddComponent<PlayerControl>();
        PlayerMove move = go.AddComponent<PlayerMove>();
        GunPlayerCs gun = go.AddComponent<GunPlayerCs>();

        pc.Ani = ani;
        // Names(…) numbers from 1: gun1..gun7 for normal hands, gun1-ulti..gun7-ulti for the
        // ultimate, and skin1..skin4.
        pc.LstNameGunHand1 = Names("gun", "", Guns);
        pc.LstNameGunHand2 = Names("gun", "-ulti", Guns);
        pc.LstSkinName = Names("skin", "", Outfits);
        pc.Rad = 0.5f;
        pc.LayerItem = Mask(Make.LayerItem);
        pc.LayerEBullet = Mask(Make.LayerEBullet);
        pc.LayerEnemy = Mask(Make.LayerEnemy);
        pc.Pool = pool;
        pc.SkilCountDown = 10;
        pc.TimeUlti = 5;
        pc.GunPlayer = gun;
        // These points and objects are children of the player, so they follow it; Shield, Stun and
        // EffMagnet start inactive.
        pc.PosPet = Point("PosPet", t, -1.2f, 1f);
        pc.Shield = Make.Go("Shield", t, false);
        pc.StunObj = Make.Go("Stun", t, false);
        pc.EffMagnet = Make.Go("EffMagnet", t, false);
        // Lives on the canvas, not under the player, and starts hidden.
        pc.TutMove = Make.Text("TutMove", canvas, "Drag to move", false).gameObject;
        pc.PosPlayer = posPlayer;

        move.PointFlyWin = flyWin;

        gun.Pos1 = Point("Pos1", t, 0.8f, 0.3f);
        gun.Pos2 = Point("Pos2", t, 0.9f, 0f);
        gun.Pos3 = Point("Pos3", t, 0.8f, -0.3f);
        // LstPos holds the same three muzzle points as Pos1..Pos3, top to bottom.
        gun.LstPos = new List<Transform> { gun.Pos1, gun.Pos2, gun.Pos3 };
        gun.LayerEnemy = Mask(Make.LayerEnemy);
        gun.Pool = pool;
        return pc;
    }

    /// <summary>PetCtrl with Pet1..Pet4, all inactive: PetCtrl.SetPet turns on the equipped one.</summary>
    static void PetGroup(Transform field, PoolManager pool)
    {
        PetCtrl ctrl = Make.Add<PetCtrl>("PetCtrl", field);
        ctrl.LstPet = new List<GameObject>();
        // One skeleton asset is shared by all four pets.
        SkeletonDataAsset data = Make.Skeleton("Pet",
            Make.Anim("atk", 0.5f), Make.Anim("idle", 1f), Make.Anim("ultimate", 1.2f),
            Make.Anim("tranultimate", 0.5f), Make.Anim("ultimate-end", 0.333f));
        for (int i = 0; i < Pets; i++)
        {
            GameObject go = Make.Go("Pet" + (i + 1), ctrl.transform, false);
            go.transform.position = new Vector3(-10, 1);
            SkeletonAnimation ske = go.AddComponent<SkeletonAnimation>();
            ske.skeletonDataAsset = data;
            // AddComponent(Type) returns a Component; the cast holds because each entry of
            // PetTypes derives from PetCs.
            PetCs pet = (PetCs)go.AddComponent(PetTypes[i]);
            // The 0-based id matches the pet's position in LstPet.
            pet.IdPet = i;
            pet.TimeUlti = 5;
            pet.TimeCountDown = 10;
            pet.Pool = pool;
            pet.Ske = ske;
            pet.PosBull = Point("PosBull", go.transform, 0.4f, 0);
            // Only Pet1 gets an enemy mask, and only Pet3 gets a second muzzle and an Eff child.
            if (pet is Pet1Cs p1) p1.LayerEnemy = Mask(Make.LayerEnemy);
            if (pet is Pet3Cs p3)
            {
                p3.PosBullUlti = Point("PosBullUlti", go.transform, 0.5f, 0);
                p3.Eff = Make.Go("Eff", go.transform);
            }
            ctrl.LstPet.Add(go);
        }
    }

    // ---- PoolManager: the prefabs it clones and the groups its clones live in ----

    static PoolManager Pool(Transform field)
    {
        PoolManager pool = Make.Add<PoolManager>("PoolManager", field);
        Transform t = pool.transform;
        pool.PosSpawnMeteor = new List<Transform>();
        pool.PosBlinkBoss = new List<Transform>();

        // For each gun id there is one bullet, one ultimate bullet and one hit effect, each at the
        // same index as its group.
        pool.PBullet = new List<GameObject>();
        pool.PBulletUlti = new List<GameObject>();
        pool.EffPBullet = new List<GameObject>();
        for (int i = 0; i < Guns; i++)
        {
            pool.PBullet.Add(PlayerBullet("PBullet" + i, i));
            pool.PBulletUlti.Add(PlayerBullet("PBulletUlti" + i, i));
            pool.EffPBullet.Add(Effect("EffPBullet" + i, 0.3f));
        }
        pool.GPBullet = Make.Groups("GPBullet", Guns, t);
        pool.GPBulletUlti = Make.Groups("GPBulletUlti", Guns, t);
        pool.GEffPBullet = Make.Groups("GEffPBullet", Guns, t);

        pool.PetBullet = new List<GameObject>();
        pool.EffPetBullet = new List<GameObject>();
        for (int i = 0; i < Pets; i++)
        {
            GameObject go = Make.Go("PetBullet" + i, Make.Prefabs);
            Collider(go, Make.LayerPetBullet, 0.15f);
            // As with pets, the cast relies on each PetBulletTypes entry deriving from
            // PetBulletCs, with IdPet equal to the list index.
            PetBulletCs b = (PetBulletCs)go.AddComponent(PetBulletTypes[i]);
            b.IdPet = i;
            if (b is PetBull1 b1) b1.Trail = go.AddComponent<TrailRenderer>();
            if (b is PetBullet2 b2)
            {
                b2.MaxTimeTarget = 1;
                b2.Rad = 3;
                b2.LayerEnemy = Mask(Make.LayerEnemy);
            }
            pool.PetBullet.Add(go);
            pool.EffPetBullet.Add(Effect("EffPetBullet" + i, 0.3f));
        }
        pool.GPetBullet = Make.Groups("GPetBullet", Pets, t);
        pool.GEffPetBullet = Make.Groups("GEffPetBullet", Pets, t);

        pool.LstEBullet = new List<GameObject>();
        for (int i = 0; i < EnemyBullets; i++)
        {
            EBulletCs b = Make.Prefab<EBulletCs>("EBullet" + i);
            Collider(b.gameObject, Make.LayerEBullet, 0.15f);
            // && binds tighter than ||: pool 4 is ordinary (damage 10, speed 5) and also stuns,
            // pool 12 is a miniboss's (20, 6), pool 25 is ordinary again, pool 33 is the boss's.
            bool fromBoss = i >= 10 && i < 20 || i >= 30;   // 10..19 and 30..37: the minibosses' and the boss's
            b.Damage = fromBoss ? 20 : 10;
            b.Speed = fromBoss ? 6 : 5;
            b.IsStun = Array.IndexOf(StunBullets, i) >= 0;
            pool.LstEBullet.Add(b.gameObject);
        }
        pool.LstGEBullet = Make.Groups("GEBullet", EnemyBullets, t);

        pool.EnemiesPrefab = EnemyPrefabs();
        pool.GEnemy = Make.Groups("GEnemy", pool.EnemiesPrefab.Count, t);
        // Each group is renamed after its enum member, so the Boss2 group becomes "GEnemyBoss2".
        for (int i = 0; i < pool.GEnemy.Count; i++) pool.GEnemy[i].name = "GEnemy" + (EName)i;

        pool.EffMbDie = new List<GameObject> { Effect("EffMbDie", 1f) };
        pool.GEffMbDie = Make.Groups("GEffMbDie", 1, t);

        pool.LstItem = new List<GameObject>();
        // List order fixes the pool id, so ItemHp sits at index 1 while carrying IdItem 2.
        foreach (var (name, idItem) in ItemKinds)
        {
            ItemCs item = Make.Prefab<ItemCs>(name);
            item.IdItem = idItem;
            item.LvItem = 1;
            Collider(item.gameObject, Make.LayerItem, 0.3f);
            // Items fall under gravity, unlike the player.
            item.gameObject.AddComponent<Rigidbody2D>().gravityScale = 1;
            pool.LstItem.Add(item.gameObject);
        }
        pool.LstGItem = Make.Groups("GItem", Items, t);

        pool.EffBullB2_2 = Effect("EffBullB2_2", 0.5f);
        pool.BossDie = Effect("EffBossDie", 1f);
        pool.EBullet = Effect("EffEBullet", 0.3f);
        pool.EffPBullPrefab = Effect("EffPBull", 0.3f);
        pool.EffPDiePrefab = Effect("EffPDie", 1f);
        pool.EffWinPrefab = Effect("EffWin", 1f);
        pool.EffBombPrefab = Effect("EffBomb", 1f);
        pool.EffBonusSkillPrefab = Effect("EffBonusSkill", 0.5f);
        pool.EffEatCoinPrefab = Effect("EffEatCoin", 0.5f);
        pool.EffEatHpPrefab = Effect("EffEatHp", 0.5f);
        pool.EffEatCooldownPrefab = Effect("EffEatCooldown", 0.5f);
        // Single groups for the one-off effects above, in the same order.
        pool.GEffBullB2_2 = Group("GEffBullB2_2", t);
        pool.GEffBDie = Group("GEffBDie", t);
        pool.GEffEbull = Group("GEffEbull", t);
        pool.GEffPbull = Group("GEffPbull", t);
        pool.GEffPDie = Group("GEffPDie", t);
        pool.GEffWin = Group("GEffWin", t);
        pool.GEffBomb = Group("GEffBomb", t);
        pool.GEffBonusSkill = Group("GEffBonusSkill", t);
        pool.GEffEatCoin = Group("GEffEatCoin", t);
        pool.GEffEatHp = Group("GEffEatHp", t);
        pool.GEffEatCooldown = Group("GEffEatCooldown", t);
        return pool;
    }

    static GameObject PlayerBullet(string name, int idGun)
    {
        PBulletCs b = Make.Prefab<PBulletCs>(name);
        // IdGun equals the list position, which is the gun index.
        b.IdGun = idGun;
        Collider(b.gameObject, Make.LayerPBullet, 0.15f);
        return b.gameObject;
    }

    static GameObject Effect(string name, float seconds)
    {
        Effect e = Make.Prefab<Effect>(name);
        // Each effect prefab gets a TimeOff in seconds, from 0.3 for a bullet hit to 1 for a death
        // or win.
        e.TimeOff = seconds;
        return e.gameObject;
    }

    /// <summary>One enemy per EName, tagged "Enemy" on the enemy layer, with its skeleton and muzzle.</summary>
    static List<Enemy> EnemyPrefabs()
    {
        int count = Enum.GetValues(typeof(EName)).Length;
        // Stops the build when EName and EnemyTypes differ in length, since index i must map kind
        // i to its class.
        if (count != EnemyTypes.Length) throw new InvalidOperationException("EName has " + count + " kinds, the scene " + EnemyTypes.Length);
        // Every name that an enemy, miniboss or the boss plays; each attack carries the "attack" event.
        SkeletonDataAsset data = Make.Skeleton("Enemy",
            Make.Anim("idle", 1f), Make.Anim("idle1", 1f), Make.Anim("idle2", 1f), Make.Anim("idle3", 1f),
            Make.Anim("attack", 0.6f, ("attack", 0.2f)),
            Make.Anim("attack1", 0.8f, ("attack", 0.3f)),
            Make.Anim("attack2", 1f, ("attack", 0.4f)),
            Make.Anim("defend", 0.6f),
            Make.Anim("shield1", 1.367f), Make.Anim("shield2", 1f), Make.Anim("shield3", 0.333f),
            Make.Anim("hit", 0.3f), Make.Anim("die", 0.8f));

        List<Enemy> list = new List<Enemy>();
        for (int i = 0; i < count; i++)
        {
            EName kind = (EName)i;
            // Every kind from MB1 onward in enum order, the minibosses and Boss2, counts as a boss
            // here.
            bool boss = kind >= EName.MB1;
            GameObject go = Make.Go(kind.ToString(), Make.Prefabs);
            Transform t = go.transform;
            go.tag = "Enemy";
            Collider(go, Make.LayerEnemy, boss ? 1.2f : 0.5f);
            SkeletonAnimation ske = go.AddComponent<SkeletonAnimation>();
            ske.skeletonDataAsset = data;
            // Only Boss2 gets a SkeletonGhost.
            if (kind == EName.Boss2) go.AddComponent<Spine.Unity.Modules.SkeletonGhost>();

            Enemy e = (Enemy)go.AddComponent(EnemyTypes[i]);
            e.Name = kind;
            e.Ske = ske;
            // Bosses get a muzzle further forward to the left and a larger collider and Rad,
            // matching their 1.2 radius.
            e.BullPos = Point("BullPos", t, boss ? -1.2f : -0.6f, 0);
            e.IsBoss = boss;
            // Boss2 scores 5000, other bosses 1000, everything else 100.
            e.Score = kind == EName.Boss2 ? 5000 : boss ? 1000 : 100;
            e.Rad = boss ? 1.2f : 0.6f;
            e.LayerPBullet = Mask(Make.LayerPBullet);
            e.LayerPetBullet = Mask(Make.LayerPetBullet);

            if (e is Enemy9 e9) e9.IsCheo = true;
            if (e is Miniboss7 m7)
            {
                m7.LstPosBulletSkill1 = new List<SpriteRenderer>();
                for (int k = 0; k < 4; k++)
                {
                    SpriteRenderer mark = Make.Add<SpriteRenderer>("PosBulletSkill" + k, t);
                    mark.sprite = Make.Sprite(mark.name);
                    // Four marks step down and left: k=0 at (-1, 1.5), k=1 at (-1.3, 0.5), k=2 at
                    // (-1.6, -0.5), k=3 at (-1.9, -1.5).
                    mark.transform.localPosition = new Vector3(-1f - 0.3f * k, 1.5f - k, 0);
                    m7.LstPosBulletSkill1.Add(mark);
                }
            }
            if (e is Miniboss8 m8)
            {
                // A beam 16 units long and 0.6 wide, from the muzzle leftwards across the screen.
                m8.Laser = Make.Go("Laser", t, false);
                // Centred at x -9.2 with length 16, the beam's right end is at -9.2 + 8 = -1.2,
                // the boss muzzle's x.
                m8.Laser.transform.localPosition = new Vector3(-9.2f, 0, 0);
                m8.Laser.transform.localScale = new Vector3(16, 0.6f, 1);
                m8.LayerPlayer = Mask(Make.LayerPlayer);
            }
            list.Add(e);
        }
        return list;
    }

    // ---- the HUD ----

    static void Hud(GamePlayMng mng, Transform canvas)
    {
        // Four canvas layers, each given two sprites and starting on the texture of the first.
        Transform bg = Make.Go("BgLayers", canvas).transform;
        mng.LayerBg1 = Make.Add<RawImage>("LayerBg1", bg);
        mng.LayerBg2 = Make.Add<RawImage>("LayerBg2", bg);
        mng.LayerBg3 = Make.Add<RawImage>("LayerBg3", bg);
        mng.LayerBg4 = Make.Add<RawImage>("LayerBg4", bg);
        mng.LstLayerBg1 = Make.Sprites("LayerBg1_", 2);
        mng.LstLayerBg2 = Make.Sprites("LayerBg2_", 2);
        mng.LstLayerBg3 = Make.Sprites("LayerBg3_", 2);
        mng.LstLayerBg4 = Make.Sprites("LayerBg4_", 2);
        mng.LayerBg1.texture = mng.LstLayerBg1[0].texture;
        mng.LayerBg2.texture = mng.LstLayerBg2[0].texture;
        mng.LayerBg3.texture = mng.LstLayerBg3[0].texture;
        mng.LayerBg4.texture = mng.LstLayerBg4[0].texture;
        // Layer speeds rise from 0.005 to 0.05, so the first layer moves slowest.
        mng.SpeedLayer1 = 0.005f;
        mng.SpeedLayer2 = 0.01f;
        mng.SpeedLayer3 = 0.02f;
        mng.SpeedLayer4 = 0.05f;

        Transform hud = Make.Go("Hud", canvas).transform;
        mng.PanelBlood = Make.Image("PanelBlood", hud);
        // Starts fully transparent.
        mng.PanelBlood.color = Color.clear;
        mng.HealthBar = Make.Fill("HealthBar", hud);
        mng.TxtLevel = Make.Text("TxtLevel", hud, "Level: 1");
        mng.TxtWave = Make.Text("TxtWave", hud, "0");
        mng.TxtTime = Make.Text("TxtTime", hud, "00:00");
        mng.TxtCoin = Make.Text("TxtCoin", hud, "0");
        mng.TxtCoin.transform.localScale = new Vector3(0.35f, 0.35f, 1);

        // The miniboss bar starts hidden, with its fill inside it.
        mng.HpMiniBoss = Make.Go("HpMiniBoss", hud, false);
        mng.HpMiniBossFill = Make.Fill("HpMiniBossFill", mng.HpMiniBoss.transform);

        // The bomb button is wired but not stored on GamePlayMng.
        mng.BtnPause = Make.Button("BtnPause", hud, mng.BtnPauseOnClick).gameObject;
        Make.Button("BtnBomb", hud, mng.BtnBombOnClick);

        // Each skill button holds its fill, icon, a hidden hint text and a hidden particle effect
        // as children.
        Transform player = Make.Button("BtnSkillPlayer", hud, mng.BtnSkillPlayerOnClick).transform;
        mng.BtnSkillPlayer = player.gameObject;
        mng.SkilPlayerFill = Make.Fill("SkillPlayerFill", player);
        mng.SkilPlayerIcon = Make.Image("SkillPlayerIcon", player);
        mng.ThisSkillPlayer = Make.Text("ThisSkillPlayer", player, "Tap to fire the ultimate (A)", false).gameObject;
        mng.EffSkillPlayer = Make.Add<ParticleSystem>("EffSkillPlayer", player, false);

        Transform pet = Make.Button("BtnSkillPet", hud, mng.BtnSkillPetOnClick).transform;
        mng.BtnSkillPet = pet.gameObject;
        mng.SkilPetFill = Make.Fill("SkillPetFill", pet);
        mng.SkilPetIcon = Make.Image("SkillPetIcon", pet);
        mng.ThisSkillPet = Make.Text("ThisSkillPet", pet, "Tap for the pet's skill (S)", false).gameObject;
        mng.EffSkillPet = Make.Add<ParticleSystem>("EffSkillPet", pet, false);
        // One avatar sprite per pet.
        mng.LstAvarPet = Make.Sprites("AvarPet", Pets);

        mng.TutHp = Make.Text("TutHp", hud, "HP: picks up health", false).gameObject;
        mng.TutMp = Make.Text("TutMp", hud, "Cooldown: fills the skill", false).gameObject;

        // Made inactive with its text, light, hidden effect and hidden pet image inside.
        TutorialPet tut = Make.Add<TutorialPet>("TutorialPet", canvas, false);
        Make.Text("TxtTutorialPet", tut.transform, "A pet joins you!");
        tut.Light = Make.Image("Light", tut.transform).gameObject;
        tut.EffectOpen = Make.Add<ParticleSystem>("EffectOpen", tut.transform, false);
        tut.Pet = Make.Image("Pet", tut.transform, false).gameObject;
        mng.TutPet = tut.gameObject;
    }

    // ---- PopupManager and its popups ----

    static void Popups(Transform canvas)
    {
        // Not named "Popup…": `show` lists the active objects so named as open popups.
        PopupManager pm = Make.Add<PopupManager>("Overlays", canvas);
        Transform t = pm.transform;

        // Each popup starts inactive, and its root is stored on the matching PopupManager field.
        PopupPauseCs pause = Make.Add<PopupPauseCs>("PopupPause", t, false);
        Transform pt = pause.transform;
        pause.Layer1 = Make.Image("Layer1", pt).gameObject;
        pause.Layer2 = Make.Image("Layer2", pt).gameObject;
        pause.Layer3 = Make.Image("Layer3", pt).gameObject;
        pause.Layer4 = Make.Image("Layer4", pt).gameObject;
        pause.PnPause = Make.Go("PnPause", pt);
        Transform pn = pause.PnPause.transform;
        Make.Text("TxtPause", pn, "Paused");
        pause.TxtLevel = Make.Text("TxtLevel", pn);
        pause.TxtCoin = Make.Text("TxtCoin", pn);
        // BtnRestart occurs in three popups and BtnMain in two, so tapping one of them needs a
        // path suffix such as "PnPause/BtnRestart".
        Make.Button("BtnResume", pn, pause.BtnResumeOnClick);
        Make.Button("BtnRestart", pn, pause.BtnRestartOnClick);
        Make.Button("BtnQuit", pn, pause.BtnQuitOnClick);
        // The Button's Image is stored, so the popup can swap its sprite between the On and Off
        // sprites below.
        pause.BtnMusic = Make.Button("BtnMusic", pn, pause.BtnMusicOnClick).image;
        pause.BtnSound = Make.Button("BtnSound", pn, pause.BtnSoundOnClick).image;
        pause.MusicOn = Make.Sprite("MusicOn");
        pause.MusicOff = Make.Sprite("MusicOff");
        pause.SoundOn = Make.Sprite("SoundOn");
        pause.SoundOff = Make.Sprite("SoundOff");
        // The countdown text sits on the popup itself, outside PnPause, and starts hidden.
        pause.TxtCountdown = Make.Text("TxtCountdown", pt, "3", false);
        pm.PauseScene = pause.gameObject;

        PopupWin win = Make.Add<PopupWin>("PopupWin", t, false);
        win.GroupWin = Make.Go("GroupWin", win.transform);
        Transform group = win.GroupWin.transform;
        win.Victory = Make.Add<SkeletonGraphic>("Victory", group);
        // The victory graphic has a single clip named "1", 1.5 seconds long.
        win.Victory.skeletonDataAsset = Make.Skeleton("Victory", Make.Anim("1", 1.5f));
        win.Effect = Make.Add<ParticleSystem>("Effect", group, false);
        win.WinBoard = Make.Go("WinBoard", group);
        Transform board = win.WinBoard.transform;
        Make.Text("TxtWin", board, "Victory");
        win.TxtCoin = Make.Text("TxtCoin", board);
        // The coin bonus text and its images start hidden.
        win.TxtCoinBonus = Make.Text("TxtCoinBonus", board, "", false);
        win.ImgCoinBonus = Make.Image("ImgCoinBonus", board, false);
        win.ImgPlus = Make.Image("ImgPlus", board, false);
        Make.Button("BtnNext", board, win.BtnNextOnclick);
        Make.Button("BtnRestart", board, win.BtnRestartOnClick);
        Make.Button("BtnMain", board, win.BtnMainOnClick);
        pm.WinScene = win.gameObject;

        PopupRevive revive = Make.Add<PopupRevive>("PopupRevive", t, false);
        Transform rt = revive.transform;
        revive.Layer1 = Make.Image("Layer1", rt).gameObject;
        revive.Layer2 = Make.Image("Layer2", rt).gameObject;
        revive.Layer3 = Make.Image("Layer3", rt).gameObject;
        Make.Text("TxtRevive", rt, "Revive?");
        revive.TxtCountdown = Make.Text("TxtCountdown", rt, "5");
        Make.Button("BtnVideo", rt, revive.BtnVideoOnclick);
        Make.Button("BtnNo", rt, revive.BtnNoOnclick);
        pm.ReviveScene = revive.gameObject;

        PopupGameOver over = Make.Add<PopupGameOver>("PopupGameOver", t, false);
        Transform ot = over.transform;
        over.Layer1 = Make.Image("Layer1", ot).gameObject;
        over.Layer2 = Make.Image("Layer2", ot).gameObject;
        over.Layer3 = Make.Image("Layer3", ot).gameObject;
        over.GameOverBoard = Make.Go("GameOverBoard", ot);
        Transform ob = over.GameOverBoard.transform;
        Make.Text("TxtGameOver", ob, "Game over");
        Make.Button("BtnShop", ob, over.BtnShopOnClick);
        Make.Button("BtnMain", ob, over.BtnMainOnClick);
        Make.Button("BtnRestart", ob, over.BtnRestartOnClick);
        pm.GameOverScene = over.gameObject;

        ToBeContinue more = Make.Add<ToBeContinue>("PopupToBeContinue", t, false);
        more.TxtContinue = Make.Text("TxtContinue", more.transform, "To be continued...");
        pm.TobeContinueScene = more.gameObject;
    }

    // ---- small helpers ----

    static LayerMask Mask(int layer) => 1 << layer;

    static void Collider(GameObject go, int layer, float radius)
    {
        // Layer and collider are set together, so every collider built here is on the layer its
        // masks test.
        go.layer = layer;
        go.AddComponent<CircleCollider2D>().radius = radius;
    }

    static Transform Point(string name, Transform parent, float x, float y)
    {
        Transform t = Make.Go(name, parent).transform;
        // The position is local to the parent, with z fixed at 0.
        t.localPosition = new Vector3(x, y, 0);
        return t;
    }

    static Transform Group(string name, Transform parent) => Make.Go(name, parent).transform;

    static List<string> Names(string prefix, string suffix, int count)
    {
        List<string> list = new List<string>();
        // Numbering starts at 1: Names("skin", "", 4) gives skin1, skin2, skin3, skin4.
        for (int i = 0; i < count; i++) list.Add(prefix + (i + 1) + suffix);
        return list;
    }
}
