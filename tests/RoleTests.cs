/*
 * Plays short fights on levels whose preset team1 roles are fixed, with enemies placed by dragging
 * hand cards onto tiles. The tests then step frames and check hit points, armour, statuses, skins,
 * animator states, and the objects spawned under Roles and Temp. Open loads FightScene1 on a level
 * and starts the battle. Set places one enemy with chosen gear and returns the newest one, and
 * Until steps 0.1 second frames until a condition holds. HostTest gives each test a fresh save
 * folder and random seed 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Every role class and weapon class doing its own thing in a fight: the level's preset roles (team1)
/// against enemies the player sets by hand on a 我是僵尸 ground, or sent in waves.
/// </summary>
public class RoleTests : HostTest
{
    /// <summary>
    /// Indices into Assets.Levels for Open, one for each level whose preset roles a test examines.
    /// </summary>
    const int Shooters = 7, Pitchers = 8, Ice = 9, Star = 10, Nuts = 11, Mines = 12, Candy = 13, Kelp = 14, Lily = 15, Zongzi = 16, Ghosts = 17, Boss = 18;

    /// <summary>
    /// levelConf must be set before the scene loads, because the fight reads it then. Only 开始战斗 is
    /// clicked, and no roster card is chosen first.
    /// </summary>
    void Open(int level)
    {
        GameResMgr.LocalDataConf.levelConf = Assets.Levels[level];
        Run("scene FightScene1", "click Canvas/选人/开始战斗");
    }

    /// <summary>Drags the hand's card onto tile (col, row), with the 我是僵尸 gear picked first (0: none).</summary>
    RoleCo Set(string role, int col, int row, int hat = 0, int hand = 0)
    {
        // The 帽子 and 手持 choices are made before the drag so the spawned role carries that gear.
        // The wait lets it spawn, and the last child with that name is the one just added.
        Run($"pick Canvas/帽子 {hat}", $"pick Canvas/手持 {hand}", $"drag {HandCard(role)} {Tile(col, row)}", "wait 0.1");
        return Roles(role).Last();
    }

    /// <summary>
    /// Matches children of Roles by exact name, so a count here sees every live instance of a role.
    /// </summary>
    static List<RoleCo> Roles(string name) => Find("Roles").transform.Cast<Transform>().Where(t => t.name == name).Select(t => t.GetComponent<RoleCo>()).ToList();
    static RoleCo Role(string name) => Roles(name).First();
    /// <summary>
    /// Only active children of Temp count, so objects that are hidden but still present are not
    /// seen.
    /// </summary>
    static List<GameObject> Temp(string name) => Find("Temp").transform.Cast<Transform>().Where(t => t.name == name && t.gameObject.activeSelf).Select(t => t.gameObject).ToList();
    static RoleAbility Ab(RoleCo r) => r.roleAbCo.roleAb;
    static string Skin(RoleCo r) => r.roleSkillCo.SM.initialSkinName;
    static string State(RoleCo r) => r.anim.currentState;

    /// <summary>Runs frames until the condition holds, at most the given seconds.</summary>
    bool Until(float seconds, Func<bool> done)
    {
        // The condition is checked before each 0.1 second step and once after the loop, so a
        // condition that records a value also runs on that last check. A condition that always
        // returns false runs the whole time given.
        for (float t = 0; t < seconds && !done(); t += 0.1f) Run("wait 0.1");
        return done();
    }

    /// <summary>
    /// Any loss of hp counts, whatever caused it.
    /// </summary>
    static bool Bitten(RoleCo r) => Ab(r).hp < Ab(r).hpMax;

    /// <summary>Shooters hit a zombie in their row, ahead or (reversed, 双枪) behind, with n bullets a volley.</summary>
    [Theory]
    [InlineData(Shooters, "兔兔豌豆射手", 0, 1, true)]
    [InlineData(Shooters, "兔兔机枪射手", 1, 2, false)]
    [InlineData(Shooters, "兔兔反向射手", 3, 1, true)]
    [InlineData(Shooters, "兔兔反向机枪", 4, 2, false)]
    [InlineData(Pitchers, "西部双枪女郎", 4, 2, false)]
    public void ShootersHitTheirRow(int level, string shooter, int row, int bullets, bool reloads)
    {
        Open(level);
        var zombie = Set("僵尸", 7, row);
        var co = Role(shooter);
        // The zombie stands in column 7 of the shooter's row. After the first bullet appears, 0.3
        // seconds more let the whole first volley spawn before it is counted.
        Assert.True(Until(2, () => Temp("子弹").Count > 0));
        Run("wait 0.3");
        Assert.Equal(bullets, Temp("子弹").Count); // the first volley
        bool reloaded = false;
        // "&& false" keeps the loop running the full 4.5 seconds, while reloaded records whether
        // the fight2 state was ever entered.
        Until(4.5f, () => (reloaded |= State(co) == "fight2") && false);
        Assert.True(Bitten(zombie));
        Assert.Equal(reloads, reloaded);
        NoErrors();
    }

    [Fact]
    public void CabbageLobsOverTheRow()
    {
        Open(Shooters);
        var zombie = Set("僵尸", 7, 2);
        float top = float.MinValue;
        // top keeps the highest y of any active 大子弹 over the flight; DefaultIfEmpty(top) keeps the
        // value when none is active.
        Assert.True(Until(4, () => { top = Math.Max(top, Temp("大子弹").Select(b => b.transform.position.y).DefaultIfEmpty(top).Max()); return Bitten(zombie); }));
        Assert.True(top > Scenes.TileY(2) + 2);
        NoErrors();
    }

    [Fact]
    public void BatFliesOverShotsAndStrikesWithItsWeapon()
    {
        Open(Shooters);
        // hand: 1 picks the second 手持 option, whose hit on the shooter takes 30 hp.
        var bat = Set("小蝙蝠", 7, 0, hand: 1);
        var pea = Role("兔兔豌豆射手");
        Assert.True(Until(10, () => Bitten(pea)));
        Assert.Equal(70, Ab(pea).hp); // the 近战武器's 30
        // The bat stays at 60 hp and no 子弹 is left active.
        Assert.Equal(60, Ab(bat).hp);
        Assert.Empty(Temp("子弹"));
        NoErrors();
    }

    [Theory]
    [InlineData("僵尸")]
    [InlineData("低阶史莱姆")]
    [InlineData("黏糊糊")]
    public void WalkersBite(string walker)
    {
        Open(Ghosts);
        var co = Set(walker, 6, 2);
        // The third 向日葵守护者 child is the one these tests see bitten by a walker set on row 2.
        var sunflower = Roles("向日葵守护者")[2];
        float x = sunflower.transform.position.x;
        Assert.True(Until(4, () => Bitten(sunflower)));
        Assert.True(Until(0.3f, () => sunflower.transform.position.x < x)); // knocked back, away from the biter
        Assert.Equal(70, Ab(sunflower).hp);
        // Only the 低阶史莱姆 walker has its body slot checked for a colour other than white.
        if (co is 低阶史莱姆) Assert.NotEqual(Color.white, co.roleSkillCo.SM.skeleton.FindSlot("body").color);
        NoErrors();
    }

    [Fact]
    public void ConeChangesSkinAsArmourDropsThenFalls()
    {
        Open(Shooters);
        // hat: 2 picks the 帽子 option whose skin steps through hat1, hat2 and hat3 as armour drops.
        var zombie = Set("僵尸", 7, 0, hat: 2);
        var cone = zombie.roleWeaponCo.roleWeaponList.Single().GetComponent<WeaponCo>();
        var skins = new List<string>();
        Assert.True(Until(12, () =>
        {
            // Each new skin is recorded only while the cone is still held. The loop ends when the
            // cone loses its owner.
            if (cone && cone.owner) { var s = cone.weapon.GetComponent<Spine.Unity.SkeletonMecanim>().initialSkinName; if (skins.LastOrDefault() != s) skins.Add(s); }
            return cone.owner == null;
        }));
        Assert.Equal(new[] { "hat1", "hat2", "hat3" }, skins);
        Assert.Equal(0, Ab(zombie).armor);
        // The dropped cone is moved under Temp and is then destroyed within 3 seconds; !cone uses
        // Unity's check for a destroyed object.
        Assert.Equal("Temp", cone.transform.parent.name);
        Assert.Empty(zombie.roleWeaponCo.roleWeaponList);
        Assert.True(Until(3, () => !cone));
        NoErrors();
    }

    [Fact]
    public void PlainHatFallsAtNoArmour()
    {
        Open(Shooters);
        var zombie = Set("僵尸", 7, 1, hat: 1);
        var hat = zombie.roleWeaponCo.roleWeaponList.Single().GetComponent<WeaponCo>();
        // hat: 1 gives 50 armour. When the armour reaches 0 the hat falls and the zombie lives on.
        Assert.Equal(50, Ab(zombie).armor);
        Assert.True(Until(6, () => hat.owner == null));
        Assert.Equal(0, Ab(zombie).armor);
        Assert.False(zombie.roleAbCo.isDead);
        NoErrors();
    }

    [Fact]
    public void MeleeWeaponStrikesThroughSkillOne()
    {
        Open(Ghosts);
        var zombie = Set("僵尸", 6, 2, hand: 1);
        var sunflower = Roles("向日葵守护者")[2];
        var hp = new List<float> { Ab(sunflower).hp };
        bool swung = false;
        Until(4, () => { swung |= State(zombie) == "fight2"; if (hp.Last() != Ab(sunflower).hp) hp.Add(Ab(sunflower).hp); return false; });
        Assert.True(swung);
        Assert.Contains(hp.Zip(hp.Skip(1), (a, b) => a - b), d => d == 30);
        NoErrors();
    }

    [Fact]
    public void MelonSplashesTheEnemiesNearItsTarget()
    {
        Open(Pitchers);
        var zombie = Set("僵尸", 7, 0);
        var slime = Set("黏糊糊", 7, 0);
        // Both enemies share one tile. When the zombie is first hit it has lost 40 hp while the
        // slime has lost 20.
        Assert.True(Until(3, () => Bitten(zombie)));
        Assert.Equal(60, Ab(zombie).hp);
        Assert.Equal(80, Ab(slime).hp);
        NoErrors();
    }

    [Fact]
    public void KernelButtersThenThrowsABoomCorn()
    {
        Open(Pitchers);
        var enemies = new[] { Set("僵尸", 7, 1, hat: 2), Set("黏糊糊", 8, 1) };
        var kernel = Role("黄油小玉");
        bool buttered = false;
        // buttered latches once any enemy that still exists has both the 黄油 status and a 黄油特效
        // child. The wait ends when that has been seen and the kernel is in fight2.
        Assert.True(Until(30, () => (buttered |= enemies.Any(e => e && e.roleAbCo.roleStatusList.Any(st => st.roleStatusType == RoleStatusType.黄油)
            && e.roleRole.transform.Find("黄油特效"))) && State(kernel) == "fight2"));
        Assert.Equal("s3", Skin(kernel));
        NoErrors();
    }

    [Fact]
    public void AngelRevivesOnceThenCharms()
    {
        Open(Pitchers);
        var zombie = Set("僵尸", 6, 2, hat: 2);
        var angel = Role("梦之天使");
        // The angel dies, then comes back within 2 seconds with 40 hp and skin s2, and then charms
        // the zombie.
        Assert.True(Until(8, () => angel.roleAbCo.isDead));
        Assert.True(Until(2, () => !angel.roleAbCo.isDead));
        Assert.Equal(40, Ab(angel).hp);
        Assert.Equal("s2", Skin(angel));
        Assert.True(Until(2, () => zombie.roleAbCo.roleStatusList.Any(st => st.roleStatusType == RoleStatusType.魅惑)));
        Assert.True(Until(6, () => !angel)); // the second death is for good
        NoErrors();
    }

    [Fact]
    public void ScaredyHidesFromANearEnemy()
    {
        Open(Pitchers);
        var zombie = Set("僵尸", 6, 3, hat: 2);
        var scaredy = Role("胆小蘑菇头");
        // A drop below 100 armour shows that shots have landed, and hiding (idle2) must come only
        // after that.
        Assert.True(Until(3, () => Ab(zombie).armor < 100));
        Assert.False(scaredy.anim.GetBool("idle2"));
        Assert.True(Until(8, () => scaredy.anim.GetBool("idle2")));
        // A 1 second settle comes before the hp plus armour sum is taken, so that only the 2
        // seconds that follow are checked.
        Run("wait 1");
        var hp = Ab(zombie).hp + Ab(zombie).armor;
        Run("wait 2");
        Assert.Equal(hp, Ab(zombie).hp + Ab(zombie).armor); // no shots while hiding
        NoErrors();
    }

    [Fact]
    public void IceFairyTurnsNeighboursBlueAndFreezes()
    {
        Open(Ice);
        var zombie = Set("僵尸", 7, 1);
        var pea = (兔兔豌豆射手)Role("兔兔豌豆射手");
        Run("wait 0.2");
        // The cast to 兔兔豌豆射手 exposes its mode, which the neighbouring fairy sets to blue, and its
        // m4a1_1 slot is tinted to match.
        Assert.Equal("blue", pea.mode);
        Assert.Equal(Color.blue, pea.rolePlayer.GetComponent<Spine.Unity.SkeletonMecanim>().skeleton.FindSlot("m4a1_1").color);
        Assert.Equal("blue", Skin(Role("西瓜皮投手")));
        // The 冰冻 status must slow both the move speed and the animator below 1.
        Assert.True(Until(3, () => zombie.roleAbCo.roleStatusList.Any(st => st.roleStatusType == RoleStatusType.冰冻)));
        Assert.True(Ab(zombie).speed < 1);
        Assert.True(zombie.anim.speed < 1);
        NoErrors();
    }

    [Fact]
    public void AFreezeImmuneUnitDropsTheFreeze()
    {
        Open(Ice);
        var zombie = Set("僵尸", 7, 1);
        // 防冰 is added after spawning, so the freeze still lands first, and is then removed within
        // 0.2 seconds, with the animator back to 1.
        Ab(zombie).roleSpecialTypeList.Add(RoleSpecialType.防冰);
        Assert.True(Until(3, () => zombie.roleAbCo.roleStatusList.Any(st => st.roleStatusType == RoleStatusType.冰冻)));
        Assert.True(Until(0.2f, () => zombie.roleAbCo.roleStatusList.Count == 0));
        Assert.Equal(1, zombie.anim.speed);
        NoErrors();
    }

    [Fact]
    public void StarShootsFiveWaysAcrossRows()
    {
        Open(Star);
        var zombie = Set("僵尸", 7, 0);
        // The five rays show as five active 子弹 at the same moment.
        Assert.True(Until(5, () => Temp("子弹").Count == 5));
        Assert.True(Until(3, () => Bitten(zombie)));
        NoErrors();

        // The nearest enemy over all five rays is the aim: one just above, one far on a diagonal.
        Open(Star);
        var near = Set("僵尸", 8, 4);
        // Resetting the card's cd lets the same card be dragged again at once.
        Find<CardCo>(HandCard("僵尸")).cd = 0;
        var far = Set("僵尸", 8, 4);
        // Both enemies are moved after spawning: near to column 3 row 1 and far to column 5 row 4.
        near.transform.position = new Vector3(Scenes.TileX(3), Scenes.TileY(1));
        far.transform.position = new Vector3(Scenes.TileX(5), Scenes.TileY(4));
        Run("wait 0.1");
        var star = Role("星光");
        Assert.Same(near.gameObject, star.roleMoveCo.FindAppointAim(0, star.gameObject, new SpecialConditions { find360 = true, findOtherRow = true, findGround = true }));
    }

    [Fact]
    public void GeneralSummonsACorporalAndHealsIt()
    {
        Open(Nuts);
        // The corporal spawns on its own as an underling at column 5's x, to 2 decimal places.
        Assert.True(Until(6, () => Roles("坚果下士").Count == 1));
        var corporal = Role("坚果下士");
        Assert.True(corporal.roleAbCo.isUnderling);
        Assert.Equal(Scenes.TileX(5), corporal.transform.position.x, 2);
        var zombie = Set("僵尸", 7, 2);
        Assert.True(Until(5, () => Bitten(corporal)));
        var low = Ab(corporal).hp;
        // low follows the lowest hp seen, and the wait ends when hp rises above it, meaning a
        // heal.
        Assert.True(Until(4, () => Ab(corporal).hp > (low = Math.Min(low, Ab(corporal).hp))));
        Assert.NotEmpty(Temp("治疗"));
        Assert.True(Until(4, () => Bitten(zombie))); // its 近战武器
        Assert.Single(Roles("坚果下士"));
        NoErrors();
    }

    [Fact]
    public void PotatoHidesThenBlasts()
    {
        Open(Mines);
        var zombie = Set("僵尸", 6, 0);
        var potato = (土豆维修工)Role("土豆维修工");
        // Mode 2 is reached while the zombie is still alive. Within 3 seconds the zombie and the
        // potato both die, and the blast effect is shown.
        Assert.True(Until(6, () => potato.mode == 2));
        Assert.False(zombie.roleAbCo.isDead);
        Assert.True(Until(3, () => zombie.roleAbCo.isDead));
        Assert.True(potato.roleAbCo.isDead);
        Assert.True(potato.爆炸特效.activeSelf);
        NoErrors();
    }

    [Fact]
    public void ChomperSwallowsAndEveryWeaponFalls()
    {
        Open(Mines);
        // hat: 2 and hand: 1 together give two weapons, and every one of them must lose its owner
        // once the zombie is swallowed.
        var zombie = Set("僵尸", 6, 2, hat: 2, hand: 1);
        var weapons = zombie.roleWeaponCo.roleWeaponList.Select(w => w.GetComponent<WeaponCo>()).ToList();
        Assert.Equal(2, weapons.Count);
        var chomper = Role("大嘴公主");
        Assert.True(Until(3, () => zombie.roleAbCo.isDead));
        Run("wait 0.1");
        Assert.All(weapons, w => Assert.Null(w.owner));
        Assert.Empty(zombie.roleWeaponCo.roleWeaponList);
        Assert.True(chomper.anim.GetBool("idle2")); // chewing
        // idle2 stays on right after the swallow and must turn off within 7 seconds.
        Assert.True(Until(7, () => !chomper.anim.GetBool("idle2")));
        NoErrors();
    }

    [Fact]
    public void GarlicSendsItsBiterToTheNextRow()
    {
        Open(Mines);
        var zombie = Set("僵尸", 6, 4);
        // The zombie starts on row 4 and must end within 0.3 of row 3's y.
        Assert.True(Until(4, () => Math.Abs(zombie.transform.position.y - Scenes.TileY(3)) < 0.3f));
        Assert.True(Bitten(Role("蒜泥儿")));
        NoErrors();
    }

    [Fact]
    public void CandyClearsItsRowWhenItDies()
    {
        Open(Candy);
        var slime = Set("黏糊糊", 8, 0);
        var zombie = Set("僵尸", 6, 1);
        // The slime is on row 0 and the zombie on row 1. Once the zombie is gone, no 向日葵守护者
        // remains, every 糖果甜心 is dead and the slime is alive.
        Assert.True(Until(5, () => !zombie));
        Assert.Empty(Roles("向日葵守护者"));
        Assert.DoesNotContain(Roles("糖果甜心"), c => !c.roleAbCo.isDead);
        Assert.True(slime && !slime.roleAbCo.isDead);
        NoErrors();
    }

    [Fact]
    public void CherryBlowsUpAroundItself()
    {
        Open(Candy);
        var zombie = Set("僵尸", 6, 3);
        var slime = Set("黏糊糊", 6, 2);
        var cherry = (樱桃小丑女)Role("樱桃小丑女");
        // The zombie and the slime are on neighbouring rows of column 6, and both are at 0 hp or
        // below once the cherry dies.
        Assert.True(Until(2, () => cherry.roleAbCo.isDead));
        Assert.True(Ab(zombie).hp <= 0 && Ab(slime).hp <= 0);
        Assert.True(cherry.爆炸特效.activeSelf);
        NoErrors();
    }

    [Fact]
    public void KelpGrabsWhatWadesIn()
    {
        Open(Kelp);
        var zombie = Set("僵尸", 6, 2);
        // A zombie set on this level's column 6 row 2 is in water from the start.
        Assert.Equal(RoleMoveStatus.水中, zombie.roleMoveCo.roleMoveStatus);
        Assert.True(Until(5, () => Temp("触手").Count > 0));
        Assert.True(Until(1, () => !zombie || zombie.roleAbCo.isDead || Bitten(zombie)));
        NoErrors();
    }

    [Fact]
    public void LilyCarriesALandPlantOnWater()
    {
        Open(Lily);
        // The first drag onto the water tile spawns nothing. Once the lily is there, the same drag
        // places the shooter on it.
        Run($"drag {HandCard("兔兔豌豆射手")} {Tile(3, 2)}", "wait 0.1");
        Assert.Empty(Roles("兔兔豌豆射手"));
        Run($"drag {HandCard("冲浪莉莉")} {Tile(3, 2)}", "wait 0.1");
        Run($"drag {HandCard("兔兔豌豆射手")} {Tile(3, 2)}", "wait 0.5");
        var lily = Role("冲浪莉莉");
        var pea = Role("兔兔豌豆射手");
        // The lily and the shooter point to each other. The shooter counts as 平地 while the lily
        // stays 水中.
        Assert.Equal(pea.gameObject, lily.roleAbCo.roleOnPlane);
        Assert.Equal(lily.gameObject, pea.roleAbCo.planeUnderRole);
        Assert.Equal(RoleMoveStatus.平地, pea.roleMoveCo.roleMoveStatus);
        Assert.Equal(RoleMoveStatus.水中, lily.roleMoveCo.roleMoveStatus);
        NoErrors();
    }

    [Fact]
    public void ZongziLeafSummonsAFighter()
    {
        Open(Zongzi);
        var zombie = Set("僵尸", 9, 2);
        var leaf = Role("粽小叶");
        // The kid is a team1 underling. The leaf switches to skin s2 within 0.5 seconds and back
        // to s1, and the kid later reaches past column 4 to hit the zombie.
        Assert.True(Until(5, () => Roles("粽小子").Count == 1));
        var kid = Role("粽小子");
        Assert.Equal("team1", kid.tag);
        Assert.True(kid.roleAbCo.isUnderling);
        Assert.True(Until(0.5f, () => Skin(leaf) == "s2"));
        Assert.True(Until(4, () => Skin(leaf) == "s1"));
        Assert.True(Until(4, () => Bitten(zombie)));
        Assert.True(kid.transform.position.x > Scenes.TileX(4));
        NoErrors();
    }

    [Fact]
    public void GhostBlastReachesTheNextRows()
    {
        Open(Ghosts);
        Set("幽魂", 6, 2);
        var sunflowers = Roles("向日葵守护者");
        // A 幽魂 on row 2 damages the sunflowers at index 1 and 3 as well as index 2.
        Assert.True(Until(6, () => Bitten(sunflowers[1]) && Bitten(sunflowers[3])));
        Assert.True(Bitten(sunflowers[2]));
        NoErrors();
    }

    [Fact]
    public void DogLeapsOverThePlant()
    {
        Open(Ghosts);
        var dog = Set("巨犬精灵", 7, 0);
        var sunflower = Roles("向日葵守护者")[0];
        // The dog passes the sunflower's x without damaging it, and its forced move ends within 1
        // second.
        Assert.True(Until(4, () => dog.transform.position.x < sunflower.transform.position.x));
        Assert.False(Bitten(sunflower));
        Assert.True(Until(1, () => !dog.roleMoveCo.forceMoving));
        NoErrors();
    }

    [Fact]
    public void PigChargesUntilItsFirstHit()
    {
        Open(Ghosts);
        var pig = Set("猪蹄宝", 7, 4);
        // Speed starts at 3, drops to 0.8 after the first hit, and idle2 turns on.
        Assert.Equal(3, Ab(pig).speed);
        var sunflower = Roles("向日葵守护者")[4];
        Assert.True(Until(3, () => Bitten(sunflower)));
        Assert.Equal(0.8f, Ab(pig).speed);
        Assert.True(pig.anim.GetBool("idle2"));
        NoErrors();
    }

    [Fact]
    public void BossSummonsZombiesAndLeaps()
    {
        Open(Boss);
        Run("wait 0.2");
        var boss = Role("金池长老");
        // After 0.2 seconds there is exactly one child under Boss血条, and the boss's handl_3 slot
        // has the tint given here.
        Assert.Single(Find("Canvas/Boss血条").transform.Cast<Transform>());
        Assert.Equal(new Color(1, 0.843f, 0), boss.roleSkillCo.SM.skeleton.FindSlot("handl_3").color);
        // Eight 僵尸 appear, each an underling tagged team2. The boss then lands within 0.1 of the
        // sunflower's position offset by (2, 1).
        Assert.True(Until(7, () => Roles("僵尸").Count == 8));
        Assert.All(Roles("僵尸"), z => Assert.True(z.roleAbCo.isUnderling && z.CompareTag("team2")));
        var sunflower = Role("向日葵守护者");
        Assert.True(Until(4, () => Vector3.Distance(boss.transform.position, sunflower.transform.position + new Vector3(2, 1)) < 0.1f));
        NoErrors();
    }
}
