/*
 * Builds the sim part of the scene under the given transform: a canvas with the sim and animal
 * panels, two grids of cells, and the manager objects, each handed the UI pieces and card
 * templates it uses. SimX and SimY turn a grid column or row into a coordinate on a 2-unit step,
 * e.g. SimX(0) = -10, SimX(9) = 8 and SimY(3) = -10.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The sim part of FightScene1 (active in the Sim modes): the sim grids below the lanes, the
/// building, worker and animal roots, the managers and Canvas_Sim_UI with its panels.
/// </summary>
public static partial class Scenes
{
    public static float SimX(int col) => -10 + 2 * col;
    public static float SimY(int row) => -16 + 2 * row;

    static GameObject SimGrid(Transform parent, string name, int rows, int cols)
    {
        var grid = B.Go(name, parent);
        for (int r = 0; r < rows; r++)
        {
            // Rows get SimX(0) and SimY(r), cells 2 * c inside their row, the same step as SimX,
            // so cell c of row r lines up with SimX(c), SimY(r).
            var row = B.Go("行" + r, grid.transform, SimX(0), SimY(r));
            for (int c = 0; c < cols; c++)
            {
                var cell = B.Go("格" + c, row.transform, 2 * c, 0);
                cell.Add<SimGridCo>(s => { s.redBottom = B.Go("red", cell.transform).Off(); s.greenBottom = B.Go("green", cell.transform).Off(); });
            }
        }
        return grid;
    }

    static void SimPart(Transform sim)
    {
        var canvas = Canvas("Canvas_Sim_UI");
        canvas.SetParent(sim, false);
        var simUi = canvas.gameObject.Add<CanvasSimUI>();
        var panel = Panel(canvas, "模拟面板", false);
        var animalPanel = Panel(canvas, "动物面板", false);
        simUi.SimMgrUIGo = panel;
        simUi.SimAnimalMgrUIGo = animalPanel;

        var gridMgr = B.Go("SimGridMgr", sim).Add<SimGridMgr>();
        // The main grid has 4 rows of 10 cells and the small one 3 rows of 6, giving 40 and 18
        // SimGridCo cells.
        gridMgr.GridGo = SimGrid(sim, "模拟网格", 4, 10);
        gridMgr.GridGo2 = SimGrid(sim, "模拟小网格", 3, 6);

        var mgr = B.Go("SimMgr", sim).Add<SimMgr>();
        mgr.BuildGo = B.Go("建筑", sim);
        mgr.SimRoleGo = B.Go("工人", sim);
        mgr.buildCardGrid = B.Ui("建筑卡", panel.transform).gameObject;
        mgr.simRoleCardGrid = B.Ui("工人卡", panel.transform).gameObject;
        mgr.workerNumText = B.Tmp(panel.transform, "工人数");
        mgr.workerUIList = B.Ui("工人列表", panel.transform).gameObject;
        mgr.genWorkerMask = B.Ui("遮罩", panel.transform).Off();
        var info = B.Ui("工人信息", panel.transform);
        mgr.workerImg = B.Image(info.transform, "图片");
        mgr.workerNameText = B.Tmp(info.transform, "名字");
        var costs = B.Ui("花费", info.transform);
        // One cost badge per resource type except 空, in the enum's value order.
        mgr.workerCostList = Enum.GetValues(typeof(SimResType)).Cast<SimResType>().Where(t => t != SimResType.空).Select(t => Badge(costs.transform, t)).ToList();
        var groups = B.Ui("工人组", panel.transform);
        // The idle group comes first and has only a text as its ui; the three job groups added
        // below each get a name text, a count text and minus and plus buttons.
        mgr.workerGroupList = new List<SimRoleGroup> { new SimRoleGroup { roleType = SimRoleType.空闲, ui = B.Tmp(groups.transform, "空闲").gameObject, workerList = new List<GameObject>() } };
        foreach (var type in new[] { SimRoleType.金矿工, SimRoleType.农夫, SimRoleType.伐木工 })
        {
            var g = B.Ui(type.ToString(), groups.transform);
            B.Tmp(g.transform, "工人种类名");
            B.Tmp(g.transform, "人数");
            B.Button(g.transform, "减", null, null);
            B.Button(g.transform, "加", null, null);
            mgr.workerGroupList.Add(new SimRoleGroup { roleType = type, ui = g, workerList = new List<GameObject>() });
        }
        // The close button names its handler as a string, so renaming SimMgr.CloseSimUIGo is not
        // caught at compile time; the same holds for ChangeWorkEnable below.
        B.Button(panel.transform, "关闭", mgr, "CloseSimUIGo");

        mgr.buildDetailCard = B.Ui("建筑详情", canvas).Off();
        mgr.buildDetailCard.Add<SimBuildDetailCardCo>(d =>
        {
            d.buildName = B.Text(d.transform, "名字");
            d.buildType = B.Text(d.transform, "类型");
            d.buildIntro = B.Text(d.transform, "介绍");
            d.BuildAbGo = B.Ui("产出", d.transform).gameObject;
            // All detail and build cards share the one Assets.ResNum object as ResNumGo.
            d.ResNumGo = Assets.ResNum;
        });
        mgr.simRoleDetailCard = B.Ui("工人详情", canvas).Off();
        mgr.simRoleDetailCard.Add<SimRoleDetailCardCo>(d =>
        {
            d.simRoleName = B.Text(d.transform, "名字");
            d.BuildAbGo = B.Ui("花费", d.transform).gameObject;
            d.ResNumGo = Assets.ResNum;
        });

        mgr.buildCard = Prefab("BuildCard", go =>
        {
            go.Add<CanvasGroup>();
            go.Add<BuildCardCo>(c =>
            {
                c.roleImg = B.Image(go.transform, "图片");
                c.mask = B.Image(go.transform, "遮罩").gameObject;
                c.CDMask = B.Image(go.transform, "CD").gameObject;
                c.BuildAbGo = B.Ui("花费", go.transform).gameObject;
                c.ResNumGo = Assets.ResNum;
            });
        });
        mgr.simRoleCard = Prefab("SimRoleCard", go =>
        {
            go.Add<CanvasGroup>();
            go.Add<SimRoleCardCo>(c => { c.roleText = B.Text(go.transform, "名字"); c.roleImg = B.Image(go.transform, "图片"); });
        });
        mgr.workerUIGo = Prefab("WorkerUI", go =>
        {
            var work = go.Add<SimRoleWorkCo>();
            work.roleName = B.Text(go.transform, "名字");
            // The four buttons follow the names of the SimWorkType values used in Assets, and
            // SimRoleWorkButtonList keeps this order.
            foreach (var w in new[] { "挖矿", "食物", "伐木", "能量" })
            {
                var b = B.Button(go.transform, w, null, null);
                var co = b.gameObject.Add<SimRoleWorkButtonCo>();
                co.ownWorkGo = B.Ui("拥有", b.transform).gameObject;
                co.enableGo = B.Ui("启用", b.transform).gameObject;
                co.levelGo = B.Ui("等级", b.transform).gameObject;
                B.Text(co.levelGo.transform, "数值");
                b.onClick.AddPersistentListener(co, "ChangeWorkEnable");
                work.SimRoleWorkButtonList.Add(b.gameObject);
            }
        });

        B.Go("SimBuildMgr", sim).Add<SimBuildMgr>();
        var animals = B.Go("AnimalMgr", sim).Add<AnimalMgr>();
        animals.animalGo = B.Go("动物", sim);
        // One card per entry already in Assets.Animals, which SimAssets fills; run before it, the
        // animal panel gets no cards.
        foreach (var conf in Assets.Animals.Values)
        {
            var card = B.Ui(conf.simAnimal.animalName, animalPanel.transform);
            card.Add<AnimalCardCo>(a => { a.animalConf = conf; a.animalText = B.Text(card.transform, "名字"); a.animalImg = B.Image(card.transform, "图片"); });
        }
    }
}
