// Stands in for the Unity engine: coroutines and what they yield.
using System.Collections;

namespace UnityEngine
{
	/// <summary>
	/// Coroutine holds its owner, its routine, the method name it was started by, and fields for
	/// its wait state; the yield instructions only keep their arguments.
	/// </summary>
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { Frame, FixedUpdate, EndOfFrame }

		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal readonly string methodName;
		internal bool done;
		internal Wait wait;
		internal int frame;
		internal float until;
		internal Coroutine child;
		internal IYieldPending pending;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.routine = routine;
			this.methodName = methodName;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}
}
