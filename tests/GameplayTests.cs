/*
 * Tests gameplay mechanics one at a time inside a running map: moving the craft, guns and pets,
 * enemies and their bullets, damage and death, pickups, skills, the bomb, the pools and
 * JsonHelper. Quiet loads a map and stops its waves, so each test places exactly the enemies,
 * bullets and items it needs through PoolManager. Live lists a pool group's active children, and
 * Until steps frames until a condition holds. Health and Near assert values within tolerances.
 * Times are turned into steps at 60 per second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class GameplayTests
{
    internal static PoolManager Pool => PoolManager.Instance;
    internal static PlayerControl Player => PlayerControl.Ins;
    internal static GamePlayMng Mng => GamePlayMng.Ins;
    internal static Vector3 Craft => PlayerControl.Ins.transform.position;

    // Map idmap once LevelN.json is loaded and its waves stopped (the test places what it needs), the craft walked in.
    internal static void Quiet(int idmap = 0, params (string key, int value)[] prefs)
    {
        TestGame.Play(idmap, false, prefs);
        // 0.2 s lets the level's data load before StopAll; the next 1.5 s lets the craft finish
        // walking in.
        TestGame.Run("wait 0.2");
        MapManager.Ins.StopAll();
        TestGame.Run("wait 1.5");
    }

    internal static List<Transform> Live(Transform group)
    {
        // Tests activeSelf, so a child counts even when the group itself is inactive; children
        // come back in sibling order.
        return Enumerable.Range(0, group.childCount).Select(group.GetChild).Where(t => t.gameObject.activeSelf).ToList();
    }

    // Runs frames until cond holds or the time is up.
    internal static bool Until(Func<bool> cond, float seconds)
    {
        // Unlike StepUntil in the flow tests, it returns the result so that the caller asserts
        // with its own message.
        for (int i = 0; i < seconds * 60 && !cond(); i++)
        {
            Engine.Step();
        }
        return cond();
    }

    // The craft's health, and the health bar that follows it.
    internal static void Health(float hp)
    {
        Assert.Equal(hp, Player.CurHealth);
        // The fill is health over MaxHealth; for example, 70 of 100 gives 0.7, compared to 3
        // decimals.
        Assert.Equal(hp / Player.MaxHealth, Mng.HealthBar.fillAmount, 3);
    }

    internal static void Near(Vector2 expected, Vector3 actual, float tolerance = 0.05f)
    {
        // Only x and y are compared, since the Vector3 is converted to a Vector2.
        Assert.True(Vector2.Distance(expected, actual) <= tolerance, "expected " + expected + ", was " + actual);
    }

    [Fact]
    public void LevelStartResetsTheHudWalksTheCraftInAndSpawnsTheLevelsWaves()
    {
        // idmap 2 shows as "Level: 3". After 0.5 s the clock reads 00:01 and the craft is still
        // coming in from the left.
        TestGame.Play(2, false, ("Coin", 120));
        TestGame.Run("wait 0.5");
        Assert.Equal("Level: 3", TestGame.Get<Text>("Hud/TxtLevel").text);
        Assert.Equal("120", TestGame.Get<Text>("Hud/TxtCoin").text);
        Assert.Equal("00:01", TestGame.Get<Text>("Hud/TxtTime").text);
        Assert.InRange(Craft.x, -9.5f, -5.5f);
        // Level3.json's first turn: Enemy4s along path 8, the first 1 s after the level loads.
        TestGame.Run("wait 0.7");
        Transform first = Live(Pool.GEnemy[(int)EName.E4]).Single();
        Near(PathController.Instance.Paths[8].Points[0], first.position, 0.5f);
        TestGame.Run("wait 0.5");
        // By 1.7 s the craft has reached its standing spot at (-5, 0).
        Near(new Vector2(-5, 0), Craft);
        // The manager enabled again starts its clock afresh, and only one clock runs.
        Mng.gameObject.SetActive(false);
        Mng.gameObject.SetActive(true);
        TestGame.Run("wait 2.5");
        Assert.Equal("00:03", TestGame.Get<Text>("Hud/TxtTime").text);
    }

    [Fact]
    public void DragMovesTheCraftInsideTheScreenAndAStunSlowsIt()
    {
        Quiet();
        // 108 pixels a world unit, the screen's centre at (0, 0): a drag of (216, 108) moves the craft by (2, 1).
        TestGame.Run("press 960 540", "move 1176 648", "wait 0.3");
        Near(new Vector2(-3, 1), Craft);
        // A drag far past the edge is clamped: the craft stops at x = 5 * 16 / 9 ≈ 8.89 and y =
        // -4.
        TestGame.Run("move 4000 -2000", "wait 0.5", "release");
        Near(new Vector2(5 * 16 / 9f, -4), Craft);
        // The stun bullet is placed on the craft itself, so it hits at once.
        Pool.GetEBullet(GameScene.StunBullets[0], Craft, Vector3.left, false);
        // Stunned, a 2-unit drag left gets the craft only a fraction of the way.
        TestGame.Run("wait 0.1", "press 960 540", "move 744 540", "wait 0.3", "release");
        // Without the stun, the 216-pixel drag would take x from about 8.89 to about 6.89;
        // stunned, x must stay between 7.5 and 8.7.
        Assert.InRange(Craft.x, 7.5f, 8.7f);
        // On a phone, a drag that ends over a button leaves the next touch there steering nothing.
        Application.SetPlatform(RuntimePlatform.Android);
        TestGame.Run("wait 5", "press 960 540", "move 744 540", "wait 0.3");
        Vector3 before = Craft;
        // Setting the pointer over UI before the release makes the drag end over a button. The
        // next press and drag elsewhere must leave the craft where it was.
        EventSystem.current.PointerOverUI = true;
        TestGame.Run("release", "press 1500 300", "move 1500 800", "wait 0.3");
        Near(before, Craft);
    }

    [Fact]
    public void TheEquippedGunFiresItsPatternAndAKillDropsItemsScoresAndCounts()
    {
        Quiet(0, ("IdGun", 4), ("IdPet", 3));
        // Gun 4's bullets point at 0, 10 and 350 degrees: a spread of 10 degrees each way.
        var angles = Live(Pool.GPBullet[4]).Select(b => Mathf.Round(b.eulerAngles.z)).Distinct().OrderBy(a => a);
        Assert.Equal(new float[] { 0, 10, 350 }, angles);
        int numE = MapManager.Ins.NumE;
        // An E20 on path 12 stands still at (-2, 0) in the line of fire. The first hit must take
        // exactly 18, and the kill must fill item pool 0, score 100 and lower NumE by one.
        Enemy e = Pool.CreateEnemySingle(EName.E20, 12, EndFlyStyle.Unmoved, 1, new Vector3(-2, 0));
        Assert.True(Until(() => e.Hp < e.MaxHp, 2));
        Assert.Equal(e.MaxHp - 18, e.Hp);
        Assert.True(Until(() => !e.gameObject.activeSelf, 3));
        Assert.NotEmpty(Live(Pool.LstGItem[0]));
        Assert.Equal(100, Mng.Score);
        Assert.Equal(numE - 1, MapManager.Ins.NumE);
    }

    [Fact]
    public void EnemiesShootAndAMinibossStandsPatrolsAttacksShowsItsHpAndDiesWithAnEffect()
    {
        Quiet(0, ("IdPet", 3));
        // Two attacking enemies stand at y = -6 and a miniboss at y = 3. The miniboss's HP bar is
        // up as soon as it is created.
        Enemy e = Pool.CreateEnemySingle(EName.E1, 13, EndFlyStyle.Unmoved, 1, new Vector3(0, -6));
        e.IsAtk = true;
        Pool.CreateEnemySingle(EName.E17, 13, EndFlyStyle.Unmoved, 1, new Vector3(0, -6)).IsAtk = true;
        Enemy mb = Pool.CreateEnemySingle(EName.MB1, 41, EndFlyStyle.Unmoved, 3, new Vector3(0, 3));
        Assert.True(Mng.HpMiniBoss.activeSelf);
        TestGame.Run("wait 3");
        // After 3 s the miniboss stands at (5.5, 3). Within the next 0.9 s it rises above y = 3.5
        // and fires into enemy bullet pool 10.
        Near(new Vector2(5.5f, 3), mb.transform.position);
        TestGame.Run("wait 0.9");
        Assert.True(mb.transform.position.y > 3.5f, "patrols from where it stood");
        Assert.True(Until(() => Live(Pool.LstGEBullet[10]).Any(), 2), "the miniboss fires its skill");
        // E1's bullets go into pool 0 and travel low (below y = -3), while E17's fill pool 26.
        Assert.Contains(Live(Pool.LstGEBullet[0]), b => b.position.y < -3);
        Assert.True(Pool.LstGEBullet[26].childCount > 0, "Enemy17 repeats its attack");
        // The craft rises into the miniboss's line: the bar follows its HP down to its death.
        TestGame.Run("press 960 540", "move 960 864");
        Assert.True(Until(() => mb.Hp < mb.MaxHp, 5));
        // The fill is Hp over MaxHp.
        Assert.Equal(mb.Hp / mb.MaxHp, Mng.HpMiniBossFill.fillAmount, 3);
        Assert.True(Until(() => !mb.gameObject.activeSelf, 10));
        Assert.NotEmpty(Live(Pool.GEffMbDie[0]));
        Assert.False(Mng.HpMiniBoss.activeSelf);
    }

    [Fact]
    public void EnemyBulletsAndContactCostHealthAndDeathOpensTheRevivePopup()
    {
        Quiet(0, ("IdPet", 3));
        // Bullet 0, one unit ahead of the craft, costs 10. The meteorite's contact costs 10 more,
        // giving 90 and then 80.
        Pool.GetEBullet(0, Craft + new Vector3(1, 0), Vector3.left, false);
        TestGame.Run("wait 0.5");
        Health(90);
        // An enemy just behind and below the craft, out of its and its pet's line of fire.
        Pool.CreateMeteorite(EName.E1, 12, Craft - new Vector3(11, 0.4f));
        TestGame.Run("wait 0.2");
        Health(80);
        // Death comes within 5 s. The bar reads 0 at once, but the revive popup opens only after
        // about 2 s, and then it freezes time.
        Assert.True(Until(() => Mng.PlayerDie, 5));
        Assert.Equal(0, Mng.HealthBar.fillAmount);
        Assert.False(TestGame.Go("PopupRevive").activeSelf);
        TestGame.Run("wait 2.1");
        Assert.True(TestGame.Go("PopupRevive").activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void PickupsPayCoinsHealFillTheSkillGaugeAndMagnetise()
    {
        Quiet(0, ("Coin", 5));
        Player.CurHealth = 50;
        Mng.SkilPlayerFill.fillAmount = 0.5f;
        // Items 0 to 3 dropped on the craft take coins from 5 to 7 and health from 50 to 70. They
        // also raise the skill gauge from 0.5 to about 0.7 and turn on the magnet, which is off
        // again within 10 s.
        for (int id = 0; id < 4; id++)
        {
            Pool.GetItem(id, Craft);
        }
        TestGame.Run("wait 0.5");
        Assert.Equal(7, PlayerPrefs.GetInt("Coin"));
        Assert.Equal("7", Mng.TxtCoin.text);
        Health(70);
        Assert.Equal(0.7f, Mng.SkilPlayerFill.fillAmount, 0.03f);
        Assert.True(Player.IsMagnet && Player.EffMagnet.activeSelf);
        TestGame.Run("wait 10");
        Assert.False(Player.IsMagnet || Player.EffMagnet.activeSelf);
    }

    [Fact]
    public void PlayerSkillFiresTheUltimateOnlyWhenTheGaugeIsFullAndTheGaugeRefills()
    {
        Quiet();
        // Key A fires the ultimate only at full gauge. The first press empties it; the second, 6 s
        // later, finds it partly refilled and fires nothing. 8 s later the gauge is at 1 and the
        // button fires again.
        TestGame.Run("key A", "wait 1");
        Assert.Equal(0, Mng.SkilPlayerFill.fillAmount);
        Assert.NotEmpty(Live(Pool.GPBulletUlti[0]));
        TestGame.Run("wait 6", "key A", "wait 1");
        Assert.Empty(Live(Pool.GPBulletUlti[0]));
        Assert.InRange(Mng.SkilPlayerFill.fillAmount, 0.1f, 0.4f);
        TestGame.Run("wait 8");
        Assert.Equal(1, Mng.SkilPlayerFill.fillAmount);
        TestGame.Run("tap BtnSkillPlayer", "wait 1");
        Assert.Equal(0, Mng.SkilPlayerFill.fillAmount);
        Assert.NotEmpty(Live(Pool.GPBulletUlti[0]));
        // The dragon's skill ends the player's ultimate at once; the gauge then refills and the pet button works again.
        Quiet(0, ("IdPet", 2));
        TestGame.Run("key A", "wait 0.2", "key S", "wait 0.5");
        Assert.Equal("ultimatepet3-mix", Player.Ani.AnimationState.GetCurrent(1).Animation.name);
        Assert.False(GunPlayerCs.Ins.IsUlti);
        TestGame.Run("wait 5");
        Assert.Equal("attack-mix", Player.Ani.AnimationState.GetCurrent(1).Animation.name);
        // Five seconds after the pet skill, the attack animation is back and the gauge has
        // refilled to between 0.4 and 0.7.
        Assert.InRange(Mng.SkilPlayerFill.fillAmount, 0.4f, 0.7f);
        Assert.True(Mng.BtnSkillPet.GetComponent<Button>().enabled);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void ThePetFollowsFiresAndUsesItsOwnSkill(int idPet)
    {
        Quiet(0, ("IdPet", idPet));
        PetCs pet = PetCtrl.Ins.LstPet[idPet].GetComponent<PetCs>();
        Near(Player.PosPet.position, pet.transform.position, 0.3f);
        Assert.True(Until(() => Live(Pool.GPetBullet[idPet]).Any(), 2));
        TestGame.Run("tap BtnSkillPet", "wait 1");
        Assert.Equal(0, Mng.SkilPetFill.fillAmount);
        Assert.Equal("ultimate", pet.Ske.AnimationState.GetCurrent(0).Animation.name);
        TestGame.Run("wait 0.5");
        List<Transform> shots = Live(Pool.GPetBullet[idPet]);
        // Each pet's skill is checked by its own effect. Pet 0 raises the player's shield, pet 1
        // fires angled shots, pet 2 plays the player's pet-3 animation and fires at 10 degrees,
        // and pet 3 puts out more than 9 shots.
        switch (idPet)
        {
            case 0:
                Assert.True(Player.IsShield && Player.Shield.activeSelf);
                // The ultimate's volleys leave the pet while the shield is up.
                Assert.True(Until(() => Live(Pool.GPetBullet[0]).Any(b => Vector2.Distance(b.position, pet.PosBull.position) < 1), 0.5f));
                break;
            case 1:
                Assert.Contains(shots, b => Mathf.Round(b.eulerAngles.z) % 360 != 0);
                break;
            case 2:
                Assert.Equal("ultimatepet3-mix", Player.Ani.AnimationState.GetCurrent(1).Animation.name);
                Assert.Contains(shots, b => Mathf.Round(b.eulerAngles.z) == 10);
                break;
            case 3:
                Assert.True(shots.Count > 9, shots.Count + " shots");
                break;
        }
    }

    [Fact]
    public void TheBombHitsEveryEnemyFor20AndClearsEnemyBullets()
    {
        Quiet(0, ("IdPet", 3));
        Enemy weak = Pool.CreateEnemySingle(EName.E1, 12, EndFlyStyle.Unmoved, 1, new Vector3(0, 3));
        Enemy strong = Pool.CreateEnemySingle(EName.MB1, 12, EndFlyStyle.Unmoved, 1, new Vector3(0, -3));
        Pool.GetEBullet(0, new Vector2(3, -2), Vector3.left, false);
        Pool.GetEBullet(10, new Vector2(3, 2), Vector3.left, false);
        // No frame is stepped after the tap, so the E1 must already be gone and MB1 exactly 20
        // down. Both enemy bullets must already have been cleared.
        TestGame.Run("tap BtnBomb");
        Assert.False(weak.gameObject.activeSelf);
        Assert.Equal(strong.MaxHp - 20, strong.Hp);
        Assert.Empty(Pool.LstGEBullet.SelectMany(Live));
        Assert.NotEmpty(Live(Pool.GEffBomb));
    }

    [Fact]
    public void LaserAndBombCallsHurtThePlayerAndCanKill()
    {
        Quiet();
        // Two bomb hits of 30 cost only 30 in all, 100 to 70: the first opens a no-hit window that
        // absorbs the second.
        Player.CheckBombEnemy(30);
        Player.CheckBombEnemy(30);
        Health(70);
        // A laser is not stopped by the no-hit window that the bomb opened.
        Player.LaserHited(20);
        Health(50);
        Player.LaserHited(50);
        Health(0);
        Assert.True(Mng.PlayerDie && Player.IsDie);
    }

    [Fact]
    public void JsonHelperWrapsAListInItemsAndReadsItBack()
    {
        var guns = new List<GunPP> { new GunPP { DmgNormal = 12, Cost = 300 }, new GunPP { Unlock = true, IsEquiped = true } };
        // The list comes out wrapped as {"Items":[...]}. Reading it back restores the set fields,
        // and the unset Unlock stays false.
        string json = JsonHelper.ToJson(guns);
        Assert.StartsWith("{\"Items\":[{", json);
        List<GunPP> back = JsonHelper.FromJson<GunPP>(json);
        Assert.Equal(2, back.Count);
        Assert.Equal((12f, 300, false), (back[0].DmgNormal, back[0].Cost, back[0].Unlock));
        Assert.True(back[1].Unlock && back[1].IsEquiped);
    }

    [Fact]
    public void PoolsPlaceItemsChildEnemiesAndMeteorites()
    {
        Quiet(0, ("IdPet", 3));
        Pool.GetItem(1, new Vector2(3, 2));
        // Item pool 1 holds the item whose IdItem is 2, placed exactly at the given point.
        Transform hp = Live(Pool.LstGItem[1]).Single();
        Assert.Equal(2, hp.GetComponent<ItemCs>().IdItem);
        Near(new Vector2(3, 2), hp.position);
        // A child's path keeps its shape, moved by pos.x and set to start at pos.y; flipX mirrors it first.
        Enemy child = Pool.CreateEnemyChild(EName.E1, 13, EndFlyStyle.Unmoved, 1, new Vector3(-2, -2));
        Enemy flipped = Pool.CreateEnemyChild(EName.E2, 13, EndFlyStyle.Unmoved, 1, new Vector3(-2, 3), true);
        Pool.CreateMeteorite(EName.E3, 12, new Vector3(0, -2));
        Transform meteor = Live(Pool.GEnemy[(int)EName.E3]).Single();
        // Path 13 runs from (10.5, 3) to (6, 2.5).
        Near(new Vector2(8.5f, -2), child.transform.position);
        Near(new Vector2(-12.5f, 3), flipped.transform.position);
        TestGame.Run("wait 1.1");
        Near(new Vector2(4, -2.5f), child.transform.position);
        Near(new Vector2(-8, 2.5f), flipped.transform.position);
        // The meteorite placed at (0, -2) is at (10.5, -2) after 1.1 s, keeping its y.
        Near(new Vector2(10.5f, -2), meteor.position);
    }
}
