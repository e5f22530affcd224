/*
 * Runs an office worker's day from randomized times. The worker goes to its born node at
 * GoWrokTime, a restaurant at lunch and supper, and the station after LeftWorkTime. Checks run
 * latest-first, and each later stage also sets the flags of earlier ones. That way, a worker
 * checked late skips stages it has missed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AIOfficeTask : AITask
{
	public bool isGoWork;

	public bool isLunch;

	public bool isSupper;

	public bool isLeft;

	public int GoWrokTime = 540;

	public int LunchTime = 660;

	public int SupperTime = 1080;

	public int LeftWorkTime = 1200;

	public AIOfficeTask(MoveAI ai) : base(ai)
	{
		// The base constructor has already run Reset, so these flags stick. A worker spawned
		// within 20 units of its born node skips both meals.
		if (Vector3.Distance(ai.bornNode.position, ai.LocalPosition) < 20f)
		{
			isSupper = true;
			isLunch = true;
		}
	}

	public override void SwichTaskState()
	{
		if (moveAI.state != MoveState.Arrive)
		{
			return;
		}
		// Leaving sets every flag, so no other one-shot branch can fire for the rest of the day.
		if (!isLeft && PlayerData.Instance.clock > LeftWorkTime)
		{
			moveAI.SetTartget(PeepsManager.Instance.Station);
			isLeft = true;
			isSupper = true;
			isLunch = true;
			isGoWork = true;
			return;
		}
		if (!isSupper && PlayerData.Instance.clock > SupperTime && PlayerData.Instance.clock <= LeftWorkTime)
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
			isSupper = true;
			isLunch = true;
			isGoWork = true;
			return;
		}
		if (!isLunch && PlayerData.Instance.clock > LunchTime && PlayerData.Instance.clock <= SupperTime)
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
			// Setting isGoWork routes later checks to the branch that walks the worker back to its
			// born node after eating.
			isLunch = true;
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
		// Room hours come from the room config keyed by the room code as a string; a "0" start or
		// end means none.
		Dictionary<string, string> roomInfo = TableManager.Instance.mRoomInfoConfig[GameManager.Instance.GetRoomCodeByRoomID(moveAI.bornNode.RoomID) + string.Empty];
		if (roomInfo == null || roomInfo["start"].Equals("0") || roomInfo["end"].Equals("0"))
		{
			hasHours = false;
		}
		// With a start of 540 this gives 500–559; without room hours it gives 480–599.
		GoWrokTime = hasHours ? (int.Parse(roomInfo["start"]) + UnityEngine.Random.Range(0, 60) - 40) : (480 + UnityEngine.Random.Range(0, 120));
		isGoWork = false;
		LunchTime = 660 + UnityEngine.Random.Range(0, 120);
		isLunch = false;
		SupperTime = 1020 + UnityEngine.Random.Range(0, 120);
		isSupper = false;
		// The cap at 1430 keeps leaving before the clock reaches 1440.
		LeftWorkTime = hasHours ? (int.Parse(roomInfo["end"]) + UnityEngine.Random.Range(0, 30)) : (1020 + UnityEngine.Random.Range(0, 150));
		if (LeftWorkTime > 1430)
		{
			LeftWorkTime = 1430;
		}
		isLeft = false;
	}
}
