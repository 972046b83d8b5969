using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>Scene 0 opened on a panel (0 home, 1 map, 2 shop) as DataController.IdScene picks it.</summary>
    static void Open(int panel, params (string key, int value)[] prefs)
    {
        TestGame.Menu(prefs);
        DataController.Ins.IdScene = panel;
        TestGame.Run("wait 2");
    }

    static bool Shown(string name)
    {
        return TestGame.Go(name).activeInHierarchy;
    }

    static string Text(string name)
    {
        return TestGame.Get<Text>(name).text;
    }

    static string Sprite(string name)
    {
        return TestGame.Get<Image>(name).sprite.name;
    }

    static AudioSource Playing(string clip)
    {
        return SoundController.Ins.Sources.LastOrDefault(s => s.isPlaying && s.clip.name == clip);
    }

    static AudioSource Music => SoundController.Ins.Backgound;

    /// <summary>What `show` prints, without the clock.</summary>
    static string Screen()
    {
        return Regex.Replace(Commands.Show(), @"time [0-9.]+", "");
    }

    /// <summary>What the game printed (opened addresses) while the commands ran.</summary>
    static string Printed(params string[] lines)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            TestGame.Run(lines);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    // The bar fills in random steps of 0.05 to 0.15 while Loading shows, then Home opens with its music.
    [Fact]
    public void LoadingBarFillsInStepsThenHomeShows()
    {
        TestGame.Menu();
        Image fill = TestGame.Get<Image>("LoadingFill");
        List<float> steps = new List<float>();
        float last = 0;
        for (int frame = 0; frame < 60 * 11 && !Shown("Home"); frame++)
        {
            Engine.Step();
            if (fill.fillAmount != last)
            {
                Assert.True(Shown("Loading"));
                steps.Add(fill.fillAmount - last);
                last = fill.fillAmount;
            }
        }
        Assert.InRange(steps.Count, 7, 20);
        Assert.All(steps.SkipLast(1), s => Assert.InRange(s, 0.049f, 0.151f));
        Assert.Equal(1f, fill.fillAmount);
        Assert.True(Shown("Home"));
        Assert.False(Shown("Loading"));
        TestGame.Run("wait 0.1");
        Assert.Equal("Home", Music.clip.name);
    }

    // Start slides Home off to the right over the opened map, which then plays the map music.
    [Fact]
    public void HomeStartSlidesHomeAwayAndOpensTheMap()
    {
        Open(0);
        TestGame.Run("tap BtnStart", "wait 0.35");
        Assert.True(Shown("Map"));
        Assert.InRange(TestGame.Go("Home").transform.position.x, 5f, 20f);
        Assert.False(Advertisements.Instance.IsBannerShown);
        TestGame.Run("wait 0.5");
        Assert.False(Shown("Home"));
        Assert.Equal("Map", Music.clip.name);
        Assert.True(Music.isPlaying);
    }

    // Each level button shows its state; a locked level changes nothing; an unlocked one saves the choice and plays.
    [Fact]
    public void LevelMapShowsLevelStatesAndOnlyUnlockedLevelsStart()
    {
        TestGame.Menu();
        for (int i = 0; i < 6; i++)
        {
            DataController.Ins.LstLvPP[i].Unlock = true;
            DataController.Ins.LstLvPP[i].IsPassed = i < 5;
        }
        DataController.Ins.IdScene = 1;
        TestGame.Run("wait 2");
        Assert.Equal("LvPass", Sprite("Level4"));
        Assert.Equal("LvBossUnLock", Sprite("Level5"));
        Assert.True(Shown("Level5/Skull"));
        Assert.Equal("lvCur", Sprite("Level6"));
        Assert.True(Shown("Level6/Riu"));
        Assert.Equal("lvLock", Sprite("Level7"));
        Assert.Equal("LvBoss", Sprite("Level10"));

        string before = Screen();
        TestGame.Run("tap Level7", "wait 1");
        Assert.Equal(before, Screen());
        Assert.False(PlayerPrefs.HasKey("Idmap"));

        TestGame.Run("tap Level6", "wait 0.2");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal((1, 6, 5), (PlayerPrefs.GetInt("Stage"), PlayerPrefs.GetInt("Level"), PlayerPrefs.GetInt("Idmap")));
    }

    // Shop opens the shop; the arrow swaps the stage name and background; More and Rate open the store; Back brings Home and the banner.
    [Fact]
    public void MapButtonsOpenShopStageStoreAndHome()
    {
        Open(1);
        TestGame.Run("tap BtnShop");
        Assert.True(Shown("Shop"));
        Assert.False(Shown("Map"));
        TestGame.Run("tap BtnBack", "tap ArrowRight", "wait 0.5");
        Assert.Equal("STAGE 2", Text("TxtNameStage"));
        Assert.Equal("BorderName1", Sprite("NameBoard"));
        Assert.Equal("BgStage1", Sprite("BgStage"));
        Assert.Equal(1f, TestGame.Get<Image>("BgStage").color.a);

        string printed = Printed("tap BtnMore", "tap BtnRate");
        Assert.Contains("OpenURL: https://play.google.com/store/apps/dev?id=", printed);
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=" + Application.identifier, printed);

        Assert.False(Advertisements.Instance.IsBannerShown);
        TestGame.Run("tap BtnBack", "wait 0.6");
        Assert.True(Shown("Home"));
        Assert.Equal(Vector3.zero, TestGame.Go("Home").transform.position);
        Assert.False(Shown("Home/Black"));
        Assert.True(Advertisements.Instance.IsBannerShown);
    }

    // A coin buy goes through the confirm popup and equips after the unlock show; too few coins warns; equip; video unlock.
    [Fact]
    public void WeaponShopBuysEquipsAndUnlocksByVideo()
    {
        Open(2, ("Coin", 1000));
        TestGame.Run("tap Weapon1/BtnUnlock");
        Assert.Equal("BUY THIS ITEM WITH 300 COIN", Text("TxtQuestion"));
        TestGame.Run("tap BtnBuy");
        Assert.Equal("700", Text("Shop/CoinBorder/TxtCoin"));
        Assert.Equal(700, PlayerPrefs.GetInt("Coin"));
        Assert.True(DataController.Ins.LstGunPP[1].Unlock);
        Assert.True(Shown("PopupShowWeapon"));
        Assert.Equal(0, PlayerPrefs.GetInt("IdGun"));
        TestGame.Run("wait 4.5");
        Assert.False(Shown("PopupShowWeapon"));
        Assert.Equal(1, PlayerPrefs.GetInt("IdGun"));
        Assert.True(Shown("Weapon1/ImgEquiped"));
        Assert.Equal("12", Text("Info/TxtDmg"));

        TestGame.Run("tap Weapon3/BtnUnlock");
        Assert.True(Shown("TxtNotEnoughCoin"));
        Assert.NotNull(Playing("Error"));
        Assert.False(Shown("PopupConfirm"));
        Assert.False(DataController.Ins.LstGunPP[3].Unlock);

        TestGame.Run("tap Weapon0/BtnEquip");
        Assert.Equal(0, PlayerPrefs.GetInt("IdGun"));
        Assert.True(DataController.Ins.LstGunPP[0].IsEquiped && !DataController.Ins.LstGunPP[1].IsEquiped);
        Assert.True(Shown("Weapon0/ImgEquiped"));

        TestGame.Run("tap Weapon2/BtnUnlock");
        Assert.True(DataController.Ins.LstGunPP[2].Unlock);
        Assert.True(Shown("PopupShowWeapon"));
        Assert.Equal(700, PlayerPrefs.GetInt("Coin"));
    }

    // An outfit is bought with coins at once, and equipping one shows its HP.
    [Fact]
    public void OutfitShopBuysAtOnceAndEquipShowsItsHp()
    {
        Open(2, ("Coin", 1000));
        TestGame.Run("tap BtnOutfit", "tap Outfit1/BtnUnlock");
        Assert.False(Shown("PopupConfirm"));
        Assert.Equal(800, PlayerPrefs.GetInt("Coin"));
        Assert.Equal("800", Text("Shop/CoinBorder/TxtCoin"));
        Assert.True(DataController.Ins.LstOutfitPP[1].Unlock);
        TestGame.Run("wait 4.5");
        Assert.Equal("130", Text("Info/TxtHp"));

        TestGame.Run("tap Outfit0/BtnEquip");
        Assert.Equal(0, PlayerPrefs.GetInt("Outfit"));
        Assert.True(Shown("Outfit0/ImgEquiped"));
        Assert.False(Shown("Outfit1/ImgEquiped"));
        Assert.Equal("100", Text("Info/TxtHp"));
    }

    // A pet is bought through the confirm popup and equipped after its show; equip switches the preview pet.
    [Fact]
    public void PetShopBuysThroughConfirmAndEquips()
    {
        Open(2, ("Coin", 1000));
        TestGame.Run("tap BtnPet", "tap Pet1/BtnUnlock");
        Assert.Equal("BUY THIS ITEM WITH 500 COIN", Text("TxtQuestion"));
        TestGame.Run("tap BtnBuy", "wait 4.5");
        Assert.Equal(500, PlayerPrefs.GetInt("Coin"));
        Assert.True(DataController.Ins.LstPetPP[1].Unlock);
        Assert.Equal(1, PlayerPrefs.GetInt("IdPet"));
        Assert.True(Shown("Pet1/ImgEquiped"));

        TestGame.Run("tap Pet0/BtnEquip");
        Assert.Equal(0, PlayerPrefs.GetInt("IdPet"));
        Assert.True(DataController.Ins.LstPetPP[0].IsEquiped && !DataController.Ins.LstPetPP[1].IsEquiped);
        Assert.True(Shown("Pet0/ImgEquiped"));
        Assert.Same(MenuController.Ins.LstPet[0], TestGame.Get<Spine.Unity.SkeletonGraphic>("Shop/SkePet").skeletonDataAsset);
        // A shown card loaded with another id draws that pet beside its name.
        ShopPetCs.Ins.LstPet[0].LoadInfo(3);
        Assert.Same(MenuController.Ins.LstPet[3], ShopPetCs.Ins.LstPet[0].SkePet.skeletonDataAsset);
    }

    // Tabs switch the card groups, Settings opens its popup, Back returns to the map; Start shows only after game over's Shop.
    [Fact]
    public void ShopTabsSettingsBackAndStartAfterGameOver()
    {
        TestGame.Menu();
        DataController.Ins.IdScene = 2;
        DataController.Ins.IsSelected = true;
        TestGame.Run("wait 0.1", "tap BtnOutfit");
        Assert.True(Shown("Shop/BtnStart"));
        Assert.Equal((false, true, false), (Shown("GroupWeapon"), Shown("GroupOutfit"), Shown("GroupPet")));
        Assert.Equal("BtnOutfitClick", Sprite("BtnOutfit"));
        TestGame.Run("tap BtnPet");
        Assert.Equal((false, false, true), (Shown("GroupWeapon"), Shown("GroupOutfit"), Shown("GroupPet")));
        TestGame.Run("tap BtnWeapon", "tap BtnSetting");
        Assert.Equal((true, false, false), (Shown("GroupWeapon"), Shown("GroupOutfit"), Shown("GroupPet")));
        Assert.True(Shown("PopupSetting"));
        TestGame.Run("tap Shop/BtnBack");
        Assert.True(Shown("Map"));
        Assert.False(Shown("Shop"));
        Assert.Equal("Map", Music.clip.name);
        TestGame.Run("wait 2", "tap BtnShop");
        Assert.False(Shown("Shop/BtnStart"));

        TestGame.Menu();
        DataController.Ins.IdScene = 2;
        DataController.Ins.IsSelected = true;
        TestGame.Run("wait 0.1", "tap Shop/BtnStart", "wait 0.1");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    // The gear slides music and sound out and back; music off and on stops and plays it; sound off plays effects at volume 0.
    [Fact]
    public void SettingsToggleMusicAndSoundAndSlideOpenAndShut()
    {
        Open(0);
        Vector3 gear = TestGame.Go("Home/Setting/BtnSetting").transform.position;
        Transform music = TestGame.Go("Home/Setting/BtnMusic").transform;
        Transform sound = TestGame.Go("Home/Setting/BtnSound").transform;
        TestGame.Run("tap BtnSetting", "wait 0.4");
        Assert.Equal(1f, Playing("ClickBtnUi").volume);
        Assert.Equal(gear + new Vector3(0, -1), music.position);
        Assert.Equal(gear + new Vector3(0, -2), sound.position);

        TestGame.Run("tap BtnMusic");
        Assert.False(Music.isPlaying);
        Assert.Equal("MusicOff", Sprite("Home/Setting/BtnMusic"));
        TestGame.Run("tap BtnMusic");
        Assert.True(Music.isPlaying);
        Assert.Equal("MusicOn", Sprite("Home/Setting/BtnMusic"));

        TestGame.Run("tap BtnSound", "tap BtnMusic", "tap BtnSetting", "wait 0.6");
        Assert.Equal("SoundOff", Sprite("Home/Setting/BtnSound"));
        Assert.Equal(gear, music.position);
        Assert.Equal(gear, sound.position);
        TestGame.Run("tap BtnStart");
        Assert.Equal(0f, Playing("ClickBtnUi").volume);
        // The shop's track started while music was off; music on in the shop's settings plays it at full volume.
        TestGame.Run("wait 2", "tap BtnShop", "wait 1", "tap Shop/BtnSetting", "tap PopupSetting/BtnMusic");
        Assert.Equal(("Shop", true, 1f), (Music.clip.name, Music.isPlaying, Music.volume));
    }

    // DataController: a first start reads the defaults; saved unlocks are read back after a restart on the same prefs.
    [Fact]
    public void DataControllerReadsDefaultsThenKeepsWhatWasSaved()
    {
        TestGame.Menu();
        DataController data = DataController.Ins;
        Assert.Equal((7, 4, 4, 20), (data.LstGunPP.Count, data.LstOutfitPP.Count, data.LstPetPP.Count, data.LstLvPP.Count));
        Assert.True(data.LstGunPP[0].Unlock && data.LstGunPP[0].IsEquiped && !data.LstGunPP[1].Unlock);
        Assert.Equal(300, data.LstGunPP[1].Cost);
        Assert.Equal(130, data.LstOutfitPP[1].Hp);
        Assert.Equal(1, data.LstPetPP[2].TypeUnlock);
        Assert.True(data.LstLvPP[0].Unlock && !data.LstLvPP[1].Unlock);
        Assert.Equal(2, data.LstLvPP[4].TypeLv);

        data.LstGunPP[1].Unlock = true;
        data.LstOutfitPP[2].Unlock = true;
        data.LstPetPP[3].Unlock = true;
        data.LstLvPP[1].IsPassed = true;
        data.SaveDataGun();
        data.SaveDataOutfit();
        data.SaveDataPet();
        data.SaveDataLevel();
        Commands.Start();
        Assert.NotSame(data, DataController.Ins);
        data = DataController.Ins;
        Assert.True(data.LstGunPP[1].Unlock && data.LstOutfitPP[2].Unlock && data.LstPetPP[3].Unlock && data.LstLvPP[1].IsPassed);
        Assert.False(data.LstGunPP[2].Unlock);
        Assert.Equal(12, data.LstGunPP[1].DmgNormal);
    }
}
