// Stand-in for UnityEngine.MonoBehaviour (base of game scripts: coroutines, Invoke/InvokeRepeating, print; the
// messages Awake/Start/Update... are found by name and called by EngineWorld) and the SendMessageOptions enum.
using System.Collections;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public class MonoBehaviour : Behaviour
	{
		// engine bookkeeping (not copied by Instantiate)
		internal bool m_Awoken;
		internal bool m_Started;
		internal bool m_EnabledCalled;   // OnEnable delivered and no OnDisable since
		internal bool m_Registered;


		public Coroutine StartCoroutine(IEnumerator routine) { return EngineWorld.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = EngineWorld.CallByName(this, methodName, value, true) as IEnumerator;
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return EngineWorld.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(IEnumerator routine) { EngineWorld.StopCoroutines(this, c => c.m_Routine == routine); }
		public void StopCoroutine(Coroutine routine) { EngineWorld.StopCoroutines(this, c => c == routine); }
		public void StopCoroutine(string methodName) { EngineWorld.StopCoroutines(this, c => c.m_MethodName == methodName); }
		public void StopAllCoroutines() { EngineWorld.StopCoroutines(this, c => true); }

		public void Invoke(string methodName, float time) { EngineWorld.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineWorld.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { EngineWorld.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { EngineWorld.CancelInvoke(this, methodName); }
		public bool IsInvoking() { return EngineWorld.IsInvoking(this, null); }
		public bool IsInvoking(string methodName) { return EngineWorld.IsInvoking(this, methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}
