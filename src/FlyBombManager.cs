/*
 * Bombs every zombie on screen at once and keeps GameData.isFlyBombing true for bombTime seconds.
 * It finds colliders tagged ZombieBeAttack near the camera's x position and keeps only those
 * inside the viewport horizontally. It damages each zombie once, then starts a DOTween interval
 * that clears the flag. Init cancels any pending interval.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 飞弹（必杀）：全屏轰炸镜头内的所有僵尸。轰炸期间 GameData.isFlyBombing 为 true，主角不受伤害。
/// 普通类（SingletonBase），计时用 DOTween 的 Sequence。
/// </summary>
public class FlyBombManager : SingletonBase<FlyBombManager>
{
    private const float bombTime = 1f;          // 轰炸持续时间（无敌时间）
    private const float searchRadius = 60f;     // 在镜头中心附近找僵尸的半径，再按视口筛选
    private Sequence bombSequence;

    public void Init()
    {
        if (bombSequence != null)
        {
            bombSequence.Kill();
            bombSequence = null;
        }
        GameData.Instance.isFlyBombing = false;
    }

    public void Launch()
    {
        GameData.Instance.isFlyBombing = true;
        AudioManger.Instance.PlaySound(AudioManger.SoundName.FlyBomb);
        CameraFollow.Instance.Shake(0.5f, 0.5f, 0f);

        Camera mainCamera = CameraFollow.Instance.GetComponent<Camera>();
        Vector3 heroPos = PlayerController.Instance.transform.position;
        // The search centre uses the camera's x with the hero's y and z, so it follows what the
        // screen shows.
        Vector3 center = new Vector3(CameraFollow.Instance.transform.position.x, heroPos.y, heroPos.z);
        SceneParticleController.Instance.PlayParticle("FX_feidabaozha", center + new Vector3(0f, 3f, -3f), 1f);

        // 镜头内（视口 x 在 0..1 之间）的僵尸都被炸到
        List<ZombieObs> zombies = new List<ZombieObs>();
        Collider[] cols = Physics.OverlapSphere(center, searchRadius);
        for (int i = 0; i < cols.Length; i++)
        {
            if (!cols[i].CompareTag("ZombieBeAttack"))
            {
                continue;
            }
            // The tagged collider sits on a child, and the zombie script is on its parent.
            ZombieObs zombie = cols[i].transform.parent.GetComponent<ZombieObs>();
            // A zombie with several tagged colliders is counted only once.
            if (zombies.Contains(zombie))
            {
                continue;
            }
            float viewX = mainCamera.WorldToViewportPoint(zombie.transform.position).x;
            // Only viewport x is tested, so zombies above or below the screen still count.
            if (viewX >= 0f && viewX <= 1f)
            {
                zombies.Add(zombie);
            }
        }
        // Damage is dealt only after the search finishes.
        for (int i = 0; i < zombies.Count; i++)
        {
            zombies[i].BeFlyBombDamage();
        }

        // Killing the old sequence does not run its OnComplete, so a second launch keeps the
        // player invulnerable for a full new bombTime.
        if (bombSequence != null)
        {
            bombSequence.Kill();
        }
        bombSequence = DOTween.Sequence();
        bombSequence.AppendInterval(bombTime);
        bombSequence.OnComplete(() =>
        {
            GameData.Instance.isFlyBombing = false;
            bombSequence = null;
        });
    }
}
