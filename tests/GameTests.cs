/*
 * Plays whole sessions through Program's commands and checks the returned screen, the captured
 * console output and the stored PlayerPrefs. The player's objects, PlayerPrefs and Console are
 * static and shared, so parallel runs are off, and the constructor, which xUnit runs before each
 * test, resets the stored level, hints and sound and captures output anew. The helpers find a
 * joinable pair with Map's own search over the live blocks and tap it, and Clear repeats this
 * until the board is empty.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Quarafen.Game.Utils;
using Quarafen.Pikachu.Manager;
using Quarafen.Pikachu.Model;
using Quarafen.Pikachu.View;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each thing the player does, played through the example's scenes.
public class GameTests
{
	readonly StringWriter printed = new StringWriter ();

	public GameTests ()
	{
		Console.SetOut (printed);
		PlayerPrefs.SetInt (GameConfig.KEY_BREAKING_LEVEL, 0);
		PlayerPrefs.SetInt (GameConfig.KEY_CURRENT_HINT, GameConfig.MAX_HINT);
		PlayerPrefsX.SetBool (GameConfig.KEY_AUDIO_ON, true);
	}

	static string Play ()
	{
		Program.Start ();
		return Program.Run ("click OnPlayClick");
	}

	static Block[] Blocks ()
	{
		return Program.Live<Block> ();
	}

	// A pair that the game's own rules join, read off the tiles on the screen.
	static int[] JoinablePair ()
	{
		// Rebuilds a board of the level's size plus the empty ring from the live blocks; while
		// paused there are none, so the result is null.
		Level level = GameConfig.LevelData [GameConfig.levelIndex];
		Map map = new Map { mapArray = new int[level.totalRow + 2, level.totalColumn + 2] };
		foreach (Block b in Blocks ()) {
			map.mapArray [b.row, b.column] = b.type;
		}
		// hintRoadPoint holds column, row, column, row for the first pair in row-major order.
		return map.hasRoad () ? map.hintRoadPoint : null;
	}

	static string Tap (int[] pair)
	{
		// Tap takes the row first, so each point's y comes before its x.
		Program.Run ($"tap {pair [1]} {pair [0]}");
		return Program.Run ($"tap {pair [3]} {pair [2]}");
	}

	static string Clear ()
	{
		while (Blocks ().Length > 0) {
			int[] pair = JoinablePair ();
			if (pair == null) {
				// With no joinable pair left, the level is dealt again, which also sets the score
				// back to 0.
				Program.Run ("click OnRestartClick");
			} else {
				Tap (pair);
			}
		}
		return Program.Run ("wait 2");
	}

	[Fact]
	public void MenuStartsWithMusicAndTheStoredSoundSetting ()
	{
		Assert.Contains ("sound: on", Program.Start ());
		Assert.Contains ("sound menu", printed.ToString ());
		PlayerPrefsX.SetBool (GameConfig.KEY_AUDIO_ON, false);
		printed.GetStringBuilder ().Clear ();
		Assert.Contains ("sound: off, listener paused", Program.Start ());
		Assert.DoesNotContain ("sound menu", printed.ToString ());
	}

	[Theory]
	[InlineData (false)]
	[InlineData (true)]
	public void SoundToggleStoresTheSettingAndPausesTheListener (bool inGame)
	{
		if (inGame) {
			Play ();
		} else {
			Program.Start ();
		}
		Assert.Contains ("sound: off, listener paused", Program.Run ("toggle"));
		Assert.False (PlayerPrefsX.GetBool (GameConfig.KEY_AUDIO_ON, true));
		Assert.Contains ("sound: on\n", Program.Run ("toggle"));
		Assert.True (PlayerPrefsX.GetBool (GameConfig.KEY_AUDIO_ON, false));
	}

	[Fact]
	public void PlayResumesAtTheStoredBreakingLevel ()
	{
		PlayerPrefs.SetInt (GameConfig.KEY_BREAKING_LEVEL, 2);
		// The stored breaking level 2 is the third level, shown counting from 1.
		Assert.Contains ("Level: 3/5", Play ());
	}

	[Fact]
	public void MenuOpensTheStoreAndSocialPages ()
	{
		Program.Start ();
		Program.Run ("click OnMoreClick");
		Program.Run ("click OnGooglePlus");
		Assert.Matches ("open market://.*\nopen https://plus.google.com/", printed.ToString ());
	}

	[Theory]
	[InlineData ("click OnExit")]
	[InlineData ("back")]
	public void ExitAndTheBackKeyQuit (string command)
	{
		Program.Start ();
		Program.Run (command);
		Assert.True (Player.quit);
	}

	[Fact]
	public void LevelStartsWithItsBoard ()
	{
		string screen = Play ();
		Assert.Contains ("== Game\nLevel: 1/5\nHint: 3\nScore: 0", screen);
		Assert.Equal (24, Blocks ().Length);
		// Map.Init gives tile i the kind i / 2 % 8 + 1: across 24 tiles, kinds 1 to 4 get four
		// tiles each and kinds 5 to 8 get two, all even.
		Assert.All (Blocks ().GroupBy (b => b.type), kind => Assert.Equal (0, kind.Count () % 2));
	}

	[Fact]
	public void JoinedPairIsRemovedScoredDrawnAndTilesSlideDown ()
	{
		Play ();
		// One pair scores 20, and sound line is printed before the drawn road's points.
		Assert.Contains ("Score: 20", Tap (JoinablePair ()));
		Assert.Equal (22, Blocks ().Length);
		Assert.Contains ("sound line\nline (", printed.ToString ());
		// Level 1 slides tiles towards row 4, so every tile above it has one below.
		Assert.All (Blocks (), b => Assert.True (b.row == 4 || Blocks ().Any (o => o.row == b.row + 1 && o.column == b.column)));
	}

	[Fact]
	public void PairThatCannotJoinDeselectsTheOlderTile ()
	{
		Play ();
		Block a = Blocks ().First (), b = Blocks ().First (o => o.type != a.type);
		Program.Run ($"tap {a.row} {a.column}");
		Program.Run ($"tap {b.row} {b.column}");
		Assert.Equal ((false, true), (a.IsClick, b.IsClick));
		Assert.Equal (24, Blocks ().Length);
	}

	[Fact]
	public void HintShowsAPairAndChargesOncePerNewPair ()
	{
		Play ();
		Assert.Contains ("Hint: 2", Program.Run ("click OnHintClick"));
		Assert.Contains ("Hint: 2", Program.Run ("click OnHintClick"));
		// Blocks come in creation order, row-major like the search, so the hinted tiles' column,
		// row pairs match the pair's four numbers.
		Assert.Equal (JoinablePair (), Blocks ().Where (b => b.IsHint).SelectMany (b => new[] { b.column, b.row }));
		Tap (JoinablePair ());
		PlayerPrefs.SetInt (GameConfig.KEY_CURRENT_HINT, 0);
		// With the stored count forced to 0, the hint click marks nothing.
		Assert.Contains ("Hint: 0", Program.Run ("click OnHintClick"));
		Assert.DoesNotContain (Blocks (), b => b.IsHint);
	}

	[Fact]
	public void ClearedBoardCountsUpTheBonusAndTheScore ()
	{
		Play ();
		string screen = Clear ();
		int bonus = int.Parse (Regex.Match (screen, @"TimeBonus: (\d+)").Groups [1].Value);
		// The bonus is the whole seconds left of 120; each tap runs half a second, so clearing 12
		// pairs uses at least 12 seconds.
		Assert.InRange (bonus, 1, 119);
		// 240 is 12 pairs at 20 points each.
		Assert.Contains ("TotalScore: " + (240 + bonus), screen);
	}

	[Fact]
	public void NextLevelStoresTheBreakingLevelAndTheLastGoesToTheMenu ()
	{
		Play ();
		Clear ();
		Assert.Contains ("Level: 2/5", Program.Run ("click OnNextClick"));
		Assert.Equal (1, PlayerPrefs.GetInt (GameConfig.KEY_BREAKING_LEVEL, 0));
		// Index 4 is the last of the five levels, so its next click returns to the menu.
		PlayerPrefs.SetInt (GameConfig.KEY_BREAKING_LEVEL, 4);
		Play ();
		Clear ();
		Assert.Contains ("== Menu", Program.Run ("click OnNextClick"));
	}

	[Fact]
	public void TryAgainReplaysTheLevel ()
	{
		Play ();
		Clear ();
		string screen = Program.Run ("click OnTryAgainClick");
		// The completion texts are inactive again, so the time bar follows the score directly.
		Assert.Contains ("Level: 1/5\nHint: 3\nScore: 0\ntime", screen);
		Assert.Equal (24, Blocks ().Length);
	}

	[Fact]
	public void PauseHidesTheBoardAndStopsTimeAndHintsUntilResume ()
	{
		Play ();
		string paused = Program.Run ("click OnPauseClick");
		Assert.Empty (Blocks ());
		// Equal screens show that neither the hint count nor the time bar moves while paused.
		Assert.Equal (paused, Program.Run ("click OnHintClick"));
		Assert.Equal (paused, Program.Run ("wait 5"));
		Assert.Contains ("Hint: 3", paused);
		Program.Run ("click OnResumeClick");
		Assert.Equal (24, Blocks ().Length);
		Assert.Contains ("Hint: 2", Program.Run ("click OnHintClick"));
	}

	[Fact]
	public void RestartDealsTheLevelAgain ()
	{
		Play ();
		Tap (JoinablePair ());
		Assert.Contains ("Level: 1/5\nHint: 3\nScore: 0", Program.Run ("click OnRestartClick"));
		Assert.Equal (24, Blocks ().Length);
	}

	[Fact]
	public void ResetRefillsHintsAndGoesToTheFirstLevel ()
	{
		PlayerPrefs.SetInt (GameConfig.KEY_BREAKING_LEVEL, 3);
		Play ();
		Program.Run ("click OnHintClick");
		Assert.Contains ("Level: 1/5\nHint: 3", Program.Run ("click OnResetClick"));
		// The default of -1 tells a stored 0 apart from a missing key.
		Assert.Equal (0, PlayerPrefs.GetInt (GameConfig.KEY_BREAKING_LEVEL, -1));
	}

	[Fact]
	public void HomeGoesToTheMenu ()
	{
		Play ();
		Assert.Contains ("== Menu", Program.Run ("click OnHomeClick"));
	}

	[Fact]
	public void TimeOutDialogRestartsOnYesAndGoesToTheMenuOnNo ()
	{
		Play ();
		// Play's half second plus 120 seconds passes TotalTime; the dialog's texts print in
		// creation order, Title, Yes, No, and the bar is full.
		Assert.Contains ("Title: Time is up\nYes: Retry\nNo: Menu\ntime: 1.00", Program.Run ("wait 120"));
		string screen = Program.Run ("click refOkBT_OnClick");
		Assert.DoesNotContain ("Title", screen);
		Assert.Contains ("time: 0.00", screen);
		Program.Run ("wait 120");
		Assert.Contains ("== Menu", Program.Run ("click refCancelBT_OnClick"));
	}
}
