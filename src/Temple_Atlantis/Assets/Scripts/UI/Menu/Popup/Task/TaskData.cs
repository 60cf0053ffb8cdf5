/*
 * Extends Mission with a numeric task id and a byte task type.
 */
using UnityEngine;
using DbMissions;

public class TaskData : Mission
{
	public int taskId;
	public byte taskType;
}
