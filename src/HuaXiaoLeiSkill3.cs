/*
 * Throws a bomb along a curved path that starts just above and ahead of the player and lands ten
 * units away in the facing direction, then explodes it. Show sets the two endpoints, builds the
 * path points with CalculatePath and starts a DOTween path tween. HurtAroundZombie, the explosion,
 * runs when that tween completes, or earlier if the trigger touches a zombie. It damages colliders
 * tagged ZombieBeAttack within effectRadius whose parent carries a ZombieObs. PauseEvent,
 * registered in Init, pauses and resumes the tween with the game's pause flag.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class HuaXiaoLeiSkill3 : PlayerSkillBase
{
    public Transform bombTrans;

    float useTime = 0.5f;
    Vector3[] pathPoints;
    float effectRadius = 8;//伤害范围半径

    ZombieObs zombie;

    //绘制曲线
    float timeRatio = 0;
    Vector3 sunrise, sunset, center; //日出点、日落点、中心点
    Vector3 riseRelCenter, setRelCenter;      //日出点、日落点相对于中心点
    float curveValue = 1f;                        //曲线弯曲弧度
    Vector3 finalPos;

    int pointCount = 10;
    List<Vector3> pointList = new List<Vector3>();
    float deltaTimeValue = 0.1f;

    public override void Init(int skillid)
    {
        base.Init(skillid);
        // Removing the handler before adding it keeps it registered once even when Init runs
        // again.
        GameData.Instance.IsPauseChangeEvent -= PauseEvent;
        GameData.Instance.IsPauseChangeEvent += PauseEvent;
    }

    public override void Show()
    {
        AudioManger.Instance.PlaySound(AudioManger.SoundName.AotemanMotherSkill1, 0);
        base.Show();
        bombTrans.gameObject.SetActive(true);
        if (PlayerController.Instance.curFaceDirection == FaceDirection.Right)
        {
            sunrise = PlayerController.Instance.transform.position + new Vector3(1, 3, 0);
            sunset = PlayerController.Instance.transform.position + new Vector3(10, 0, 0);
        } else
        {
            sunrise = PlayerController.Instance.transform.position + new Vector3(-1, 3, 0);
            sunset = PlayerController.Instance.transform.position + new Vector3(-10, 0, 0);
        }
        // This world position replaces the local position set by base.Show, so the path begins
        // where the object already stands.
        this.transform.position = sunrise;

        pathPoints = CalculatePath();
        // The tween runs on fixed updates with a linear ease over useTime (0.5 s), and its
        // completion fires the explosion.
        this.transform.DOPath(pathPoints, useTime, PathType.CatmullRom, PathMode.TopDown2D, 10, Color.red).SetUpdate(UpdateType.Fixed).SetEase(Ease.Linear).OnComplete(HurtAroundZombie);
        // Adds 90 degrees about local Z over the same 0.5 s, so the bomb's spin ends as the flight
        // does.
        bombTrans.DOLocalRotate(new Vector3(0, 0, 90), useTime, RotateMode.LocalAxisAdd);
    }

    void HurtAroundZombie()
    {
        AudioManger.Instance.PlaySound(AudioManger.SoundName.AotemanMotherSkill1Sound, 0);
        // Stops the path tween, so an explosion fired early by OnTriggerEnter leaves the object
        // where the hit happened.
        this.transform.DOKill();
        bombTrans.gameObject.SetActive(false);
        SceneParticleController.Instance.PlayParticle("FX_feidabaozha", this.transform.position + new Vector3(0, 0, -3), 1, null);
        Collider[] cols = Physics.OverlapSphere(this.transform.position, effectRadius); //effectRadius 就是你想做的爆炸半径
        for (int i = 0; i < cols.Length; ++i)
        {
            if (!cols[i].CompareTag("ZombieBeAttack"))//检查 物体自身的tag是否是你想做爆炸效果的对象。 不是就下一个
            {
                continue;
            }
            // 在爆炸半径内，并且 tag是你想要的效果
            if ((zombie = cols[i].transform.parent.GetComponent<ZombieObs>()) != null)
            {
                // The tagged collider sits on a child object, so the ZombieObs is looked up on its
                // parent.
                zombie.BeAttack(realDamage, zombie.transform.position, isCriti, canAttackFlyZombie, BeAttackType.SkillAttack);
                AttackZombieBack(zombie);
            }
        }
        CameraFollow.Instance.Shake(0.2f, 0.5f, 0);
        Hide();
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("ZombieBeAttack"))
        {
            // Touching a zombie in flight detonates at once instead of waiting for the path to
            // end.
            HurtAroundZombie();
        }
    }

    private void PauseEvent(bool ispause)
    {
        if (ispause)
            this.transform.DOPause();
        else
            this.transform.DOPlay();
    }

    Vector3[] CalculatePath()
    {
        pointList.Clear();

        // With useTime 0.5 and pointCount 10 the step is 0.05, so timeRatio advances by 0.1 per
        // sample.
        deltaTimeValue = useTime / pointCount;
        for (float deltaTimeTemp = 0; deltaTimeTemp <= useTime; deltaTimeTemp += deltaTimeValue)
        {
            center = (sunrise + sunset) * 0.5f; //找出中心点
            // Facing right with the player at p: sunrise is p+(1,3,0), sunset is p+(10,0,0), the
            // midpoint is p+(5.5,1.5,0) and the centre becomes p+(5.5,0.5,0). This gives offsets
            // (-4.5,2.5,0) and (4.5,-0.5,0).
            center -= new Vector3(0, curveValue, 0); //(为了做出曲线的样式)中心点向下偏移一个位置
            riseRelCenter = sunrise - center;
            setRelCenter = sunset - center; //找出日出点、日落点相对于中心点的位置
            timeRatio = deltaTimeTemp / useTime;
            // Slerp turns the offset's direction and blends its length, so the points sweep an arc
            // around the centre rather than a straight chord.
            finalPos = Vector3.Slerp(riseRelCenter, setRelCenter, timeRatio);//插值运算
            finalPos += center; //在加上最初的偏移量，计算出下一个点的位置
            pointList.Add(finalPos);
        }
        // Appending sunset makes the path end exactly at the landing point, whatever the float
        // loop's last sample was.
        pointList.Add(sunset);

        return pointList.ToArray();
    }
}
