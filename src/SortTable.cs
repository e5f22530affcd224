/*
 * Replaces UITable sorting: with Custom sorting, children are ordered by their names read as
 * integers, ascending, or descending when reverse is set. In other modes this override leaves the
 * list unsorted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SortTable : UITable
{
	public bool reverse;
	protected override void Sort (List<Transform> list)
	{
		if(sorting == Sorting.Custom)
		{
			list.Sort(SortByName);
		}
	}
	
	int SortByName(Transform a,Transform b)
	{	
		int aX = 0;
		// Names that do not parse count as 0. Example: "10" and "2" order as 2, 10, whereas string
		// order would put "10" first.
		int.TryParse(a.name,out aX );
		int bX = 0;
		int.TryParse(b.name,out bX);
		if(reverse)
		{
			return bX - aX;
		}
		else
		{
			return aX - bX;
		}
	}
}
