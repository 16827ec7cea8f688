/*
 * Plays two sounds, then slides the skill 15 units along the player's facing over half a second at
 * constant speed and hides it when the move ends; each zombie hit collider it touches on the way
 * takes skill damage and knockback.
 */
using UnityEngine;
using DG.Tweening;

public class BaoQiangSkill3 : PlayerSkillBase
{



	public override void Show ()
	{
		AudioManger.Instance.PlaySound (AudioManger.SoundName.AotemanChudaiSkill1,0);
		AudioManger.Instance.PlaySound (AudioManger.SoundName.AotemanChudaiSkill1Sound,0.3f);

		base.Show ();




		if (PlayerController.Instance.curFaceDirection==FaceDirection.Right)
		{
			transform.rotation=Quaternion.Euler(new Vector3(0,0f,0f));
			transform.localPosition=new Vector3(0,3f,0f);
			// The target is computed from the world position after the local reset, so a start at
			// world x = 2 ends at x = 17.
			transform.DOMove(transform.position+new Vector3(15f,0f,0f),0.5f).SetEase(Ease.Linear).OnComplete(SkillEnd);
		}
		else
		{
			transform.rotation=Quaternion.Euler(new Vector3(0,180f,0f));
			transform.localPosition=new Vector3(0,3f,0f);
			transform.DOMove(transform.position+new Vector3(-15f,0f,0f),0.5f).SetEase(Ease.Linear).OnComplete(SkillEnd);
		}
	}

	void SkillEnd()
	{
		Hide ();
	}


	void OnTriggerEnter(Collider col)
	{
		if (col.CompareTag("ZombieBeAttack"))
		{
			ZombieObs zombie=col.transform.parent.GetComponent<ZombieObs>();
			if (zombie!=null)
			{
				zombie.BeAttack(realDamage,zombie.transform.position,isCriti,canAttackFlyZombie,BeAttackType.SkillAttack);
				AttackZombieBack(zombie);


			}
		}
	}
}
