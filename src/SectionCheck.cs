/*
 * Reacts to this object's trigger touching road group markers, telling the section manager to
 * recycle, create or flag sections relative to the one touched.
 */
using UnityEngine;

public class SectionCheck : MonoBehaviour
{
	private ZombieSection sectionScr;
	private int tableIndex;

	void OnTriggerEnter(Collider col)
	{
		if (col.CompareTag("RoadGroupStart"))
		{
			sectionScr=col.transform.parent.parent.GetComponent<ZombieSection>();
			// Entering section n recycles n-2 unless it is already recycled, then passes n-1 to
			// AddxMinById; entering 5 recycles 3 and passes 4.
			tableIndex=sectionScr.GetTableIndex()-2;
				//回收两组之前的片段
			if (!CreateSectionManager.Instance.CheckSectionRecycleById(tableIndex))
			{
				CreateSectionManager.Instance.RecycleRoadGroupById(tableIndex);
			}

			tableIndex=sectionScr.GetTableIndex()-1;
			CreateSectionManager.Instance.AddxMinById(tableIndex);

		}
		else if (col.CompareTag("RoadGroupEnd"))
		{
			sectionScr=col.transform.parent.parent.GetComponent<ZombieSection>();
			// Reaching the end of n creates the next section unless n+2 already exists.
			tableIndex=sectionScr.GetTableIndex()+2;
			if (!CreateSectionManager.Instance.CheckSectionCreateById(tableIndex))
			{
				CreateSectionManager.Instance.CreateNextSection();
			}
		}
		else if (col.CompareTag("RoadGroupCenter"))
		{
			sectionScr=col.transform.parent.parent.GetComponent<ZombieSection>();
			CreateSectionManager.Instance.ActiveRoadFlagById(sectionScr.GetTableIndex());
			CreateSectionManager.Instance.ShowBossComingById(sectionScr.GetTableIndex());



		}
	}
}
