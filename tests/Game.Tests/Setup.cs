using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The tests run one at a time in a data folder of their own, with a fixed seed.</summary>
static class Setup
{
	[ModuleInitializer]
	internal static void Init()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
		UnityEngine.Random.seed = 42;
	}

	/// <summary>A fresh scene, as the app starts, run for some frames.</summary>
	public static void Scene(int frames = 10)
	{
		UnityEngine.Player.Reset();
		UnityEngine.Random.seed = 42;
		MainScene.Load();
		UnityEngine.Player.Step(frames);
	}

	/// <summary>A new instance of a plain singleton, as the app makes at its next start.</summary>
	public static T Restart<T>()
	{
		return (T)Activator.CreateInstance(typeof(T), true);
	}
}
