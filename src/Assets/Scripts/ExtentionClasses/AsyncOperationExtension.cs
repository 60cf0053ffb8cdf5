using System.Collections;
using UnityEngine;

public static class AsyncOperationExtension
{
	// runs the routine on the scheduler, so it goes on after the caller's screen is closed
	public static Coroutine StartCoroutine(IEnumerator routine)
	{
		return SingletonMonoBehaviour<Scheduler>.Instance.StartCoroutine(routine);
	}
}
