/*
 * Holds a road piece's start, end and trigger-area markers; on Awake, which also runs in the
 * editor, it deactivates each listed particle object and skips null entries.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class RoadBase : MonoBehaviour {

    public Transform StartPostion;  // 道路起点位置
    public Transform EndPostion;    // 道路终点位置

    public Transform EnterCollider; // 进入区域
    public Transform LeaveCollider; // 离开区域
    public Transform CenterCollider;// 中间区域

	public List<ParticleSystem> roadPS = new List<ParticleSystem>();

	void Awake()
	{
		for (int i = 0; i < roadPS.Count; i++) 
		{
			if(roadPS[i])
			{
				roadPS[i].gameObject.SetActive(false);
			}
		}
	}
}
