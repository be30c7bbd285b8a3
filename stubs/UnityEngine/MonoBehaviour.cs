// Stand-in for Unity's engine (UnityEngine): Behaviour, MonoBehaviour, Invoke and coroutines. Plain working replacement, not Unity's code.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		bool mEnabled = true;
		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				MonoBehaviour b = this as MonoBehaviour;
				if (value && b != null && b.awoken && gameObject.activeInHierarchy) Engine.Enable(b);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, startQueued;

		internal override void Cloned() { awoken = started = startQueued = false; }

		public static void print(object message) { Debug.Log(message); }

		/// Calls the named method (private and base-class ones too) after `time` seconds.
		public void Invoke(string methodName, float time)
		{
			MethodInfo m = Engine.Method0(GetType(), methodName);
			if (m == null) Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
			else Engine.invokes.Add(new Engine.Invocation { target = this, method = m, due = Engine.time + time });
		}

		/// Drops this component's pending Invokes of the named method.
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(v => v.target == this && v.method.Name == methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Engine.Method0(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
		}
		/// Stops only the routines started by StartCoroutine(methodName).
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in Engine.coroutines) if (c.owner == this && c.name == methodName) c.done = true;
		}
		/// Stops every routine this component runs.
		public void StopAllCoroutines()
		{
			foreach (Coroutine c in Engine.coroutines) if (c.owner == this) c.done = true;
		}
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal bool done;
		int resumeFrame;
		double resumeTime;

		internal bool ready { get { return Engine.frame >= resumeFrame && Engine.time + 1e-5 >= resumeTime; } }

		/// Runs the body to its next yield: WaitForSeconds waits that long, anything else a frame.
		internal void Advance()
		{
			bool more;
			try { more = routine.MoveNext(); }
			catch (System.Exception e) { Engine.Fail(e); more = false; }
			if (!more) { done = true; return; }
			WaitForSeconds w = routine.Current as WaitForSeconds;
			resumeFrame = Engine.frame + 1;
			resumeTime = w == null ? 0 : Engine.time + w.seconds;
		}
	}
}
