// Stands in for the Unity engine: the game clock, advanced by PlayerLoopStandIn.RunFrame; the real
// time since startup runs on the wall clock, as in the engine, whatever the frames' steps.
namespace UnityEngine
{
	public static class Time
	{
		static float s_TimeScale = 1f;
		static bool s_InFixedStep;
		static float s_DeltaTime;
		static readonly System.Diagnostics.Stopwatch s_RealTime = System.Diagnostics.Stopwatch.StartNew();

		public static float time { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get { return (float)s_RealTime.Elapsed.TotalSeconds; } }
		internal static int frameCount { get; private set; }
		public static float fixedTime { get; private set; }
		const float fixedDeltaTime = 0.02f;
		const float maximumDeltaTime = 0.3333333f;

		public static float deltaTime { get { return s_InFixedStep ? fixedDeltaTime : s_DeltaTime; } }

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		internal static void Advance(float dt)
		{
			if (dt < 0f) dt = 0f;
			frameCount++;
			unscaledDeltaTime = dt;
			s_DeltaTime = dt * s_TimeScale;
			time += s_DeltaTime;
		}

		// Fixed steps catch up with the clock, at most maximumDeltaTime behind.
		internal static void BeginFixedSteps()
		{
			if (fixedTime < time - maximumDeltaTime) fixedTime = time - maximumDeltaTime;
		}

		internal static bool NextFixedStep()
		{
			if (fixedTime + fixedDeltaTime > time) return false;
			fixedTime += fixedDeltaTime;
			s_InFixedStep = true;
			return true;
		}

		internal static void EndFixedSteps() { s_InFixedStep = false; }

		internal static void ResetClock()
		{
			time = unscaledDeltaTime = fixedTime = s_DeltaTime = 0f;
			s_RealTime.Restart();
			frameCount = 0;
			s_TimeScale = 1f;
			s_InFixedStep = false;
		}
	}
}
