/*
 * A cast skill that moves from its current local spot to 20 units ahead of the player at height 3
 * over one second, then hides; zombies it touches are damaged and knocked back. Init hooks the
 * game's pause event so the move tween freezes and resumes with the game, and Show clears any
 * earlier tween before reusing the object.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class HuaXiaoLeiSkill1 : PlayerSkillBase
{

	/// <summary>
	/// 技能特效
	/// </summary>
	public ParticleSystem skillPS;
	private Transform psTran;

	/// <summary>
	/// 僵尸
	/// </summary>
	private ZombieObs zombie;

	private Vector3 startPos,endPos;





	/// <summary>
	/// 初始化
	/// </summary>
	/// <param name="skillid">Skillid.</param>
	public override void Init(int skillid)
	{
		base.Init(skillid);

		// Removing before adding keeps a single subscription when Init runs more than once.
		GameData.Instance.IsPauseChangeEvent -= PauseEvent;
		GameData.Instance.IsPauseChangeEvent += PauseEvent;

		psTran=skillPS.transform;

		
	}





	/// <summary>
	/// 游戏特效显示
	/// </summary>
	public override void Show ()
	{
		AudioManger.Instance.PlaySound (AudioManger.SoundName.AotemanMotherSkill2,0);
		AudioManger.Instance.PlaySound (AudioManger.SoundName.AotemanMotherSkill2Sound,0.3f);

		DOTween.Kill (this.transform, false);
		base.Show ();



		startPos=new Vector3(0f,3f,0f);			//开始时特效的初始化位置




		if (PlayerController.Instance.curFaceDirection==FaceDirection.Right)
		{
			endPos=new Vector3(20f,3f,0f);
			psTran.localEulerAngles=Vector3.zero;

		}
		else
		{
			endPos=new Vector3(-20f,3f,0f);
			// Rotating the effect 180 degrees about Z mirrors it to face left.
			psTran.localEulerAngles=new Vector3(0,0f,180f);
		}

		StartCoroutine("IEShowSkill");

	}


	/// <summary>
	/// 显示技能的效果
	/// </summary>
	/// <returns>The show skill.</returns>
	IEnumerator IEShowSkill()
	{
		transform.DOLocalMove(endPos,1f);
		// The wait matches the tween's one-second length, so hiding follows the arrival at endPos.
		yield return new WaitForSeconds(1f);
		SkillEnd();

	}



	
	void OnTriggerEnter(Collider col)
	{
		if (col.CompareTag("ZombieBeAttack"))
		{
			zombie=col.transform.parent.GetComponent<ZombieObs>();
			if (zombie!=null)
			{
				// The hit point is set 3 units ahead of the skill, in the direction it was cast.
				zombie.BeAttack(realDamage,this.transform.position+new Vector3(faceRight?3f:-3f,0f,0f),isCriti,canAttackFlyZombie,BeAttackType.SkillAttack);
				AttackZombieBack(zombie);

			}
		}
	}

	void PauseEvent(bool ispause)
	{
		if (ispause)
		{
			DOTween.Pause(transform);
		}
		else
		{
			DOTween.Play(transform);
		}
	}



	void SkillEnd()
	{
		this.Hide();
	}

}
