/*
 * A track marker trigger. The first time a Player-tagged collider enters it, it tells its parent
 * which kind of marker was crossed, hides its own renderers and its children's, and becomes the
 * game controller's reset point. Re-enabling the object rearms it.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
	public CheckpointType checkpointType; //what type it is
	public int index;	
	[HideInInspector]	
    public bool isTriggered=false;
	Transform parent;
	GameController2 gameCtrl;
	MeshRenderer mr;

	void Start()
	{
		parent = transform.parent;
		GameObject main = GameObject.FindGameObjectWithTag("MAIN");
		gameCtrl = main.GetComponent<GameController2>();
		mr = GetComponent<MeshRenderer>();
	}

	/// <summary>
	/// On first activation this runs before Start, so mr is still unset and only the children are
	/// switched; the null check in MeshRendererEnableWithChild covers that.
	/// </summary>
	void OnEnable()
	{
		isTriggered = false;
		MeshRendererEnableWithChild(true);
	}
	
	void OnTriggerEnter(Collider other)
	{
		// isTriggered stops repeat entries from reporting the same marker twice.
		if(other.gameObject.tag == "Player" && !isTriggered)
		{
			switch(checkpointType)
			{
			case CheckpointType.StartLine:
				parent.SendMessage("StartLineTriggered");
				break;
			case CheckpointType.Checkpoint:
				parent.SendMessage("CheckpointTriggered");
				break;
			case CheckpointType.FinishLine:
				parent.SendMessage("FinishLineTriggered");
				break;
			}

			MeshRendererEnableWithChild(false);
			isTriggered = true;

			gameCtrl.SetResetPoint(transform);
		}
	}

	void MeshRendererEnableWithChild(bool enable)
	{
		if(mr)
			mr.enabled = enable;

		// Only direct children are visited, not deeper descendants.
		foreach(Transform tr in transform)
		{
			if(tr.GetComponent<MeshRenderer>())
				tr.GetComponent<MeshRenderer>().enabled = enable;
			
			if(tr.GetComponent<SpriteRenderer>())
				tr.GetComponent<SpriteRenderer>().enabled = enable;
		}
	}
}

public enum CheckpointType {
	StartLine,
	Checkpoint,
	FinishLine
}
