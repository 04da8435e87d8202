/*
 * Drives the scripts through the stub engine in whole 60 fps frames and checks positions, facings,
 * alpha and the broadcast log. The scene and Receiver.log are static, so objects from every test
 * stay in the scene and keep updating until they are destroyed.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using Xunit;

// Stands for the game's sprite animator.
public class Receiver : MonoBehaviour
{
	/// <summary>
	/// Holds entries from every Receiver in call order; the walk test compares the whole list.
	/// </summary>
	public static List<string> log = new();
	void PrePlay() => log.Add(name + " PrePlay");
	void PlayAnimation(int index) => log.Add(name + " " + index);
}

// The tests share one scene, each with objects of its own.
public class ScriptsTests
{
	static void Run(float seconds)
	{
		// Steps frames while i is below seconds × 60, so Run(1.5f) steps 90 frames of 1/60 s.
		for (var i = 0; i < seconds * 60; i++)
			Engine.Frame(1 / 60f);
	}

	static T Add<T>(string name = "") where T : Component, new() => new GameObject(name).AddComponent<T>();

	static Vector3 Forward(Component c) => c.transform.rotation * Vector3.forward;

	/// <summary>
	/// The squared distance must be under 0.001, which puts the vectors within about 0.032 of each
	/// other.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual)
	{
		var d = expected - actual;
		Assert.True(d.x * d.x + d.y * d.y + d.z * d.z < 0.001f);
	}

	[Fact]
	public void FadeInRisesFromTransparentToOpaqueInAboutThreeSeconds()
	{
		var renderer = Add<Renderer>();
		renderer.gameObject.AddComponent<FadeIn>();
		Run(1.5f);
		Assert.Equal(0.5f, renderer.material.color.a, 0.03f);
		// 96 more frames pass three seconds, and alpha must then be exactly 1. After alpha is
		// reset to 0, it must stay 0.
		Run(1.6f);
		Assert.Equal(1, renderer.material.color.a);
		renderer.material.color = default;
		Run(1);
		Assert.Equal(0, renderer.material.color.a);
	}

	[Fact]
	public void SmoothLookAtTurnsSmoothlyOrAtOnceAndIdlesWithoutTarget()
	{
		var smooth = Add<SmoothLookAt>();
		// Shares its object with a Rigidbody; the test expects SmoothLookAt to set freezeRotation
		// on it.
		var snap = Add<Rigidbody>().gameObject.AddComponent<SmoothLookAt>();
		var idle = Add<SmoothLookAt>();
		snap.smooth = false;
		smooth.target = snap.target = idle.transform;
		idle.transform.position = Vector3.right;
		// After three frames, the smooth looker has only partly turned toward +X and the snapping
		// one faces it fully. The idle one has no target and keeps facing +Z.
		Run(0.05f);
		Assert.InRange(Forward(smooth).x, 0.2f, 0.8f);
		Near(Vector3.right, Forward(snap));
		Near(Vector3.forward, Forward(idle));
		Assert.True(snap.rigidbody.freezeRotation);
	}

	[Fact]
	public void WalkCommandsBroadcastPrePlayThenAnimationToObjectThenChildren()
	{
		var walker = Add<SpriteControl>("walker");
		walker.gameObject.AddComponent<Receiver>();
		Add<Receiver>("child").transform.parent = walker.transform;
		walker.WalkLeft();
		walker.WalkRight();
		walker.Stop();
		var expected = new List<string>();
		foreach (var index in new[] { 0, 1, 3, -1 })
			expected.AddRange(new[] { "walker PrePlay", "child PrePlay", "walker " + index, "child " + index });
		Assert.Equal(expected, Receiver.log);
	}

	[Fact]
	public void SpriteControlMovesOneUnitASecondAlongWorldAxes()
	{
		var one = Add<SpriteControl>();
		var other = Add<SpriteControl>();
		// Two coroutines on one object add up: +Z and +X give (1, 0, 1) after one second.
		one.StartCoroutine(one.Foreward());
		one.StartCoroutine(one.Right());
		other.StartCoroutine(other.Backward());
		other.StartCoroutine(other.Left());
		Run(1);
		Near(new Vector3(1, 0, 1), one.transform.position);
		Near(new Vector3(-1, 0, -1), other.transform.position);
	}

	[Fact]
	public void TimedObjectDestructorDestroysWithChildrenAfterTimeOutUnlessDetaching()
	{
		var timed = Add<TimedObjectDestructor>();
		var detaching = Add<TimedObjectDestructor>();
		detaching.detachChildren = true;
		var child = new GameObject("").transform;
		var detached = new GameObject("").transform;
		child.parent = timed.transform;
		detached.parent = detaching.transform;
		Run(0.9f);
		Assert.True(timed.gameObject && child);
		// Crossing one second destroys timed, and Engine's Kill takes its child with it.
		Run(0.2f);
		Assert.False(timed.gameObject || child || detaching.gameObject);
		Assert.True(detached && detached.parent == null);
	}

	[Fact]
	public void BillboardFacesAwayFromCameraOrStaysUprightAndSwitchesToKnownCameras()
	{
		var camera = Add<Camera>("PlayerSelectCam").transform;
		// With up set to +X the camera is rolled, and the vertical billboard must share that up.
		camera.rotation = Quaternion.LookRotation(new Vector3(1, -1, 2), Vector3.right);
		Add<Camera>("side");
		var billboard = Add<BillboardConstraint>();
		var upright = Add<BillboardConstraint>();
		upright.vertical = false;
		Run(1 / 60f);
		Near(camera.rotation * Vector3.back, Forward(billboard));
		Near(camera.rotation * Vector3.up, billboard.transform.rotation * Vector3.up);
		// 0.4472 is 1/√5: the camera's look direction (1, -1, 2), reversed, flattened to (-1, 0,
		// -2) and normalized.
		Near(new Vector3(-1, 0, -2) * 0.4472f, Forward(upright));
		Near(Vector3.up, upright.transform.rotation * Vector3.up);
		billboard.SetNewCamera("side");
		// No camera has this name, so the billboard is expected to keep the side camera.
		billboard.SetNewCamera("nowhere");
		upright.target = null;
		Run(1 / 60f);
		Near(Vector3.back, Forward(billboard));
	}
}
