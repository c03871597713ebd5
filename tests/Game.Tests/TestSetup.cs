using Xunit;

// Every test drives the one static engine stand-in, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh game for each test: the engine stand-in's reset, plus the profile singleton that outlives it.</summary>
public static class TestGame
{
	public static void Reset()
	{
		UnityEngine.EngineHost.Reset();
		typeof(PlayerProfile).GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
	}
}
