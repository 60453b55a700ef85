// Shared test setup: every test starts from an empty engine, one test at a time (the engine's
// state is static, as the engine's own is).
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest
{
	protected EngineTest()
	{
		EngineHost.Reset();
	}
}
