// A plain stand-in for the Unity engine, which hosts the scripts and is not rebuilt: the members they
// call and its frame loop, Engine.Frame. Positions are world values; a parent doesn't move its children.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine;

public class Object
{
	public string name;
	internal bool destroyed;

	public static implicit operator bool(Object o) => o != null && !o.destroyed;

	public static void Destroy(Object o) => Engine.doomed.Add(o);

	// Typed, so that it casts to that type's array.
	public static Object[] FindObjectsOfType(Type type)
	{
		var found = Engine.scene.SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
		var array = (Object[])Array.CreateInstance(type, found.Length);
		found.CopyTo(array, 0);
		return array;
	}
}

public class GameObject : Object
{
	internal List<Component> components = new();
	public Transform transform;

	public GameObject(string name)
	{
		this.name = name;
		Engine.scene.Add(this);
		transform = AddComponent<Transform>();
	}

	public Renderer renderer => components.OfType<Renderer>().FirstOrDefault();

	public T AddComponent<T>() where T : Component, new()
	{
		var component = new T { gameObject = this, name = this.name };
		components.Add(component);
		Engine.Send(component, "Awake");
		return component;
	}

	public void BroadcastMessage(string methodName, object value = null)
	{
		// Components without the named method are skipped silently here, whereas Unity's
		// BroadcastMessage by default requires a receiver and logs an error when none is found.
		components.ToList().ForEach(c => Engine.Send(c, methodName, value));
		Engine.Children(transform).ForEach(c => c.gameObject.BroadcastMessage(methodName, value));
	}
}

public class Component : Object
{
	internal bool started;
	public GameObject gameObject { get; internal set; }
	public Transform transform => gameObject.transform;
	public Rigidbody rigidbody => gameObject.components.OfType<Rigidbody>().FirstOrDefault();
}

public class Transform : Component
{
	public Vector3 position;
	public Quaternion rotation = Quaternion.identity;
	public Transform parent;

	public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);

	public void DetachChildren() => Engine.Children(this).ForEach(c => c.parent = null);
}

public class MonoBehaviour : Component
{
	/// <summary>
	/// Returns nothing here, unlike Unity, whose StartCoroutine returns a Coroutine that
	/// StopCoroutine can take.
	/// </summary>
	public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);

	public void Invoke(string methodName, float time)
	{
		StartCoroutine(Later());
		IEnumerator Later() { yield return new WaitForSeconds(time); Engine.Send(this, methodName); }
	}
}

public class Renderer : Component { public Material material = new(); }
public class Material { public Color color = new() { a = 1 }; }
public struct Color { public float a; }
public class Rigidbody : Component { public bool freezeRotation; }
public class Camera : Component { }
public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
public class WaitForSeconds(float seconds) { internal float seconds = seconds; }
public static class Time { public static float deltaTime { get; internal set; } }

public static class Mathf
{
	public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
}

public struct Vector3(float x, float y, float z)
{
	public float x = x, y = y, z = z;

	internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }

	internal N.Vector3 v => new(x, y, z);
	public static Vector3 forward => new(0, 0, 1);
	public static Vector3 back => new(0, 0, -1);
	public static Vector3 right => new(1, 0, 0);
	public static Vector3 up => new(0, 1, 0);
	public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.v + b.v);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.v - b.v);
	public static Vector3 operator *(Vector3 a, float d) => new(a.v * d);
	public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion
{
	N.Quaternion q;

	Quaternion(N.Quaternion q) => this.q = q;

	public static Quaternion identity => new(N.Quaternion.Identity);

	public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);

	// +Z turns to forward; System.Numerics' world matrix looks down -Z.
	public static Quaternion LookRotation(Vector3 forward, Vector3 up) =>
		new(N.Quaternion.CreateFromRotationMatrix(N.Matrix4x4.CreateWorld(default, -forward.v, up.v)));

	public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new(N.Quaternion.Slerp(a.q, b.q, t));

	public static Vector3 operator *(Quaternion r, Vector3 a) => new(N.Vector3.Transform(a.v, r.q));
}

public static class Engine
{
	internal static List<GameObject> scene = new();
	internal static List<Object> doomed = new();
	static List<(Component owner, IEnumerator routine, float due, int frame)> pending = new();
	static float time;
	static int frame;

	public static void Frame(float deltaTime)
	{
		Time.deltaTime = deltaTime;
		time += deltaTime;
		frame++;
		var components = scene.SelectMany(g => g.components).ToList();
		foreach (var c in components.Where(c => !c.started))
		{
			c.started = true;
			Send(c, "Start");
		}
		components.ForEach(c => Send(c, "Update"));
		// Due coroutines and Invokes, in the order they yielded.
		foreach (var p in pending.ToList())
			if (p.frame < frame && p.due <= time && pending.Remove(p) && p.owner)
				Step(p.owner, p.routine);
		components.ForEach(c => Send(c, "LateUpdate"));
		doomed.ForEach(Kill);
		doomed.Clear();
	}

	internal static void Step(Component owner, IEnumerator routine)
	{
		if (routine.MoveNext())
			pending.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), frame));
	}

	// By name, public or not, on the class or a base class.
	internal static void Send(Component c, string methodName, object value = null)
	{
		for (var type = c.GetType(); type != null; type = type.BaseType)
			if (type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) is { } m)
			{
				m.Invoke(c, m.GetParameters().Length > 0 ? [value] : null);
				return;
			}
	}

	internal static List<Transform> Children(Transform parent) =>
		scene.Where(g => g.transform.parent == parent).Select(g => g.transform).ToList();

	static void Kill(Object o)
	{
		o.destroyed = true;
		// Destroying a single component only flags it here and leaves it in its object's list, so
		// Engine.Frame still sends it Update and LateUpdate; Unity removes a destroyed component
		// and stops calling it.
		if (o is GameObject g)
		{
			Children(g.transform).ForEach(c => Kill(c.gameObject));
			g.components.ForEach(c => c.destroyed = true);
			scene.Remove(g);
		}
	}
}
