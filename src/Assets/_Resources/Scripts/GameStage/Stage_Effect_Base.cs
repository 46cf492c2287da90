using UnityEngine;

// An effect of the stage (a view under Resources/StageEffect); Gameplay_Stage runs Init at READY, Do every
// frame of play and End when the stage ends.
public class Stage_Effect_Base : MonoBehaviour
{
	public int value;

	public virtual void Init()
	{
		gameObject.SetActive(true);
	}

	public virtual void Do()
	{
	}

	public virtual void End()
	{
		Destroy(gameObject);
	}
}
