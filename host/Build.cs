// Builds levels' objects in code, the way the Unity editor's scene data did: objects, components and inspector
// values. Art is a blank placeholder: a renderer with a size, a clip with a length.
using System;
using UnityEngine;

static class Build
{
	public const int GuiLayer = 8;

	public static GameObject Obj(string name, Transform parent, Vector3 localPosition, params Type[] components)
	{
		var go = new GameObject(name);
		Engine.SetParent(go.transform, parent);
		go.transform.localPosition = localPosition;
		foreach (var t in components) go.AddComponent(t);
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component => (T)go.AddComponent(typeof(T));

	public static T Get<T>(GameObject go) where T : Component => (T)go.GetComponent(typeof(T));

	// A visible placeholder of the given size.
	public static Renderer Shape(GameObject go, Vector3 size)
	{
		var r = go.renderer ?? Add<Renderer>(go);
		Engine.SetSize(r, size);
		return r;
	}

	// A 3D text: TextMesh with its renderer.
	public static TextMesh Text(string name, Transform parent, Vector3 localPosition, string text)
	{
		var go = Obj(name, parent, localPosition);
		Shape(go, new Vector3(2, 0.5f, 0.1f));
		var tm = Add<TextMesh>(go);
		tm.text = text;
		return tm;
	}

	// A touchable GUI object: on the GUI layer with a box collider (and a placeholder renderer).
	public static GameObject Touchable(string name, Transform parent, Vector3 localPosition, Vector3 size, params Type[] components)
	{
		var go = Obj(name, parent, localPosition);
		go.layer = GuiLayer;
		Shape(go, size);
		var box = Add<BoxCollider>(go);
		box.size = size;
		foreach (var t in components) go.AddComponent(t);
		return go;
	}

	public static AudioSource Audio(GameObject go, string clip = null, float length = 1)
	{
		var a = go.audio ?? Add<AudioSource>(go);
		if (clip != null) a.clip = Engine.AudioClip(clip, length);
		return a;
	}

	public static AudioClip Clip(string name, float length = 1) => Engine.AudioClip(name, length);

	// A camera looking along +z.
	public static Camera Camera(string name, Transform parent, Vector3 localPosition, string tag = "Untagged")
	{
		var go = Obj(name, parent, localPosition);
		go.tag = tag;
		return Add<Camera>(go);
	}

	// A template for Instantiate: not in the scene, never runs.
	public static GameObject Prefab(GameObject template) => Engine.Prefab(template);
}
