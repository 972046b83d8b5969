/*
 * Drives the game through its screens with TestGame's scripted steps (wait, tap, drag) and checks
 * what follows: which popups are open, Time.timeScale, the HUD clock text, PlayerPrefs values, the
 * active scene's build index and the ad counters. The private helpers at the top are shared by the
 * tests. Open and Text read named objects, and StepUntil advances frames until a condition holds.
 * Win and Die end a map directly instead of playing it out, and SeedFor fixes UnityEngine.Random
 * so the game's next interstitial roll comes out as the test needs. Each test starts from
 * TestGame.Play or TestGame.Menu.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Pause, win, lose and revive, the first-run tutorial, scrolling, sound and ads.
public class FlowTests
{
    /// <summary>
    /// Uses activeInHierarchy, so an object whose parent is hidden counts as closed even if it is
    /// itself active.
    /// </summary>
    static bool Open(string name) => TestGame.Go(name).activeInHierarchy;

    static string Text(string name) => TestGame.Get<Text>(name).text;

    /// <summary>
    /// The tests treat build index 1 as gameplay and 0 as the menu that holds the level map.
    /// </summary>
    static int Scene() => SceneManager.GetActiveScene().buildIndex;

    static void StepUntil(Func<bool> done, float seconds)
    {
        // Runs at most seconds * 60 frames, one Engine.Step each, and stops early once done holds;
        // for example, 6 seconds allows 360 steps. The final assert fails the test if the
        // condition never came true.
        for (int i = 0; i < seconds * 60 && !done(); i++)
        {
            Engine.Step();
        }
        Assert.True(done());
    }

    /// <summary>The last counted enemy goes, as an enemy's death reports it.</summary>
    static void Win()
    {
        // Setting NumE to 1 first means the check runs with exactly one enemy left, however many
        // the map had spawned; the win popup is then awaited for up to 6 s.
        MapManager.Ins.NumE = 1;
        MapManager.Ins.CheckCountEnemy();
        StepUntil(() => Open("PopupWin"), 6);
    }

    static void Die()
    {
        // One call of 1000 is far above the craft's health (100 after a revive), so it dies at
        // once. The wait accepts either popup because a second death skips the revive offer.
        PlayerControl.Ins.LaserHited(1000);
        StepUntil(() => Open("PopupRevive") || Open("PopupGameOver"), 3);
    }

    /// <summary>Seeds Random so that the next Range(0, 100) is below 30 (an interstitial) or not.</summary>
    static void SeedFor(bool ad)
    {
        // Tries seeds 1, 2, 3 and so on until the first Range(0, 100) falls on the wanted side of
        // 30. It then reseeds with that seed, because the check itself used up the roll, and the
        // game's next Range call must repeat it.
        for (int s = 1; ; s++)
        {
            UnityEngine.Random.Seed(s);
            if (UnityEngine.Random.Range(0, 100) < 30 == ad)
            {
                UnityEngine.Random.Seed(s);
                return;
            }
        }
    }

    // ---- 18 pause ----

    [Fact]
    public void PauseFreezesTimeAndTogglesMusicAndSound()
    {
        TestGame.Play(0);
        TestGame.Run("wait 3", "tap BtnPause");
        // The clock is read after the pause, so the three further seconds must leave its text
        // unchanged.
        string clock = Text("Hud/TxtTime");
        TestGame.Run("wait 3");
        Assert.True(Open("PopupPause"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(clock, Text("Hud/TxtTime"));

        // Both toggles start from on. Music off stops the background source, sound off swaps the
        // button sprite, and each writes 0 under its PlayerPrefs key.
        TestGame.Run("tap PnPause/BtnMusic", "tap PnPause/BtnSound");
        Assert.False(SoundController.Ins.Backgound.isPlaying);
        Assert.Equal("SoundOff", TestGame.Get<Image>("PnPause/BtnSound").sprite.name);
        Assert.Equal(0, PlayerPrefs.GetInt("Music", 1));
        Assert.Equal(0, PlayerPrefs.GetInt("Sound", 1));

        // Restart starts a track while music is off; music on plays it at full volume.
        TestGame.Run("tap PnPause/BtnRestart", "wait 3", "tap BtnPause", "tap PnPause/BtnMusic", "tap PnPause/BtnSound");
        Assert.True(SoundController.Ins.Backgound.isPlaying);
        Assert.Equal(1f, SoundController.Ins.Backgound.volume);
        // Sound is read here with a default of 0, so the 1 must have been written by the second
        // tap.
        Assert.Equal(1, PlayerPrefs.GetInt("Sound", 0));
    }

    [Theory]
    [InlineData("BtnRestart")]
    [InlineData("BtnQuit")]
    public void PauseRestartsTheMapOrQuitsToTheLevelMap(string button)
    {
        TestGame.Play(0);
        // Restart is checked by Seconds being under 3 after a 2 s wait, which only holds if the 5
        // s played before the pause were dropped.
        TestGame.Run("wait 5", "tap BtnPause", "tap PnPause/" + button, "wait 2");
        // Either button must leave timeScale at 1 again, since the pause had set it to 0.
        Assert.Equal(1, Time.timeScale);
        if (button == "BtnRestart")
        {
            Assert.Equal(1, Scene());
            Assert.False(Open("PopupPause"));
            Assert.True(GamePlayMng.Ins.Seconds < 3);
        }
        else
        {
            Assert.Equal(0, Scene());
            Assert.True(Open("Map"));
            Assert.False(Open("Loading"));
        }
    }

    [Fact]
    public void ResumeCountsThreeTwoOneWithTimeFrozenThenPlays()
    {
        TestGame.Play(0);
        // Resume hides the PnPause panel at once, but PopupPause stays up to show the countdown.
        TestGame.Run("wait 2", "tap BtnPause", "tap BtnResume");
        string clock = Text("Hud/TxtTime");
        Assert.False(Open("PnPause"));
        // Each digit is read partway into its second (at 1.3 s, 2.3 s and 3.3 s) so the reads fall
        // inside a step. Throughout, time stays frozen, IsPause stays set and the clock does not
        // move.
        TestGame.Run("wait 1.3");
        Assert.Equal("3", Text("PopupPause/TxtCountdown"));
        TestGame.Run("wait 1");
        Assert.Equal("2", Text("PopupPause/TxtCountdown"));
        TestGame.Run("wait 1");
        Assert.Equal("1", Text("PopupPause/TxtCountdown"));
        Assert.Equal(0, Time.timeScale);
        Assert.True(GamePlayMng.Ins.IsPause);
        Assert.Equal(clock, Text("Hud/TxtTime"));

        // At about 4.3 s the countdown is over: time runs, the popup is gone, and 1.5 s more must
        // change the clock.
        TestGame.Run("wait 1");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Open("PopupPause"));
        Assert.False(GamePlayMng.Ins.IsPause);
        TestGame.Run("wait 1.5");
        Assert.NotEqual(clock, Text("Hud/TxtTime"));
    }

    // ---- 19 win ----

    [Fact]
    public void WinningMap1MarksItPassedUnlocksMap2AndPaysFullThenHalf()
    {
        TestGame.Play(0);
        Win();
        // Coin is read as soon as the popup opens and before the 2 s wait, so the difference is
        // the bonus alone: 50 the first time, then 25 when the same map is won again.
        int coin = PlayerPrefs.GetInt("Coin");
        TestGame.Run("wait 2");
        Assert.Equal(coin + 50, PlayerPrefs.GetInt("Coin"));
        Assert.Equal("50", Text("WinBoard/TxtCoinBonus"));
        // DataLevel stores the level list as JSON: entry 0 is map 1 and entry 1 is map 2.
        var saved = JsonHelper.FromJson<LvPP>(PlayerPrefs.GetString("DataLevel"));
        Assert.True(saved[0].IsPassed);
        Assert.True(saved[1].Unlock);

        TestGame.Run("tap WinBoard/BtnRestart", "wait 1");
        Assert.False(Open("PopupWin"));
        Win();
        coin = PlayerPrefs.GetInt("Coin");
        TestGame.Run("wait 2");
        Assert.Equal(coin + 25, PlayerPrefs.GetInt("Coin"));

        TestGame.Run("tap WinBoard/BtnMain", "wait 2");
        Assert.Equal(0, Scene());
        Assert.True(Open("Map"));
        // On the level map, the passed level and the current one use different sprites.
        Assert.Equal("LvPass", TestGame.Get<Image>("Level1").sprite.name);
        Assert.Equal("lvCur", TestGame.Get<Image>("Level2").sprite.name);
    }

    [Theory]
    [InlineData(0, 1, 1, 2, 1)]
    [InlineData(9, 10, 1, 1, 2)]
    public void WinNextPlaysTheFollowingMap(int idmap, int level, int stage, int nextLevel, int nextStage)
    {
        // Each case gives the map's level and stage and what Next must save. Map 1 (level 1, stage
        // 1) leads to level 2, stage 1. Map 10 (level 10, stage 1) leads to level 1, stage 2, so
        // after level 10 the level starts again at 1 and the stage rises, with MaxStage following
        // the new stage.
        TestGame.Play(idmap, false, ("Level", level), ("Stage", stage));
        Win();
        TestGame.Run("tap BtnNext", "wait 1");
        Assert.Equal(1, Scene());
        // idmap counts from 0 and the HUD shows the next map, hence idmap + 2; for idmap 9 it
        // shows "Level: 11".
        Assert.Equal("Level: " + (idmap + 2), Text("Hud/TxtLevel"));
        Assert.Equal(idmap + 1, PlayerPrefs.GetInt("Idmap"));
        Assert.Equal(nextLevel, PlayerPrefs.GetInt("Level"));
        Assert.Equal(nextStage, PlayerPrefs.GetInt("Stage"));
        Assert.Equal(nextStage, PlayerPrefs.GetInt("MaxStage", 1));
    }

    [Fact]
    public void WinningMap20ShowsToBeContinuedThenTheMenu()
    {
        // idmap 19 is map 20. The win still marks it passed, but Next shows the to-be-continued
        // popup inside gameplay, and 2.5 s later the game returns to the menu with Idmap left at
        // 19.
        TestGame.Play(19);
        Win();
        Assert.True(DataController.Ins.LstLvPP[19].IsPassed);
        TestGame.Run("tap BtnNext", "wait 1");
        Assert.True(Open("PopupToBeContinue"));
        Assert.Equal(1, Scene());
        TestGame.Run("wait 2.5");
        Assert.Equal(0, Scene());
        Assert.Equal(19, PlayerPrefs.GetInt("Idmap"));
    }

    // ---- 20 lose ----

    [Fact]
    public void DeathOffersReviveThatRestoresHealthAndWalksTheCraftInOnce()
    {
        TestGame.Play(0);
        TestGame.Run("wait 3");
        Die();
        Assert.True(Open("PopupRevive"));
        Assert.Equal("5", Text("PopupRevive/TxtCountdown"));
        Assert.Equal(0, Time.timeScale);

        // Tapping BtnVideo closes the popup, unfreezes time and restores 100 health. The craft
        // comes back off screen left (x < -6) and 1.5 s later stands at x = -5.
        TestGame.Run("tap BtnVideo", "wait 0.5");
        Assert.False(Open("PopupRevive"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(100, PlayerControl.Ins.CurHealth);
        Assert.True(PlayerControl.Ins.transform.position.x < -6);
        TestGame.Run("wait 1.5");
        Assert.Equal(-5, PlayerControl.Ins.transform.position.x, 2);
        // Each shot still starts one gun sound.
        int most = 0;
        // Over 60 frames, counts the sources playing G1 whose playback is under 0.01 s in. The
        // peak must be exactly 1, so no frame starts two copies of the shot sound.
        for (int i = 0; i < 60; i++)
        {
            Engine.Step();
            most = Math.Max(most, SoundController.Ins.Sources.FindAll(s => s.isPlaying && s.clip == SoundController.Ins.G1 && s.time < 0.01f).Count);
        }
        Assert.Equal(1, most);

        // The revive was used, so the second death goes straight to game over.
        Die();
        Assert.True(Open("PopupGameOver"));
        Assert.False(Open("PopupRevive"));
    }

    [Theory]
    [InlineData("BtnShop")]
    [InlineData("BtnMain")]
    [InlineData("BtnRestart")]
    public void GameOverLeadsToShopMapOrRestart(string button)
    {
        TestGame.Play(0);
        TestGame.Run("wait 3");
        Die();
        // BtnNo declines the revive, which must open the game-over popup.
        TestGame.Run("tap BtnNo");
        Assert.True(Open("PopupGameOver"));
        TestGame.Run("tap GameOverBoard/" + button, "wait 1");
        Assert.Equal(1, Time.timeScale);
        if (button == "BtnShop")
        {
            Assert.True(Open("Shop"));
            // The shop's Start button leads from there into gameplay (scene 1).
            TestGame.Run("tap Shop/BtnStart", "wait 0.5");
            Assert.Equal(1, Scene());
        }
        else if (button == "BtnMain")
        {
            Assert.True(Open("Map"));
            Assert.False(Open("Shop"));
        }
        else
        {
            Assert.Equal(1, Scene());
            Assert.False(Open("PopupGameOver"));
            Assert.Equal(100, PlayerControl.Ins.CurHealth);
        }
    }

    [Fact]
    public void ReviveCountsFiveSecondsAfterItsOpeningThenTheGameIsOver()
    {
        TestGame.Play(0);
        TestGame.Run("wait 3");
        Die();
        // Times are counted from when Die returns with the popup open. The digit is still 5 at 1.5
        // s, 4 at 2.5 s and 1 at 5.5 s, with time frozen and the clock unchanged, and at 6.5 s
        // game over replaces the popup.
        string clock = Text("Hud/TxtTime");
        TestGame.Run("wait 1.5");
        Assert.Equal("5", Text("PopupRevive/TxtCountdown"));
        TestGame.Run("wait 1");
        Assert.Equal("4", Text("PopupRevive/TxtCountdown"));
        TestGame.Run("wait 3");
        Assert.Equal("1", Text("PopupRevive/TxtCountdown"));
        Assert.True(Open("PopupRevive"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(clock, Text("Hud/TxtTime"));

        TestGame.Run("wait 1");
        Assert.False(Open("PopupRevive"));
        Assert.True(Open("PopupGameOver"));
    }

    // ---- 21 tutorial ----

    [Fact]
    public void FirstRunTutorialShowsItsHintsAndTheFirstWinEndsIt()
    {
        // With the second argument true, the tutorial runs. At 2 s the move hint is up, pause is
        // hidden, the player skill button is disabled and no pet is out; by 3 s the hint is gone.
        TestGame.Play(0, true);
        TestGame.Run("wait 2");
        Assert.True(Open("TutMove"));
        Assert.False(Open("BtnPause"));
        Assert.False(TestGame.Get<Button>("BtnSkillPlayer").enabled);
        Assert.False(Open("Pet1"));
        TestGame.Run("wait 1");
        Assert.False(Open("TutMove"));

        // At about 10.5 s the pet tutorial freezes time. After the next 5 s wait it has closed,
        // the pet and its skill button are out and time runs again.
        TestGame.Run("wait 7.5");
        Assert.True(Open("TutorialPet"));
        Assert.Equal(0, Time.timeScale);
        TestGame.Run("wait 5");
        Assert.False(Open("TutorialPet"));
        Assert.True(Open("Pet1"));
        Assert.True(Open("BtnSkillPet"));
        Assert.Equal(1, Time.timeScale);

        // The pet skill hint and then the player skill hint each appear after a further wait, and
        // each enables its button.
        Assert.False(Open("ThisSkillPet"));
        TestGame.Run("wait 5.5");
        Assert.True(Open("ThisSkillPet"));
        Assert.True(TestGame.Get<Button>("BtnSkillPet").enabled);
        Assert.False(Open("ThisSkillPlayer"));
        TestGame.Run("wait 5");
        Assert.True(Open("ThisSkillPlayer"));
        Assert.True(TestGame.Get<Button>("BtnSkillPlayer").enabled);

        // Items from pools 1 and 2, dropped on the craft, show the TutHp and TutMp hints once
        // picked up.
        PoolManager.Instance.GetItem(1, PlayerControl.Ins.transform.position);
        PoolManager.Instance.GetItem(2, PlayerControl.Ins.transform.position);
        TestGame.Run("wait 0.1");
        Assert.True(Open("TutHp"));
        Assert.True(Open("TutMp"));

        Win();
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
    }

    // ---- 22 scrolling ----

    [Fact]
    public void BackgroundsScrollWithGameTimeAndStopWhilePaused()
    {
        TestGame.Play(0);
        RawImage layer = TestGame.Get<RawImage>("LayerBg4");
        Renderer far = TestGame.Get<Renderer>("BgScroll3");
        TestGame.Run("wait 2");
        // Over one second of play, the RawImage layer's uvRect.x grows by 0.05 and the renderer's
        // texture offset by 0.1, checked to 3 decimals.
        float x = layer.uvRect.x, offset = far.material.mainTextureOffset.x;
        TestGame.Run("wait 1");
        Assert.Equal(x + 0.05f, layer.uvRect.x, 3);
        Assert.Equal(offset + 0.1f, far.material.mainTextureOffset.x, 3);

        // During 2 s of pause both values must stay exactly where they were.
        TestGame.Run("tap BtnPause");
        x = layer.uvRect.x;
        offset = far.material.mainTextureOffset.x;
        TestGame.Run("wait 2");
        Assert.Equal(x, layer.uvRect.x);
        Assert.Equal(offset, far.material.mainTextureOffset.x);
    }

    [Fact]
    public void LevelMapPagesTurnByArrowsAndSnapAfterADrag()
    {
        TestGame.Menu();
        // After 11 s on the menu and the Start tap, the pages are 1920 wide, so page n sits at
        // anchoredPosition.x = -1920 n.
        TestGame.Run("wait 11", "tap BtnStart", "wait 2");
        HorizontalScroll pages = TestGame.Get<HorizontalScroll>("LevelGroup");
        RectTransform content = pages._containRectTrans;

        TestGame.Run("tap ArrowRight", "wait 1");
        Assert.Equal(1, pages._currentPage);
        Assert.Equal(-1920, content.anchoredPosition.x, 1);
        TestGame.Run("tap ArrowLeft", "wait 1");
        Assert.Equal(0, pages._currentPage);
        Assert.Equal(0, content.anchoredPosition.x, 1);

        // Drags are in screen pixels. A drag of -500 turns to page 1, and 150 back is too short,
        // so it snaps back to page 1. A drag of 300 turns back to page 0, so the turning distance
        // lies between 150 and 300.
        TestGame.Run("drag LevelGroup -500 0");
        Assert.Equal(1, pages._currentPage);
        Assert.Equal(-1920, content.anchoredPosition.x, 1);
        TestGame.Run("drag LevelGroup 150 0");
        Assert.Equal(1, pages._currentPage);
        Assert.Equal(-1920, content.anchoredPosition.x, 1);
        TestGame.Run("drag LevelGroup 300 0");
        Assert.Equal(0, pages._currentPage);
        Assert.Equal(0, content.anchoredPosition.x, 1);
    }

    // ---- 23 sound ----

    [Fact]
    public void EffectsShareAPoolThatGrowsWhenAllAreBusyAndMusicPlaysAndStops()
    {
        TestGame.Menu();
        TestGame.Run("wait 3");
        SoundController sound = SoundController.Ins;
        // The menu starts with three effect sources. Four overlapping clicks make the pool add a
        // fourth, and all four are playing.
        Assert.Equal(3, sound.Sources.Count);
        for (int i = 0; i < 4; i++)
        {
            sound.PlaySound(sound.ClickBtnUi, 1);
        }
        Assert.Equal(4, sound.Sources.Count);
        Assert.All(sound.Sources, s => Assert.True(s.isPlaying));
        TestGame.Run("wait 1");
        // One second later, with Sound at 0, a new effect reuses a free source (still 4) and plays
        // at volume 0.
        PlayerPrefs.SetInt("Sound", 0);
        sound.PlaySound(sound.Error, 1);
        Assert.Equal(4, sound.Sources.Count);
        Assert.Equal(0, sound.Sources.Find(s => s.isPlaying).volume);

        // PlayMusic puts the clip on the Backgound source at the given volume. With Music at 0,
        // the volume is 0 instead.
        sound.PlayMusic(sound.Bg[2], 0.5f);
        Assert.Same(sound.Bg[2], sound.Backgound.clip);
        Assert.True(sound.Backgound.isPlaying);
        Assert.Equal(0.5f, sound.Backgound.volume);
        sound.StopBgMusic();
        Assert.False(sound.Backgound.isPlaying);
        PlayerPrefs.SetInt("Music", 0);
        sound.PlayMusic(sound.Map, 1);
        Assert.Equal(0, sound.Backgound.volume);
    }

    // ---- 24 ads ----

    [Fact]
    public void BannerHidesInShopAndGameplayAndShowsWhenHomeSlidesBack()
    {
        TestGame.Menu();
        TestGame.Run("wait 11");
        // The banner shows after 11 s on the menu and hides on the level map. Back on Home it
        // shows again, while ChangeScene(2) and gameplay both hide it.
        Assert.True(Advertisements.Instance.IsBannerShown);
        TestGame.Run("tap BtnStart", "wait 1");
        Assert.False(Advertisements.Instance.IsBannerShown);
        TestGame.Run("tap Map/BtnBack", "wait 1");
        Assert.True(Open("Home"));
        Assert.True(Advertisements.Instance.IsBannerShown);
        MainMenuCs.Ins.ChangeScene(2);
        Assert.False(Advertisements.Instance.IsBannerShown);

        TestGame.Play(0);
        Assert.False(Advertisements.Instance.IsBannerShown);
    }

    [Theory]
    [InlineData("pause", true)]
    [InlineData("pause", false)]
    [InlineData("end", true)]
    [InlineData("end", false)]
    [InlineData("win", true)]
    [InlineData("win", false)]
    public void AndroidInterstitialAtPauseEndOrWinLeadsOnToItsPopup(string at, bool ad)
    {
        TestGame.Play(0);
        // The platform is set after Play, and the interstitial is only checked on Android.
        Application.SetPlatform(RuntimePlatform.Android);
        TestGame.Run("wait 2");
        if (at == "end")
        {
            Die();
        }
        // The counter is read after Die and the seed set last, so only the action below can add an
        // interstitial.
        int shown = Advertisements.Instance.InterstitialsShown;
        SeedFor(ad);
        if (at == "pause")
        {
            TestGame.Run("tap BtnPause");
        }
        else if (at == "end")
        {
            TestGame.Run("tap BtnNo");
        }
        else
        {
            // What the win runs 1 s after the last enemy goes.
            GamePlayMng.Ins.FighterFly();
        }
        // Exactly one interstitial when the seeded roll was under 30 and none otherwise, and in
        // both cases the popup still opens.
        Assert.Equal(shown + (ad ? 1 : 0), Advertisements.Instance.InterstitialsShown);
        Assert.True(Open(at == "pause" ? "PopupPause" : at == "end" ? "PopupGameOver" : "PopupWin"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AndroidRewardedVideoUnlocksAndRevivesOnlyWhenWatched(bool watched)
    {
        TestGame.Menu();
        Application.SetPlatform(RuntimePlatform.Android);
        // SetRewardedVideoResult decides whether the next rewarded video counts as watched.
        Advertisements.Instance.SetRewardedVideoResult(watched);
        MainMenuCs.Ins.ChangeScene(2);
        TestGame.Run("tap Weapon2/BtnUnlock", "wait 0.5");
        // HasKey covers the case where DataGun was never saved; the third gun (index 2) must be
        // unlocked only when the video was watched.
        Assert.Equal(watched, PlayerPrefs.HasKey("DataGun") && JsonHelper.FromJson<GunPP>(PlayerPrefs.GetString("DataGun"))[2].Unlock);

        TestGame.Play(0);
        // The platform and the video result are set again for the gameplay half of the test.
        Application.SetPlatform(RuntimePlatform.Android);
        Advertisements.Instance.SetRewardedVideoResult(watched);
        TestGame.Run("wait 3");
        Die();
        TestGame.Run("tap BtnVideo", "wait 0.5");
        Assert.Equal(1, Advertisements.Instance.RewardedVideosShown);
        Assert.False(Open("PopupRevive"));
        // A skipped video closes the revive popup and leads to game over, while a watched one
        // revives at full health.
        Assert.Equal(!watched, Open("PopupGameOver"));
        Assert.Equal(watched, PlayerControl.Ins.CurHealth == 100);
    }
}
