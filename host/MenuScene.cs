// Scene 0, the menu, as the Unity scene holds it: the kept singletons (DataController, SoundController, AdsManager),
// the camera and EventSystem, and a canvas whose MainMenuCs switches four panels: Home, Map, Shop, Loading.
// Objects are created and their public fields filled before any Awake runs (the engine defers Awake/OnEnable
// while a scene builds). Every Button's onClick is joined to its handler here, as the scene's persistent calls
// would be, but for the level buttons, whose LevelItemCs adds its own listener in Start.
using System.Collections.Generic;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each const below sets how many objects Build makes. Guns, Pets and Outfits match the lengths of
/// GunNames, PetNames and OutfitNames (7, 4 and 4). Stages comes from integer division, so 20 / 10
/// gives 2 map pages.
/// </summary>
public static class MenuScene
{
    public const int Guns = 7, Pets = 4, Levels = 20, LevelsPerStage = 10, Stages = Levels / LevelsPerStage;
    /// <summary>Outfit cards in the shop: one per entry of the default outfit data.</summary>
    public const int Outfits = 4;
    /// <summary>Pixel width of one page of the level map's page-snap scroll (one stage per page).</summary>
    public const float PageWidth = 1920f;

    /// <summary>
    /// These arrays are only read through `new List&lt;string&gt;(...)` in Shop, so each shop list
    /// is a separate copy.
    /// </summary>
    static readonly string[] GunNames = { "Blaster", "Twin Shot", "Spread", "Laser", "Rocket", "Plasma", "Thunder" };
    static readonly string[] PetNames = { "Bird", "Drone", "Dragon", "Ghost" };
    static readonly string[] OutfitNames = { "Pilot", "Ranger", "Knight", "Titan" };

    /// <summary>
    /// The order of steps is set. The prefab holder comes first, then the kept singletons, then the
    /// camera and EventSystem, then the canvas. The panels go into LstScene as Home, Map, Shop,
    /// Loading, so Loading sits at index 3. That is the value Keepers writes into
    /// DataController.IdScene.
    /// </summary>
    public static void Build()
    {
        // Sets Make.Prefabs to a new inactive "Prefabs" object for this scene before anything else
        // is made.
        Make.NewPrefabHolder();
        Keepers();

        Make.CameraAndEventSystem();

        // "Canvas" gets a RectTransform from Make.Go, and MainMenuCs is added to it. Each panel
        // below is created inactive under it.
        MainMenuCs main = Make.Add<MainMenuCs>("Canvas");
        Transform canvas = main.transform;
        main.LstScene = new List<GameObject>
        {
            Home(canvas).gameObject,
            Map(canvas).gameObject,
            Shop(canvas).gameObject,
            Loading(canvas).gameObject,
        };
    }

    // ---- DataController, SoundController, AdsManager: kept across scene loads by their own Awake ----

    static void Keepers()
    {
        // Only IdScene is set here. DataController's other fields keep the values its own code
        // gives them.
        DataController data = Make.Add<DataController>("DataController");
        data.IdScene = 3;   // first start: the loading bar

        SoundController sound = Make.Add<SoundController>("SoundController");
        // Three effect AudioSources sit on the SoundController object itself. Music gets its own
        // child object, "Music", set to loop.
        sound.Sources = new List<AudioSource>();
        for (int i = 0; i < 3; i++) sound.Sources.Add(sound.gameObject.AddComponent<AudioSource>());
        sound.Backgound = Make.Add<AudioSource>("Music", sound.transform);
        sound.Backgound.loop = true;
        // Six clips, Bg0 to Bg5, each 60 s long. At 44100 Hz that is 60 × 44100 = 2,646,000
        // samples each.
        sound.Bg = Make.Clips("Bg", 6, 60f);
        // Every clip field: music tracks one minute, popup jingles two seconds, effects half a second.
        foreach (FieldInfo f in typeof(SoundController).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // Only public instance fields whose type is exactly AudioClip are filled, so the
            // List<AudioClip> field Bg is skipped.
            if (f.FieldType != typeof(AudioClip)) continue;
            // The field name picks the length. Home, Map and Shop get 60 s. Win, Lose and Loading
            // get 2 s (88,200 samples). Any other name gets 0.5 s (22,050 samples).
            float seconds = f.Name is "Home" or "Map" or "Shop" ? 60f : f.Name is "Win" or "Lose" or "Loading" ? 2f : 0.5f;
            f.SetValue(sound, Make.Clip(f.Name, seconds));
        }

        // AdsManager is added bare; no fields are filled.
        Make.Add<AdsManager>("AdsManager");
    }

    // ---- Home ----

    static HomeCs Home(Transform canvas)
    {
        // Home starts inactive like every panel; MainMenuCs decides which one is shown.
        HomeCs home = Make.Add<HomeCs>("Home", canvas, false);
        Transform t = home.transform;
        Make.Image("Background", t);
        Make.Image("Title", t);
        home.Eff = Make.Go("Eff", t);
        Make.Button("BtnStart", t, home.BtnStartClick);
        // The settings group is created active inside Home.
        SettingCs setting = Setting("Setting", t, true);
        // HomeCs gets the same Image that SettingCs uses for its sound button, so both scripts see
        // one object.
        home.BtnSound = setting.BtnSound;
        // A second listener goes on the sound button. Setting already added
        // SettingCs.BtnSoundOnClick, so one click runs both handlers, the SettingCs one first.
        setting.BtnSound.GetComponent<Button>().onClick.AddListener(home.BtnSoundClick);
        // The Black overlay image starts hidden.
        home.Black = Make.Image("Black", t, false).gameObject;
        return home;
    }

    /// <summary>The settings group: a gear button that slides the music and sound buttons out and back.</summary>
    static SettingCs Setting(string name, Transform parent, bool active)
    {
        SettingCs s = Make.Add<SettingCs>(name, parent, active);
        Transform t = s.transform;
        t.localPosition = new Vector3(-7.5f, 4f, 0);
        s.SoundOn = Make.Sprite("SoundOn");
        s.SoundOff = Make.Sprite("SoundOff");
        s.MusicOn = Make.Sprite("MusicOn");
        s.MusicOff = Make.Sprite("MusicOff");
        // Music and sound sit under the gear while shut; the gear is made last so it is drawn on top.
        s.BtnMusic = Make.Button("BtnMusic", t, s.BtnMusicOnClick).image;
        s.BtnSound = Make.Button("BtnSound", t, s.BtnSoundOnClick).image;
        s.BtnSetting = Make.Button("BtnSetting", t, s.BtnSettingOnclick).image;
        return s;
    }

    // ---- Map: stage name and background, level buttons on one page per stage ----

    static SelectLvCtrl Map(Transform canvas)
    {
        SelectLvCtrl map = Make.Add<SelectLvCtrl>("Map", canvas, false);
        Transform t = map.transform;
        // Stage is one-based while the sprite and name lists are zero-based. Stage 1 therefore
        // shows entry 0 below.
        map.Stage = 1;
        map.LstBgStage = Make.Sprites("BgStage", Stages);
        map.LstBorderName = Make.Sprites("BorderName", Stages);
        map.LstNameStage = new List<string>();
        // Builds "STAGE 1" and "STAGE 2", one name per stage.
        for (int i = 1; i <= Stages; i++) map.LstNameStage.Add("STAGE " + i);

        map.BgStage = Make.Image("BgStage", t);
        map.BgStage.sprite = map.LstBgStage[0];

        // The name board starts at (0, 4), the same spot as the OldPosName marker.
        map.NameBoard = Make.Image("NameBoard", t).gameObject;
        map.NameBoard.GetComponent<Image>().sprite = map.LstBorderName[0];
        map.NameBoard.transform.localPosition = new Vector3(0, 4, 0);
        map.TxtNameStage = Make.Text("TxtNameStage", map.NameBoard.transform, map.LstNameStage[0]);
        // Each Old/New pair marks two spots for one element. The name board and coin border go
        // from y 4 to y 6, and the rate button from x 7 to x 9.
        map.OldPosName = Pos("OldPosName", t, 0, 4);
        map.NewPosName = Pos("NewPosName", t, 0, 6);

        map.CoinBorder = Make.Image("CoinBorder", t).gameObject;
        map.CoinBorder.transform.localPosition = new Vector3(6, 4, 0);
        map.TxtCoin = Make.Text("TxtCoin", map.CoinBorder.transform);
        map.OldPosCoinBorder = Pos("OldPosCoinBorder", t, 6, 4);
        map.NewPosCoinBorder = Pos("NewPosCoinBorder", t, 6, 6);

        // The level map scrolls a page per stage; the arrows turn the page and change the stage with it.
        HorizontalScroll pages = LevelPages(t);
        // The page turns first, then the stage is read from it. Adding 1 turns the zero-based page
        // into a one-based stage, so page 0 gives stage 1, whichever page the scroll lands on.
        map.ArrowLeft = Make.Button("ArrowLeft", t, () =>
        {
            pages.BtnPreClick();
            map.ChangeStage(pages._currentPage + 1);
        }).image;
        map.ArrowLeft.transform.localPosition = new Vector3(-8, 0, 0);
        // Same as the left arrow, turning the other way.
        map.ArrowRight = Make.Button("ArrowRight", t, () =>
        {
            pages.BtnNextClick();
            map.ChangeStage(pages._currentPage + 1);
        }).image;
        map.ArrowRight.transform.localPosition = new Vector3(8, 0, 0);

        Make.Button("BtnBack", t, map.BtnBackOnClick);
        Make.Button("BtnShop", t, map.BtnShopOnClick);
        Make.Button("BtnMore", t, map.BtnMoreClick);
        // Only BtnRate is kept on the map, along with the two markers for its two positions.
        map.BtnRate = Make.Button("BtnRate", t, map.BtnRateClick).gameObject;
        map.OldPosBtnRate = Pos("OldPosBtnRate", t, 7, -4);
        map.NewPosBtnRate = Pos("NewPosBtnRate", t, 9, -4);
        // BlackPanel starts inactive.
        map.BlackPanel = Make.Image("BlackPanel", t, false);
        return map;
    }

    /// <summary>
    /// Builds the horizontal scroll area holding one page per stage. The snapping script is
    /// returned so the arrows can turn pages.
    /// </summary>
    static HorizontalScroll LevelPages(Transform parent)
    {
        GameObject go = Make.Go("LevelGroup", parent);
        ScrollRect scroll = go.AddComponent<ScrollRect>();
        // Scrolling is horizontal only. Content is PageWidth × Stages wide, 1920 × 2 = 3840 by
        // 1080.
        scroll.vertical = false;
        RectTransform content = Make.Go("Content", go.transform).GetComponent<RectTransform>();
        content.sizeDelta = new Vector2(PageWidth * Stages, 1080);
        scroll.content = content;
        HorizontalScroll snap = go.AddComponent<HorizontalScroll>();
        // The snap script and the ScrollRect share one content RectTransform.
        snap._scrollRect = scroll;
        snap._containRectTrans = content;

        // SelectLevelGroup sits on the same object and gets one sprite for each level-button look.
        SelectLevelGroup group = go.AddComponent<SelectLevelGroup>();
        group.Content = content;
        group.LvBoss = Make.Sprite("LvBoss");
        group.LvBossUnLock = Make.Sprite("LvBossUnLock");
        group.lvLock = Make.Sprite("lvLock");
        group.LvPass = Make.Sprite("LvPass");
        group.lvCur = Make.Sprite("lvCur");
        group.LevelItem = new List<LevelItemCs>();

        // Stage1 is placed at x 0 and Stage2 at x 1920, one PageWidth apart, matching the snap
        // pages.
        for (int s = 0; s < Stages; s++)
        {
            Transform page = Make.Go("Stage" + (s + 1), content).transform;
            page.localPosition = new Vector3(s * PageWidth, 0, 0);
            for (int l = 0; l < LevelsPerStage; l++)
            {
                // id is zero-based across all stages, while Stage and Lv are one-based. For
                // example, s 1 and l 3 give id 13, name "Level14", label "14", Stage 2, Lv 4.
                int id = s * LevelsPerStage + l;
                Button b = Make.Button("Level" + (id + 1), page, null);   // LevelItemCs.Start adds the listener
                // x = (l − 4.5) × 170 spreads the ten buttons from −765 to 765 around the page
                // centre. y switches between −150 on even l and 150 on odd l.
                b.transform.localPosition = new Vector3((l - 4.5f) * 170f, l % 2 == 0 ? -150f : 150f, 0);
                LevelItemCs item = b.gameObject.AddComponent<LevelItemCs>();
                item.Id = id;
                item.Stage = s + 1;
                item.Lv = l + 1;
                item.ImgLv = b.image;
                item.Txtlevel = Make.Text("Txtlevel", b.transform, (id + 1).ToString());
                // The Riu and Skull markers start hidden on every level button.
                item.Riu = Make.Image("Riu", b.transform, false).gameObject;
                item.Skull = Make.Image("Skull", b.transform, false).gameObject;
                // LevelItem ends up in id order, stage 1's levels first.
                group.LevelItem.Add(item);
            }
        }
        return snap;
    }

    // ---- Shop: tabs for weapons, outfits and pets, the player's preview, the popups ----

    static MenuController Shop(Transform canvas)
    {
        // The shop panel starts inactive; all its lists are filled before any Awake runs.
        MenuController shop = Make.Add<MenuController>("Shop", canvas, false);
        Transform t = shop.transform;
        shop.WeaponName = new List<string>(GunNames);
        shop.PetName = new List<string>(PetNames);
        shop.SkinName = new List<string>(OutfitNames);
        shop.LstPet = PetSkeletons();
        shop.LstImgGun = Make.Sprites("Gun", Guns);
        shop.LstImgOutfit = Make.Sprites("Outfit", Outfits);
        shop.LstSkinName = new List<string>();
        // Outfit skin names run "skin1" to "skin4", and gun parts run "gun1_1"/"gun1_2" to
        // "gun7_1"/"gun7_2".
        for (int i = 0; i < Outfits; i++) shop.LstSkinName.Add("skin" + (i + 1));
        shop.LstNameGunHand1 = new List<string>();
        shop.LstNameGunHand2 = new List<string>();
        for (int i = 0; i < Guns; i++)
        {
            shop.LstNameGunHand1.Add("gun" + (i + 1) + "_1");
            shop.LstNameGunHand2.Add("gun" + (i + 1) + "_2");
        }

        Make.Image("Background", t);
        shop.SkePlayer = Make.Add<SkeletonGraphic>("SkePlayer", t);
        // The player preview has two one-second animations, "move" and "idle", with no events.
        shop.SkePlayer.skeletonDataAsset = Make.Skeleton("Player", Make.Anim("move", 1f), Make.Anim("idle", 1f));
        shop.SkePet = Make.Add<SkeletonGraphic>("SkePet", t);
        // The pet preview starts on the first pet and uses the same asset object that LstPet
        // holds.
        shop.SkePet.skeletonDataAsset = shop.LstPet[0];
        Transform info = Make.Go("Info", t).transform;
        shop.TxtHp = Make.Text("TxtHp", info);
        shop.TxtDmg = Make.Text("TxtDmg", info);
        // TxtCoin is a child of a CoinBorder image that is not kept in any field.
        shop.TxtCoin = Make.Text("TxtCoin", Make.Image("CoinBorder", t).transform);

        shop.BtnWeaponImg = Make.Sprite("BtnWeapon");
        shop.BtnOutfitImg = Make.Sprite("BtnOutfit");
        shop.BtnPetImg = Make.Sprite("BtnPet");
        shop.BtnWeaponImgClick = Make.Sprite("BtnWeaponClick");
        shop.BtnOutfitImgClick = Make.Sprite("BtnOutfitClick");
        shop.BtnPetImgClick = Make.Sprite("BtnPetClick");
        Transform tabs = Make.Go("Tabs", t).transform;
        shop.BtnWeapon = Make.Button("BtnWeapon", tabs, shop.BtnWeaponOnclick).image;
        shop.BtnOutfit = Make.Button("BtnOutfit", tabs, shop.BtnOutfitOnclick).image;
        shop.BtnPet = Make.Button("BtnPet", tabs, shop.BtnPetOnclick).image;
        // LstImgBtn keeps the tab order weapon, outfit, pet.
        shop.LstImgBtn = new List<GameObject> { shop.BtnWeapon.gameObject, shop.BtnOutfit.gameObject, shop.BtnPet.gameObject };

        // The four sprites are made once here, and every card that gets them receives the same
        // instance.
        Sprite equip = Make.Sprite("BtnEquip"), equiped = Make.Sprite("BtnEquiped");
        Sprite cardUnEquip = Make.Sprite("CardUnEquip"), cardEquiped = Make.Sprite("CardEquiped");
        // Only the weapon group is created active; the outfit and pet groups start hidden.
        shop.GroupWeapon = WeaponGroup(t, equip, cardUnEquip, cardEquiped).gameObject;
        shop.GroupOutfit = OutfitGroup(t, cardUnEquip, cardEquiped).gameObject;
        shop.GroupPet = PetGroup(t, shop.LstPet, equip, equiped, cardUnEquip, cardEquiped).gameObject;

        Make.Button("BtnBack", t, shop.BtnBackOnclick);
        Make.Button("BtnSetting", t, shop.BtnSettingOnclick);
        // The start button and the not-enough-coin text both start hidden.
        shop.BtnStart = Make.Button("BtnStart", t, shop.BtnStartOnclick, false).gameObject;
        shop.TxtNotEnoughCoin = Make.Text("TxtNotEnoughCoin", t, "NOT ENOUGH COIN", false);

        // A second SettingCs, inactive, at the same local spot (−7.5, 4), this time under Shop.
        // Its close button only deactivates it.
        SettingCs setting = Setting("PopupSetting", t, false);
        Make.Button("BtnClose", setting.transform, () => setting.gameObject.SetActive(false));
        Make.Button("BtnMore", setting.transform, setting.BtnMoreOnclick);
        Make.Button("BtnRate", setting.transform, setting.BtnRateOnclick);
        shop.PopupSetting = setting.gameObject;

        // The confirm popup starts hidden. Its buy and exit buttons call the popup's own handlers.
        PopupConfirmCs confirm = Make.Add<PopupConfirmCs>("PopupConfirm", t, false);
        confirm.TxtQuestion = Make.Text("TxtQuestion", confirm.transform);
        Make.Button("BtnBuy", confirm.transform, confirm.BtnBuyOnclick);
        Make.Button("BtnExit", confirm.transform, confirm.BtnExitOnclick);
        shop.PopupConfirm = confirm;
        return shop;
    }

    /// <summary>
    /// Makes Pets assets, Pet1 to Pet4, each with a single one-second "idle" animation.
    /// </summary>
    static List<SkeletonDataAsset> PetSkeletons()
    {
        List<SkeletonDataAsset> list = new List<SkeletonDataAsset>();
        for (int i = 1; i <= Pets; i++) list.Add(Make.Skeleton("Pet" + i, Make.Anim("idle", 1f)));
        return list;
    }

    /// <summary>The parts that every shop card has; the card's own script gets them.</summary>
    struct Card
    {
        /// <summary>
        /// Item is the card's own Image. TxtValue becomes damage text for weapons and pets, and HP
        /// text for outfits.
        /// </summary>
        public Image Item, ImgEquiped;
        public Button BtnUnlock, BtnEquip;
        public Text TxtCost, TxtName, TxtValue;
        public GameObject VideoUnlock, CoinUnlock;
    }

    /// <summary>
    /// Cards go five to a row. x = −6 + 3 × (index % 5), and y is 1 for the first five and −2.5
    /// after. For example, index 6 gives x −3, y −2.5.
    /// </summary>
    static Card NewCard(Component card, int index, UnityEngine.Events.UnityAction unlock, UnityEngine.Events.UnityAction equip)
    {
        Transform t = card.transform;
        t.localPosition = new Vector3(-6 + 3 * (index % 5), index < 5 ? 1 : -2.5f, 0);
        Card c = new Card();
        // The card Image is added to the card object itself, with no sprite set here.
        c.Item = t.gameObject.AddComponent<Image>();
        c.TxtName = Make.Text("TxtName", t);
        c.TxtValue = Make.Text("TxtValue", t);
        // The cost text and both unlock icons are children of the unlock button. Both icons start
        // active.
        c.BtnUnlock = Make.Button("BtnUnlock", t, unlock);
        c.TxtCost = Make.Text("TxtCost", c.BtnUnlock.transform);
        c.CoinUnlock = Make.Image("CoinUnlock", c.BtnUnlock.transform).gameObject;
        c.VideoUnlock = Make.Image("VideoUnlock", c.BtnUnlock.transform).gameObject;
        c.BtnEquip = Make.Button("BtnEquip", t, equip);
        // The equipped mark starts hidden.
        c.ImgEquiped = Make.Image("ImgEquiped", t, false);
        return c;
    }

    static ShopWeaponCs WeaponGroup(Transform shop, Sprite equip, Sprite cardUnEquip, Sprite cardEquiped)
    {
        ShopWeaponCs group = Make.Add<ShopWeaponCs>("GroupWeapon", shop);
        group.ImgBtnEquip = equip;
        group.LstWeapon = new List<ItemWeaponCs>();
        for (int i = 0; i < Guns; i++)
        {
            ItemWeaponCs item = Make.Add<ItemWeaponCs>("Weapon" + i, group.transform);
            item.Id = i;
            // The unlock and equip listeners are joined to this item's methods before its fields
            // are filled. They run only on a click.
            Card c = NewCard(item, i, item.BtnUnlockOnclick, item.BtnEquipOnclick);
            item.ImgGun = Make.Image("ImgGun", item.transform);
            item.ImgItem = c.Item; item.ImgItemUnEquip = cardUnEquip; item.ImgItemEquiped = cardEquiped;
            item.TxtName = c.TxtName; item.TxtDmg = c.TxtValue;
            item.BtnUnlock = c.BtnUnlock; item.TxtUnlock = c.TxtCost;
            item.CoinUnLock = c.CoinUnlock; item.VideoUnlock = c.VideoUnlock;
            item.BtnEquip = c.BtnEquip; item.ImgEquiped = c.ImgEquiped;
            group.LstWeapon.Add(item);
        }
        // The weapon reveal popup is created under the shop, not the group, and starts inactive
        // with both effects off.
        ShowUnlockWeapon show = Make.Add<ShowUnlockWeapon>("PopupShowWeapon", shop, false);
        show.ImgWeapon = Make.Image("ImgWeapon", show.transform, false);
        show.EffectLight = Make.Add<ParticleSystem>("EffectLight", show.transform, false);
        show.EffectOpen = Make.Add<ParticleSystem>("EffectOpen", show.transform, false);
        group.PopupShowWeapon = show;
        return group;
    }

    static ShopOutfitCs OutfitGroup(Transform shop, Sprite cardUnEquip, Sprite cardEquiped)
    {
        // Same card build as weapons, except the card value goes into TxtHp, and ShopOutfitCs gets
        // no equip-button sprite.
        ShopOutfitCs group = Make.Add<ShopOutfitCs>("GroupOutfit", shop, false);
        group.LstOutfit = new List<ItemOutfitCs>();
        for (int i = 0; i < Outfits; i++)
        {
            ItemOutfitCs item = Make.Add<ItemOutfitCs>("Outfit" + i, group.transform);
            item.Id = i;
            Card c = NewCard(item, i, item.BtnUnlockOnclick, item.BtnEquipOnclick);
            item.ImgOutfit = Make.Image("ImgOutfit", item.transform);
            item.ImgItem = c.Item; item.ImgItemUnEquip = cardUnEquip; item.ImgItemEquiped = cardEquiped;
            item.TxtName = c.TxtName; item.TxtHp = c.TxtValue;
            item.BtnUnlock = c.BtnUnlock; item.TxtUnlock = c.TxtCost;
            item.CoinUnlock = c.CoinUnlock; item.VideoUnlock = c.VideoUnlock;
            item.BtnEquip = c.BtnEquip; item.ImgEquiped = c.ImgEquiped;
            group.LstOutfit.Add(item);
        }
        ShowUnlockOutfit show = Make.Add<ShowUnlockOutfit>("PopupShowOutfit", shop, false);
        show.ImgOutfit = Make.Image("ImgOutfit", show.transform, false);
        show.EffectLight = Make.Add<ParticleSystem>("EffectLight", show.transform, false);
        show.EffectOpen = Make.Add<ParticleSystem>("EffectOpen", show.transform, false);
        group.PopupShowOutfit = show;
        return group;
    }

    static ShopPetCs PetGroup(Transform shop, List<SkeletonDataAsset> pets, Sprite equip, Sprite equiped,
        Sprite cardUnEquip, Sprite cardEquiped)
    {
        // The pet group is the only one given both the equip and equipped button sprites.
        ShopPetCs group = Make.Add<ShopPetCs>("GroupPet", shop, false);
        group.ImgBtnEquip = equip;
        group.ImgBtnEquiped = equiped;
        group.LstPet = new List<ItemPetCs>();
        for (int i = 0; i < Pets; i++)
        {
            ItemPetCs item = Make.Add<ItemPetCs>("Pet" + i, group.transform);
            item.Id = i;
            Card c = NewCard(item, i, item.BtnUnlockOnclick, item.BtnEquipOnclick);
            item.SkePet = Make.Add<SkeletonGraphic>("SkePet", item.transform);
            // pets must hold at least Pets entries; PetSkeletons makes exactly that many.
            item.SkePet.skeletonDataAsset = pets[i];
            item.ImgItem = c.Item; item.ImgItemUnEquip = cardUnEquip; item.ImgItemEquiped = cardEquiped;
            item.TxtName = c.TxtName; item.TxtDmg = c.TxtValue;
            // The pet card stores its cost text in TxtCostUnlock.
            item.BtnUnlock = c.BtnUnlock; item.TxtCostUnlock = c.TxtCost;
            item.CoinUnlock = c.CoinUnlock; item.VideoUnlock = c.VideoUnlock;
            item.BtnEquip = c.BtnEquip; item.ImgEquiped = c.ImgEquiped;
            group.LstPet.Add(item);
        }
        ShowUnlockPet show = Make.Add<ShowUnlockPet>("PopupShowPet", shop, false);
        // The popup gets the same list instance as shop.LstPet. It starts on the first pet and has
        // only an open effect.
        show.LstPet = pets;
        show.Ske = Make.Add<SkeletonGraphic>("Ske", show.transform, false);
        show.Ske.skeletonDataAsset = pets[0];
        show.EffectOpen = Make.Add<ParticleSystem>("EffectOpen", show.transform, false);
        group.PopupShowPet = show;
        return group;
    }

    // ---- Loading ----

    static LoadingCs Loading(Transform canvas)
    {
        LoadingCs loading = Make.Add<LoadingCs>("Loading", canvas, false);
        Make.Image("Background", loading.transform);
        Make.Image("LoadingBar", loading.transform);
        // Make.Fill starts the bar at 0. It first drops destroyed entries left from an earlier
        // scene from FilledImages, then registers this one.
        loading.LoadingFill = Make.Fill("LoadingFill", loading.transform, 0f);
        return loading;
    }

    /// <summary>
    /// Makes an empty RectTransform object used only as a position marker.
    /// </summary>
    static Transform Pos(string name, Transform parent, float x, float y)
    {
        Transform t = Make.Go(name, parent).transform;
        t.localPosition = new Vector3(x, y, 0);
        return t;
    }
}
