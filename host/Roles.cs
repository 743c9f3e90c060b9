/*
 * Assembles a role object tree in code. The constructor creates root, role and player, attaches
 * the role components and a RoleAbConf, and seeds the born, idle and die states. The chainable
 * methods then add skills, extra animation events, placement grids, costs, special types and Spine
 * slot names to that same conf and Animator. Point, Bullet and Vfx create children under role.
 * Register comes last: it stores the root under its prefab path and puts the conf into
 * Assets.Roles under roleName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;
using Spine.Unity;

/// <summary>
/// Builds a role prefab with the layout RoleCo.Awake expects (role/player with the Animator,
/// SkillRelease and skeleton; UI; bottom; hat and hand1 weapon slots), its RoleAbConf, skills and
/// the animation states whose events fire the skills.
/// </summary>
public class RoleBuilder
{
    /// <summary>
    /// root holds the collider and the role-wide components. role is its child, and player is
    /// role's child and carries the Animator. Points and effects are placed under role, while the
    /// weapon slots are placed under player.
    /// </summary>
    public readonly GameObject root, role, player;
    public readonly RoleAbConf conf;
    public readonly RoleCo co;
    /// <summary>
    /// Kept so that State, Skill and Void can edit the player's state list after construction.
    /// </summary>
    readonly Animator anim;

    /// <summary>
    /// The added component is cast to RoleCo, so type must be RoleCo or a subclass of it, or the
    /// cast fails.
    /// </summary>
    public RoleBuilder(string name, Type type, float hp, float damage, float speed, float armor = 0, float knockBack = 0.3f)
    {
        root = B.Go(name);
        root.Box(1f, 1.6f, "Role").center = new Vector3(0, 0.8f, 0);
        co = (RoleCo)root.AddComponent(type);
        conf = ScriptableObject.CreateInstance<RoleAbConf>();
        // One name serves as asset name, display name and ID. Register later uses roleName as the
        // key, so each role needs its own name.
        conf.name = conf.roleName = conf.roleID = name;
        conf.roleImg = B.Sprite(name);
        conf.lv = 1;
        conf.roleTypeList = new List<RoleTypeType> { RoleTypeType.普通 };
        // hp starts equal to hpMax. The special list starts empty so that Special can append to
        // it.
        conf.roleAbilityInit = new RoleAbility { hpMax = hp, hp = hp, damage = damage, speed = speed, armor = armor, knockBack = knockBack, roleSpecialTypeList = new List<RoleSpecialType>() };
        // Default placement grids, replaced only when Plant is given at least one grid.
        conf.gridTypeList = new List<GridType> { GridType.草地, GridType.土地 };
        conf.cardCD = 3;
        conf.roleIntro = name;
        root.Add<RoleAbCo>(a => a.roleAbConf = conf);
        root.Add<RoleMoveCo>();
        root.Add<RoleSkillListCo>();
        role = B.Go("role", root.transform);
        player = B.Go("player", role.transform);
        anim = player.Add<Animator>(a => a.defaultState = "idle");
        player.Add<SkillRelease>();
        player.Add<MeshRenderer>();
        player.Add<SkeletonMecanim>();
        // This reads the SkeletonMecanim just added to player, so it must come after that Add.
        root.Add<RoleSkillCo>(s => { s.roleBody.roleMainBodyPart = role; s.SM = player.GetComponent<SkeletonMecanim>(); });
        var hat = B.Go("hat", player.transform, 0, 1.6f);
        var hand = B.Go("hand1", player.transform, 0.4f, 0.8f);
        root.Add<RoleWeaponCo>(w =>
        {
            // Each entry pairs a RoleWeaponBodyEnum value with its slot object, and the sort list
            // holds the same two objects in the order hat, hand.
            w.roleWeaponBodyList = new List<RoleWeaponBody>
            {
                new RoleWeaponBody { bodyName = RoleWeaponBodyEnum.hat, bodyEnable = true, bodyGo = hat },
                new RoleWeaponBody { bodyName = RoleWeaponBodyEnum.hand1, bodyEnable = true, bodyGo = hand },
            };
            w.roleBodySortList = new List<GameObject> { hat, hand };
        });
        var ui = B.Go("UI", root.transform, 0, 2f);
        // The panel starts inactive, and the damage, HP and armor texts are its children.
        var panel = B.Go("RoleUI", ui.transform).Off();
        ui.Add<RoleUICo>(u =>
        {
            u.RoleUI = panel;
            u.DamageGo = B.Tmp(panel.transform, "伤害").gameObject;
            u.HpGo = B.Tmp(panel.transform, "血量").gameObject;
            u.ArmorGo = B.Tmp(panel.transform, "护甲").gameObject;
        });
        B.Go("bottom", root.transform);
        // born lasts 0.5 s and moves on to idle. die has no next state and is entered on "die".
        State("born", 0.5f, "idle");
        State("idle", 1f).loop = true;
        State("die", 1f).enterOn = "die";
    }

    /// <summary>
    /// Looks up the state by name and appends it only if it is missing. Calling again with an
    /// existing name overwrites length and next, and next becomes null when omitted. Its events are
    /// added after the earlier ones rather than replacing them. Example: State("idle", 1f) followed
    /// by State("idle", 2f, "born") leaves one idle state of length 2 that goes to born.
    /// </summary>
    public AnimatorState State(string name, float length, string next = null, params (float time, string fn, int arg)[] events)
    {
        var s = anim.states.FirstOrDefault(x => x.name == name);
        if (s == null) anim.states.Add(s = new AnimatorState { name = name });
        s.length = length;
        s.next = next;
        foreach (var e in events) s.events.Add(new AnimationEvent { time = e.time, functionName = e.fn, intParameter = e.arg, hasParameter = true });
        return s;
    }

    public static Skill NewSkill(float cd, float dis, params SkillAimDisType[] aims)
    {
        // No constructor runs here, so every Skill field not set below keeps its default value of
        // zero, null or false.
        var s = (Skill)RuntimeHelpers.GetUninitializedObject(typeof(Skill));
        s.skillCDMax = cd;
        s.skillDis = dis;
        s.skillAimDisTypeList = aims.ToList();
        return s;
    }

    /// <summary>Skill i plays state fight(i+1), whose event at eventTime calls ReleaseSkill(i).</summary>
    public RoleBuilder Skill(float cd, float dis, float length = 0.6f, float eventTime = 0.3f, params SkillAimDisType[] aims)
    {
        // The index is read before the Add. The first skill is therefore 0, plays fight1 and
        // passes 0 to AnimReleaseSkill; the second is 1 and plays fight2.
        int i = conf.skillList.Count;
        conf.skillList.Add(NewSkill(cd, dis, aims));
        State("fight" + (i + 1), length, "idle", (eventTime, "AnimReleaseSkill", i));
        return this;
    }

    /// <summary>An extra AnimReleaseVoid(arg) event in a state.</summary>
    public RoleBuilder Void(string state, float time, int arg)
    {
        // First throws if no state of that name exists yet, so call this after the State or Skill
        // call that creates it.
        anim.states.First(s => s.name == state).events.Add(new AnimationEvent { time = time, functionName = "AnimReleaseVoid", intParameter = arg, hasParameter = true });
        return this;
    }

    public RoleBuilder Plant(params GridType[] grids)
    {
        conf.placeGrid = true;
        // With no arguments, only placeGrid changes and the constructor's two default grid types
        // stay.
        if (grids.Length > 0) conf.gridTypeList = grids.ToList();
        return this;
    }

    public RoleBuilder Cost(params (SimResType type, float num)[] costs)
    {
        // Each call replaces the whole cost list instead of adding to it.
        conf.resCostList = costs.Select(c => new SimRes(c.type, c.num)).ToList();
        return this;
    }

    public RoleBuilder Special(params RoleSpecialType[] types)
    {
        // Appends to the list without checking, so repeated types are kept twice.
        conf.roleAbilityInit.roleSpecialTypeList.AddRange(types);
        return this;
    }

    public RoleBuilder Slots(params string[] slots)
    {
        player.GetComponent<SkeletonMecanim>().slotNames.AddRange(slots);
        return this;
    }

    public Transform Point(string name, float x, float y) => B.Go(name, role.transform, x, y).transform;

    /// <summary>A bullet fired from a launch point on the role, toward a target point when appointed.</summary>
    public Bullet Bullet(string bulletPrefab, float flyDis = 20, float speed = 8, float x = 0.5f, float y = 0.8f, float tx = 1.5f, float ty = 0.8f)
    {
        // The target is created as a child of the launch point at offset (tx − x, ty − y), which
        // makes tx and ty relative to role. With the defaults that offset is (1.0, 0) from a
        // launch point at (0.5, 0.8), placing the target at (1.5, 0.8).
        var launch = Point("发射点" + bulletPrefab, x, y);
        return new Bullet
        {
            bulletName = bulletPrefab,
            bullet = Resources.Load<GameObject>("Bullet/" + bulletPrefab),
            launchPoint = launch.gameObject,
            targetPoint = B.Go("指向点", launch, tx - x, ty - y),
            flyDis = flyDis,
            speed = speed,
        };
    }

    /// <summary>An effect child (particles), off until the role plays it.</summary>
    public GameObject Vfx(string name)
    {
        // Off leaves the effect object inactive until something activates it.
        var go = B.Go(name, role.transform).Off();
        go.Add<ParticleSystem>();
        return go;
    }

    public static List<RoleStatus> Status(RoleStatusType type, float time, float num) => new List<RoleStatus> { new RoleStatus(type, time, num) };

    public GameObject Register()
    {
        // Both stores are keyed by roleName, so registering a second role with the same name
        // overwrites its conf entry.
        Resources.Register("Role/Prefab/" + conf.roleName, root);
        Assets.Roles[conf.roleName] = conf;
        return root;
    }
}
