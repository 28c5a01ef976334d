// The start: does the engine player's part. It builds the two scenes as their scene files would
// hold them (art and sound are blank placeholders), turns typed commands into taps and button
// presses, runs the frames and prints the screen.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using Quarafen.Pikachu.Manager;
using Quarafen.Pikachu.Model;
using Quarafen.Pikachu.View;
using Quarafen.Pikachu.View.Holder;

public static class Program
{
	public static void Main ()
	{
		Console.Write (Start ());
		string command;
		// Stops once Application.Quit has set Player.quit, or when input ends and ReadLine gives
		// null.
		while (!Player.quit && (command = Console.ReadLine ()) != null) {
			Console.Write (Run (command));
		}
	}

	public static string Start ()
	{
		// Resetting quit and registering the builders again lets Start run once per test;
		// LoadLevel only records the name, so the menu is built by the first frame that Run plays.
		Player.quit = false;
		Player.scenes ["Menu"] = BuildMenu;
		Player.scenes ["Game"] = BuildGame;
		Application.LoadLevel ("Menu");
		// Half a second at 0.05 s per frame is 10 frames, so the menu's Start and Update have run
		// before the first screen is returned.
		return Run ("wait 0.5");
	}

	public static string Run (string command)
	{
		// An empty line leaves no first word, so FirstOrDefault gives null and the help text is
		// returned.
		string[] w = command.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		float seconds = 0.5f;
		switch (w.FirstOrDefault ()) {
		case "tap":
			// Row comes before column; where no live block stands, Selection is null, and a
			// missing or non-numeric argument throws.
			Send ("OnTap", new TapGesture { Selection = Find (int.Parse (w [1]), int.Parse (w [2]))?.gameObject });
			break;
		case "click":
			// The word is the method name itself, called with a null argument on each active
			// object that has it, e.g. click OnPlayClick.
			Send (w [1], null);
			break;
		case "toggle":
			// Flips the first live toggle before sending, so Toggle handlers read the new state.
			tk2dUIToggleButton toggle = Live<tk2dUIToggleButton> ().First ();
			toggle.IsOn = !toggle.IsOn;
			Send ("Toggle", toggle);
			break;
		case "back":
			// The key is held for exactly one frame, so Input.GetKey(Escape) is true only in that
			// frame's Updates.
			Player.key = KeyCode.Escape;
			Player.Frame ();
			Player.key = null;
			break;
		case "wait":
			seconds = float.Parse (w [1], CultureInfo.InvariantCulture);
			break;
		default:
			return "commands: tap ROW COLUMN, click NAME, toggle, back, wait SECONDS\n";
		}
		// The frame count is seconds over deltaTime, rounded: wait 2 gives 40 frames and wait 0.01
		// gives 0; it stops early once the game quits.
		for (int i = (int)Math.Round (seconds / Time.deltaTime); i > 0 && !Player.quit; i--) {
			Player.Frame ();
		}
		return Show ();
	}

	public static string Show ()
	{
		StringBuilder s = new StringBuilder ("== " + Player.scene + "\n");
		foreach (tk2dTextMesh text in Live<tk2dTextMesh> ()) {
			s.Append (text.gameObject.name + ": " + text.text + "\n");
		}
		foreach (tk2dUIProgressBar bar in Live<tk2dUIProgressBar> ()) {
			s.AppendFormat (CultureInfo.InvariantCulture, "time: {0:0.00}\n", bar.Value);
		}
		foreach (tk2dUIToggleButton toggle in Live<tk2dUIToggleButton> ()) {
			s.Append ("sound: " + (toggle.IsOn ? "on" : "off") + (AudioListener.pause ? ", listener paused\n" : "\n"));
		}
		if (Player.scene == "Game") {
			Level level = GameConfig.LevelData [GameConfig.levelIndex];
			for (int r = 1; r <= level.totalRow; r++) {
				s.AppendFormat ("{0,2}", r);
				for (int c = 1; c <= level.totalColumn; c++) {
					Block b = Find (r, c);
					// Each cell is four wide: the kind, then * when selected, otherwise ! when
					// hinted; an empty cell prints as a dot.
					s.AppendFormat ("{0,4}", b == null ? ". " : b.type + (b.IsClick ? "*" : b.IsHint ? "!" : " "));
				}
				s.Append ("\n");
			}
		}
		return s.ToString ();
	}

	public static T[] Live<T> ()
	{
		return Player.objects.Where (o => o.activeInHierarchy).Select (o => o.GetComponent<T> ()).Where (c => c != null).ToArray ();
	}

	static Block Find (int row, int column)
	{
		return Live<Block> ().FirstOrDefault (b => b.row == row && b.column == column);
	}

	// A message to every active object, as the plug-ins send taps and button presses.
	static void Send (string method, object value)
	{
		// Iterates over a copy because a handler may add or remove objects, such as recycled
		// blocks, while the message is being sent.
		foreach (GameObject o in Player.objects.Where (o => o.activeInHierarchy).ToList ()) {
			o.SendMessage (method, value);
		}
	}

	static T Add<T> (string name, GameObject parent = null) where T : Component, new ()
	{
		GameObject o = new GameObject (name);
		o.transform.parent = parent?.transform;
		return o.AddComponent<T> ();
	}

	static void BuildSound ()
	{
		Add<SoundKit> ("SoundKit");
		SoundPool pool = Add<SoundPool> ("SoundPool");
		foreach (var field in typeof (SoundPool).GetFields ().Where (f => f.FieldType == typeof (AudioClip))) {
			field.SetValue (pool, new AudioClip { name = field.Name });
		}
	}

	static void BuildMenu ()
	{
		BuildSound ();
		MenuView menu = Add<MenuView> ("Menu");
		menu.soundOnOff = Add<tk2dUIToggleButton> ("Sound", menu.gameObject);
	}

	static void BuildGame ()
	{
		BuildSound ();
		GameViewHolder holder = Add<GameViewHolder> ("GameViewHolder");
		Add<GameManager> ("GameManager").refGameViewHolder = holder;
		GameView view = holder.refGameView = Add<GameView> ("GameView");
		view.levelTM = Add<tk2dTextMesh> ("Level");
		view.numberHintTM = Add<tk2dTextMesh> ("Hint");
		view.soundOnOff = Add<tk2dUIToggleButton> ("Sound");
		view.lineMaterial = new Material ();
		// One object serves as the view's map and as the holder's paused object, which GameManager
		// deactivates on PAUSE and reactivates on PLAY and RESUME.
		view.refMapGO = holder.refPausedGO = new GameObject ("Map");
		holder.refScoreTM = Add<tk2dTextMesh> ("Score");
		holder.refElapsedTimePB = Add<tk2dUIProgressBar> ("Time");

		DialogView dialog = holder.refDialogGO = Add<DialogView> ("Dialog");
		dialog.refTittleTM = Add<tk2dTextMesh> ("Title", dialog.gameObject);
		dialog.refOkBT = Add<tk2dUIItem> ("OkButton", dialog.gameObject);
		dialog.refOkTM = Add<tk2dTextMesh> ("Yes", dialog.refOkBT.gameObject);
		dialog.refCancelBT = Add<tk2dUIItem> ("CancelButton", dialog.gameObject);
		dialog.refCancelTM = Add<tk2dTextMesh> ("No", dialog.refCancelBT.gameObject);
		dialog.gameObject.SetActive (false);

		CompleteView complete = holder.refCompleteGO = Add<CompleteView> ("Complete");
		complete.refBonusTimeTM = Add<tk2dTextMesh> ("TimeBonus", complete.gameObject);
		complete.refScoreTM = Add<tk2dTextMesh> ("TotalScore", complete.gameObject);
		complete.gameObject.SetActive (false);
	}
}
