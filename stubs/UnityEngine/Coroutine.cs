// Stand-in for the Unity engine's coroutines and yield instructions. A coroutine runs at once up to
// its first yield; the host loop (UnityEngine.StandIn.Player) resumes it after Update, or at the end
// of the frame for WaitForEndOfFrame.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public class WaitForEndOfFrame : YieldInstruction { }


	public class AsyncOperation : YieldInstruction
	{
		public virtual bool isDone { get; internal set; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour m_owner;
		internal readonly IEnumerator m_root;
		internal readonly string m_method;
		readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		object m_waitingOn;
		float m_resumeTime;
		int m_yieldFrame;
		internal bool m_done;

		internal Coroutine(MonoBehaviour owner, IEnumerator root, string method)
		{
			m_owner = owner; m_root = root; m_method = method;
			m_stack.Push(root);
		}

		internal void Stop() { m_done = true; m_owner.m_coroutines.Remove(this); }

		internal bool WaitsForEndOfFrame => !m_done && m_waitingOn is WaitForEndOfFrame;

		/// <summary>Whether what it yielded is over, for a resume after Update of a later frame.</summary>
		internal bool Ready
		{
			get
			{
				if (m_done || m_yieldFrame == Time.frameCount) return false;
				switch (m_waitingOn)
				{
					case null: return true;
					case WaitForSeconds _: return Time.time >= m_resumeTime;
					case Coroutine c: return c.m_done;
					case AsyncOperation op: return op.isDone;
					default: return false;
				}
			}
		}

		internal void Resume()
		{
			m_waitingOn = null;
			while (!m_done && m_stack.Count > 0)
			{
				IEnumerator top = m_stack.Peek();
				if (!top.MoveNext())
				{
					m_stack.Pop();
					if (m_stack.Count == 0) { Stop(); }
					// A finished nested routine hands control back to its parent in the same frame.
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested && !(current is YieldInstruction))
				{
					if (nested == top) return;
					m_stack.Push(nested);
					// A nested routine that is a wait (CancellableWait) yields null while it waits.
					continue;
				}
				m_waitingOn = current;
				m_yieldFrame = Time.frameCount;
				if (current is WaitForSeconds w) m_resumeTime = Time.time + w.m_seconds;
				return;
			}
		}
	}
}
