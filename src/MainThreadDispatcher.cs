/*
 * Lets code on any thread queue actions that later run on Unity's main thread during Update or
 * FixedUpdate. MainThreadDispatcher forwards to a single hidden ThreadCallbackBehaviour, which
 * keeps one list and one lock per phase. EnsureInstance must run before the first RunOnUpdate or
 * RunOnFixedUpdate, otherwise Enqueue throws. On each matching callback the list is copied and
 * cleared under its lock, then its actions run in the order they were added.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MainThreadDispatcher : MonoBehaviour
{
	public static void RunOnUpdate(Action action)
	{
		ThreadCallbackBehaviour.Enqueue(ThreadCallbackPhase.Update, action);
	}

	public static void RunOnFixedUpdate(Action action)
	{
		ThreadCallbackBehaviour.Enqueue(ThreadCallbackPhase.FixedUpdate, action);
	}

	public static void EnsureInstance()
	{
		ThreadCallbackBehaviour.CreateInstance();
	}
}

internal class ThreadCallbackBehaviour : MonoBehaviour
{
	private static ThreadCallbackBehaviour instance;
	private object updateLock;
	private object fixedUpdateLock;
	private List<Action> updateActions;
	private List<Action> fixedUpdateActions;

	public static void CreateInstance()
	{
		// Repeat calls do nothing once the helper exists.
		if(instance == null)
		{
			var helperObject = new GameObject("ThreadCallback_Helper");
			instance = helperObject.AddComponent<ThreadCallbackBehaviour>();
			instance.Initialize();
			helperObject.hideFlags = HideFlags.HideAndDontSave;
		}
	}

	public static void Enqueue(ThreadCallbackPhase phase, Action action)
	{
		if(instance == null)
		{
			throw new NullReferenceException("ThreadCallbackBehaviour has not yet been initialized!");
		}

		instance.AddAction(phase, action);
	}

	private void Initialize()
	{
		updateLock = new object();
		fixedUpdateLock = new object();
		updateActions = new List<Action>();
		fixedUpdateActions = new List<Action>();
	}

	private void AddAction(ThreadCallbackPhase phase, Action action)
	{
		List<Action> targetList = null;
		object targetLock = null;

		switch(phase)
		{
		case ThreadCallbackPhase.Update:
			targetList = this.updateActions;
			targetLock = this.updateLock;
			break;
		case ThreadCallbackPhase.FixedUpdate:
			targetList = this.fixedUpdateActions;
			targetLock = this.fixedUpdateLock;
			break;
		}

		// A phase outside the two cases leaves targetLock null, and locking on null throws
		// ArgumentNullException.
		lock(targetLock)
		{
			targetList.Add(action);
		}
	}

	private void Update()
	{
		this.RunActions(this.updateActions, this.updateLock);
	}

	private void FixedUpdate()
	{
		this.RunActions(this.fixedUpdateActions, this.fixedUpdateLock);
	}

	private void RunActions(List<Action> actions, object actionsLock)
	{
		if(actions.Count < 1)
		{
			return;
		}

		Action[] pending = null;
		lock(actionsLock)
		{
			// Copying and clearing under the lock lets the actions run without holding it. An
			// action can therefore enqueue more work, which runs on the next call rather than in
			// this batch.
			pending = actions.ToArray();
			actions.Clear();
		}

		for(int i=0; i<pending.Length; i++)
		{
			// The batch has left the queue, so an action that throws must not stop the rest of it.
			try
			{
				pending[i]();
			}
			catch(Exception e)
			{
				GameLog.LogException(e);
			}
		}
	}
}
