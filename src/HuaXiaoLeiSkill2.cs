/*
 * Throws a ball in an arc from just above the player to 10 units ahead, on the side the player
 * faces. When it lands, it becomes a damage zone that hits zombies inside a sphere trigger once
 * per interval for the skill duration, then hides. Show computes the two end points and starts
 * IEShowSkill. IEShowSkill builds the arc with CalculatePath and tweens the ball along it, and
 * after the flight time it swaps particle effects, enables the trigger and starts IEHurtAllZombie.
 * The trigger stays disabled in flight, so zombies are only gathered after landing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class HuaXiaoLeiSkill2 : PlayerSkillBase
{
    public ParticleSystem ballPS;
    public ParticleSystem hurtPS;
    private SphereCollider sphereCollider;
    private ZombieObs zombie;
    private List<ZombieObs> zombieList = new List<ZombieObs>();

    /// <summary>
    /// 伤害范围
    /// </summary>
    private float effectRadius = 8;

    /// <summary>
    /// Flight time in seconds. It is used both as the tween duration and as the time range that
    /// CalculatePath samples.
    /// </summary>
    private float useTime = 0.5f;
    /// <summary>
    /// How far the arc's centre is lowered below the midpoint of the two end points; a larger value
    /// changes how far the slerped points bend.
    /// </summary>
    private float curveValue = 1;
    private int pointCount = 10;
    /// <summary>
    /// Recomputed in CalculatePath as useTime / pointCount, 0.05 with the current values, so its
    /// starting value is not used.
    /// </summary>
    private float deltaTimeValue = 0.1f;
    private Vector3[] pathPoints;
    private List<Vector3> pointList = new List<Vector3>();
    private float timeRatio;
    private Vector3 sunrise;
    private Vector3 sunset;
    private Vector3 center;
    private Vector3 riseRelCenter;
    private Vector3 setRelCenter;
    private Vector3 finalPos;

    public override void Init(int skillid)
    {
        base.Init(skillid);
        sphereCollider = transform.GetComponent<SphereCollider>();
    }

    public override void Show()
    {
        AudioManger.Instance.PlaySound(AudioManger.SoundName.AotemanMotherSkill3, 0);
        AudioManger.Instance.PlaySound(AudioManger.SoundName.AotemanMotherSkill3Sound, 0.3f);

        // Detached from its parent so that the ball and the damage zone keep their own world
        // position.
        transform.parent = null;
        zombieList.Clear();
        base.Show();
        
        if (PlayerController.Instance.curFaceDirection == FaceDirection.Right)
        {
            sunrise = PlayerController.Instance.transform.position + new Vector3(1, 3, 0);
            sunset = PlayerController.Instance.transform.position + new Vector3(10, 0, 0);
        }
        else
        {
            sunrise = PlayerController.Instance.transform.position + new Vector3(-1, 3, 0);
            sunset = PlayerController.Instance.transform.position + new Vector3(-10, 0, 0);
        }
        
        // Kept off during flight so zombies the ball passes over are not added to zombieList.
        sphereCollider.enabled = false;
        ballPS.Play();
        StartCoroutine("IEShowSkill");
    }

    /// <summary>
    /// 显示效果
    /// </summary>
    /// <returns></returns>
    private IEnumerator IEShowSkill()
    {
        transform.position = sunrise;
        pathPoints = CalculatePath();
        // The tween runs in the physics update and follows scaled time, since false does not make
        // it independent of timeScale. Catmull-Rom smooths the sampled points into one curve that
        // ends at sunset.
        transform.DOPath(
            pathPoints,     // 曲线点，从起点到终点顺序
                        useTime,            // 曲线路径的动画持续总时长
                        PathType.CatmullRom,    // 平滑曲线
                        PathMode.TopDown2D,     // 俯视 2D 路径
                        10,                 // 曲线切片数
                        Color.red               // Scene面板预览的曲线颜色
                            ).SetUpdate(UpdateType.Fixed, false).SetEase(Ease.Linear);

        // The wait equals the tween length, so the ball reaches sunset before the damage phase
        // starts.
        yield return new WaitForSeconds(useTime);

        ballPS.Stop();
        hurtPS.Play();
        sphereCollider.enabled = true;
        StartCoroutine("IEHurtAllZombie");
    }

    /// <summary>
    /// 对区内的攻击所有僵尸
    /// </summary>
    /// <returns></returns>
    private IEnumerator IEHurtAllZombie()
    {
        float dTime = duration;
        // As in the other area skills, starting at interval with a strict greater-than test makes
        // the first hit land one frame after landing.
        float iTime = interval;
        while (dTime > 0)
        {
            while (GameData.Instance.IsPause)
            {
                yield return null;
            }

            if (iTime > interval)
            {
                iTime = 0;
                HurtAllZombie();
            }
            float dt = Time.deltaTime;
            dTime -= dt;
            iTime += dt;
            yield return null;
        }
        Hide();
    }

    /// <summary>
    /// 攻击列表内的单位
    /// </summary>
    private void HurtAllZombie()
    {
        int count = zombieList.Count;
        for (int i = 0; i < count; i++)
        {
            if (zombieList[i].isActive)
            {
                zombieList[i].BeAttack(realDamage, zombieList[i].transform.position, isCriti, canAttackFlyZombie, BeAttackType.SkillAttack);
                AttackZombieBack(zombieList[i]);
            }
        }

        // Pruning runs backward after the damage pass so removals do not skip or shift unchecked
        // entries.
        for (int i = count - 1; i >= 0; i--)
        {
            if (!zombieList[i].isActive)
            {
                zombieList.RemoveAt(i);
            }
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("ZombieBeAttack"))
        {
            zombie = col.transform.parent.GetComponent<ZombieObs>();
            if (zombie != null && !zombieList.Contains(zombie))
            {
                zombieList.Add(zombie);
            }
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("ZombieBeAttack"))
        {
            zombie = col.transform.parent.GetComponent<ZombieObs>();
            if (zombie != null && zombieList.Contains(zombie))
            {
                zombieList.Remove(zombie);
            }
        }
    }
    
    //计算路径
    Vector3[] CalculatePath()
    {
        // 清空路径点列表
        pointList.Clear();
        // 计算小球当前点到目标点这一小段所用时间
        deltaTimeValue = useTime / pointCount;
        // i steps through time by useTime / pointCount, and each step slerps between the two
        // end-point offsets taken from a centre lowered by curveValue. Worked example facing right
        // with the player at the origin: sunrise (1,3,0) and sunset (10,0,0) give a midpoint of
        // (5.5,1.5,0) and a centre of (5.5,0.5,0), with offsets (-4.5,2.5,0) and (4.5,-0.5,0).
        // Sunset is appended after the loop, so the path ends exactly there even if float
        // accumulation skips ratio 1.
        float i = 0;
        // 循环计算小球在每一个时间点的位置，然后保存到一个列表中
        while (i <= useTime)
        {
            // 计算起点和终点的中点
            center = (sunrise + sunset) * 0.5f;
            // 中点往下移动curveValue的距离，使路径形成弧线
            center -= new Vector3(0, curveValue, 0);
            // 起点相对于中心点的向量
            riseRelCenter = sunrise - center;
            // 终点相对于中心点的向量
            setRelCenter = sunset - center;
            // 当前时间占总时长的比例（0——1）
            timeRatio = i / useTime;
            // 根据这两个向量做球面插值
            finalPos = Vector3.Slerp(riseRelCenter, setRelCenter, timeRatio);
            // 加上中心点得到小球在空间下实际的位置点
            finalPos = finalPos + center;
            // 将求出的点放入列表中
            pointList.Add(finalPos);
            // 更新时间，求下一个时间点的位置
            i += deltaTimeValue;
        }
        // 最后加上目标点
        pointList.Add(sunset);
        // 把路径点数组返回给调用者
        return pointList.ToArray();
    }
}
