using System;
using System.Collections.Generic;
using UnityEngine;

public class AIOfficeTask : AITask
{
	public bool isGoWork;

	public bool isLuanch;

	public bool isSuper;

	public bool isLeft;

	public int GoWrokTime = 540;

	public int LuanchTime = 660;

	public int SuperTime = 1080;

	public int LeftWorkTime = 1200;

	public AIOfficeTask(MoveAI ai) : base(ai)
	{
		// This body runs after the base constructor's Reset, so these flags survive it. A worker
		// spawned at its seat skips lunch and dinner.
		if (Vector3.Distance(ai.bornNode.position, ai.LocalPosition) < 20f)
		{
			isSuper = true;
			isLuanch = true;
		}
	}

	public override void SwichTaskState()
	{
		if (moveAI.state != MoveState.Arrive)
		{
			return;
		}
		// Later phases are checked first. Each one also sets the flags of the earlier phases, so a
		// missed phase never fires late.
		if (!isLeft && PlayerData.Instance.clock > LeftWorkTime)
		{
			moveAI.SetTartget(PeepsManager.Instance.Station);
			isLeft = true;
			isSuper = true;
			isLuanch = true;
			isGoWork = true;
			return;
		}
		if (!isSuper && PlayerData.Instance.clock > SuperTime && PlayerData.Instance.clock <= LeftWorkTime)
		{
			PropsNode restaurantNode = GameManager.Instance.GetRandomRestaurantNode();
			if (restaurantNode != null)
			{
				moveAI.SetTartget(restaurantNode.position);
			}
			else
			{
				moveAI.SetTartget(PeepsManager.Instance.Station);
				Debug.LogError("no restaurant!");
			}
			isSuper = true;
			isLuanch = true;
			isGoWork = true;
			return;
		}
		if (!isLuanch && PlayerData.Instance.clock > LuanchTime && PlayerData.Instance.clock <= SuperTime)
		{
			PropsNode restaurantNode = GameManager.Instance.GetRandomRestaurantNode();
			if (restaurantNode != null)
			{
				moveAI.SetTartget(restaurantNode.position);
			}
			else
			{
				moveAI.SetTartget(PeepsManager.Instance.Station);
				Debug.LogError("no restaurant!");
			}
			isLuanch = true;
			isGoWork = true;
			return;
		}
		if (!isGoWork && PlayerData.Instance.clock > GoWrokTime)
		{
			moveAI.SetTartget(moveAI.bornNode.position);
			isGoWork = true;
		}
		else if (PlayerData.Instance.clock > GoWrokTime && PlayerData.Instance.clock < LeftWorkTime && Vector3.Distance(moveAI.bornNode.position, moveAI.LocalPosition) > 5f)
		{
			moveAI.SetTartget(moveAI.bornNode.position);
		}
	}

	public override void Reset()
	{
		bool hasHours = true;
		Dictionary<string, string> roomInfo = TableManager.Instance.mRoomInfoConfig[GameManager.Instance.GetRoomCodeByRoomID(moveAI.bornNode.RoomID) + string.Empty];
		// A "0" start or end means the room has no configured hours, so the random defaults apply.
		if (roomInfo == null || roomInfo["start"].Equals("0") || roomInfo["end"].Equals("0"))
		{
			hasHours = false;
		}
		// A configured start of 540 gives 500 to 559. Without one, the range is 480 to 599.
		GoWrokTime = hasHours ? (int.Parse(roomInfo["start"]) + UnityEngine.Random.Range(0, 60) - 40) : (480 + UnityEngine.Random.Range(0, 120));
		isGoWork = false;
		LuanchTime = 660 + UnityEngine.Random.Range(0, 120);
		isLuanch = false;
		SuperTime = 1020 + UnityEngine.Random.Range(0, 120);
		isSuper = false;
		LeftWorkTime = hasHours ? (int.Parse(roomInfo["end"]) + UnityEngine.Random.Range(0, 30)) : (1020 + UnityEngine.Random.Range(0, 150));
		// Caps departure ten below the 1440 bound the clock is compared against.
		if (LeftWorkTime > 1430)
		{
			LeftWorkTime = 1430;
		}
		isLeft = false;
	}
}
