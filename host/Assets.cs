using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What Unity would hold in Assets/Resources: configs and prefabs with plain values and blank art.
/// </summary>
public static partial class Assets
{
    public static readonly Dictionary<string, RoleAbConf> Roles = new Dictionary<string, RoleAbConf>();
    public static readonly Dictionary<string, WeaponConf> Weapons = new Dictionary<string, WeaponConf>();
    public static readonly List<LevelConf> Levels = new List<LevelConf>();
    public static AudioConf Audio;
    public static GameData GameData;
    public static LevelEndlessConf Endless;
    public static List<GridConf> GridConfs;
    public static GameObject ResNum, AudioPlayer, Cloud, SimpleCard, EnemyIcon, BossBar, Shovel, DropCard;

    public static void Register()
    {
        Common();
        WeaponAssets();
        RoleTable.Register();
        SimAssets();
        LevelAssets();
    }

    static void Common()
    {
        Audio = ScriptableObject.CreateInstance<AudioConf>();
        foreach (AudioType t in Enum.GetValues(typeof(AudioType)))
            if (t != AudioType.无)
                Audio.AudioTypeConfList.Add(new AudioTypeConf { audioType = t, audioClipList = new List<AudioClip> { AudioClip.Create(t.ToString(), 22050, 1, 44100, false) } });
        Resources.Register("Conf/Audio/AudioConf", Audio);
        AudioPlayer = Resources.Register("Prefab/AudioPlayer", B.Go("AudioPlayer"));
        AudioPlayer.Add<AudioCo>(a => a.audioSource = AudioPlayer.Add<AudioSource>());

        GridConfs = new List<GridConf>();
        foreach (GridType t in Enum.GetValues(typeof(GridType)))
            GridConfs.Add(B.Asset<GridConf>("Conf/Grid/" + t, g => { g.gridType = t; g.gridMaterial = new Material { name = t.ToString() }; }));

        ResNum = Resources.Register("Prefab/ResNum", B.ResNum(null));
        Cloud = Vfx("SpecialVFX/云朵/云朵");
        var butter = Vfx("SpecialVFX/黄油特效/黄油特效");
        B.Go("黄油", butter.transform).Add<MeshRenderer>();

        SimpleCard = Resources.Register("Prefab/SimpleCard", B.Ui("SimpleCard", null));
        SimpleCard.Add<SimpleCardCo>(c => { c.Img = B.Image(SimpleCard.transform, "图片"); c.nameText = B.Text(SimpleCard.transform, "名字"); });
        EnemyIcon = Resources.Register("Prefab/EnemyIcon", B.Ui("EnemyIcon", null, 40, 40));
        EnemyIcon.Add<CanvasGroup>();
        EnemyIcon.Add<Image>();
        BossBar = Resources.Register("Prefab/BossBloodBar", B.Ui("BossBloodBar", null, 400, 30));
        BossBar.Add<BossBloodBarCo>(b => { b.bloodBar = B.Image(BossBar.transform, "血条"); b.nameText = B.Text(BossBar.transform, "名字"); });
        Shovel = Resources.Register("Prefab/Shovel", B.Ui("铲子", null));
        Shovel.Add<Image>();
        DropCard = Resources.Register("Prefab/RoleDropCard", B.Go("RoleDropCard"));
        DropCard.Add<CanvasGroup>();
        DropCard.Add<RoleDropCardCo>(d => d.roleImg = B.Image(DropCard.transform, "图片"));

        foreach (var (name, anim) in new[] { ("子弹", false), ("冰子弹", false), ("大子弹", true) })
        {
            var bullet = Resources.Register("Bullet/" + name, B.Go(name));
            bullet.Box(0.4f, 0.4f, "Bullet", true);
            var body = B.Go("body", bullet.transform);
            body.Add<MeshRenderer>();
            var co = bullet.Add<BulletCo>(b => b.hitAudioType = AudioType.子弹击中);
            if (anim)
                body.Add<Animator>(a =>
                {
                    a.states.Add(new AnimatorState { name = "fly", length = 1, loop = true });
                    a.states.Add(new AnimatorState { name = "hit", length = 0.5f, enterOn = "hit" });
                });
            else
            {
                co.hitVFX = B.Go("击中", bullet.transform).Off();
                co.hitVFX.Add<ParticleSystem>();
            }
        }
    }

    public static GameObject Vfx(string path)
    {
        var go = Resources.Register(path, B.Go(path.Substring(path.LastIndexOf('/') + 1)));
        go.Add<ParticleSystem>();
        return go;
    }

    static void WeaponAssets()
    {
        Weapon("普通帽子", typeof(普通帽子), WeaponType.防具, RoleWeaponBodyEnum.hat, 50, 0, 1, (SimResType.食物, 25));
        Weapon("路障帽子", typeof(路障帽子), WeaponType.防具, RoleWeaponBodyEnum.hat, 100, 0, 2, (SimResType.食物, 50), (SimResType.木头, 25));
        Weapon("近战武器", typeof(近战武器), WeaponType.近战, RoleWeaponBodyEnum.hand1, 0, 30, 2, (SimResType.木头, 50));
        GameData = B.Asset<GameData>("Conf/Main/GameData", g =>
        {
            g.weaponConfHatList = new List<WeaponConf> { Weapons["普通帽子"], Weapons["路障帽子"] };
            g.weaponConfCloseList = new List<WeaponConf> { Weapons["近战武器"] };
        });
    }

    static void Weapon(string name, Type type, WeaponType kind, RoleWeaponBodyEnum body, float hp, float damage, float lv, params (SimResType, float)[] cost)
    {
        var conf = B.Asset<WeaponConf>("Weapon/Conf/" + name, w => w.weapon = new Weapon
        {
            weaponName = name, weaponImg = B.Sprite(name), weaponType = kind, weaponBody = body, lv = lv,
            resCostList = cost.Select(c => new SimRes(c.Item1, c.Item2)).ToList(),
            weaponHp = hp, weaponDamage = damage, weaponKnockBack = 0.5f,
            weaponSkill = RoleBuilder.NewSkill(1.5f, 1.5f),
        });
        Weapons[name] = conf;
        var go = Resources.Register("Weapon/Prefab/" + name, B.Go(name));
        var look = B.Go("weapon", go.transform);
        look.Add<MeshRenderer>();
        look.Add<Spine.Unity.SkeletonMecanim>();
        ((WeaponCo)go.AddComponent(type)).weaponConf = conf;
    }

    /// <summary>A LevelConf with its waves; each wave is (time, role, count, weapons with chances).</summary>
    public static LevelConf Level(string name, GameMode[] modes, params (int time, string role, int num, (string weapon, float chance)[] weapons)[] waves)
    {
        var conf = ScriptableObject.CreateInstance<LevelConf>();
        conf.levelId = Levels.Count;
        conf.levelName = name;
        conf.gameModeList = modes.ToList();
        foreach (var g in waves.GroupBy(w => w.time))
            conf.waveList.Add(new LevelWave
            {
                waveId = conf.waveList.Count, waveTime = g.Key,
                waveRoleList = g.Select(w => new LevelWaveRole
                {
                    roleAb = Roles[w.role], roleNum = w.num,
                    weaponList = (w.weapons ?? new (string, float)[0]).Select(x => new LevelRoleWeapon { weaponConf = Weapons[x.weapon], equipWeaponChance = x.chance }).ToList(),
                }).ToList(),
            });
        conf.unlockLevelIdList.Add(conf.levelId + 1);
        conf.levelRewardCoin = 100;
        Resources.Register("Level/Conf/" + conf.levelId, conf);
        Levels.Add(conf);
        return conf;
    }

    public static List<SimRes> Res(params (SimResType type, float num)[] res) => res.Select(r => new SimRes(r.type, r.num)).ToList();
}
