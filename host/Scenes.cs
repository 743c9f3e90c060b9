/*
 * Creates each scene's objects in code, chosen by name in Build. Every scene first gets the save
 * and manager objects, then a screen-sized canvas, then a scene manager whose fields point at the
 * UI children and card templates made for it. Buttons are bound by target and method name, with an
 * optional argument. Card templates are nested: wave cards hold the enemy card, and enemy cards
 * hold the weapon card.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes as Unity's editor would hold them: objects created in the order their Start methods
/// need, fields and buttons wired as the inspector would.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// Only these four names build anything. "FightScene1" maps to FightScene, and any other name
    /// throws.
    /// </summary>
    public static void Build(string name)
    {
        switch (name)
        {
            case "MainMenu": MainMenu(); break;
            case "LevelChoose": LevelChoose(); break;
            case "LevelDIY": LevelDIY(); break;
            case "FightScene1": FightScene(); break;
            default: throw new ArgumentException("no scene " + name);
        }
    }

    /// <summary>Every scene starts with the save, so playerData is loaded before other Starts read it.</summary>
    static GameObject Managers()
    {
        // The save manager gets its own object, separate from the Managers object.
        B.Go("DataSaveMgr").Add<DataSaveMgr>();
        var m = B.Go("Managers");
        m.Add<PoolMgr>();
        m.Add<ToolMgr>();
        m.Add<GameResMgr>();
        m.Add<CanvasUI>();
        return m;
    }

    /// <summary>
    /// The canvas is sized to the screen width and height at the moment the scene is built.
    /// </summary>
    static Transform Canvas(string name = "Canvas") => B.Ui(name, null, Screen.width, Screen.height).Add<Canvas>().transform;

    static void MainMenu()
    {
        Managers();
        var canvas = Canvas();
        B.Text(canvas, "标题", "主菜单");
        var mgr = B.Go("MainMenuMgr").Add<MainMenuMgr>();
        // The hidden image is its own unlock button.
        var img = B.Button(canvas, "隐藏图片", mgr, "UnlockLevel", Assets.Levels.Count - 1).gameObject;
        img.Add<CanvasGroup>();
        mgr.mercuryImg = img;
    }

    static void LevelChoose()
    {
        Managers();
        var canvas = Canvas();
        var mgr = B.Go("LevelChooseMgr").Add<LevelChooseMgr>();
        mgr.levelCardGrid = B.Ui("关卡列表", canvas).gameObject;
        // The detail panel starts inactive, and its start button calls GoToLevelScene on the
        // manager.
        mgr.levelDetailGo = B.Ui("关卡详情", canvas).Off();
        mgr.levelDetailGo.Add<CanvasGroup>();
        B.Button(mgr.levelDetailGo.transform, "开始", mgr, "GoToLevelScene");

        // The card template carries its name text, lock and finish images, and a click that calls
        // Selected on the card's own LevelCardCo.
        mgr.levelCard = Prefab("LevelCard", card =>
        {
            card.Add<CanvasGroup>();
            var co = card.Add<LevelCardCo>();
            co.levelNameText = B.Text(card.transform, "名字");
            co.mask = B.Image(card.transform, "锁").gameObject;
            co.finish = B.Image(card.transform, "完成").gameObject;
            card.Add<Button>().onClick.AddPersistentListener(co, "Selected");
        });
    }

    #region LevelDIY
    static void LevelDIY()
    {
        Managers();
        var canvas = Canvas();
        var mgr = B.Go("LevelDIYMgr").Add<LevelDIYMgr>();
        // ToList takes a snapshot, so only roles and weapons registered before this scene is built
        // appear in the lists.
        mgr.roleAbConfList = Assets.Roles.Values.ToList();
        mgr.weaponConfList = Assets.Weapons.Values.ToList();
        // Every RoleWeaponBodyEnum value, in order of its numeric value.
        mgr.roleBodyList = Enum.GetValues(typeof(RoleWeaponBodyEnum)).Cast<RoleWeaponBodyEnum>().ToList();
        mgr.waveContent = B.Ui("波数列表", canvas).gameObject;
        B.Button(canvas, "添加波数", mgr, "AddWave");
        // A standalone multi-select dropdown with a fixed list of six options.
        var demo = MultiSelect(canvas, "多选下拉");
        demo.optionList = new List<string> { "选择全部", "黄金", "食物", "木头", "石头", "能量" };

        // Templates are built innermost first because each outer card stores the inner one: enemy
        // cards get the weapon card, wave cards get the enemy card, and only the wave card goes to
        // the manager.
        var weapon = Prefab("LevelWeaponCard", go =>
        {
            var wc = go.Add<LevelWeaponCard>();
            wc.weaponNameText = B.Text(go.transform, "武器名");
            wc.weaponDrop = MultiSelect(go.transform, "武器");
            wc.bodyDrop = MultiSelect(go.transform, "部位");
            wc.equipWeaponChanceText = B.Input(go.transform, "概率");
            B.Button(go.transform, "删除", wc, "DeleteWeapon");
        });
        var enemy = Prefab("LevelEnemyCard", go =>
        {
            var ec = go.Add<LevelEnemyCard>();
            ec.roleNameText = B.Text(go.transform, "角色名");
            ec.roleDrop = MultiSelect(go.transform, "角色");
            ec.roleNumText = B.Input(go.transform, "数量");
            ec.weaponContent = B.Ui("武器列表", go.transform).gameObject;
            ec.levelWeaponCard = weapon;
            B.Button(go.transform, "添加武器", ec, "AddWeapon");
            B.Button(go.transform, "删除", ec, "DeleteRole");
        });
        mgr.levelWaveCard = Prefab("LevelWaveCard", go =>
        {
            var wv = go.Add<LevelWaveCard>();
            wv.levelNameText = B.Text(go.transform, "波数名");
            wv.levelTimeText = B.Input(go.transform, "时间");
            wv.roleContent = B.Ui("敌人列表", go.transform).gameObject;
            wv.levelRoleCard = enemy;
            B.Button(go.transform, "添加敌人", wv, "AddRole");
            B.Button(go.transform, "删除", wv, "DeleteWave");
        });
    }

    /// <summary>A multi-select dropdown: Dropdown with Template/Item (Toggle, tool, Label "Toggle") and the three tool scripts.</summary>
    static MultiSelectDropdownTest MultiSelect(Transform parent, string name)
    {
        // Links the three scripts to one another. The tool points to the dropdown and the test.
        // The toggle tool points to the tool, the test, the toggle and the dropdown. The test
        // points back to the dropdown and the toggle tool. Fields that are not set directly are
        // assigned by name through B.Set.
        var go = B.Ui(name, parent);
        var dropdown = go.Add<Dropdown>();
        var tool = go.Add<MultiSelectDropdownTool>();
        var test = go.Add<MultiSelectDropdownTest>();
        dropdown.captionText = B.Text(go.transform, "Label", "点击选择");
        var template = B.Ui("Template", go.transform);
        var item = B.Ui("Item", template.transform);
        var toggle = item.Add<Toggle>();
        var toggleTool = item.Add<MultiSelectDropdownToggleTool>();
        dropdown.itemText = B.Text(item.transform, "Label", "Toggle");
        dropdown.template = (RectTransform)template.transform;
        // A Unity Dropdown template is hidden and only shown, as a copy, when the list opens, so
        // it is deactivated once it has been assigned.
        template.SetActive(false);
        B.Set(tool, "multiSelectDropdown", dropdown);
        tool.multiSelectDropdownTest = test;
        toggleTool.multiSelectDropdownTool = tool;
        toggleTool.multiSelectDropdownTest = test;
        B.Set(toggleTool, "multiSelectToggle", toggle);
        B.Set(toggleTool, "multiSelectDropdown", dropdown);
        test.multiSelectDropdown = dropdown;
        test.multiSelectDropdownToggle = toggleTool;
        return test;
    }
    #endregion
}
