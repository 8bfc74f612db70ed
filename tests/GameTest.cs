using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide scene, as Unity's is.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts with empty player prefs, a new database and no scene.</summary>
public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		PlayerPrefs.DeleteAll();
		PlayerLoop.OpenedUrls.Clear();
		InitHeyZap.LastRequest = null;
		NativeDialogs.Instance.CloseAll();
		Scenes.DatabaseFile = Path.Combine(Path.GetTempPath(), "racing-test-" + Guid.NewGuid() + ".db");
	}

	public virtual void Dispose()
	{
		PlayerLoop.LoadLevel("empty");
		File.Delete(Scenes.DatabaseFile);
	}

	protected static T Data<T>() where T : class
	{
		return GameObject.Find("/GameDataManager").GetComponent<T>();
	}
}
