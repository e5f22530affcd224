/*
 * Steers a hotel guest through a day on PlayerData.Instance.clock, acting only when the guest has
 * arrived at its last target. Each check runs its branches in order and takes the first that
 * matches. After SleepTime the guest heads to its born node once. After goHomeTime it heads to its
 * hotel seat, or to the station when the room has no seat. After wakeUpTime it heads to the
 * station or to restaurants. The flags make each one-shot move fire once until Reset draws new
 * times.
 */
using System;
using UnityEngine;

public class AIHotelTask : AITask
{
	public bool isSleep;

	public bool isWakeUp;

	public bool isGoHome;

	public int SleepTime = 1380;

	public int wakeUpTime = 480;

	public int goHomeTime = 1020;

	public AIHotelTask(MoveAI ai) : base(ai)
	{
		// Base Update adds 0–4 to this, so a hotel guest is checked every 30–34 seconds.
		TimeDiff = 30;
	}

	public override void SwichTaskState()
	{
		if (moveAI.state != MoveState.Arrive)
		{
			return;
		}
		if (SleepTime < 1440 && !isSleep && PlayerData.Instance.clock > SleepTime)
		{
			moveAI.SetTartget(moveAI.bornNode.position);
			isSleep = true;
		}
		else if (!isGoHome && PlayerData.Instance.clock > goHomeTime)
		{
			PropsNode hotelSeat = GameManager.Instance.GetHotelSeatbyRoomId(moveAI.bornNode.RoomID);
			if (hotelSeat != null)
			{
				moveAI.SetTartget(hotelSeat.position);
				isGoHome = true;
			}
			else
			{
				moveAI.SetTartget(PeepsManager.Instance.Station);
				isGoHome = true;
			}
		}
		else if (!isWakeUp && PlayerData.Instance.clock > wakeUpTime && PlayerData.Instance.clock < goHomeTime)
		{
			// Range(0, 2) on ints yields 0 or 1, a coin flip. The restaurant path leaves isWakeUp
			// false, so the guest keeps picking restaurants until the flip sends it to the
			// station.
			if (UnityEngine.Random.Range(0, 2) == 1)
			{
				moveAI.SetTartget(PeepsManager.Instance.Station);
				isWakeUp = true;
			}
			else
			{
				PropsNode restaurantNode = GameManager.Instance.GetRandomRestaurantNode();
				if (restaurantNode != null)
				{
					moveAI.SetTartget(restaurantNode.position);
				}
				else
				{
					moveAI.SetTartget(PeepsManager.Instance.Station);
					isWakeUp = true;
				}
			}
		}
		else if (PlayerData.Instance.clock < goHomeTime && PlayerData.Instance.clock > wakeUpTime && Vector3.Distance(moveAI.LocalPosition, PeepsManager.Instance.Station) < 50f)
		{
			moveAI.SetTartget(PeepsManager.Instance.Station);
		}
		else if (PlayerData.Instance.clock > goHomeTime && PlayerData.Instance.clock < 1440)
		{
			PropsNode hotelSeat = GameManager.Instance.GetHotelSeatbyRoomId(moveAI.bornNode.RoomID);
			if (hotelSeat != null)
			{
				moveAI.SetTartget(hotelSeat.position);
			}
			else
			{
				moveAI.SetTartget(PeepsManager.Instance.Station);
			}
		}
	}

	public override void Reset()
	{
		wakeUpTime = 420 + UnityEngine.Random.Range(0, 120);
		isWakeUp = false;
		goHomeTime = 1020 + UnityEngine.Random.Range(0, 180);
		isGoHome = false;
		// Gives 1320–1439.
		SleepTime = 1380 + UnityEngine.Random.Range(0, 120) - 60;
		isSleep = false;
		if (SleepTime > 1440)
		{
			SleepTime -= 1440;
		}
	}
}
