// Stand-in of the Unity engine API: MonoBehaviour (Invoke, coroutines) and the yield instructions.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal EngineHost.Messages msgs;

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineHost.invokes.Add(new EngineHost.Invocation { owner = this, method = methodName, due = Time.time + time, rate = repeatRate });
		}

		public void CancelInvoke() { EngineHost.invokes.RemoveAll(i => i.owner == (object)this); }

		public void CancelInvoke(string methodName) { EngineHost.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName); }

		public bool IsInvoking(string methodName) { return EngineHost.invokes.Exists(i => i.owner == (object)this && i.method == methodName); }

		/// <summary>Runs to the first yield now, then on in the frames after Update.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = this };
			co.stack.Push(routine);
			EngineHost.Step(co);
			if (!co.done) EngineHost.coroutines.Add(co);
			return co;
		}

		/// <summary>
		/// Only the Coroutine form exists here; Unity can also stop a coroutine by method name or
		/// by IEnumerator, and can start one by method name.
		/// </summary>
		public void StopCoroutine(Coroutine co) { if (co != null) co.done = true; }

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in EngineHost.coroutines)
				if (co.owner == (object)this) co.done = true;
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal int frame = -1;
		internal float until;
		internal AsyncOperation waitOp;
		internal Coroutine waitCo;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}
}
