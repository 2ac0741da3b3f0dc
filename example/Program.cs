// The start: does the Unity player's part for the scripts under src/, over the stand-ins in stubs/.
// It builds the two levels in code, with blank placeholders for art and sound, runs frames of
// 1/30 s and reads the player's input as typed commands, one a line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Box puts every ground box on this layer, and Town hands the game the mask 1 &lt;&lt; 8 = 256
	/// as cDefine.sceneLayer, so the two change together.
	/// </summary>
	const int SceneLayer = 8;

	// Each kind of command that cSkill knows, between them. The first row is star 1 on layer 0 and
	// the second star 2 on layer 1, one of each type in a row.
	static string[] skillCommands = {
		"A3 SRH,p1,s8,d1.2,r0.5,t3,m0",
		"A4 SRH,p2,s-1,d1,r1.5,t1,pin,b8,bt2",
		"A4 SLH,p3,s-1,d1.5,r1,t1,b4,bt1",
		"A5 SRF,p4,s-1,c1,d1,r3,t1,pr2",
		"A5 SLH,p5,s-0.5,c2,d0.4,r2,t2,repeat0.5",
		"A3 SRH,p6,s8,dd0.3,dt3,r0.5,t3,b9,bt2",
		"A3 SRH,p7,s8,d1,r0.5,t3,b3,bt2",
		"A6 SRH,p8,c0,h0.3,t1,bind",
		"A6 SRH,p9,c0,hh0.1,ht3,t1",
		"A6 SRH,p10,c0,bm2,bt3,t1",
		"A7 SRH,p11,c0,summon0,t10",
		"A4 SRH,p12,s-1,d1,r1,t1,b1,bt2",
		"A3 SRH,p1,s8,d1.5,r0.5,t3,m1",
		"A6 SRH,p8,c0,h0.2,t1,m2",
	};

	/// <summary>
	/// Each Host.Frame starts scripts not yet started, sends Update and the rest, and at its end
	/// loads any level asked for during it. The two frames before the first status therefore let
	/// level 0's scripts start and let a load they ask for take place.
	/// </summary>
	public static void Main()
	{
		Host.levels = new Action[] { Loader, Town };
		Host.Load(0);
		Host.Frame();
		Host.Frame();
		Console.WriteLine(Status());
		string line;
		// Stops at the end of input or once Host.quit is set, which Application.Quit does for the
		// quit command.
		while(!Host.quit && (line = Console.ReadLine()) != null)
		{
			Run(line);
			Console.WriteLine(Status());
		}
	}

	// One typed command: wait S, race, main, fight R, keys K..., mouse DX DY [WHEEL], quit.
	public static void Run(string line)
	{
		// RemoveEmptyEntries drops runs of spaces. A blank line leaves no words, so w[0] throws
		// IndexOutOfRangeException and the help line is printed.
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch(w[0])
			{
			case "wait":
				// Seconds become whole frames at 30 a second, truncated: wait 1.5 runs 45 frames,
				// while wait 0.02 or a missing or negative number runs none. It stops early if a
				// frame quits.
				for(int i = (int)(Number(w, 1) * 30); i > 0 && !Host.quit; i--) Host.Frame();
				break;
			case "race":
				cPanel.ins.MenuRace();
				break;
			case "main":
				cPanel.ins.MenuMain();
				break;
			case "fight":
				// R is cast to SkillAttr.Type, whose order from Fire to Nature gives 0 to 6. The
				// chosen hero's index and the saved rank start the fight.
				GameObject hero = cHelper.PickHeroByRace((SkillAttr.Type)(int)Number(w, 1));
				ElfTown.ins.CallFightStart(cSave.ins.rank, hero.GetComponent<HeroAttr>().index);
				break;
			case "keys":
				// Key names must match KeyCode members exactly, or Enum.Parse throws
				// ArgumentException. The keys last one frame, as Host.Frame clears Input at its
				// end.
				Host.Press(w.Skip(1).Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k)).ToArray());
				Host.Frame();
				break;
			case "mouse":
				// A missing DX, DY or wheel reads as 0. Host.Mouse also holds the right button
				// down for this one frame.
				Host.Mouse(Number(w, 1), Number(w, 2), Number(w, 3));
				Host.Frame();
				break;
			case "quit":
				Application.Quit();
				break;
			default:
				// Caught below like any unparsable input.
				throw new FormatException();
			}
		}
		catch(Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
		{
			// Only these three input errors are caught; any other exception passes on and ends the
			// program. Exceptions raised in messages that Host sends during frames never reach
			// here, because MonoBehaviour.Send writes them to standard error.
			Console.WriteLine("commands: wait S, race, main, fight R (0 to 6), keys K..., mouse DX DY [WHEEL], quit");
		}
	}

	static float Number(string[] w, int i)
	{
		// InvariantCulture parses 1.5 with a dot under any machine locale. An absent word gives 0
		// rather than an error, so only w[0] can be out of range.
		return i < w.Length ? float.Parse(w[i], CultureInfo.InvariantCulture) : 0;
	}

	/// <summary>
	/// Empties Host.sounds at the end, so each report lists only the sounds played since the one
	/// before.
	/// </summary>
	public static string Status()
	{
		cPanel p = cPanel.ins;
		cSave save = cSave.ins;
		cDefine d = cDefine.ins;
		// room and fight show whether the first objects in objectsLevelSelect and objectsFight are
		// active by their own flag. Town sets these to the Level Select object and the HUD.
		string s = string.Format(CultureInfo.InvariantCulture, "time {0:F1}s | panels:{1}{2}{3}{4} | room {5}, fight {6}\n", Time.time,
			On(p.panelMain, " main"), On(p.panelRace, " race"), On(p.panelMissionCompelte, " complete"), On(p.panelMissionFailed, " failed"),
			On(ElfTown.ins.objectsLevelSelect[0], "on", "off"), On(ElfTown.ins.objectsFight[0], "on", "off"));
		s += string.Format("rank {0} star {1} rankLevel {2} {3} world {4} winPoint {5} | points {6}/{7}\n", save.rank, save.star,
			save.rankLevel, save.rankName, save.GetWorldRank(), save.winPoint, ElfTown.ins.gamePoint, ElfTown.ins.compeletePoint);
		s += string.Format(CultureInfo.InvariantCulture, "HUD: {0} HP {1} ({2:F2}) points {3}\n", d.uiNameLabel.text, d.uiHPLabel.text, d.uiHP.value, d.uiGamePointLabel.text);
		// A hero joins this list in Start and leaves it in OnDestroy, so a dead hero stays listed
		// until it is destroyed. The player's line is marked with * and shows its Animator's
		// Motion value.
		foreach(HeroAttr h in HeroManager.ins.heros)
		{
			s += string.Format("{0} {1} team {2} HP {3}/{4} level {5} {6} at {7}{8}\n", h.isPlayer ? "*" : " ", h.name, h.team, h.HP, h.MHP,
				h.level, h.isDead ? "dead" : "alive", h.transform.position, h.isPlayer ? " motion " + h.GetComponent<Animator>().GetInteger("Motion") : "");
		}
		s += "camera at " + Camera.main.transform.position + "\n";
		// Takes only labels directly under uiRoot, which is where HeroAttr.Print puts floating
		// texts. HUD labels sit under HUD, and the inactive text prefabs are skipped because
		// GetComponentsInChildren walks only active objects. Newlines are dropped to keep the
		// report to one line.
		s += "texts: " + string.Join(" | ", d.uiRoot.GetComponentsInChildren<UILabel>().Where(l => l.transform.parent == d.uiRoot).Select(l => l.text.Replace("\n", ""))) + "\n";
		// Equal entries are grouped: three plays of the same clip on the same object print once,
		// with x3.
		s += "sounds: " + string.Join(", ", Host.sounds.GroupBy(x => x).Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key));
		Host.sounds.Clear();
		return s;
	}

	/// <summary>
	/// Gives the text only when the panel's own object is active, whatever its parents are.
	/// </summary>
	static string On(Component c, string text)
	{
		return On(c.gameObject, text, "");
	}

	static string On(GameObject o, string on, string off)
	{
		return o.activeSelf ? on : off;
	}

	// Level 0: asks for the town.
	public static void Loader()
	{
		new GameObject("Loader").AddComponent<cLoad>();
	}

	// Level 1: the town, in the scene's script order.
	public static void Town()
	{
		// Camera.main looks for the MainCamera tag.
		GameObject camera = Make("Main Camera", null, new Vector3(0, 4, -10));
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		// Camera Target starts exactly at the camera.
		Make("Camera Target", camera.transform, camera.transform.position);

		// Each box is centred half its height down, so the tops of the three floors lie at y 0.
		// Ground covers z -30 to 0; wood covers x -30 to 0 and water x 0 to 30, both over z 0 to
		// 30. The wall stands 3 high at z -6.5.
		Box("Ground", "Untagged", new Vector3(0, -0.5f, -15), new Vector3(60, 1, 30));
		Box("Wood", "wood", new Vector3(-15, -0.5f, 15), new Vector3(30, 1, 30));
		Box("Water", "water", new Vector3(15, -0.5f, 15), new Vector3(30, 1, 30));
		Box("Wall", "Untagged", new Vector3(0, 1.5f, -6.5f), new Vector3(20, 3, 1));

		GameObject game = Make("Game", null, Vector3.zero);
		game.AddComponent<AudioSource>();
		cMusic music = game.AddComponent<cMusic>();
		music.environments = Clips("environment", 5);
		music.effects = Clips("effect", 3);
		music.events = Clips("event", 11);
		music.footstepWood = Clips("wood step", 2);
		music.footstepNormal = Clips("step", 2);
		music.footstepWater = new AudioClip("water loop");
		// Game is active, so each AddComponent awakes its script at once. Awake therefore runs in
		// this order, and Start runs in the same order on the next frame.
		game.AddComponent<cSave>();
		cPanel panel = game.AddComponent<cPanel>();
		game.AddComponent<HeroManager>();
		cDefine define = game.AddComponent<cDefine>();
		ElfTown town = game.AddComponent<ElfTown>();
		game.AddComponent<cGM>();

		Transform ui = Make("UI Root", null, Vector3.zero).transform;
		define.uiRoot = ui;
		panel.panelMain = Make("Main Panel", ui, Vector3.zero).AddComponent<UIPanel>();
		panel.panelRace = Make("Race Panel", ui, Vector3.zero).AddComponent<UIPanel>();
		panel.panelMissionCompelte = Make("Mission Complete Panel", ui, Vector3.zero).AddComponent<UIPanel>();
		panel.panelMissionFailed = Make("Mission Failed Panel", ui, Vector3.zero).AddComponent<UIPanel>();
		Transform hud = Make("HUD", ui, Vector3.zero).transform;
		define.uiHP = Make("HP Bar", hud, Vector3.zero).AddComponent<UISlider>();
		define.uiHPLabel = Label("HP Label", hud, true);
		define.uiNameLabel = Label("Name Label", hud, true);
		define.uiGamePointLabel = Label("Game Point Label", hud, true);
		// The two text prefabs stay inactive; Instantiate activates each copy that HeroAttr.Print
		// makes.
		define.uiTweenTextEnglishPrefeb = Label("Text English", ui, false).gameObject;
		define.uiTweenTextChinesePrefeb = Label("Text Chinese", ui, false).gameObject;
		town.objectsLevelSelect = new[] { Make("Level Select", ui, Vector3.zero) };
		town.objectsFight = new[] { hud.gameObject };

		GameObject mission = Make("Mission", null, new Vector3(0, 1, 0));
		mission.AddComponent<cMission>();
		mission.AddComponent<cSpawnPlayer>();
		for(int i = 0; i < 4; i++)
		{
			// The four spawns lie at (-2,1,-2), (2,1,-2), (-2,1,2) and (2,1,2): i % 2 picks x and
			// i / 2 picks z, as world positions.
			GameObject spawn = Make("Spawn " + i, mission.transform, new Vector3(i % 2 * 4 - 2, 1, i / 2 * 4 - 2));
			spawn.AddComponent<cSpawn>();
			spawn.AddComponent<Renderer>();
		}

		town.HerosResetIndex = true;
		// Builds one inactive prefab per type, named like Fire Elf. i % 6 + 1 gives stars 1 to 6
		// and then 1 again for Nature, and the passive is the PassiveSkill of value i + 1.
		town.heros = Enumerable.Range(0, 7).Select(i => Hero((SkillAttr.Type)i + " Elf", (SkillAttr.Type)i, i % 6 + 1, (PassiveSkill)(i + 1))).ToArray();
		define.summons = new[] { Hero("Summoned Elf", SkillAttr.Type.Nature, 1, PassiveSkill.None).gameObject };
		define.effects = Enumerable.Range(0, 55).Select(i => Make("Effect " + i, null, Vector3.zero, false)).ToArray();
		define.tagObject = Make("Tag", null, Vector3.zero, false);
		define.skillTagEnabled = true;
		define.sceneLayer = 1 << SceneLayer;
		// Row i gets type i % 7, star and layer from i / 7, and cooldown 2 + i % 4. For example,
		// row 9 is Electric, star 2, layer 1, cooldown 3.
		define.skills = skillCommands.Select((cmd, i) => new SkillAttr { type = (SkillAttr.Type)(i % 7), star = i / 7 + 1, layer = i / 7, cd = 2 + i % 4, cmd = cmd }).ToArray();
	}

	/// <summary>
	/// The parent is set before the position, so the given position is a world position, not an
	/// offset from the parent.
	/// </summary>
	static GameObject Make(string name, Transform parent, Vector3 position, bool active = true)
	{
		GameObject o = new GameObject(name);
		o.SetActive(active);
		o.transform.parent = parent;
		o.transform.position = position;
		return o;
	}

	static void Box(string name, string tag, Vector3 center, Vector3 size)
	{
		GameObject o = Make(name, null, center);
		o.tag = tag;
		o.layer = SceneLayer;
		// Only these boxes carry colliders on layer 8, the layer in cDefine.sceneLayer's mask.
		o.AddComponent<BoxCollider>().size = size;
	}

	static AudioClip[] Clips(string name, int count)
	{
		// Names are numbered from 0: Clips("step", 2) gives step 0 and step 1.
		return Enumerable.Range(0, count).Select(i => new AudioClip(name + " " + i)).ToArray();
	}

	static UILabel Label(string name, Transform parent, bool active)
	{
		return Make(name, parent, Vector3.zero, active).AddComponent<UILabel>();
	}

	// An inactive hero prefab, team 1: HP and ATK grow with the star.
	static HeroAttr Hero(string name, SkillAttr.Type type, int star, PassiveSkill passive)
	{
		GameObject o = Make(name, null, Vector3.zero, false);
		HeroAttr attr = o.AddComponent<HeroAttr>();
		attr.type = type;
		attr.star = star;
		attr.passive = passive;
		attr.team = 1;
		// Star 3 gives base HP 300 and ATK 30. HeroAttr.UpdateAttr scales these by level in Start,
		// so at level 1 with no HP passive MHP stays 300.
		attr.baseHP = 100 * star;
		attr.baseATK = 10 * star;
		o.AddComponent<cMotion>();
		o.AddComponent<HeroAI>();
		o.AddComponent<cH>();
		o.AddComponent<Animator>();
		o.AddComponent<SphereCollider>().center = new Vector3(0, 1, 0);
		return attr;
	}
}
