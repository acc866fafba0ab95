/*
 * Serves as the base for every engine test. xUnit builds a new instance for each test, so the
 * constructor and Dispose reset the engine before and after every test. The assembly attribute
 * turns off parallel runs, because all tests share one engine. Spawn and the field helpers let
 * tests configure and read private fields by reflection.
 */
using System;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test on an empty engine: no objects, time 0, no input, empty PlayerPrefs.
/// </summary>
public abstract class EngineTest : IDisposable
{
	protected EngineTest() { Player.Reset(); }
	public void Dispose() { Player.Reset(); }

	/// <summary>A GameObject with the component, its serialized fields set as a scene would set them.</summary>
	protected static T Spawn<T>(params (string field, object value)[] fields) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		// The object stays inactive while fields are set, so the component's activation callbacks
		// see the set values when it is activated at 419.
		go.SetActive(false);
		T component = go.AddComponent<T>();
		foreach (var (field, value) in fields) { SetField(component, field, value); }
		go.SetActive(true);
		return component;
	}

	protected static void SetField(object target, string field, object value)
	{
		// DeclaredOnly finds only the fields each type declares itself, so the loop climbs base
		// types to reach private fields declared higher up. If no type has the field, it throws
		// ArgumentException.
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
			if (f != null) { f.SetValue(target, value); return; }
		}
		throw new ArgumentException("no field " + field + " on " + target.GetType());
	}

	protected static T GetField<T>(object target, string field)
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			// Unlike SetField, this also searches static fields.
			var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
			if (f != null) { return (T)f.GetValue(target); }
		}
		throw new ArgumentException("no field " + field + " on " + target.GetType());
	}
}
