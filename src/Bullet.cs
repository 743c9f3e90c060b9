/*
 * Serializable data record for a projectile: its object, launch, target and grid reference points,
 * flight distance and speed, and flags for a preset target, tracking, parabolic flight and
 * explosions with a radius and row crossing. It holds no behaviour, and its constructor is empty.
 */
using System;
using UnityEngine;
using Spine.Unity;

[Serializable]
public class Bullet
{
    //子弹名字
    [SerializeField] public string bulletName;
    //子弹/武器
    [SerializeField] public GameObject bullet;
    //发射点
    [SerializeField] public GameObject launchPoint;
    //指向点，子弹的目的地
    [SerializeField] public GameObject targetPoint;
    //格子参考点
    [SerializeField] public GameObject gridPoint;
    //子弹飞行距离
    [SerializeField] public float flyDis;
    //速度
    [SerializeField] public float speed;
    //是否预先指定目标，如果不是，则根据子弹选取的飞行方向飞行检测目标,启用后需要设置targetPoint
    [SerializeField] public bool isAppoint;
    //是否直线跟踪
    [SerializeField] public bool isTrace;
    //是否是抛物
    [SerializeField] public bool isParabola;
    //是否爆炸
    [SerializeField] public bool isBoom;
    //爆炸范围
    [SerializeField] public float boomDis;
    //爆炸范围是否跨行
    [SerializeField] public bool isBoomCrossRow;

    public Bullet() 
    {
        
    }
}
