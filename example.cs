/*
 * Builds a small scene from the scripts on the stub engine and runs it for 240 frames at 60 a
 * second. Once per simulated second it prints the fade alpha, the walker's position, the looker's
 * facing and whether the timed object still exists. It then switches the billboard to a second
 * camera.
 */
#:project Scripts.csproj
using System;
using PathologicalGames;
using UnityEngine;

var camera = new GameObject("PlayerSelectCam").AddComponent<Camera>();
camera.transform.rotation = Quaternion.LookRotation(new Vector3(1, -1, 2));
new GameObject("SideCam").AddComponent<Camera>();
var billboard = new GameObject("billboard").AddComponent<BillboardConstraint>();
var fader = new GameObject("fader").AddComponent<Renderer>();
fader.gameObject.AddComponent<FadeIn>();
var walker = new GameObject("walker").AddComponent<SpriteControl>();
walker.gameObject.AddComponent<Animator>();
// The coroutine's first step runs now, and later steps resume in following frames; in the tests
// this moves the walker about one unit a second along +X.
walker.StartCoroutine(walker.Right());
var looker = new GameObject("looker").AddComponent<SmoothLookAt>();
looker.transform.position = new Vector3(0, 0, -5);
looker.target = walker.transform;
// Keeps the GameObject so that (bool)timed turns false once the object is destroyed.
var timed = new GameObject("timed").AddComponent<TimedObjectDestructor>().gameObject;
walker.WalkRight();
for (var frame = 1; frame <= 240; frame++)
{
	Engine.Frame(1 / 60f);
	if (frame % 60 == 0)
		Console.WriteLine($"{frame / 60} s: alpha {fader.material.color.a:F2}, walker {walker.transform.position}, " +
			$"looker forward {Forward(looker)}, timed there: {(bool)timed}");
}
walker.Stop();
Console.WriteLine($"camera forward {Forward(camera)}, billboard forward {Forward(billboard)}");
billboard.SetNewCamera("SideCam");
// One more frame so the billboard's LateUpdate applies the new camera; the tests expect facing -Z
// for an unrotated camera.
Engine.Frame(1 / 60f);
Console.WriteLine($"after SetNewCamera(\"SideCam\"): {Forward(billboard)}");

static Vector3 Forward(Component c) => c.transform.rotation * Vector3.forward;

// Stands for the game's sprite animator.
class Animator : MonoBehaviour
{
	/// <summary>
	/// These are private, but Engine.Send finds non-public methods by name, so the walker's
	/// broadcasts reach them.
	/// </summary>
	void PrePlay() => Console.Write("PrePlay, ");
	void PlayAnimation(int index) => Console.WriteLine($"PlayAnimation({index})");
}
