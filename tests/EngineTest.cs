using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Tests share the engine's static state: each starts from a fresh engine and no selections.</summary>
public abstract class EngineTest {
	protected EngineTest() {
		Host.Reset();
		settings.selections = null;
	}
}
