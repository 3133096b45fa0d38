/*
 * Builds the two scenes in code: Register hands Menu and Experience to Host under "00" and "01",
 * and Host.Load runs one after destroying every object of the previous scene. Each builder creates
 * named objects through Make, Part and Audio, adds the script components and fills their public
 * fields with those objects. Menu and Experience both end with Power, which stores click handlers
 * in Buttons; Experience also stores one. Program runs those handlers on its main loop, between
 * frames. Host.building is set while a builder runs, so nothing a builder changes is printed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The engine's part of loading a scene: scenes "00" (the gaze menu) and "01" (the experience),
// built in code with placeholder objects, blank art and blank sounds, and the UI buttons' handlers.
public static class Scenes
{
	/// <summary>
	/// Keyed by the NAME of the "click NAME" command; an entry is overwritten whenever a later
	/// build stores the same key.
	/// </summary>
	public static readonly Dictionary<string, Action> Buttons = new Dictionary<string, Action>();

	public static void Register()
	{
		// Program calls this before its first Host.Load, because Load looks the name up in
		// Host.scenes.
		Host.Register("00", Menu);
		Host.Register("01", Experience);
	}

	static void Menu()
	{
		GameObject cam = Make("Main Camera");
		cam.AddComponent<Camera>();
		cam.AddComponent<MouseLook>();
		cam.AddComponent<RaySelectGUI>();
		Make("LoadBar").AddComponent<Image>();
		// Play runs while Host.building is set, so its Debug.Show line is not printed.
		Audio(Make("AudioSource"), true).Play();
		Make("bokeh3");
		// The mask is a child of the camera, so it follows every turn of the view.
		Mask(cam.transform);
		GameObject menu = Make("Menu");
		LookAtCamCube look = menu.AddComponent<LookAtCamCube>();
		look.cam = cam.transform;
		// distance is 3 unless changed, so the menu starts at (0, 0, 3).
		menu.transform.position = new Vector3(0, 0, look.distance);
		float[] angles = { 0, -30, 30 };
		for (int i = 0; i < 3; i++)
		{
			GameObject button = Make("Button" + i);
			button.tag = "UI";
			// Turning (0, 0, 3) about y: 0 gives (0, 0, 3), and -30 gives about (-1.5, 0, 2.6), so
			// the buttons sit on an arc around the origin.
			button.transform.position = Quaternion.Euler(0, angles[i], 0) * new Vector3(0, 0, look.distance);
			button.transform.localScale = new Vector3(0.8f, 0.8f, 0.1f);
			// The parent setter keeps world position, so Button1 gets local (-1.5, 0, -0.4) and
			// then moves with the menu when WaitSecFix repositions it.
			button.transform.parent = menu.transform;
			button.AddComponent<BoxCollider>();
			button.AddComponent<Image>().fillAmount = 0;
			Audio(button);
			RayCubeManger manager = button.AddComponent<RayCubeManger>();
			manager.UI_Num = i;
			manager.IsMenu = i == 0;
		}
		Power();
	}

	static void Experience()
	{
		GameObject head = Make("Head");
		head.AddComponent<Camera>();
		head.AddComponent<MouseLook>();
		Mask(head.transform);
		GameObject subtitles = Make("Subtitles", head.transform);
		subtitles.AddComponent<SmoothFlow>();
		SoundManager sounds = Make("SoundManager").AddComponent<SoundManager>();
		sounds.musicSource = Make("Music").AddComponent<AudioSource>();
		sounds.sfxSource = Make("Sfx").AddComponent<AudioSource>();
		// SoundManager.Play finds clips by name with Array.Find, so a name missing from this list
		// plays a null clip, printed as "(no clip)".
		sounds.clips = new[] { "背景音乐", "亡灵哭喊声音", "女鬼出现", "巨响", "护士1攻击尖叫" }.Select(Clip).ToArray();

		MainController main = Make("MainController").AddComponent<MainController>();
		main.vrHead = head.transform;
		main.door1 = Part("door1", true, true, animatorOn: false);
		main.door2 = Part("door2", true);
		Audio(Make("door2 sound", main.door2));
		main.door3 = Part("door3", true, true);
		main.lamp1 = Part("lamp1", true);
		main.lamp2 = Part("lamp2", true, true);
		main.lamp3 = Part("lamp3", true, true);
		main.Light1 = Part("Light1", active: false);
		main.Light2 = Part("Light2", active: false);
		// Each particle object is created inactive, so FindObjectsOfType and Update skip it until
		// it is shown.
		main.particles = new[] { "particles0", "particles1" }.Select(n => Part(n, active: false).gameObject.AddComponent<ParticleSystem>()).ToArray();
		MeshRenderer[] frames = new[] { "xiangkuang1", "xiangkuang2", "xiangkuang3", "xiangkuang4" }.Select(n => Make(n).AddComponent<MeshRenderer>()).ToArray();
		main.xiangkuang1 = frames[0];
		main.xiangkuang2 = frames[1];
		main.xiangkuang3 = frames[2];
		main.xiangkuang4 = frames[3];
		// The chained assignment gives all six fields the same Texture2D instance.
		main.xiangkuang_none = main.xiangkuang1_jiangshi = main.xiangkuang2_jiangshi = main.xiangkuang3_jiangshi = main.xiangkuang4_jiangshi = main.tvGhostTexture = new Texture2D();
		main.walkSound = Audio(Make("walkSound")).transform;
		main.cangying = Part("cangying", audio: true, active: false);
		main.cangying.gameObject.AddComponent<ParticleSystem>();
		main.tvAnim = Part("tvAnim", true, true, animatorOn: false).GetComponent<Animator>();
		main.tvGhost = Part("tvGhost", active: false);
		main.tvGhost.gameObject.AddComponent<MeshRenderer>();
		main.tvGhost2 = Part("tvGhost2", active: false);
		main.nurse1Object = Part("nurse1Object", true, true, active: false);
		// The AudioSource exists because Part was asked for audio. Setting loop afterwards
		// overrides the false that Audio stored.
		main.nurse1Object.GetComponent<AudioSource>().loop = true;
		// These are positional arguments: an animator (disabled) and audio, with the object
		// inactive.
		main.nurse2Object = Part("nurse2Object", true, true, false, false);
		main.nurse2Object.GetComponent<AudioSource>().loop = true;
		main.bedObject = Part("bedObject", true, true);
		main.nurse2Light = Make("nurse2Light").transform;
		main.SparkLight = Audio(Make("SparkLight"));
		main.BG1 = Audio(Make("BG1"));
		main.BG2 = Audio(Make("BG2"));
		main.BG3 = Audio(Make("BG3"));
		main.BG4 = Audio(Make("BG4"));
		main.Voice = Audio(Make("Voice"));
		main.VoiceClip = new[] { Clip("VoiceClip") };
		main.ChStr = Enumerable.Range(0, 6).Select(i => "(ChStr " + i + ")").ToArray();
		main.EnStr = Enumerable.Range(0, 6).Select(i => "(EnStr " + i + ")").ToArray();
		main.ChStrSource = Make("ChStrSource", subtitles.transform).AddComponent<Text>();
		main.EnStrSource = Make("EnStrSource", subtitles.transform).AddComponent<Text>();
		main.Zombie = Part("Zombie", true);
		// ZombieRoot is made after Zombie. Reparenting keeps Zombie's world position, which is the
		// origin for both.
		main.Zombie.parent = Part("ZombieRoot", true, animatorOn: false);
		main.Dog = Part("Dog", true, true, false, false);
		main.DogFightVoice = Clip("DogFightVoice");
		main.DogDie = Clip("DogDie");
		main.heartbeat = Clip("heartbeat");
		main.BloodDievoice = Clip("BloodDievoice");
		main.EndBgm = Audio(Make("EndBgm"));
		Make("DebugCam").AddComponent<SetDebugCam>();
		// This is bound to this scene's MainController instance.
		Buttons["restart"] = main.Restart;
		Power();
	}

	static void Power()
	{
		GameObject power = Make("Power");
		power.AddComponent<SocketScript>().socketHost = "127.0.0.1";
		TcpController tcp = power.AddComponent<TcpController>();
		// Each scene builds its own Power, so these entries always point at the newest
		// TcpController.
		Buttons["connect"] = tcp.OnClickConnectButton;
		Buttons["toggle"] = tcp.OnClickToggleButton;
	}

	static void Mask(Transform cam)
	{
		GameObject mask = Make("Mask", cam);
		mask.AddComponent<VrMask>().mask = mask.AddComponent<MeshRenderer>();
	}

	static GameObject Make(string name, Transform parent = null)
	{
		GameObject g = new GameObject(name);
		// With a parent, the setter keeps the world origin as the object's position.
		g.transform.parent = parent;
		return g;
	}

	// A placeholder named after its field, with an Animator and an AudioSource where the scripts look for them.
	static Transform Part(string name, bool animator = false, bool audio = false, bool animatorOn = true, bool active = true)
	{
		GameObject g = Make(name);
		if (animator) g.AddComponent<Animator>().enabled = animatorOn;
		if (audio) Audio(g);
		// This runs after the components are added. During a build the "hidden" line is not
		// printed.
		g.SetActive(active);
		return g.transform;
	}

	static AudioSource Audio(GameObject g, bool loop = false)
	{
		AudioSource source = g.AddComponent<AudioSource>();
		// The clip is named after the object, for example "BG1".
		source.clip = Clip(g.name);
		source.loop = loop;
		return source;
	}

	static AudioClip Clip(string name)
	{
		// The clip carries only a name and no sound data.
		return new AudioClip { name = name };
	}
}
