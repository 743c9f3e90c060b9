/*
 * End-to-end tests for the simulation area of FightScene1 on the Sim levels. Each test drives the
 * game through the host's scripted input: scene loads, clicks, drags, mouse buttons and waits. It
 * then checks the resulting scene objects, the managers' lists and the resource stock. SimLevel
 * always runs first because it seeds the save and the level config before loading the scene.
 * Build, TwoSheep and BuyWorker reuse the same UI paths, so tests that use them depend on the
 * panel layout and card order.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The simulation beside the lanes through the host's FightScene1 on the Sim levels.
/// </summary>
public class SimTests : HostTest
{
    /// <summary>
    /// The trailing "#" on BuildCards takes a card index appended by the callers, for example
    /// BuildCards + 3 for the fourth card.
    /// </summary>
    const string Panel = "Sim/Canvas_Sim_UI/模拟面板", BuildCards = Panel + "/建筑卡/BuildCard(Clone)#", Worker = Panel + "/工人卡/SimRoleCard(Clone)";

    /// <summary>FightScene1 on a Sim level with these buildings added to the save, the battle started.</summary>
    void SimLevel(int level = 2, params string[] builds)
    {
        Run("scene MainMenu");
        // The builds are added to the save while MainMenu is loaded, so the FightScene1 load that
        // follows sees them. A name missing from Assets.Builds throws here.
        DataSaveMgr.Instance.AddPlayerBuild(builds.Select(b => Assets.Builds[b]).ToList());
        GameResMgr.LocalDataConf.levelConf = Assets.Levels[level];
        Run("scene FightScene1", "click Canvas/选人/开始战斗");
    }

    static Vector3 At(string build) => Find("Sim/建筑/" + build).transform.position;
    static string Text(string path) => Find<TMP_Text>(path).text;

    /// <summary>A world click: pointer to the point, left button down and up.</summary>
    void ClickWorld(Vector3 p) => Run($"mouse {p.x} {p.y}", "button 0 down", "button 0 up");

    /// <summary>The first free cell whose footprint for this building is free too.</summary>
    static Vector3 FreeCell(string build)
    {
        var conf = Assets.Builds[build];
        var grids = SimGridMgr.instance;
        return grids.GridList.First(g => !g.haveBuild && conf.buildNeighbor.All(n => grids.GetGridByGridPos(g.gridPos + n) is SimGrid o && !o.haveBuild)).pos;
    }

    /// <summary>Opens the sim panel through 主城 and drags the card of this building to a free spot.</summary>
    void Build(string build)
    {
        // Clicking 主城 while the panel is open would close it again, as the toggle test shows. So
        // the click happens only when the panel is hidden.
        if (!Find(Panel).activeSelf) ClickWorld(At("主城"));
        var p = FreeCell(build);
        // The card index is the building's position in simBuildConfList. A name that is not in the
        // list gives index -1.
        Run($"drag {BuildCards}{SimMgr.Instance.simBuildConfList.FindIndex(c => c.simBuild.buildName == build)} {p.x} {p.y}");
    }

    /// <summary>A Sim level with a pasture built and two sheep added to it through its panel.</summary>
    List<AnimalCo> TwoSheep()
    {
        SimLevel(2, "牧场");
        Build("牧场");
        ClickWorld(At("牧场"));
        Run("click Sim/Canvas_Sim_UI/动物面板/羊", "click Sim/Canvas_Sim_UI/动物面板/羊");
        // The sheep are taken in child order under Sim/动物, so sheep[0] and sheep[1] are the first
        // and second added.
        return Find("Sim/动物").transform.Cast<Transform>().Select(t => t.GetComponent<AnimalCo>()).ToList();
    }

    void BuyWorker() => Run("click " + Worker, "click Canvas_Setting/确认/是");

    [Fact]
    public void BuildingCardsComeFromTheSaveAndDraggingOnePlacesItPayingWithCooldown()
    {
        SimLevel(2, "住房");
        var start = Find("Sim/建筑").transform.Cast<Transform>().Select(t => t.GetComponent<SimBuildCo>()).ToList();
        Assert.Equal(new[] { "主城", "小金矿", "小树木", "小浆果丛" }, start.Select(b => b.name));
        Assert.All(start, b => Assert.True(b.gameObject.activeSelf && b.isPlaced && b.simGridList.All(g => g.haveBuild)));
        Assert.All(start, b => Assert.Equal(b.simGridList.Aggregate(Vector3.zero, (p, g) => p + g.pos) / b.simGridList.Count, b.transform.position));
        // The main city covers 4 cells and the three small buildings cover 1 each, so 7 cells are
        // taken before anything is built.
        Assert.Equal(4 + 1 + 1 + 1, SimGridMgr.instance.GridList.Count(g => g.haveBuild));

        ClickWorld(At("主城"));
        Run("wait 0.6");
        // The card order differs from the save order. The saved 住房 comes last, at index 3, which
        // the later drags rely on.
        Assert.Equal(new[] { "小树木", "小浆果丛", "小金矿", "住房" }, SimMgr.Instance.simBuildCardList.Select(c => c.GetComponent<BuildCardCo>().simBuildConf.simBuild.buildName));
        var card = Find<BuildCardCo>(BuildCards + 3);
        Assert.False(card.mask.activeSelf);

        var cell = FreeCell("住房");
        Run($"drag {BuildCards}3 {cell.x} {cell.y}");
        var house = Find<SimBuildCo>("Sim/建筑/住房");
        // By the centring rule checked above, the house stands at the mean of its footprint cells.
        // That mean lies one unit right of the cell it was dropped on.
        Assert.Equal(cell + new Vector3(1, 0, 0), house.transform.position);
        Assert.True(SimGridMgr.instance.GetGridByPos(cell).haveBuild);
        // Wood starts at 100, as the next test shows, so the house costs 50.
        Assert.Equal(50, Stock(SimResType.木头));
        // The cooldown starts above 4.5 and is gone after the 5-second wait below, so it lasts
        // about 5 seconds.
        Assert.True(card.cd > 4.5f && card.mask.activeSelf && card.CDMask.activeSelf);
        Assert.Equal(1, Find<CanvasGroup>(Panel).alpha);

        Run("wait 5");
        Assert.False(card.mask.activeSelf || card.CDMask.activeSelf);
        NoErrors();
    }

    [Fact]
    public void PlacingIsCancelledOnATakenTileOrByRightClickAndRefusedWithoutStock()
    {
        SimLevel(2, "住房");
        ClickWorld(At("主城"));
        var builds = Find("Sim/建筑").transform.childCount;
        var mine = At("小金矿");
        // The drop lands on the mine's tile. Placement is cancelled there, with no cost, no
        // cooldown and no extra building.
        Run($"drag {BuildCards}3 {mine.x} {mine.y}");
        Assert.False(SimBuildMgr.Instance.isbuilding);
        Assert.Equal(builds, Find("Sim/建筑").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));
        Assert.Equal(100, Stock(SimResType.木头));
        Assert.True(Find<BuildCardCo>(BuildCards + 3).cd <= 0);

        var free = FreeCell("住房");
        // The card is pressed and the pointer moved without releasing, which leaves a placement in
        // progress with a valid spot.
        Run($"press {BuildCards}3", $"mouse {free.x} {free.y}");
        Assert.True(SimBuildMgr.Instance.isbuilding && SimBuildMgr.Instance.canBuild);
        var ghost = SimBuildMgr.Instance._build;
        Run("button 1 down");
        Assert.False(SimBuildMgr.Instance.isbuilding);
        // "==" is used rather than Assert.Null because Unity's equality reports a destroyed object
        // as equal to null.
        Assert.True(ghost == null);
        Run("button 1 up", $"release {BuildCards}3");
        Assert.Null(Find("Sim/建筑/住房"));
        Assert.Equal(100, Stock(SimResType.木头));

        // 49 is one below the house's cost of 50, so the card is masked and the drag must build
        // nothing.
        SetStock(SimResType.木头, 49);
        Run("wait 0.1");
        Assert.True(Find<BuildCardCo>(BuildCards + 3).mask.activeSelf);
        Run($"drag {BuildCards}3 {free.x} {free.y}");
        Assert.Null(Find("Sim/建筑/住房"));
        Assert.Equal(49, Stock(SimResType.木头));
        NoErrors();
    }

    [Fact]
    public void ClickingTheMainCityAndAPastureTogglesTheirPanelsAndHousesRaiseTheWorkerCap()
    {
        SimLevel(2, "住房", "牧场");
        ClickWorld(At("主城"));
        Assert.True(Find(Panel).activeSelf);
        Run("wait 0.5");
        // The second click on 主城 closes the panel that the first click opened.
        ClickWorld(At("主城"));
        Run("wait 0.5");
        Assert.False(Find(Panel).activeSelf);

        Build("牧场");
        Run("wait 0.5");
        ClickWorld(At("牧场"));
        Assert.True(Find("Sim/Canvas_Sim_UI/动物面板").activeSelf);
        Assert.Same(Find("Sim/建筑/牧场"), AnimalMgr.Instance.pastureNow);
        Run("wait 0.5");
        ClickWorld(At("牧场"));
        Run("wait 0.5");
        Assert.False(Find("Sim/Canvas_Sim_UI/动物面板").activeSelf);

        Assert.Equal(5, SimMgr.Instance.workerNumMax);
        Build("住房");
        // The cap goes from 5 to 8, so one house adds 3 workers.
        Assert.Equal(8, SimMgr.Instance.workerNumMax);
        NoErrors();
    }

    [Fact]
    public void ABoughtWorkerGathersFromTheNearestBuildingOfItsWorkAndCarriesItHome()
    {
        SimLevel();
        ClickWorld(At("主城"));
        Run("click " + Worker);
        Assert.True(Find("Canvas_Setting/确认").activeSelf);
        Assert.Empty(SimMgr.Instance.workerList);
        Run("click Canvas_Setting/确认/是", "wait 0.1");
        var worker = Find<SimRoleCo>("Sim/工人/稻草工人");
        // Food ends at 180 after one worker. Five workers leave 100 in the cap test, so each
        // worker costs 20.
        Assert.Equal(180, Stock(SimResType.食物));
        Assert.Equal("1", Text(Panel + "/工人组/空闲"));
        Assert.Equal("稻草工人", Find<Text>(Panel + "/工人列表/WorkerUI(Clone)/名字").text);
        Assert.Equal("小金矿", worker.target.name);

        // With 12 as the limit, the loads go 5, 5 and then 2. The loop checks that a carried load
        // never passes 12.
        worker.simRole.simRoleAb.carryResWeight = 12; // work amount 5: two takes, then only 2 more fit
        for (int i = 0; i < 40; i++)
        {
            Run("wait 0.5");
            Assert.InRange(worker.carryResWeight, 0, 12);
        }
        // Gold starts at 50, so at least 62 means one full load of 12 was delivered.
        Assert.True(Stock(SimResType.黄金) >= 62);
        var mine = Find<SimBuildCo>("Sim/建筑/小金矿").simBuildConf.simBuild.simBuildReturnResList[0].resNum;
        // The mine started with 50. For example, 12 delivered and 5 still carried leave 50 - 12 -
        // 5 = 33.
        Assert.Equal(50 - (Stock(SimResType.黄金) - 50) - worker.resCarryNumList[0].resNum, mine);

        Run("click " + Panel + "/工人组/金矿工/加");
        Assert.Equal("1", Text(Panel + "/工人组/金矿工/人数"));
        Assert.Equal("0", Text(Panel + "/工人组/空闲"));
        Assert.Equal(SimRoleType.金矿工, worker.simRole.roleType);
        // The second press on 减 tests that the count stays at 0 instead of going negative.
        Run("click " + Panel + "/工人组/金矿工/减", "click " + Panel + "/工人组/金矿工/减");
        Assert.Equal("0", Text(Panel + "/工人组/金矿工/人数"));
        Assert.Equal("1", Text(Panel + "/工人组/空闲"));

        Run("click " + Panel + "/工人列表/WorkerUI(Clone)/挖矿");
        Assert.False(Find(Panel + "/工人列表/WorkerUI(Clone)/挖矿/启用").activeSelf);
        // With mining disabled, the worker retargets to the berry bush.
        Assert.Equal("小浆果丛", worker.target.name);
        NoErrors();
    }

    [Fact]
    public void WorkersAreRefusedWithATipAtTheCapOrWithoutTheCost()
    {
        SimLevel();
        ClickWorld(At("主城"));
        for (int i = 0; i < 5; i++) BuyWorker();
        Assert.Equal(5, SimMgr.Instance.workerList.Count);
        Assert.Equal(100, Stock(SimResType.食物));
        Run("wait 0.5", "click " + Worker);
        Assert.False(Find("Canvas_Setting/确认").activeSelf);
        // The sixth purchase is refused at the cap of 5. It shows a tip instead of the confirm
        // dialog.
        Assert.StartsWith("目前最大只能拥有5名工人", Find<Text>("Canvas_Setting/提示/提示文本").text);

        SimMgr.Instance.workerNumMax = 6;
        // The cap is raised so that only the cost can block the purchase. 19 is one below the
        // price of 20.
        SetStock(SimResType.食物, 19);
        Run("click Canvas_Setting/提示/关闭", "wait 0.5", "click " + Worker);
        Assert.True(Find("Canvas_Setting/提示").activeSelf);
        Assert.Equal("还买不起哦", Find<Text>("Canvas_Setting/提示/提示文本").text);
        Assert.False(Find("Canvas_Setting/确认").activeSelf);
        Assert.Equal(5, SimMgr.Instance.workerList.Count);
        Assert.Equal(19, Stock(SimResType.食物));
        NoErrors();
    }

    [Fact]
    public void AWorkerTakesOnlyWhatIsLeftAndTheEmptiedBuildingGoes()
    {
        SimLevel();
        var mine = Find<SimBuildCo>("Sim/建筑/小金矿");
        ClickWorld(At("主城"));
        BuyWorker();
        // Leaving 3 in the mine lets one trip empty it. Gold then ends at 50 + 3 = 53.
        mine.simBuildConf.simBuild.simBuildReturnResList[0].resNum = 3;
        Run("wait 20");
        Assert.Equal(0, mine.simBuildConf.simBuild.simBuildReturnResList[0].resNum);
        Assert.False(mine.gameObject.activeSelf);
        Assert.DoesNotContain(mine.simBuild, SimMgr.Instance.buildList);
        Assert.All(mine.simGridList, g => Assert.False(g.haveBuild));
        Assert.Equal(53, Stock(SimResType.黄金));
        NoErrors();
    }

    [Fact]
    public void AWorkerWithEveryWorkDisabledStaysPut()
    {
        SimLevel();
        ClickWorld(At("主城"));
        BuyWorker();
        // All three work buttons are toggled off, so the worker has no target and gold stays at
        // 50.
        foreach (var w in new[] { "挖矿", "食物", "伐木" }) Run($"click {Panel}/工人列表/WorkerUI(Clone)/{w}");
        var worker = Find("Sim/工人/稻草工人");
        var at = worker.transform.position;
        Run("wait 5");
        Assert.Equal(at, worker.transform.position);
        Assert.Equal(50, Stock(SimResType.黄金));
        NoErrors();
    }

    [Fact]
    public void AnimalsAddedToAPastureWanderMateAndDieOfAge()
    {
        var sheep = TwoSheep();
        var pasture = At("牧场");
        Assert.Equal(2, sheep.Count);
        Assert.Equal(2, AnimalMgr.Instance.animalList.Single(p => p.pasture == Find("Sim/建筑/牧场")).animalList.Count);
        var conf = Assets.Animals["羊"].simAnimal;

        Run("wait 0.5");
        Assert.All(sheep, a => Assert.Equal(AnimalStatus.移动, a.animalStatus));
        // With the 0.5 s already waited, the clock now stands one second before marryTime. The
        // sheep have wandered but not yet paired.
        Run($"wait {conf.marryTime - 1.5f}");
        Assert.All(sheep, a => Assert.True(Mathf.Abs(a.transform.position.x - pasture.x) <= conf.moveDis + 0.1f));
        Run("wait 1");
        Assert.Same(sheep[1].gameObject, sheep[0].marryAim);
        Run("wait 7");
        Assert.Contains("出生", Log);
        Assert.All(sheep, a => Assert.Null(a.marryAim));

        // The total wait adds up to exactly maxAge: 0.5 + (marryTime - 1.5) + 1 + 7 + (maxAge -
        // marryTime - 7).
        Run($"wait {conf.maxAge - conf.marryTime - 7}");
        Assert.All(sheep, a => Assert.True(a.die && !a.gameObject.activeSelf));
        Assert.Empty(AnimalMgr.Instance.animalList[0].animalList);
        NoErrors();
    }

    [Fact]
    public void AnAnimalWhosePartnerDiesOnTheWayLooksAgainAndAPooledOneStartsClean()
    {
        var sheep = TwoSheep();
        Run($"wait {Assets.Animals["羊"].simAnimal.marryTime}");
        // Polls in 0.1 s steps, for at most 5 s, until the first sheep is heading to its partner.
        for (int i = 0; i < 50 && sheep[0].animalStatus != AnimalStatus.前往交配; i++) Run("wait 0.1");
        Assert.Equal(AnimalStatus.前往交配, sheep[0].animalStatus);

        sheep[1].Die();
        Run("wait 0.1");
        Assert.Null(sheep[0].marryAim);
        // After losing its partner, the sheep stays ready to mate, so it can pick a new partner.
        Assert.True(sheep[0].readyMarry);

        // Adding a sheep reuses the dead sheep's object. Its mating and death fields must start
        // out reset.
        Run("click Sim/Canvas_Sim_UI/动物面板/羊");
        Assert.True(sheep[1].gameObject.activeSelf); // the pooled object comes back
        Assert.Equal((null, false, false), (sheep[1].marryAim, sheep[1].readyMarry, sheep[1].die));
        NoErrors();
    }

    [Fact]
    public void TheSmallMapSimPlacesTheStartingBuildingsOnItsOwnGrid()
    {
        SimLevel(3);
        Assert.False(SimGridMgr.instance.GridGo.activeSelf);
        // Level 3's grid has 3 × 6 = 18 cells. The main grid object stays inactive while the
        // buildings sit under GridGo2.
        Assert.Equal(3 * 6, SimGridMgr.instance.GridList.Count);
        Assert.All(SimMgr.Instance.buildList, b => Assert.True(b.buildGo.GetComponent<SimBuildCo>().simGridList.All(g => g.gridGo.transform.parent.parent == SimGridMgr.instance.GridGo2.transform)));
        Assert.Equal(4, SimMgr.Instance.buildList.Count);
        NoErrors();
    }
}
