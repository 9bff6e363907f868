using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one global state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// Base of the tests that run on the engine stand-in: each test starts with a reset engine and
	/// its own persistent and data folders, and ends with everything destroyed and the native
	/// stand-in's test settings put back (<see cref="NativeStandIn.Reset"/>).
	/// </summary>
	public abstract class EngineTest : IDisposable
	{
		protected readonly string TempDir;

		protected EngineTest()
		{
			EngineLoop.Reset();
			Host.Program.TimeServer = "127.0.0.1";
			TempDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			EngineLoop.PersistentDataPath = Path.Combine(TempDir, "persistent");
			EngineLoop.DataPath = Path.Combine(TempDir, "data");
			Directory.CreateDirectory(EngineLoop.PersistentDataPath);
			Directory.CreateDirectory(EngineLoop.DataPath);
		}

		/// <summary>
		/// Registers each level as an empty scene: a top-level object of its name.
		/// </summary>
		protected static void RegisterEmptyLevels(params string[] levels)
		{
			foreach (string level in levels)
			{
				EngineLoop.RegisterLevel(level, () => new GameObject(level));
			}
		}

		/// <summary>
		/// Steps the engine the given number of frames.
		/// </summary>
		protected static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++)
			{
				EngineLoop.Step();
			}
		}

		/// <summary>
		/// Steps until the condition holds, failing after maxFrames.
		/// </summary>
		protected static void StepUntil(Func<bool> condition, int maxFrames = 2000)
		{
			for (int i = 0; i < maxFrames && !condition(); i++)
			{
				EngineLoop.Step();
			}
			Assert.True(condition(), "condition not met after " + maxFrames + " frames");
		}

		public virtual void Dispose()
		{
			NativeStandIn.Reset();
			EngineLoop.Reset();
			try
			{
				Directory.Delete(TempDir, true);
			}
			catch (IOException)
			{
			}
		}
	}
}
