/*
 * Tracks one run through the Checkpoint children of this object, which report to it by
 * SendMessage. The start line recounts and resets progress. Each checkpoint lowers the remaining
 * count and reports progress as "n /total". The finish line stays inactive until every checkpoint
 * is crossed, then reports and disables the whole set. With showOnlyNearCheckpoint, checkpoints
 * start hidden and are revealed one at a time in child order.
 */
using UnityEngine;
 
public class Checkpoints : MonoBehaviour
{
	public bool showOnlyNearCheckpoint;
	private int checkpointsCount;
	private GameObject finish;
	private GameController2 gameCtrl;
	private GUIController guiCtrl;
	private int allCheckpointsCount;
	private int curCheckpointsIndex;
	private Transform[] checkpoints;

	void Start()
	{
		GameObject main = GameObject.FindGameObjectWithTag("MAIN");
		gameCtrl = main.GetComponent<GameController2>();
		guiCtrl = main.GetComponent<GUIController>();    
	}

	public void RecalcCpCount()
	{
		checkpointsCount = 0;
		curCheckpointsIndex=0;
		foreach(Transform child in transform)
		{
			if(child.gameObject.GetComponent<Checkpoint>())
			{
				if(child.gameObject.GetComponent<Checkpoint>().checkpointType==CheckpointType.Checkpoint)
					checkpointsCount++;
				else if(child.gameObject.GetComponent<Checkpoint>().checkpointType==CheckpointType.FinishLine) 
				{
					finish = child.gameObject;
					finish.SetActive(false);
				}
			}
		}

		// The finish line counts toward the total. With 3 checkpoints the counter shows "0 /4",
		// and the finish reports "4 /4".
		allCheckpointsCount = checkpointsCount+1;

		guiCtrl.ShowCPCounter(curCheckpointsIndex.ToString()+" /"+allCheckpointsCount.ToString());

		if(showOnlyNearCheckpoint)
		{
			int index=0;
			checkpoints = new Transform[checkpointsCount];
			foreach(Transform child in transform)
			{
				if(child.gameObject.GetComponent<Checkpoint>())
				{
					if(child.gameObject.GetComponent<Checkpoint>().checkpointType==CheckpointType.Checkpoint)
					{
						// The array follows hierarchy order, which becomes the order in which
						// checkpoints are revealed.
						checkpoints[index++] = child;
						child.gameObject.SetActive(false);
					}
				}
			}	
		}
	}

	void StartLineTriggered()
	{
		RecalcCpCount();

		if(checkpointsCount==0)
		{
			// With no checkpoints the finish line opens straight away.
			finish.SetActive(true);
		}
		else if(showOnlyNearCheckpoint)
		{
			checkpoints[0].gameObject.SetActive(true);
		}             
	}
	
	void CheckpointTriggered()
	{
		checkpointsCount-=1;

		gameCtrl.CheckpointTriggered((++curCheckpointsIndex).ToString()+" /"+allCheckpointsCount.ToString());
		
		if(checkpointsCount==0)
		{
			finish.SetActive(true);
		}
		else if(showOnlyNearCheckpoint)
		{
			// With 3 checkpoints, the first crossing reveals checkpoints[1] and the second reveals
			// checkpoints[2]. The third takes the finish branch, so the index never passes the
			// array's end.
			checkpoints[curCheckpointsIndex].gameObject.SetActive(true);
		}
	}
	
	void FinishLineTriggered()
	{	
		gameCtrl.FinishLineTriggered((++curCheckpointsIndex).ToString()+" /"+allCheckpointsCount.ToString());
		// Deactivating the parent also hides every child. Reactivating later runs each
		// Checkpoint's OnEnable, which rearms it.
		gameObject.SetActive(false);
	}

	void RivalFinishLineTriggered()
	{
		gameCtrl.RivalWin();
	}
}
