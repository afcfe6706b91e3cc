// Helpers that make a scene's objects in code, as the Unity editor would have saved them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

static class Build
{
	public static readonly Vector3 Parked = new Vector3(2000, 2000, 0);
	static readonly Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();

	public static void Clear()
	{
		made.Clear();
	}

	public static GameObject Make(string name, float x, float y, float z = 0, GameObject parent = null)
	{
		var go = new GameObject(name);
		go.transform.position = new Vector3(x, y, z);
		if (parent != null)
			go.transform.parent = parent.transform;
		if (!made.ContainsKey(name))
			made[name] = go;
		return go;
	}

	public static GameObject Sprite(string name, float x, float y, float z = 0, GameObject parent = null, float alpha = 1)
	{
		GameObject go = Make(name, x, y, z, parent);
		go.AddComponent<tk2dSprite>().color = new Color(1, 1, 1, alpha);
		return go;
	}

	public static GameObject Text(string name, string text, float x, float y, float z = 0, GameObject parent = null)
	{
		GameObject go = Make(name, x, y, z, parent);
		tk2dTextMesh mesh = go.AddComponent<tk2dTextMesh>();
		mesh.text = text;
		mesh.Commit();
		return go;
	}

	/// <summary>A tagged box to tap, named after its tag (or the given name).</summary>
	public static GameObject Button(string tag, float x, float y, float z, GameObject parent, string name = null, float width = 140, float height = 50)
	{
		GameObject go = Make(name ?? tag.Replace("Tag_", ""), x, y, z, parent);
		go.tag = tag;
		go.AddComponent<BoxCollider>().size = new Vector3(width, height, 1);
		return go;
	}

	/// <summary>The camera and the settings object that every scene holds; the settings object comes first.</summary>
	public static void Common()
	{
		Clear();
		GameObject settings = Make("ObjDontDestroy", 0, 0);
		settings.AddComponent<GeneralVars>().musica = new AudioClip { name = "musica" };
		GameObject camera = Make("Main Camera", 0, 0, -100);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
	}

	/// <summary>Wires each public field left empty to a script on the same object, the object named after the field, or a new one parked off screen.</summary>
	public static T Script<T>(GameObject holder) where T : MonoBehaviour, new()
	{
		T script = holder.AddComponent<T>();
		foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
		{
			Type type = field.FieldType;
			if (field.GetValue(script) != null || !(type == typeof(GameObject) || type.IsSubclassOf(typeof(Component))))
				continue;
			GameObject go = holder;
			bool own = type.IsSubclassOf(typeof(MonoBehaviour)) && holder.GetComponent(type) != null;
			if (!own && !made.TryGetValue(field.Name, out go))
				go = Make(field.Name, Parked.x, Parked.y);
			if (type == typeof(GameObject))
				field.SetValue(script, go);
			else if (type == typeof(Transform))
				field.SetValue(script, go.transform);
			else
				field.SetValue(script, go.GetComponent(type) ?? go.AddComponent(type));
		}
		return script;
	}
}
