// Stand-in for Unity's coroutine types: Coroutine, YieldInstruction, WaitForSeconds (game time), WaitForEndOfFrame,
// WaitForFixedUpdate, CustomYieldInstruction, WaitWhile, WaitUntil, AsyncOperation and ResourceRequest.
// EngineWorld runs the coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal bool m_Done;
		internal bool m_Nested;               // started by yielding an IEnumerator: stops with its parent
		internal EngineWorld.Wait m_Wait;
		internal float m_WaitUntil;
		internal int m_WaitFrame;
		internal Coroutine m_WaitRoutine;
		internal AsyncOperation m_WaitOperation;

		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	// an IEnumerator: the engine runs it as a nested coroutine that ends when keepWaiting is false
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;
		public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting { get { return m_Predicate(); } }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;
		public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting { get { return !m_Predicate(); } }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_IsDone;
		internal float m_Progress;
		internal bool m_AllowSceneActivation = true;

		public bool isDone { get { return m_IsDone; } }
		public float progress { get { return m_Progress; } }
		public int priority { get; set; }
		public bool allowSceneActivation { get { return m_AllowSceneActivation; } set { m_AllowSceneActivation = value; } }
		public event Action<AsyncOperation> completed;

		internal void Complete()
		{
			m_IsDone = true;
			m_Progress = 1f;
			Action<AsyncOperation> cb = completed;
			if (cb != null) cb(this);
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object m_Asset;
		public Object asset { get { return m_Asset; } }
	}
}
