/*
 * Keeps one pooled particle effect for the shield and a right-facing and a left-facing effect for
 * each of three attacks, all attached to this object, and turns them on and off by type. Awake
 * publishes the singleton, and Init must then run before any Show or Hide because it fills every
 * field; it relies on PlayerController and ParticleData already holding the selected model. Show
 * picks a variant by the current facing, while Hide picks by which variant is active.
 */
using UnityEngine;
using PathologicalGames;

public class PlayerParticleControllor : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; if several instances exist, the last one to wake is the one others reach.
	/// </summary>
	public static PlayerParticleControllor Instance;

	private SpawnPool particlePool;
	private Transform protectShieldTran;
	private Transform attack1Tran,attack1LeftTran;
	private Transform attack2Tran,attack2LeftTran;
	private Transform attack3Tran,attack3LeftTran;

	private ParticleSystem protectShieldPS;
	private ParticleSystem attack1PS,attack1LeftPS;
	private ParticleSystem attack2PS,attack2LeftPS;
	private ParticleSystem attack3PS,attack3LeftPS;





	void Awake ()
	{
		Instance = this;
	}


	public void Init()
	{
	
		// Looks up the pool named ParticlePool and spawns each effect by prefab name; each call
		// spawns a new set and replaces the references held.
		particlePool=PoolManager.Pools[ "ParticlePool" ];

		protectShieldTran=particlePool.Spawn("ATM3_HuDun");
		attack1Tran=particlePool.Spawn(ParticleData.Instance.GetAttack1(PlayerController.Instance.selectedModelType));
		attack2Tran=particlePool.Spawn(ParticleData.Instance.GetAttack2(PlayerController.Instance.selectedModelType));
		attack3Tran=particlePool.Spawn(ParticleData.Instance.GetAttack3(PlayerController.Instance.selectedModelType));

		// Left variants are found by appending _Left to the attack name, so a name X gives X_Left.
		attack1LeftTran=particlePool.Spawn(ParticleData.Instance.GetAttack1(PlayerController.Instance.selectedModelType)+"_Left");
		attack2LeftTran=particlePool.Spawn(ParticleData.Instance.GetAttack2(PlayerController.Instance.selectedModelType)+"_Left");
		attack3LeftTran=particlePool.Spawn(ParticleData.Instance.GetAttack3(PlayerController.Instance.selectedModelType)+"_Left");

		// Parenting to this object makes the effects follow it, and the zero local positions below
		// put them all on its origin.
		protectShieldTran.parent=this.transform;
		attack1Tran.parent=this.transform;
		attack2Tran.parent=this.transform;
		attack3Tran.parent=this.transform;
		attack1LeftTran.parent=this.transform;
		attack2LeftTran.parent=this.transform;
		attack3LeftTran.parent=this.transform;

		protectShieldTran.localPosition=Vector3.zero;
		attack1Tran.localPosition=Vector3.zero;
		attack2Tran.localPosition=Vector3.zero;
		attack3Tran.localPosition=Vector3.zero;
		attack1LeftTran.localPosition=Vector3.zero;
		attack2LeftTran.localPosition=Vector3.zero;
		attack3LeftTran.localPosition=Vector3.zero;

		protectShieldPS=protectShieldTran.GetComponent<ParticleSystem>();
		attack1PS=attack1Tran.GetComponent<ParticleSystem>();
		attack2PS=attack2Tran.GetComponent<ParticleSystem>();
		attack3PS=attack3Tran.GetComponent<ParticleSystem>();
		attack1LeftPS=attack1LeftTran.GetComponent<ParticleSystem>();
		attack2LeftPS=attack2LeftTran.GetComponent<ParticleSystem>();
		attack3LeftPS=attack3LeftTran.GetComponent<ParticleSystem>();
	}


	public void Show (PlayerParticleType particleType)
	{
		// Types without a case here are ignored.
		switch (particleType) {
		case PlayerParticleType.ProtectShield:
			protectShieldPS.gameObject.SetActive(true);
			protectShieldPS.Play();
			break;
		case PlayerParticleType.Attack1:
			// Facing is read at call time, so only the variant for the current direction is
			// played.
			if (PlayerController.Instance.curFaceDirection==FaceDirection.Right)
			{
				attack1PS.gameObject.SetActive(true);
				attack1PS.Play();
			}
			else
			{
				attack1LeftPS.gameObject.SetActive(true);
				attack1LeftPS.Play();
			}
			break;
		case PlayerParticleType.Attack2:
			if (PlayerController.Instance.curFaceDirection==FaceDirection.Right)
			{
				attack2PS.gameObject.SetActive(true);
				attack2PS.Play();
			}
			else
			{
				attack2LeftPS.gameObject.SetActive(true);
				attack2LeftPS.Play();
			}
			break;
		case PlayerParticleType.Attack3:
			if (PlayerController.Instance.curFaceDirection==FaceDirection.Right)
			{
				attack3PS.gameObject.SetActive(true);
				attack3PS.Play();
			}
			else
			{
				attack3LeftPS.gameObject.SetActive(true);
				attack3LeftPS.Play();
			}
			break;
		}
	}

	/// <summary>
	/// The instance that Show activated is stopped, even if the hero has turned since.
	/// </summary>
	public void Hide (PlayerParticleType particleType)
	{
		// The shield has one variant, so it is always stopped and disabled.
		switch (particleType) {
		case PlayerParticleType.ProtectShield:
			protectShieldPS.Stop();
			protectShieldPS.gameObject.SetActive(false);
			break;
		case PlayerParticleType.Attack1:
			// If the right variant is inactive, the left one is stopped and disabled whether or
			// not it was showing.
			if (attack1PS.gameObject.activeSelf)
			{
				attack1PS.Stop();
				attack1PS.gameObject.SetActive(false);
			}
			else
			{
				attack1LeftPS.Stop();
				attack1LeftPS.gameObject.SetActive(false);
			}
			break;
		case PlayerParticleType.Attack2:
			if (attack2PS.gameObject.activeSelf)
			{
				attack2PS.Stop();
				attack2PS.gameObject.SetActive(false);
			}
			else
			{
				attack2LeftPS.Stop();
				attack2LeftPS.gameObject.SetActive(false);
			}
			break;
		case PlayerParticleType.Attack3:
			if (attack3PS.gameObject.activeSelf)
			{
				attack3PS.Stop();
				attack3PS.gameObject.SetActive(false);
			}
			else
			{
				attack3LeftPS.Stop();
				attack3LeftPS.gameObject.SetActive(false);
			}
			break;
	}
	
	}
}
