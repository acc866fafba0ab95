/*
 * Checks engine helpers: GameObject and Transform extensions, a cancellable coroutine wait, system
 * info formatting, encrypted preferences and credential stores, the main-thread dispatcher and an
 * object pool. Each test builds objects in the fresh engine from EngineTest, steps 0.02 s frames
 * and inspects the resulting state. The nested Probe component runs waits as coroutines and logs
 * how many frames after its creation each wait finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

public class EngineServiceTests : EngineTest
{
	class Probe : MonoBehaviour
	{
		public readonly List<string> Log = new List<string>();
		/// <summary>
		/// StartFrame is read when the component is created, so the frame counts in the log are
		/// relative to that moment.
		/// </summary>
		public int StartFrame = Time.frameCount;
		public IEnumerator Wait(CancellableWait wait, string name)
		{
			yield return wait;
			Log.Add(name + " at " + (Time.frameCount - StartFrame));
		}
	}

	[Fact]
	public void ExtensionsCreateAndToggleComponentsInChildren()
	{
		GameObject root = new GameObject("Root");
		GameObject child = new GameObject("Child");
		GameObject grandChild = new GameObject("GrandChild");
		child.transform.SetParent(root.transform);
		grandChild.transform.SetParent(child.transform);
		child.layer = 5;

		// With true, GetComponent creates the component if it is missing; with false it returns
		// null and creates nothing (231). Calling through the transform returns the same instance.
		Probe created = root.GetComponent<Probe>(true);
		Assert.NotNull(created);
		Assert.Same(created, root.transform.GetComponent<Probe>(true));
		Assert.Null(child.GetComponent<Probe>(false));
		Probe deep = grandChild.AddComponent<Probe>();

		// Disabling and enabling reach the grandchild, not just direct children.
		root.DisableComponentsInChildren<Probe>();
		Assert.False(created.enabled);
		Assert.False(deep.enabled);
		root.EnableComponentsInChildren<Probe>();
		Assert.True(deep.enabled);
		// Deactivating through the child also turns off its grandchild object.
		child.SetActiveWithComponentsInChildren<Probe>(false);
		Assert.False(grandChild.activeSelf);
		grandChild.SetActive(true);
		// Removal is deferred: the component is still present until the next frame runs.
		root.RemoveComponentsInChildren<Probe>();
		Assert.NotNull(grandChild.GetComponent<Probe>());
		Player.Step(0.02f);
		Assert.Null(grandChild.GetComponent<Probe>());

		Assert.Same(grandChild.transform, root.transform.FindTransformByNameInHierarchy("GrandChild"));
		// The search skips the starting transform itself, so asking for the root's own name
		// returns null.
		Assert.Null(root.transform.FindTransformByNameInHierarchy("Root"));
		// Taking in (-1, 12) moves the left edge of the 10×10 rect from 0 to -1, which makes it 11
		// wide, and raises its top to 12.
		Assert.Equal(new Rect(-1, 0, 11, 12), new Rect(0, 0, 10, 10).encapsulated(new Vector2(-1, 12)));
		// Only child was put on layer 5, so it is the only object returned.
		Assert.Equal(new List<GameObject> { child }, LayerUtility.FindByLayer(5));
	}

	[Fact]
	public void CancellableWaitWaitsCancelsAndCanBeYieldedAgain()
	{
		Probe probe = new GameObject("Waiter").AddComponent<Probe>();
		// A 0.09 s wait needs five 0.02 s frames: after four frames (0.08 s) nothing is logged,
		// and the fifth frame logs "first at 5".
		var wait = new CancellableWait(0.09f);
		probe.StartCoroutine(probe.Wait(wait, "first"));
		Player.Run(4);
		Assert.Empty(probe.Log);
		Player.Run(1);
		Assert.Equal(new List<string> { "first at 5" }, probe.Log);

		// The same wait object is reused. After two frames it is cancelled, and the coroutine
		// resumes on the next frame, at 5 + 2 + 1 = 8.
		probe.StartCoroutine(probe.Wait(wait, "second"));
		Player.Run(2);
		wait.Cancel();
		Player.Run(1);
		Assert.Equal("second at 8", probe.Log[1]);

		// After a cancel the wait can be yielded again and runs its full five frames, ending at 8
		// + 5 = 13.
		probe.StartCoroutine(probe.Wait(wait, "third"));
		Player.Run(5);
		Assert.Equal("third at 13", probe.Log[2]);
	}

	[Fact]
	public void SystemInfoFormatterWritesJsonAndTextWithExtras()
	{
		var extras = new List<SystemInfoFormatter.ReportEntry>
		{
			new SystemInfoFormatter.ReportEntry { Key = "level", Value = "3" },
			new SystemInfoFormatter.ReportEntry { Key = "dropped", Value = "" },
		};
		// Extras with an empty value are left out of the JSON, and processorCount is written as a
		// string. The text form has no braces.
		string json = SystemInfoFormatter.Format(extras, true);
		using (var doc = System.Text.Json.JsonDocument.Parse(json))
		{
			Assert.Equal(Environment.ProcessorCount.ToString(), doc.RootElement.GetProperty("processorCount").GetString());
			Assert.Equal("3", doc.RootElement.GetProperty("level").GetString());
			Assert.False(doc.RootElement.TryGetProperty("dropped", out _));
		}
		string text = SystemInfoFormatter.Format(false);
		Assert.Contains("processorCount", text);
		Assert.DoesNotContain("{", text);
	}

	[Fact]
	public void EncryptedPrefsRoundTripTypesAndRefuseTheWrongOne()
	{
		// Keys written here are not visible to plain PlayerPrefs (307).
		EncryptedPlayerPrefs.SetInt("coins", 42);
		EncryptedPlayerPrefs.SetFloat("volume", 0.5f);
		EncryptedPlayerPrefs.SetBool("muted", true);
		EncryptedPlayerPrefs.SetString("name", "Ann");
		Assert.Equal(42, EncryptedPlayerPrefs.GetInt("coins"));
		Assert.Equal(0.5f, EncryptedPlayerPrefs.GetFloat("volume"));
		Assert.True(EncryptedPlayerPrefs.GetBool("muted"));
		Assert.Equal("Ann", EncryptedPlayerPrefs.GetString("name"));
		Assert.True(EncryptedPlayerPrefs.HasKey("coins"));
		Assert.False(PlayerPrefs.HasKey("coins"));

		// Reading a string entry as an int returns the given default, as does reading a missing
		// key. A deleted key reads as 0.
		Assert.Equal(-1, EncryptedPlayerPrefs.GetInt("name", -1));
		Assert.Equal(7, EncryptedPlayerPrefs.GetInt("missing", 7));
		EncryptedPlayerPrefs.DeleteKey("coins");
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("coins"));

		var store = new EncryptedLocalStore("test");
		// A float decrypted as an int throws FormatException. An empty string round-trips, and
		// encrypted text differs from the plain text.
		Assert.Throws<FormatException>(() => store.DecryptInt(store.Encrypt(1.5f)));
		Assert.Equal("", store.DecryptString(store.Encrypt("")));
		Assert.NotEqual("x", new EncryptedLocalStore("other").Encrypt("x"));

		// After the store's data file for "test" is deleted, a new store still round-trips values.
		File.Delete(Application.persistentDataPath + "/local1test.data");
		store = new EncryptedLocalStore("test");
		Assert.Equal("y", store.DecryptString(store.Encrypt("y")));
	}

	[Fact]
	public void UserStoresKeepCredentialsAndMigratePlainOnes()
	{
		// Credentials saved under the plain PlayerPrefs keys are picked up by the new store, which
		// removes the plain key when it is constructed. ClearCredentials leaves empty strings, not
		// null.
		PlayerPrefs.SetString("pelneviaSocial_game_userID", "17");
		PlayerPrefs.SetString("pelneviaSocial_game_userKey", "secret");
		var store = new PlayerPrefsUserStore("game");
		Assert.Equal("17", store.UserId);
		Assert.Equal("secret", store.UserKey);
		Assert.False(PlayerPrefs.HasKey("pelneviaSocial_game_userID"));
		store.ClearCredentials();
		Assert.Equal("", store.UserId);

		// A new FeedbackIdentityStore starts with a null id. Values set on one instance are seen
		// by a later instance, so they persist.
		var feedback = new FeedbackIdentityStore();
		Assert.Null(feedback.UserId);
		feedback.UserId = "5";
		feedback.UserKey = "k";
		Assert.Equal("5", new FeedbackIdentityStore().UserId);
		feedback.ClearCredentials();
		Assert.Equal("", feedback.UserKey);
	}

	[Fact]
	public void MainThreadDispatcherRunsQueuedWorkOnTheNextUpdateAndFixedUpdate()
	{
		// Work queued from another thread runs only on the next frame, on the main thread. The
		// fixed-update item runs before the update item, and each runs only once (361).
		MainThreadDispatcher.EnsureInstance();
		var ran = new List<string>();
		var worker = new Thread(() =>
		{
			MainThreadDispatcher.RunOnUpdate(() => ran.Add("update on " + Thread.CurrentThread.ManagedThreadId));
			MainThreadDispatcher.RunOnFixedUpdate(() => ran.Add("fixed"));
		});
		worker.Start();
		worker.Join();
		Assert.Empty(ran);
		Player.Step(0.02f);
		Assert.Equal(new List<string> { "fixed", "update on " + Thread.CurrentThread.ManagedThreadId }, ran);
		Player.Step(0.02f);
		Assert.Equal(2, ran.Count);
	}

	[Fact]
	public void ObjectPoolPrewarmsGrowsReleasesAndDestroys()
	{
		GameObject prefab = new GameObject("Bullet");
		// The pool prewarms two instances under a group named after the prefab, and a third
		// Acquire adds a third child.
		var pool = new ObjectPool(prefab, 2, SceneManager.GetActiveScene(), true);
		GameObject group = GameObject.Find("Bullet_runTime_group");
		Assert.Equal(2, group.transform.childCount);

		int released = 0;
		GameObject a = pool.Acquire(() => released++);
		GameObject b = pool.Acquire(null);
		GameObject c = pool.Acquire(null);
		Assert.True(a.activeSelf && b.activeSelf && c.activeSelf);
		Assert.Equal(3, group.transform.childCount);

		// Release runs the callback given at Acquire and deactivates the object. The test expects
		// ReleaseMatching to report 2 and leave c inactive. The released a is then handed out
		// again.
		pool.Release(a);
		Assert.Equal(1, released);
		Assert.False(a.activeSelf);
		Assert.Equal(2, pool.ReleaseMatching(go => go == b));
		Assert.False(c.activeSelf);
		Assert.Same(a, pool.Acquire(null));

		// With these flags a one-instance pool returns null once its instance is taken. With the
		// fourth argument false, even the first Acquire returns null.
		var fixedPool = new ObjectPool(prefab, 1, SceneManager.GetActiveScene(), true, true, false);
		Assert.NotNull(fixedPool.Acquire(null));
		Assert.Null(fixedPool.Acquire(null));
		Assert.Null(new ObjectPool(prefab, 1, SceneManager.GetActiveScene(), false, true, false).Acquire(null));

		// Destroyed objects compare equal to null only after the next frame.
		pool.DestroyAll();
		Player.Step(0.02f);
		Assert.True(a == null && b == null && c == null);
	}
}
