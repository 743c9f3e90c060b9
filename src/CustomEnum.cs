/// <summary>
/// Declares enumerations only, each marked serializable and giving every member an explicit
/// integer, so stored or serialized values stay fixed even if members are reordered.
/// </summary>
[System.Serializable]
public enum AnimalStatus
{
    休息 = 0,
    移动 = 1,

    前往交配 = 2,
    交配   = 3,
}
[System.Serializable]
public enum AudioType
{
    /// <summary>
    /// An unset AudioType field defaults to 0, which is 无.
    /// </summary>
    无   = 0,
    子弹发射 = 1,
    子弹击中 = 2,
    放置角色 = 3,
    爆炸 = 4,
    点击卡片 = 5,
    近战啃咬 = 6,
    重击  = 7,
}

[System.Serializable]
public enum DamageType
{
    近战 = 0,
    远程 = 1,
    爆炸 = 2,
}
[System.Serializable]
public enum GameMode
{
    Sim模拟 = 0,
    PVZ大地图 = 1,
    胆小菇之梦 = 2,
    PVZ小地图 = 3,
    Sim模拟小地图 = 4,
    我是僵尸 = 5,
    无尽 = 6,

}

/// <summary>
/// Compiler warning 1591, missing XML documentation on a public member, is switched off only around
/// these three members and then restored.
/// </summary>
[System.Serializable]
public enum GridType
{
#pragma warning disable 1591
    草地 = 0,
    水池 = 1,
    土地   = 2,
#pragma warning restore 1591
}
[System.Serializable]
public enum RoleMoveStatus
{
    平地 = 0,
    水中 = 1,
    飞行 = 2,
}

[System.Serializable]
public enum RoleSpecialType
{
    飞行 = 0,
    地面 = 1,
    隐身 = 2,
    平台 = 3,


    防冰 = 4,
    防火 = 5,
    防控 = 6,
    防魅惑 = 7,
}
[System.Serializable]
public enum RoleStatusType
{
    /// <summary>
    /// An unset RoleStatusType defaults to 0, which is 冰冻, not 正常.
    /// </summary>
    冰冻 = 0,
    黄油 = 1,
    魅惑 = 2,
    正常 = 3,
}
[System.Serializable]
public enum RoleTypeType
{
    /// <summary>
    /// An unset RoleTypeType defaults to 无.
    /// </summary>
    无 = 0,
    普通 = 1,
    Boss = 2,
}

[System.Serializable]
public enum RoleWeaponBodyEnum
{
    hat = 0,
    hand1 = 1,
    hand2 = 2,
    body = 3,
    leg = 4,
}
[System.Serializable]
public enum SimBuildType
{
    主城 = 0,
    金矿 = 1,
    浆果丛 = 2,
    树木 = 3,
    住房 = 4,
    牧场 = 5,
}
[System.Serializable]
public enum SimResType
{
    黄金 = 0,
    食物 = 1,
    木头 = 2,
    石头 = 3,
    能量 = 4,
    /// <summary>
    /// 空 is 5, so an unset SimResType defaults to 黄金, not 空.
    /// </summary>
    空 = 5,
}
[System.Serializable]
public enum SimRoleType
{
    空闲 = 0,
    金矿工 = 1,
    农夫 = 2,
    伐木工 = 3,
}
[System.Serializable]
public enum SimWorkType
{
    挖矿 = 0,
    食物 = 1,
    伐木 = 2,
    能量 = 3,
}
[System.Serializable]
public enum SkillAimDisType
{
    无视目标 = 0,
    跨行 = 1,
    is360 = 2,
    飞行 = 3,
    地面 = 4,
    平台 = 5,
    指定方向 = 6,

}

[System.Serializable]
public enum WeaponType
{
    防具 = 0,
    近战 = 1,
    远程 = 2,
}
