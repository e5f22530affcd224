/*
 * Base agent schedule. Update counts frame time and calls SwichTaskState after a random interval.
 * The constructor calls the overridable Reset so subclasses start with their drawn times.
 */
using System;
using UnityEngine;

public class AITask
{
	private float tickTime;

	public MoveAI moveAI;

	/// <summary>
	/// Starts at 1, so the first check comes after about one second.
	/// </summary>
	private float DiffCheckStateTime = 1f;

	public int TimeDiff = 5;

	public AITask(MoveAI ai)
	{
		moveAI = ai;
		Reset();
	}

	public void Update()
	{
		tickTime += Time.deltaTime;
		if (tickTime > DiffCheckStateTime)
		{
			tickTime = 0f;
			// Integer Range(0, 5) adds 0–4 seconds, so agents checked together drift apart.
			DiffCheckStateTime = TimeDiff + UnityEngine.Random.Range(0, 5);
			SwichTaskState();
		}
	}

	public virtual void SwichTaskState()
	{
	}

	public virtual void Reset()
	{
	}
}
