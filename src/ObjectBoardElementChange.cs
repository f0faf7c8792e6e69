/*
 * Pairs an old and a new element id with a flag that starts false and, once set by setAsUsed,
 * cannot be cleared.
 */
using UnityEngine;
using Mono.Data.Sqlite;

public class ObjectBoardElementChange
{
	public int oldElementId;
	public int newElementId;
	private bool usedChange;
	
	public ObjectBoardElementChange(int oldElementId, int newElementId)
	{
		this.oldElementId = oldElementId;
		this.newElementId = newElementId;
		this.usedChange = false;
	}

	public void setAsUsed()
	{
		usedChange = true;
	}

	public bool isUsedChange()
	{
		return usedChange;
	}
}
