using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// FightScene1: the lane field (5 rows and 2 extra rows of 12 tiles, 2 units apart), the fight UI,
/// the managers in the order their Starts need, and the sim part (grid, buildings, panels).
/// </summary>
public static partial class Scenes
{
    public const int Rows = 7, Cols = 12;
    public static float TileX(int col) => -10 + 2 * col;
    public static float TileY(int row) => 4 - 2 * row;

    static RoleCardResCostGo Badge(Transform parent, SimResType type)
    {
        var go = B.ResNum(parent, type.ToString());
        return new RoleCardResCostGo(type, go, go.transform.Find("花费数值").GetComponent<TMP_Text>());
    }

    static GameObject Panel(Transform parent, string name, bool on = true)
    {
        var go = B.Ui(name, parent);
        go.Add<CanvasGroup>();
        if (!on) go.SetActive(false);
        return go;
    }

    static void FightScene()
    {
        Managers();
        var audio = B.Go("AudioMgr").Add<AudioMgr>();
        audio.audioConf = Assets.Audio;
        audio.AudioPrefab = Assets.AudioPlayer;

        // Tips and the yes/no dialog.
        var settingCanvas = Canvas("Canvas_Setting");
        var setting = settingCanvas.gameObject.Add<CanvasSetting>();
        setting.tipsUI = Panel(settingCanvas, "提示", false);
        setting.tipsText = B.Text(setting.tipsUI.transform, "提示文本");
        B.Button(setting.tipsUI.transform, "关闭", setting, "CloseTipsUI");
        setting.chooseUI = Panel(settingCanvas, "确认", false);
        setting.chooseText = B.Text(setting.chooseUI.transform, "确认文本");
        B.Button(setting.chooseUI.transform, "是", setting, "ChooseYes");
        setting.chooseNoButton = B.Button(setting.chooseUI.transform, "否", setting, "ChooseNo").gameObject;

        // World.
        var cam = B.Go("Main Camera").Add<Camera>();
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(1, 0, -10);
        var ground = B.Go("地面", null, 0, -6);
        ground.transform.position = new Vector3(0, -6, 0.5f);
        ground.Box(80, 60, "Ground");
        var gridGo = B.Go("Grid");
        for (int i = 0; i < Rows; i++)
        {
            var row = B.Go("行" + i, gridGo.transform);
            for (int j = 0; j < Cols; j++) Tile(row.transform, "格" + j, TileX(j), TileY(i));
        }
        var roleGo = B.Go("Roles");
        var tempGo = B.Go("Temp");

        // Fight UI.
        var canvas = Canvas();
        var resBar = B.Ui("资源栏", canvas);
        var resBadges = Enum.GetValues(typeof(SimResType)).Cast<SimResType>().Where(t => t != SimResType.空).Select(t => Badge(resBar.transform, t)).ToList();
        var choose = Panel(canvas, "选人");
        var cardGrid = B.Ui("角色列表", choose.transform);
        var hand = B.Ui("手牌", canvas);
        var detail = B.Ui("角色详情", canvas).Off();
        var detailCo = detail.Add<RoleDetailCardCo>();
        detailCo.roleName = B.Text(detail.transform, "名字");
        detailCo.roleType = B.Text(detail.transform, "类型");
        detailCo.roleIntro = B.Text(detail.transform, "介绍");
        detailCo.roleDamage = B.Tmp(detail.transform, "伤害");
        detailCo.roleHp = B.Tmp(detail.transform, "血量");
        detailCo.roleArmor = B.Tmp(detail.transform, "护甲");
        detailCo.roleSpeed = B.Tmp(detail.transform, "速度");
        var speed = B.Ui("速度", canvas);
        B.Ui("暂停", speed.transform).Off();
        B.Ui("正常", speed.transform);
        B.Ui("加速", speed.transform).Off();
        var cameraButton = B.Button(canvas, "视角", null, null);
        B.Ui("铲子", canvas).Add<PropertyButtonCo>();
        var success = Panel(canvas, "胜利", false);
        var rewardGrid = B.Ui("奖励", success.transform);
        var loss = Panel(canvas, "失败", false);
        var waveBar = B.Ui("波数条", canvas, 800, 20);
        var waveFill = B.Image(waveBar.transform, "进度");
        var levelName = B.Text(waveBar.transform, "关卡名");
        var bossGrid = B.Ui("Boss血条", canvas);
        var hat = Gear(canvas, "帽子");
        var hand1 = Gear(canvas, "手持");
        var warning = Panel(canvas, "警告", false);
        var warningText = B.Text(warning.transform, "警告文本");
        var joystick = B.Ui("摇杆", canvas).Off().Add<Joystick>();
        var tempUi = B.Ui("TempUI", canvas);

        var simGo = B.Go("Sim");

        // Managers, in the order their Starts need.
        var gm = B.Go("GameMgr").Add<GameMgr>();
        gm.MainCamera = cam;
        gm.canvasFightUI = canvas.GetComponent<Canvas>();
        gm.canvasSetting = settingCanvas.GetComponent<Canvas>();
        gm.coinImg = B.Sprite("金币");
        gm.gameData = Assets.GameData;
        gm.tempGo = tempGo;
        gm.roleGo = roleGo;
        gm.tempUIGo = tempUi.gameObject;
        gm.WarningGo = warning;
        gm.WarningText = warningText;
        gm.SimMgrGo = simGo;
        gm.MoreGrid = new List<GameObject> { gridGo.transform.GetChild(5).gameObject, gridGo.transform.GetChild(6).gameObject };
        speed.Add<Button>().onClick.AddPersistentListener(gm, "ChangeGameSpeed", speed);

        var res = B.Go("ResMgr").Add<ResMgr>();
        res.simResTypeConf = Assets.ResTypes;
        res.resGo = ResPickup();
        res.resUIGo = ResFlyer();
        res.resCostGo = resBar;
        res.resCostGoList = resBadges;

        // The enemy manager's collider is the line an enemy must not reach.
        var enemyGo = B.Go("失败线", null, TileX(0) - 2.5f, TileY(3));
        enemyGo.Box(1, 2 * Rows + 2, "Line", true);
        var enemy = enemyGo.Add<EnemyMgr>();
        enemy.levelEndlessConf = Assets.Endless;
        enemy.levelNameUI = levelName;
        enemy.cloudVFX = Assets.Cloud;
        enemy.bossBloodBar = Assets.BossBar;
        enemy.bossBloodBarGrid = bossGrid.gameObject;
        enemy.enemyIcon = Assets.EnemyIcon;
        enemy.GameWaveGo = waveBar.gameObject;
        enemy.GameWaveFillGo = waveFill.gameObject;

        var gridMgr = B.Go("GridMgr").Add<GridMgr>();
        gridMgr.GridGo = gridGo;
        gridMgr.gridConfList = new List<GridConf> { Assets.GridConfs[(int)GridType.草地], Assets.GridConfs[(int)GridType.土地] };
        gridMgr.redLineSmall = B.Go("红线小", gridGo.transform, TileX(5) + 1, TileY(2)).Off();
        gridMgr.redLineLong = B.Go("红线长", gridGo.transform, TileX(5) + 1, TileY(2)).Off();
        gridMgr.redLineBig = B.Go("红线大", gridGo.transform, TileX(5) + 1, TileY(3)).Off();

        var fight = B.Go("FightMgr").Add<FightMgr>();
        fight.ResNumGo = Assets.ResNum;
        fight.dropdownHat = hat;
        fight.dropdownHand1 = hand1;
        fight.successUI = success;
        fight.lossUI = loss;
        fight.rewardCardGrid = rewardGrid.gameObject;
        fight.simpleCard = Assets.SimpleCard;

        var ui = B.Go("UIMgr").Add<UIMgr>();
        ui.chooseRoleUI = choose;
        ui.CardGridGo = cardGrid.gameObject;
        ui.roleChooseCard = ChooseCardPrefab();
        ui.roleCardGrid = hand.gameObject;
        ui.roleCard = RoleCardPrefab();
        ui.roleDetailCard = detail;
        B.Button(choose.transform, "开始战斗", ui, "StartGame");

        B.Go("PropertyMgr").Add<PropertyMgr>(p => p.shovel = Assets.Shovel);

        var camMgr = B.Go("CameraMgr").Add<CameraMgr>();
        camMgr.MainCamera = cam;
        camMgr.cameraInit = View("初始", 1, 0, 7, 0, 0, 0, 0);
        camMgr.cameraBig = View("大", 1, -4, 11, -5, 7, -8, 0);
        camMgr.cameraPVZSmall = View("小", 0, 0, 6, 0, 0, 0, 0);
        camMgr.cameraPVZSimSmallAll = View("模拟小", 0, -6, 11, 0, 0, 0, 0);
        camMgr.joystick = joystick;
        cameraButton.onClick.AddPersistentListener(camMgr, "CameraChange");

        foreach (var (name, x) in new[] { ("左边界", TileX(0) - 5), ("右边界", TileX(Cols - 1) + 7) })
        {
            var b = B.Go(name, null, x, TileY(3));
            b.Box(1, 2 * Rows + 2, "Line", true);
            b.Add<BoundaryMgr>();
        }

        SimPart(simGo.transform);
    }

    static void Tile(Transform row, string name, float x, float y)
    {
        var tile = B.Go(name, row, x, y);
        B.Go("mesh", tile.transform).Add<MeshRenderer>();
        var co = tile.Add<GridCo>();
        co.gridMesh = tile.transform.GetChild(0).gameObject;
        co.mask = B.Go("mask", tile.transform).Add<SpriteMask>().gameObject;
        co.maskTemp = B.Go("maskTemp", tile.transform).Add<SpriteMask>().gameObject;
        co.maskBullet = B.Go("maskBullet", tile.transform).Add<SpriteMask>().gameObject;
        co.redBottom = B.Go("red", tile.transform).Off();
        co.greenBottom = B.Go("green", tile.transform).Off();
    }

    static CameraClass View(string name, float x, float y, float size, float minX, float maxX, float minY, float maxY) => new CameraClass
    {
        cameraName = name, cameraPos = new Vector3(x, y, -10), cameraScale = size,
        cameraMoveBoundaryX = new Vector2(minX, maxX), cameraMoveBoundaryY = new Vector2(minY, maxY),
    };

    /// <summary>A gear dropdown for 我是僵尸: option 0 clears the slot; costs show under 信息/花费.</summary>
    static Dropdown Gear(Transform parent, string name)
    {
        var go = B.Ui(name, parent);
        var d = go.Add<Dropdown>();
        d.captionText = B.Text(go.transform, "Label");
        d.options = new List<Dropdown.OptionData> { new Dropdown.OptionData("无") };
        B.Ui("花费", B.Ui("信息", go.transform).transform);
        return d;
    }

    static GameObject Prefab(string name, Action<GameObject> build)
    {
        EngineLoop.creatingAssets = true;
        try { var go = B.Ui(name, null); build(go); return go; }
        finally { EngineLoop.creatingAssets = false; }
    }

    static GameObject ChooseCardPrefab() => Prefab("RoleChooseCard", go =>
    {
        go.Add<Image>();
        go.Add<RoleChooseCardCo>(c => { c.Img = B.Image(go.transform, "图片"); c.banImg = B.Image(go.transform, "禁用").gameObject; });
    });

    static GameObject RoleCardPrefab() => Prefab("RoleCard", go =>
    {
        go.Add<CanvasGroup>();
        go.Add<RoleCardCo>(c =>
        {
            c.roleImg = B.Image(go.transform, "图片");
            c.mask = B.Image(go.transform, "遮罩").gameObject;
            c.CDMask = B.Image(go.transform, "CD").gameObject;
            c.RoleAbGo = B.Ui("花费", go.transform).gameObject;
            c.ResNumGo = Assets.ResNum;
        });
    });

    /// <summary>The pickup a role drops (ResCo), flying to its spot in the world.</summary>
    static GameObject ResPickup()
    {
        EngineLoop.creatingAssets = true;
        var go = B.Go("资源");
        go.Add<ResCo>(r => { r.imageGo = B.Go("图片", go.transform); r.imageGo.Add<SpriteRenderer>(); });
        EngineLoop.creatingAssets = false;
        return go;
    }

    /// <summary>The UI copy of a pickup flying to the resource bar (ResUICo).</summary>
    static GameObject ResFlyer() => Prefab("资源UI", go =>
    {
        go.Add<CanvasGroup>();
        go.Add<ResUICo>(r => r.imageGo = B.Image(go.transform, "图片"));
    });
}
