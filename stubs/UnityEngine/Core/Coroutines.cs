// Stand-in of the Unity engine: coroutines and the things they wait on (yield instructions, AsyncOperation).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		float m_until = -1f;
		public float waitTime { get; set; }
		public WaitForSecondsRealtime(float time) { waitTime = time; }
		public override bool keepWaiting
		{
			get
			{
				if (m_until < 0f) m_until = Time.realtimeSinceStartup + waitTime;
				bool wait = Time.realtimeSinceStartup < m_until;
				if (!wait) m_until = -1f;
				return wait;
			}
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal string m_methodName;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal object m_wait;
		internal int m_frame;
		internal int m_phase;
		internal float m_until;
		internal long m_fixedStep;
		internal bool m_done;
		internal Coroutine() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		bool m_done;
		float m_progress;
		public virtual bool isDone { get { return m_done; } }
		public virtual float progress { get { return m_done ? 1f : m_progress; } }
		public bool allowSceneActivation { get; set; } = true;
		/// <summary>
		/// A handler added after MarkDone never runs here, while Unity calls it at once when the
		/// operation has already completed.
		/// </summary>
		public event Action<AsyncOperation> completed;

		// For subclasses and the loop: sets the progress shown while not done.
		protected internal void SetProgress(float value) { m_progress = value; }
		// For subclasses and the loop: marks the operation done and raises completed.
		protected internal void MarkDone()
		{
			if (m_done) return;
			m_done = true;
			m_progress = 1f;
			completed?.Invoke(this);
		}
	}
}
