/*
 * Sends a visitor to 2–4 random visitor nodes, one per arrival. After that it keeps targeting the
 * station.
 */
using UnityEngine;

public class AIVisitor : AITask
{
	private int destination = 3;

	public AIVisitor(MoveAI ai) : base(ai)
	{
		destination = UnityEngine.Random.Range(2, 5);
	}

	public override void SwichTaskState()
	{
		if (moveAI.state != MoveState.Arrive)
		{
			return;
		}
		if (destination <= 0)
		{
			moveAI.SetTartget(PeepsManager.Instance.Station);
			return;
		}
		PropsNode visitorNode = GameManager.Instance.GetRandomVistorNode();
		if (visitorNode != null)
		{
			moveAI.SetTartget(visitorNode.position);
		}
		else
		{
			Debug.LogError("no vistorNode!");
			PropsNode randomNode = GameManager.Instance.GetRandomNode();
			// With no visitor node, the visitor goes 120–249 units along negative x from a random
			// node.
			int d = -UnityEngine.Random.Range(120, 250);
			moveAI.SetTartget(randomNode.position + new Vector3(d, 0f, 0f));
		}
		destination--;
	}

	public override void Reset()
	{
	}
}
