using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene 1, the game, built in code as its scene file would hold it: the GameManager object with
/// its sibling components (GameManager first, so it wakes first), the canvas, the match objects
/// and the prefabs. Each area is built in its own file: match objects (GameScene.Match.cs), score
/// displays and summaries (GameScene.Scoring.cs), menus (GameScene.Menus.cs), tournaments, high
/// scores and multiplayer (GameScene.Services.cs). Art is blank.
/// </summary>
public static partial class GameScene
{
	static GameObject managerObj;
	static GameManager gm;
	static UIController ui;
	static Transform canvas;

	public static void Build()
	{
		managerObj = new GameObject("game_manager");
		gm = managerObj.AddComponent<GameManager>();
		ui = managerObj.AddComponent<UIController>();
		managerObj.AddComponent<AudioSource>();
		managerObj.AddComponent<RmsManager>();
		managerObj.AddComponent<AchievementManager>();
		managerObj.AddComponent<AdmobIntegration>();
		managerObj.AddComponent<VideoAds>();
		managerObj.AddComponent<AddOnsManager>();
		managerObj.AddComponent<MultiplayerManager>();
		managerObj.AddComponent<MultiplayerController>();
		managerObj.AddComponent<Purchaser>();
		managerObj.AddComponent<TournamentManager>();

		canvas = Ui("canvas", null, typeof(Canvas)).transform;
		ui.canvasObj = canvas;
		ui.main_bg = Ui("main_bg", canvas, typeof(Image));
		ui.gameInfo = Label("game_info", canvas);
		ui.uiMusic = Clip<AudioClip>("sounds/ui_music");
		ui.ingameMusic = Clip<AudioClip>("sounds/ingame_music");

		BuildMatch();
		BuildScoring();
		BuildMenus();
		BuildServices();
	}

	/// <summary>A world object (sprite space).</summary>
	static GameObject Obj(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name, components);
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	/// <summary>A UI object, with a RectTransform.</summary>
	static GameObject Ui(string name, Transform parent, params Type[] components)
	{
		Type[] all = new Type[components.Length + 1];
		all[0] = typeof(RectTransform);
		components.CopyTo(all, 1);
		return Obj(name, parent, all);
	}

	static T Ui<T>(string name, Transform parent) where T : Component { return Ui(name, parent, typeof(T)).GetComponent<T>(); }
	static T Obj<T>(string name, Transform parent) where T : Component { return Obj(name, parent, typeof(T)).GetComponent<T>(); }

	static Text Label(string name, Transform parent, string text = "")
	{
		Text t = Ui<Text>(name, parent);
		t.text = text;
		return t;
	}

	/// <summary>A button: its graphic, and its caption as child 0. Its OnClick calls the panel's own component.</summary>
	static GameObject MenuButton(string name, Transform parent, string text)
	{
		GameObject b = Ui(name, parent, typeof(Image), typeof(Button));
		Label("label", b.transform, text);
		return b;
	}

	/// <summary>An object built as a prefab asset: outside the scene, woken only in its copies.</summary>
	static GameObject Prefab(GameObject go) { return Host.Prefab(go); }

	static GameObject Inactive(GameObject go) { go.SetActive(false); return go; }

	/// <summary>Blank art: a sprite, texture or clip named after its path.</summary>
	static T Clip<T>(string path) where T : UnityEngine.Object { return Resources.Load<T>(path); }

	static Sprite Art(string path) { return Resources.Load<Sprite>(path); }

	/// <summary>
	/// A clip of an Animator: started when the int parameter takes the value (or, with no
	/// parameter, when the animator is enabled), sending each event's function to its object at its
	/// time.
	/// </summary>
	static AnimationClip Anim(string name, float length, string parameter, int value, params (float time, string function)[] events)
	{
		AnimationClip clip = new AnimationClip { name = name, length = length, parameter = parameter ?? "", value = value };
		foreach (var e in events) clip.events.Add(new AnimationEvent(e.time, e.function));
		return clip;
	}

	static Animator Animated(GameObject go, params AnimationClip[] clips)
	{
		Animator a = go.GetComponent<Animator>() ?? go.AddComponent<Animator>();
		a.clips.AddRange(clips);
		return a;
	}

	/// <summary>
	/// A TextureColorManager on the object, and the blank ColorPixel prefab that changeColor loads
	/// under prefs/animation_colors/persist/ by the object's name.
	/// </summary>
	static TextureColorManager Jersey(GameObject go)
	{
		string path = "prefs/animation_colors/persist/" + go.name;
		if (Resources.Load<GameObject>(path) == null)
			Host.RegisterResource(path, Prefab(new GameObject(go.name, typeof(ColorPixel))));
		return go.GetComponent<TextureColorManager>() ?? go.AddComponent<TextureColorManager>();
	}
}
