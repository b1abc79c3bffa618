// Stand-in for Unity's MonoBehaviour and coroutines: StartCoroutine runs to the first yield at
// once; null, WaitForSeconds (scaled time), WaitForFixedUpdate and nested coroutines resume later.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal readonly List<Coroutine> _coroutines = new List<Coroutine>();
		[NonSerialized] internal bool _started;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);

		/// <summary>
		/// Finds the coroutine method by name, private ones too.
		/// </summary>
		public Coroutine StartCoroutine(string methodName) {
			// If no method has this name, m is null and Invoke throws a NullReferenceException
			// here. Unity instead logs an error that the coroutine couldn't be started and throws
			// nothing.
			MethodInfo m = Messages.Find(GetType(), methodName);
			return StartCoroutine((IEnumerator)m.Invoke(this, null), methodName);
		}

		Coroutine StartCoroutine(IEnumerator routine, string methodName) {
			var co = new Coroutine(this, routine, methodName);
			if (!_gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				co.done = true;
				return co;
			}
			_coroutines.Add(co);
			co.Advance();
			return co;
		}

		public void StopCoroutine(string methodName) {
			foreach (Coroutine co in _coroutines.Where(c => c.methodName == methodName).ToList())
				co.Stop();
		}
		public void StopAllCoroutines() {
			foreach (Coroutine co in _coroutines.ToList())
				co.Stop();
		}

		internal override void OnBecameInactive() {
			base.OnBecameInactive();
			StopAllCoroutines();
		}
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { Frame, Time, Fixed, Child, None }

		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal readonly string methodName;
		internal bool done;
		internal Wait wait;
		internal int resumeFrame;
		internal float resumeTime;
		internal Coroutine parent;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName) {
			this.owner = owner;
			this.routine = routine;
			this.methodName = methodName;
		}

		internal void Stop() {
			done = true;
			wait = Wait.None;
			owner._coroutines.Remove(this);
		}

		/// <summary>
		/// Runs to the next yield; a finished nested coroutine hands on to its parent at once.
		/// </summary>
		internal void Advance() {
			while (!done) {
				bool more;
				try {
					more = routine.MoveNext();
				}
				catch (Exception e) {
					PlayerLoop.ReportException(e);
					more = false;
				}
				if (done)
					return;
				if (!more) {
					Stop();
					if (parent != null && !parent.done && parent.wait == Wait.Child) {
						parent.wait = Wait.None;
						parent.Advance();
					}
					return;
				}
				object current = routine.Current;
				if (current is IEnumerator nested)
					current = owner.StartCoroutine(nested);
				if (current is Coroutine child) {
					if (child.done)
						continue;
					child.parent = this;
					wait = Wait.Child;
				}
				else if (current is WaitForSeconds w) {
					wait = Wait.Time;
					resumeTime = Time.time + w.seconds;
					resumeFrame = Time.frameCount + 1;
				}
				else if (current is WaitForFixedUpdate) {
					wait = Wait.Fixed;
				}
				else {
					wait = Wait.Frame;
					resumeFrame = Time.frameCount + 1;
				}
				return;
			}
		}
	}
}
