/*
 * Checks gameplay rules in scene 1 using helpers imported from GameplayTests: how enemies end
 * their flights, how the map's enemy count falls, enemy bullets, stun, pool reuse, the no-hit
 * window and shield, a miniboss beam, boss levels, the magnet and the skill gauges. Each test sets
 * up play (mostly through Quiet), spawns objects straight from Pool, then moves time on with typed
 * commands through TestGame.Run before checking positions, health, prefs or counts. Expected
 * numbers depend on TestGame's fixed random seed and on the tests running one at a time.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameplayTests;

public class RulesTests
{
    // Path 12 moved up by 3 runs from (10.5, 3) to (5.5, 3), here in 2 s; x is read 1.5 s and 2.5 s in (NaN: gone).
    [Theory]
    [InlineData(EndFlyStyle.Off, EName.E1, 6.52f, float.NaN, 3f)]
    [InlineData(EndFlyStyle.Unmoved, EName.E1, 6.52f, 5.5f, 3f)]
    [InlineData(EndFlyStyle.Unmoved, EName.MB1, 6.52f, 5.5f, 3.37f)]
    [InlineData(EndFlyStyle.Repeat, EName.E1, 6.52f, 9.48f, 3f)]
    [InlineData(EndFlyStyle.Around, EName.E1, 7.69f, 7.69f, 3f)]
    [InlineData(EndFlyStyle.Pingpong, EName.E1, 6.52f, 6.52f, 3f)]
    public void AnEnemyEndsItsFlightByItsEndStyle(EndFlyStyle style, EName kind, float x1, float x2, float y2)
    {
        Quiet(0, ("IdPet", 3));
        // The Vector3(0, 3) is what lifts path 12 by 3, and the 2 is the flight time in seconds.
        Enemy e = Pool.CreateEnemySingle(kind, 12, style, 2, new Vector3(0, 3));
        TestGame.Run("wait 1.5");
        Near(new Vector2(x1, 3), e.transform.position);
        TestGame.Run("wait 1");
        // NaN rows expect the enemy to have left and been deactivated by 2.5 s; every other row
        // expects it still out.
        Assert.Equal(!float.IsNaN(x2), e.gameObject.activeSelf);
        if (e.gameObject.activeSelf)
        {
            // The MB1 row expects y 3.37 rather than 3, so y is taken from the data row and not
            // from the path.
            Near(new Vector2(x2, y2), e.transform.position);
        }
    }

    [Fact]
    public void AFlownOffOrKilledEnemyCountsForTheMapButABossesChildDoesNot()
    {
        Quiet(0, ("IdPet", 3));
        int numE = MapManager.Ins.NumE;
        Pool.CreateEnemySingle(EName.E1, 12, EndFlyStyle.Off, 1, new Vector3(0, 3));
        // IsChild is set before the 1 s flight ends, so this enemy flies off uncounted and NumE
        // drops by only 1.
        Pool.CreateEnemyChild(EName.E2, 12, EndFlyStyle.Off, 1, new Vector3(0, -3)).IsChild = true;
        TestGame.Run("wait 1.2");
        Assert.Empty(Pool.GEnemy.SelectMany(Live));
        Assert.Equal(numE - 1, MapManager.Ins.NumE);
        Pool.CreateEnemySingle(EName.E1, 12, EndFlyStyle.Unmoved, 1, new Vector3(0, 3));
        Pool.CreateEnemySingle(EName.E1, 12, EndFlyStyle.Unmoved, 1, new Vector3(0, -3)).IsChild = true;
        // The bomb kills both Unmoved enemies, but again only the one that isn't a child counts,
        // for a total drop of 2.
        TestGame.Run("tap BtnBomb");
        Assert.Empty(Pool.GEnemy.SelectMany(Live));
        Assert.Equal(numE - 2, MapManager.Ins.NumE);
    }

    [Fact]
    public void EnemyBulletsFlyAtTheirTargetOrAlongTheirDirection()
    {
        Quiet();
        // Speed 5: in 0.5 s a bullet goes 2.5 units.
        Pool.GetEBullet(0, new Vector2(5, 3), new Vector3(1, 0), true);
        Pool.GetEBullet(1, new Vector2(5, -3), new Vector3(0, 1), false);
        TestGame.Run("wait 0.5");
        // Aimed bullet: (5, 3) to (1, 0) is (-4, -3), length 5, so 2.5 units is (-2, -1.5), ending
        // at (3, 1.5). The unaimed one goes 2.5 straight up from (5, -3) to (5, -0.5).
        Near(new Vector2(3, 1.5f), Live(Pool.LstGEBullet[0]).Single().position);
        Near(new Vector2(5, -0.5f), Live(Pool.LstGEBullet[1]).Single().position);
    }

    [Fact]
    public void AStunBulletStunsForFiveSecondsWithoutHurtingAndASecondOneStartsThemAgain()
    {
        Quiet();
        Pool.GetEBullet(GameScene.StunBullets[0], Craft, Vector3.left, false);
        TestGame.Run("wait 1.5");
        Assert.True(Player.IsStun && Player.StunObj.activeSelf);
        Health(100);
        // Health stays 100 and no player bullets are live, so a stun does no harm but stops
        // firing.
        Assert.Empty(Live(Pool.GPBullet[0]));
        Pool.GetEBullet(GameScene.StunBullets[1], Craft, Vector3.left, false);
        // The second hit lands about 1.5 s in. At 6 s the craft is still stunned, which only holds
        // if this hit restarted the five seconds.
        TestGame.Run("wait 4.5");
        Assert.True(Player.IsStun);
        TestGame.Run("wait 0.6");
        Assert.False(Player.IsStun || Player.StunObj.activeSelf);
        Assert.NotEmpty(Live(Pool.GPBullet[0]));
    }

    [Fact]
    public void PoolsReuseAnInactiveObjectBeforeMakingANewOne()
    {
        Quiet(0, ("IdPet", 3));
        Pool.GetItem(1, new Vector2(3, 2));
        Pool.GetItem(1, new Vector2(3, 2));
        GameObject first = Pool.LstGItem[1].GetChild(0).gameObject;
        first.SetActive(false);
        // The deactivated first item is switched back on instead of a third being made, so the
        // count stays at 2.
        Pool.GetItem(1, new Vector2(3, 2));
        Assert.Equal(2, Pool.LstGItem[1].childCount);
        Assert.True(first.activeSelf);
        Enemy e = Pool.CreateEnemySingle(EName.E1, 12, EndFlyStyle.Off, 1, new Vector3(0, 3));
        TestGame.Run("wait 1.2");
        // The enemy flew off after 1 s and went inactive, so the herd call hands back that same
        // object.
        Assert.Same(e, Pool.CreateEnemyHerd(EName.E1, 12, EndFlyStyle.Off, 1, new Vector3(0, 3)));
        Assert.Equal(1, Pool.GEnemy[0].childCount);
        Pool.GetEBullet(0, new Vector2(3, 2), Vector3.left, false);
        Pool.GetEBullet(0, new Vector2(3, 2), Vector3.left, false);
        Pool.BulletEnemyHitBomb();
        // The bomb-hit call leaves the two bullets free for reuse, so this third bullet reuses one
        // of them.
        Pool.GetEBullet(0, new Vector2(3, 2), Vector3.left, false);
        Assert.Equal(2, Pool.LstGEBullet[0].childCount);
        // Reused once more, the enemy fires one bullet an attack, as a new one does.
        Pool.BulletEnemyHitBomb();
        e.gameObject.SetActive(false);
        Assert.Same(e, Pool.CreateEnemySingle(EName.E1, 12, EndFlyStyle.Unmoved, 1, new Vector3(0, 3)));
        TestGame.Run("wait 0.2");
        ((Enemy1)e).Attack();
        TestGame.Run("wait 0.4");
        Assert.Single(Live(Pool.LstGEBullet[0]));
    }

    [Fact]
    public void NumECountsTheLevelsEnemiesAndTheLastCountedDeathWins()
    {
        TestGame.Play(4, false, ("IdPet", 3));
        TestGame.Run("wait 0.2");
        // Level5.json: three Enemy6, three Enemy7 and Miniboss1.
        Assert.Equal(7, MapManager.Ins.NumE);
        // Level spawning stops here. NumE is set to 2 so that two counted deaths take it to 0.
        MapManager.Ins.StopAll();
        MapManager.Ins.NumE = 2;
        Pool.CreateEnemySingle(EName.E1, 12, EndFlyStyle.Off, 1, new Vector3(0, 3));
        TestGame.Run("wait 6");
        // One fly-off takes NumE from 2 to 1, which isn't a win yet.
        Assert.Equal(1, MapManager.Ins.NumE);
        Assert.False(PlayerMove.Ins.IsWin);
        Pool.CreateEnemySingle(EName.E1, 12, EndFlyStyle.Off, 1, new Vector3(0, 3));
        // Flown off after 1 s, the win 4 s later, the popup 1 s after that.
        TestGame.Run("wait 5.2");
        Assert.True(PlayerMove.Ins.IsWin);
        TestGame.Run("wait 1");
        Assert.True(TestGame.Go("PopupWin").activeSelf);
    }

    [Fact]
    public void TheNoHitWindowAndTheShieldKeepHealth()
    {
        Quiet(0, ("IdPet", 3));
        // The meteorite starts 11 units left of the craft and 0.4 below it.
        Vector3 behind = Craft - new Vector3(11, 0.4f);
        Pool.GetEBullet(0, Craft, Vector3.left, false);
        TestGame.Run("wait 0.1");
        // One bullet costs 10 health, from 100 to 90.
        Health(90);
        // Inside the 0.3 s window a bullet is used up for nothing, and contact costs nothing.
        Pool.GetEBullet(0, Craft, Vector3.left, false);
        Pool.CreateMeteorite(EName.E1, 12, behind);
        TestGame.Run("wait 0.1");
        Health(90);
        Assert.Empty(Live(Pool.LstGEBullet[0]));
        TestGame.Run("wait 0.2");
        // Once the 0.3 s window has passed, a further hit takes 90 to 80.
        Health(80);
        // The bomb clears the field before the shield is checked.
        TestGame.Run("tap BtnBomb", "wait 0.5");
        Player.IsShield = true;
        Pool.GetEBullet(0, Craft, Vector3.left, false);
        Pool.CreateMeteorite(EName.E1, 12, behind);
        // With the shield on, a bullet, meteorite contact, bomb damage and laser damage all leave
        // health at 80.
        Player.CheckBombEnemy(30);
        Player.LaserHited(30);
        TestGame.Run("wait 1");
        Health(80);
        Assert.Empty(Live(Pool.LstGEBullet[0]));
    }

    // The beam comes on 0.4 s into attack2 for 2.5 s and burns Damage a second (50 on map 1) inside it, the shield aside.
    [Fact]
    public void Miniboss8sBeamBurnsTheCraftInsideItUnlessShielded()
    {
        Quiet(0, ("IdPet", 3));
        Miniboss8 mb = (Miniboss8)Pool.CreateEnemySingle(EName.MB8, 41, EndFlyStyle.Unmoved, 30, Vector3.zero);
        mb.Skill2();
        TestGame.Run("wait 1.4");
        // The beam starts at 0.4 s, so it has burned for 1 s at 50 a second, taking 100 to about
        // 50.
        Assert.InRange(Player.CurHealth, 48, 52);
        Health(Player.CurHealth);
        float hp = Player.CurHealth;
        Player.IsShield = true;
        TestGame.Run("wait 0.5");
        Player.IsShield = false;
        Assert.Equal(hp, Player.CurHealth);
        // Two units above the beam's line the craft is out of it.
        TestGame.Run("press 960 540", "move 960 756");
        hp = Player.CurHealth;
        TestGame.Run("wait 0.4");
        // 1.4 + 0.5 + 0.4 = 2.3 s, inside the beam's span of 0.4 to 2.9 s, so the beam is still on
        // while health holds.
        Assert.True(mb.Laser.activeSelf);
        Assert.Equal(hp, Player.CurHealth);
    }

    // Each boss level of the map brings its own boss, which stands and uses a skill; all eleven are met.
    [Fact]
    public void EachBossLevelBringsItsOwnBossWhichUsesItsSkills()
    {
        TestGame.Menu();
        // TypeLv 2 marks a boss level in the level data.
        var bossLevels = Enumerable.Range(0, 20).Where(i => DataController.Ins.LstLvPP[i].TypeLv == 2).ToList();
        var met = new List<EName>();
        foreach (int idmap in bossLevels)
        {
            TestGame.Play(idmap, false, ("IdPet", 3));
            Enemy boss = null;
            Assert.True(Until(() =>
            {
                // Enemy groups are indexed by EName, so skipping up to MB1 leaves only the boss
                // groups. A boss counts as met once its current animation is a non-idle one.
                boss = Pool.GEnemy.Skip((int)EName.MB1).SelectMany(Live).Select(t => t.GetComponent<Enemy>()).FirstOrDefault();
                string anim = boss?.Ske.AnimationState.GetCurrent(0)?.Animation.name ?? "";
                return anim.Length > 0 && !anim.StartsWith("idle");
            }, 20), "map " + (idmap + 1));
            met.Add(boss.Name);
        }
        // Comparing with the sorted met list checks that each boss from MB1 on turns up exactly
        // once.
        Assert.Equal(System.Enum.GetValues<EName>().Where(n => n >= EName.MB1), met.OrderBy(n => n));
    }

    [Fact]
    public void TheMagnetWidensThePullFrom08To2Units()
    {
        Quiet(0, ("Coin", 0));
        // A coin 1.5 units off is beyond 0.8 (and its own 0.3), within 2; one 2.6 off is beyond 2.
        Pool.GetItem(0, Craft + new Vector3(-1.5f, 0));
        TestGame.Run("wait 0.5");
        Assert.Equal(0, PlayerPrefs.GetInt("Coin"));
        Pool.GetItem(3, Craft);
        TestGame.Run("wait 0.1");
        Pool.GetItem(0, Craft + new Vector3(-1.5f, 0));
        // The first coin is still lying 1.5 units off, so with the magnet both 1.5-unit coins are
        // pulled in and the 2.6-unit one is not, making 2.
        Pool.GetItem(0, Craft + new Vector3(-2.6f, 0));
        TestGame.Run("wait 0.5");
        Assert.Equal(2, PlayerPrefs.GetInt("Coin"));
    }

    [Fact]
    public void TheGaugesRefillOnlyAfterTheSkillsEndOverTheirOwnCountdowns()
    {
        Quiet(0, ("IdPet", 3));
        // A 5 s pet countdown makes the pet gauge refill twice as fast as the ultimate's 10 s.
        PetCtrl.Ins.Pet.TimeCountDown = 5;
        TestGame.Run("key A", "key S", "wait 5.4");
        Assert.Equal(0, Mng.SkilPlayerFill.fillAmount);
        Assert.Equal(0, Mng.SkilPetFill.fillAmount);
        // The ultimate ends at 5.53 s and refills over SkilCountDown (10 s); the pet's at 5.5 s over its TimeCountDown.
        TestGame.Run("wait 2.6");
        // At 8 s the ultimate has refilled for 2.47 of 10 s (about 0.25) and the pet for 2.5 of 5
        // s (0.5).
        Assert.Equal(0.25f, Mng.SkilPlayerFill.fillAmount, 0.03f);
        Assert.Equal(0.5f, Mng.SkilPetFill.fillAmount, 0.03f);
        TestGame.Run("wait 7.7");
        // At 15.7 s more than 10 s have passed since 5.53 s, so both gauges are full.
        Assert.Equal(1, Mng.SkilPlayerFill.fillAmount);
        Assert.Equal(1, Mng.SkilPetFill.fillAmount);
    }
}
