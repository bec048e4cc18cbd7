// The start: builds the title and level scenes and plays typed lines as frames.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zaldaren;

public static class Program {
	static Guard _guard;
	static CanvasGroup _busted, _defended;

	/// <summary>
	/// Engine.Scenes is indexed by build index: scene 0 is a lone title object pointing to scene 1,
	/// and scene 1 is built by buildLevel.
	/// </summary>
	static Program() => Engine.Scenes = new Action[] { () => add<title>(make(0f, 0f)).nextScene = 1, buildLevel };

	public static void Main() {
		// Loading only marks scene 0 pending; it is built on the first tick.
		SceneManager.LoadScene(0);
		for(string line; (line = Console.ReadLine()) != null;) Console.WriteLine(Play(line));
	}

	/// <summary>
	/// A line is a tick count, then up to two numbers for the horizontal and vertical axes, then
	/// names pressed. For example, "10 1 0" holds h=1, v=0 for ten 0.02 s ticks.
	/// </summary>
	public static string Play(string line) {
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Axis parsing stops at the first non-number, and missing axes become 0, so each line
		// resets both axes.
		var axes = words.Skip(1).TakeWhile(w => float.TryParse(w, out _)).Select(float.Parse).ToArray();
		Input.Axes["h"] = axes.ElementAtOrDefault(0);
		Input.Axes["v"] = axes.ElementAtOrDefault(1);
		foreach(var name in words.Skip(1 + axes.Length)) {
			if(name == "bat") player.Instance.EquipBat();
			if(name == "key") player.Instance.EquipKey();
			Input.Pressed.Add(name);
		}
		// A first word that is not an integer makes int.Parse throw. With 0 ticks the line only
		// sets input and reports.
		for(int frame = int.Parse(words[0]); frame > 0; frame--) {
			Engine.Tick(0.02f);
			// Clearing after every tick means a name counts as pressed on the first tick only.
			Input.Pressed.Clear();
		}
		if(SceneManager.GetActiveScene().buildIndex == 0) return "scene 0";
		return $"scene 1 player {at(player.Instance)} key {player.Instance.HasKey} guard {at(_guard)} stunned {_guard.IsStunned} out {_guard.IsKnockedOut} sight {_guard.PlayerInSight} busted {_busted.alpha:0.##} defended {_defended.alpha:0.##} timeScale {Time.timeScale}";
	}

	static string at(Component c) => $"{c.transform.position.x:0.##},{c.transform.position.y:0.##}";

	static void buildLevel() {
		// Origin (-8,-5) with the level's default 16 by 10 cells of size 1 spans x -8..8 and y
		// -5..5.
		var grid = add<level>(make(-8f, -5f));
		// A 1 by 8 wall centred at (0.5,1) covers y -3..5, leaving the only gap at y -5..-3, where
		// the stun trigger below sits.
		box(make(0.5f, 1f, layer: "walls"), 1f, 8f);
		var hero = body(make(-7.5f, -4.5f, tag: "Player", layer: "player"));
		var bat = make(0f, 0f, hero, false);
		var batCollider = make(1f, 0f, bat, false, "aoe");
		box(batCollider, 1f, 1f, true);
		add<areaOfEffect>(batCollider).Type = areaOfEffect.EffectType.Bat;
		add<player>(hero, "_batObj", bat, "_keyObj", make(0f, 0f, hero, false), "_batCollider", batCollider);
		var guard = body(make(-3.5f, 2.5f, tag: "enemy"));
		var view = make(0f, 0f, guard);
		add<MeshFilter>(view);
		var sprite = make(0f, 0f, guard);
		// The guard starts on its first waypoint, and the second lies past the wall, so its patrol
		// passes through the stun gap.
		_guard = add<Guard>(guard, "_walker", add<npcWalker>(guard, "_level", grid, "_waypointDistanceThreshold", 0.1f),
			"_view", add<viewCone>(view, "_rayCount", 9u, "_viewDistance", 6f), "_sprite", sprite.transform, "_spriteRenderer", add<SpriteRenderer>(sprite),
			"_crossEyes", make(0f, 0f, guard, false), "_spiral", make(0f, 0f, guard, false).transform, "_roamingWaypoints", new[] {
				new Guard.RoamingWaypoint { Target = make(-3.5f, 2.5f).transform, waitTime = 2f },
				new Guard.RoamingWaypoint { Target = make(4.5f, 2.5f).transform, waitTime = 1f } });
		var stun = make(0.5f, -4f, tag: "aoe");
		box(stun, 1f, 2f, true);
		add<areaOfEffect>(stun).Type = areaOfEffect.EffectType.Stun;
		_busted = add<CanvasGroup>(make(0f, 0f));
		add<bustedScreen>(_busted.gameObject);
		_defended = add<CanvasGroup>(make(0f, 0f));
		add<defendedScreen>(_defended.gameObject);
	}

	/// <summary>
	/// Parenting comes before localPosition, so x and y are relative to the parent. An unknown
	/// layer name gives -1.
	/// </summary>
	static GameObject make(float x, float y, GameObject parent = null, bool active = true, string tag = null, string layer = "Default") {
		var g = new GameObject { tag = tag, layer = LayerMask.NameToLayer(layer) };
		g.transform.parent = parent?.transform;
		g.transform.localPosition = new Vector3(x, y, 0f);
		g.SetActive(active);
		return g;
	}

	static GameObject body(GameObject g) {
		add<Rigidbody2D>(g);
		box(g, 0.8f, 0.8f);
		return g;
	}

	static void box(GameObject g, float width, float height, bool trigger = false) {
		var c = g.AddComponent<Collider2D>();
		c.size = new Vector2(width, height);
		c.isTrigger = trigger;
	}

	/// <summary>
	/// Arguments are name, value pairs written to private instance fields by reflection. An unknown
	/// name makes GetField return null and SetValue throw.
	/// </summary>
	static T add<T>(GameObject g, params object[] fields) where T : Component, new() {
		var c = g.AddComponent<T>();
		for(int i = 0; i < fields.Length; i += 2) typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(c, fields[i + 1]);
		return c;
	}
}
