// The start: plays the Unity player's part. It registers the levels, builds level 0, runs frames at a fixed
// step and carries out the typed commands (README.md lists them), printing what the game shows and logs.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Stands in for the Unity player for a typed script of commands. The constructor clears the
/// engine, the service stubs and the game's static fields before registering the levels, and Start
/// then loads level 0. Each call to Do parses one command and turns it into touches, tilts, keys or
/// waits that are fed to Engine one frame at a time. After every command except quit, Do flushes
/// output and prints any newly opened dialog. Touch commands find objects by name or path and
/// project them through the cameras to find a screen point.
/// </summary>
public class Game
{
	readonly TextWriter output;
	/// <summary>
	/// Static so that level-building code such as MainMenu can read it while Engine builds a level;
	/// the constructor sets it before Levels.Register.
	/// </summary>
	public static bool iPhone;

	public Game(TextWriter output, string prefsPath = null, bool iPhoneLevel = false)
	{
		this.output = output;
		iPhone = iPhoneLevel;
		Engine.Reset();
		Admob.Reset(); AppStore.Reset(); Facebook.Reset(); GameCenter.Reset(); IOSUtils.Reset(); Tapjoy.Reset();
		// The first Game only records the static fields; each later Game writes those recorded
		// values back, so every run starts as the first one did.
		RestoreStatics();
		if (prefsPath != null) Engine.prefsPath = prefsPath;
		Engine.log = line => output.WriteLine(line);
		Engine.SetPlatform(iPhone ? RuntimePlatform.IPhonePlayer : RuntimePlatform.Android);
		Levels.Register();
	}

	// A new run of the program: the game's static fields as they were when it first started (collections copied).
	static System.Collections.Generic.Dictionary<System.Reflection.FieldInfo, object> statics;
	static void RestoreStatics()
	{
		const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
		if (statics == null)
		{
			// The snapshot covers every non-generic type in GlobalState's assembly, skipping const
			// and readonly fields, and stores copies so that later changes to a live collection
			// don't change the snapshot.
			statics = typeof(GlobalState).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
				.SelectMany(t => t.GetFields(flags)).Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => Copy(f.GetValue(null)));
			return;
		}
		// The values are copied again here so the snapshot stays unchanged for further runs.
		foreach (var (field, value) in statics) field.SetValue(null, Copy(value));
	}
	/// <summary>
	/// A non-array collection is rebuilt through its constructor that takes a collection, so a List
	/// of 3 items becomes a new List holding the same 3 items. An array is cloned shallowly, and
	/// any other value is kept as it is.
	/// </summary>
	static object Copy(object value) =>
		value is System.Collections.ICollection && !(value is Array) ? Activator.CreateInstance(value.GetType(), value) : value is Array a ? a.Clone() : value;

	public bool Quit => Engine.quitRequested;

	public void Start() => Engine.LoadLevel("0");

	// One typed command; false once the program should end.
	public bool Do(string line)
	{
		// The line splits into at most two parts, the command and the rest, so "tap  Play Button"
		// gives "tap" and "Play Button".
		var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return !Quit;
		string arg = words.Length > 1 ? words[1].Trim() : "";
		try
		{
			// Command words are matched without regard to case.
			switch (words[0].ToLowerInvariant())
			{
				// A bare "wait" runs Engine.Run(1).
				case "wait": Engine.Run(Num(arg, 1)); break;
				case "tap": Tap(arg); break;
				case "drag": Drag(arg); break;
				case "hold": Hold(arg); break;
				case "release": Release(); break;
				case "tilt": Tilt(arg); break;
				case "key": Key(arg); break;
				case "answer": Answer(arg); break;
				case "type": Engine.Type(arg); Engine.Step(); break;
				case "show": Show(); break;
				case "prefs": Prefs(); break;
				// quit flushes and returns false at once, so no dialog is reported for it.
				case "quit": Engine.Flush(); return false;
				default: output.WriteLine("Unknown command: " + words[0] + " (wait, tap, drag, hold, release, tilt, key, answer, type, show, prefs, quit)"); break;
			}
		}
		catch (ArgumentException e) { output.WriteLine(e.Message); }
		// Unknown names and bad drag arguments are reported as text through the ArgumentException
		// catch; other exceptions still propagate.
		Engine.Flush();
		ReportDialog();
		return !Quit;
	}

	/// <summary>
	/// The parse uses the invariant culture, so "0.5" reads the same in any locale; text that isn't
	/// a number gives the fallback.
	/// </summary>
	static float Num(string s, float fallback) =>
		float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : fallback;

	// ---- touches ----
	const int TapFinger = 0, HoldFinger = 1;

	// Where a touch lands on an object: through the camera of a live mouseDown that sees it, else the main camera.
	static Vector2 ScreenPoint(string name)
	{
		var go = FindVisible(name);
		if (go == null) throw new ArgumentException("No object named " + name + " on screen");
		// The collider's bounds centre is preferred over the pivot when the object has a collider.
		var center = go.collider != null ? go.collider.bounds.center : go.transform.position;
		foreach (var cam in Cameras())
		{
			var p = cam.WorldToScreenPoint(center);
			// The first camera that sees the point in front of it (z > 0) and inside its pixel
			// rectangle wins.
			if (p.z > 0 && cam.pixelRect.Contains(new Vector2(p.x, p.y))) return new Vector2(p.x, p.y);
		}
		throw new ArgumentException(name + " is not on screen");
	}

	/// <summary>
	/// Enabled cameras on objects carrying mouseDown come first, then every enabled camera.
	/// </summary>
	static System.Collections.Generic.IEnumerable<Camera> Cameras() =>
		Engine.Objects.Where(g => g.active).Select(g => g.GetComponent(typeof(mouseDown)) != null ? g.camera : null).Where(c => c != null && c.enabled)
			.Concat(Engine.Objects.Where(g => g.active).Select(g => g.camera).Where(c => c != null && c.enabled));

	static GameObject FindVisible(string name)
	{
		// A name matches an exact object name, a full path, or the end of a path, so
		// "Menu/Options" finds "MainMenu/MenuUI/Menu/Options". Among the matches, an object with
		// an enabled collider is preferred.
		var all = Engine.Objects.Where(g => g.active && (g.name == name || Path(g) == name || Path(g).EndsWith("/" + name))).ToList();
		return all.FirstOrDefault(g => g.collider != null && g.collider.enabled) ?? all.FirstOrDefault();
	}

	static string Path(GameObject g) => g.transform.parent == null ? g.name : Path(g.transform.parent.gameObject) + "/" + g.name;

	/// <summary>
	/// Values that aren't numbers become 0.
	/// </summary>
	static Vector2 Point(string[] a, int at) => new Vector2(Num(a[at], 0), Num(a[at + 1], 0));

	void Tap(string arg)
	{
		var parts = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// "tap 100 200" taps those pixels; anything else is read as an object name. Began and
		// Ended each get their own frame.
		var p = parts.Length == 2 && float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out _) ? Point(parts, 0) : ScreenPoint(arg);
		Engine.Touch(TapFinger, TouchPhase.Began, p);
		Engine.Step();
		Engine.Touch(TapFinger, TouchPhase.Ended, p);
		Engine.Step();
	}

	// drag NAME DX DY, or drag X Y DX DY: a touch moved by (DX, DY) pixels over a third of a second.
	void Drag(string arg)
	{
		var parts = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length < 3) throw new ArgumentException("drag NAME DX DY, or drag X Y DX DY");
		// With four parts and a numeric first one, the first two parts are the start point.
		// Otherwise every part but the last two is joined back into a name, so names with spaces
		// still work.
		Vector2 start = parts.Length == 4 && float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out _) ? Point(parts, 0) : ScreenPoint(string.Join(" ", parts.Take(parts.Length - 2)));
		var delta = Point(parts, parts.Length - 2);
		Engine.Touch(TapFinger, TouchPhase.Began, start);
		Engine.Step();
		const int steps = 10;
		// There are ten Moved frames, each at i/10 of the delta, so a delta of (100, 0) moves the
		// touch 10, 20, … 100 pixels.
		for (int i = 1; i <= steps; i++)
		{
			Engine.Touch(TapFinger, TouchPhase.Moved, new Vector2(start.x + delta.x * i / steps, start.y + delta.y * i / steps));
			Engine.Step();
		}
		Engine.Touch(TapFinger, TouchPhase.Ended, start + delta);
		Engine.Step();
	}

	// hold, hold X Y or hold NAME: a touch that stays down until release; a second hold adds a second finger.
	void Hold(string arg)
	{
		var parts = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Without arguments, the hold goes to the screen's centre.
		Vector2 p = parts.Length == 0 ? new Vector2(Screen.width / 2f, Screen.height / 2f)
			: parts.Length == 2 && float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out _) ? Point(parts, 0) : ScreenPoint(arg);
		int finger = HoldFinger;
		while (Engine.TouchPositions(finger).Any()) finger++;
		Engine.Touch(finger, TouchPhase.Began, p);
		Engine.Step();
	}

	void Release()
	{
		// Ends every touch on fingers 1 to 5.
		for (int finger = HoldFinger; finger < HoldFinger + 5; finger++)
			foreach (var p in Engine.TouchPositions(finger).ToList()) Engine.Touch(finger, TouchPhase.Ended, p);
		Engine.Step();
	}

	void Tilt(string arg)
	{
		var parts = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// "tilt x y" sets the first two components, missing ones read as 0, and z is always -1.
		Engine.Tilt(new Vector3(parts.Length > 0 ? Num(parts[0], 0) : 0, parts.Length > 1 ? Num(parts[1], 0) : 0, -1));
		Engine.Step();
	}

	void Key(string arg)
	{
		// A KeyCode name, in any case, is pressed as a key; any other text is held as a virtual
		// button for one frame and then released.
		if (Enum.TryParse<KeyCode>(arg, true, out var key)) Engine.PressKey(key);
		else { Engine.Button(arg, true); Engine.Step(); Engine.Button(arg, false); }
		Engine.Step();
	}

	void Answer(string arg)
	{
		if (!IOSUtils.IsAlertDialogShowing()) { output.WriteLine("No dialog is open"); return; }
		// Only answers starting with "y" count as yes, so "ok" answers no.
		IOSUtils.AnswerDialog(arg.StartsWith("y", StringComparison.OrdinalIgnoreCase));
		Engine.Step();
	}

	// ---- what is shown ----
	string shownDialog;

	// A dialog is printed once when it opens.
	void ReportDialog()
	{
		string dialog = IOSUtils.IsAlertDialogShowing() ? Dialog() : null;
		// Because the last dialog is kept, the same dialog prints once; after it closes, the
		// stored value is null, so reopening it prints again.
		if (dialog != null && dialog != shownDialog) output.WriteLine("Dialog: " + dialog);
		shownDialog = dialog;
	}

	static string Dialog() => IOSUtils.dialogTitle + " | " + IOSUtils.dialogMessage + (IOSUtils.dialogIsYesNo ? " [yes/no]" : " [ok]");

	static bool OnScreen(GameObject go)
	{
		// An object counts as on screen only if it is active, its renderer is enabled, and some
		// enabled camera sees its pivot.
		if (!go.active || go.renderer == null || !go.renderer.enabled) return false;
		foreach (var cam in Engine.Objects.Where(g => g.active).Select(g => g.camera).Where(c => c != null && c.enabled))
		{
			var p = cam.WorldToScreenPoint(go.transform.position);
			if (p.z > 0 && cam.pixelRect.Contains(new Vector2(p.x, p.y))) return true;
		}
		return false;
	}

	public void Show()
	{
		output.WriteLine("Level: " + Engine.loadedLevel);
		// TextMesh texts must be on screen, while GUIText needs only an active object and an
		// enabled component.
		foreach (var go in Engine.Objects.Where(OnScreen))
		{
			var tm = go.GetComponent(typeof(TextMesh)) as TextMesh;
			if (tm != null && tm.text.Trim() != "") output.WriteLine("  text " + go.name + ": " + tm.text.Replace("\n", " | "));
		}
		foreach (var go in Engine.Objects.Where(g => g.active))
		{
			var gt = go.GetComponent(typeof(GUIText)) as GUIText;
			if (gt != null && gt.enabled && gt.text.Trim() != "") output.WriteLine("  text " + go.name + ": " + gt.text);
		}
		foreach (var label in Engine.GuiLabels.Where(l => !string.IsNullOrWhiteSpace(l))) output.WriteLine("  label: " + label);
		if (IOSUtils.IsAlertDialogShowing())
			output.WriteLine("  dialog: " + Dialog());
		if (IOSUtils.activityIndicatorShowing) output.WriteLine("  activity indicator");
		if (Engine.KeyboardOpen) output.WriteLine("  keyboard open");
		output.WriteLine("  ad: " + (Admob.adShowing ? "showing" : "hidden"));
		if (GameCenter.achievementsShown) output.WriteLine("  Game Center achievements shown");
		foreach (var url in Engine.openedUrls) output.WriteLine("  opened URL: " + url);
		foreach (var post in Facebook.wallPosts) output.WriteLine("  wall post: " + post);
	}

	void Prefs()
	{
		foreach (var p in Engine.Prefs)
			output.WriteLine("  " + p.Key + " = " + Convert.ToString(p.Value, CultureInfo.InvariantCulture));
	}
}
