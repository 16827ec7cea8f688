/*
 * Spawns one pooled skill effect for each skill of the selected model, keeps them hidden under
 * this object, and shows or hides them by slot. Init must run before ShowSkill or HideSkill,
 * because it fills the arrays they index; Awake only sets the static Instance. ShowSkill also
 * works out the cooldown passed to listeners, halving it for each active bonus.
 */
using UnityEngine;
using PathologicalGames;

public class PlayerSkillControllor : MonoBehaviour
{
    public static PlayerSkillControllor Instance;

    /// <summary>
    /// 角色技能特效预设
    /// </summary>
	public Transform[] playerSkillTran;

    public PlayerSkillBase[] playerSkillArr;

    /// <summary>
    /// 存放技能的对象
    /// </summary>
    private SpawnPool playerSkillPool;

    /// <summary>
    /// 选择的角色
    /// </summary>
    private int selectedModelId;

    private int[] thisModelSkillState;

    private bool isTryRole;

    void Awake()
    {
        Instance = this;
    }

	public void Init()
	{
		// Clearing the three events drops every listener added earlier, so listeners must
		// subscribe again after each Init.
		Skill1ShowEvent = null;
		Skill2ShowEvent = null;
		Skill3ShowEvent = null;

        //初始化两个参数
        selectedModelId = PlayerData.Instance.GetSelectedModel();
        string thisModelPath = ModelData.Instance.GetPrefabName(selectedModelId);
        thisModelSkillState = PlayerData.Instance.GetSkillStateByModel(selectedModelId);
		//当前使用的快速冲锋型可可试炼角色
        if (PlayerData.Instance.GetCurrentChallengeLevel() == 3 && IDTool.GetModelType(selectedModelId) == 5 && IDTool.GetModelLevel(selectedModelId) == 10)
        {
            // Trial mode holds only on challenge level 3 with a model of type 5 and level 10, and
            // it changes the id each skill is initialised with.
            isTryRole = true;
        }
        else
        {
            isTryRole = false;
        }

		playerSkillPool = PoolManager.Pools["PlayerSkillPool"];

        int len = thisModelSkillState.Length;

        playerSkillTran = new Transform[len];
		playerSkillArr = new PlayerSkillBase[len];

        for (int i = 0; i < len; i++)
        {
            //产生特效
			playerSkillTran[i] = playerSkillPool.Spawn(SkillData.Instance.GetPrefabName(thisModelSkillState[i]));
            // Each effect is parented to this object 3 units above it and stays inactive until
            // shown.
            playerSkillTran[i].parent = transform;
            playerSkillTran[i].localPosition = new Vector3(0,3,0);
            playerSkillTran[i].gameObject.SetActive(false);

			playerSkillArr[i] = playerSkillTran[i].GetComponent<PlayerSkillBase>();
            //初始化
            if (isTryRole)
            {
                // The trial id is the model type of the skill id times 100 plus that skill's
                // maximum level: type 3 with maximum level 10 gives 310.
                playerSkillArr[i].Init(IDTool.GetModelType(thisModelSkillState[i]) * 100 + SkillData.Instance.GetMaxLevel(thisModelSkillState[i]));
            }
            else
            {
                playerSkillArr[i].Init(thisModelSkillState[i]);
            }
            
        }


        

	}

    /// <summary>
    /// 显示技能
    /// </summary>
    public void ShowSkill(PlayerSkillType skillType)
    {
        // The enum value is used directly as the array index, so it must be below the selected
        // model's skill count.
        int SkillTypeToInt = (int)skillType;

        playerSkillArr[SkillTypeToInt].DelayShow();

        float CDTime = playerSkillArr[SkillTypeToInt].CDTime;
		
		//永久减能量CD
		if (PlayerData.Instance.GetForeverEnergyIncrease() == 1)
		{
			CDTime *= 0.5f;
		}

		// The two halvings stack: a 10 second cooldown with both the permanent bonus and the
		// violent state becomes 2.5 seconds.
		if (GameData.Instance.isViolentState)
		{
			CDTime *= 0.5f;
		}

        // Only Skill1 to Skill3 raise an event; other values still show the skill but notify no
        // one, and a slot with no listener is skipped.
        switch (skillType)
        {
            case PlayerSkillType.Skill1:
                if (Skill1ShowEvent != null)
                    Skill1ShowEvent(CDTime);
                break;
            case PlayerSkillType.Skill2:
                if (Skill2ShowEvent != null)
                    Skill2ShowEvent(CDTime);
                break;
            case PlayerSkillType.Skill3:
                if (Skill3ShowEvent != null)
                    Skill3ShowEvent(CDTime);
                break;
        }
    }


    public void HideSkill(PlayerSkillType skillType)
    {
        int SkillTypeToInt = (int)skillType;
        playerSkillArr[SkillTypeToInt].Hide();
    }

    public delegate void ShowSkillHandle(float curNum);

    public event ShowSkillHandle Skill1ShowEvent;
    public event ShowSkillHandle Skill2ShowEvent;
    public event ShowSkillHandle Skill3ShowEvent;
}
