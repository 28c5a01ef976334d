/*
 * Runs one level of a tile-pairing board. Start applies the saved sound setting, plays background
 * music and calls Init with GameConfig.levelIndex. Init builds the path line and the Map on first
 * use, then loads the level data and draws the map under refMapGO. OnTap pairs each tap with the
 * one before it: if map.PointCheck accepts the pair, both blocks are removed, their cells are
 * cleared, and the path is flashed unless the board is finished. Hint count and level progress are
 * kept in PlayerPrefs, and Update reads the hint count every frame to show it.
 */
using UnityEngine;
using Quarafen.Game.Utils;
using Quarafen.Pikachu.Manager;
using Vectrosity;
using Quarafen.Pikachu.Type;
using Quarafen.Pikachu.View.Holder;

namespace Quarafen.Pikachu.View
{
		public class GameView : BaseView
		{
				// Private variables 

				private Quarafen.Pikachu.Model.Map map;
				private Block clickedBlock;
				private Block lastedBlock;

				/// <summary>
				/// Init copies this into GameConfig.scaleBlock and applies it to refMapGO after
				/// drawing, and DrawLine multiplies its points by it.
				/// </summary>
				public Vector3 scaleBlock = new Vector3 (1f, 1f, 1f);

				// Point for hint
				private int[] lastHintMap = new int[4]{ -1, -1, -1, -1 };

				// The Toggle button for mute sound.
				public tk2dUIToggleButton soundOnOff;

				public tk2dTextMesh levelTM;

				public Material lineMaterial;
				/// <summary>
				/// Added to each y coordinate in DrawLine before scaling.
				/// </summary>
				public static readonly int OFFSET_Y = -50;

				public GameObject refMapGO;
				public tk2dTextMesh numberHintTM;
				/// <summary>
				/// fromColor and toColor share the same RGB and differ only in alpha (1 to 0), so
				/// tweening between them fades the line out.
				/// </summary>
				private Color fromColor = new Color (0.6823530f, 0f, 1f, 1f);
				private Color toColor = new Color (0.6823530f, 0f, 1f, 0f);
				#region PUBLIC_METHODS

				// Use this for initialization
				private void Start ()
				{
						if (SoundKit.instance != null) {
								SoundKit.instance.playBackgroundMusic (SoundPool.Instance.background, 1f, true);
						}

						// With no saved value, sound defaults to on.
						bool isSoundOn = PlayerPrefsX.GetBool (GameConfig.KEY_AUDIO_ON, true);
						if (soundOnOff != null) {
								soundOnOff.IsOn = isSoundOn;
						}

						AudioListener.pause = !isSoundOn;
						if (SoundKit.instance != null) {
								SoundKit.instance.playBackgroundMusic (SoundPool.Instance.background, 1f, true);
						}
						Init (GameConfig.levelIndex);
				}
				public override void Update ()
				{   
						base.Update ();
						if (numberHintTM != null) {
								// A missing key reads as a full MAX_HINT, and Max clamps a
								// negative stored count to 0 for display.
								int currentHint = PlayerPrefs.GetInt (GameConfig.KEY_CURRENT_HINT, GameConfig.MAX_HINT);
								currentHint = Mathf.Max (0, currentHint);
								numberHintTM.text = currentHint.ToString ();
						}
				}

				// Init the game
				public void Init (int levelIndex)
				{   
						// Cleared so that the first hint in a new level is always charged.
						lastHintMap = new int[4]{ -1, -1, -1, -1 };
						GameManager.Instance.GameState = GameState.PLAY;

						if (levelTM != null) {
								levelTM.text = string.Format ("{0}/{1}", levelIndex + 1, GameConfig.MAX_LEVEL);
						}

						GameConfig.scaleBlock = scaleBlock;
						// The line is built only once and is then reused across levels. The width
						// steps with screen height: 600 gives 4, 720 gives 6, and 1440 passes both
						// checks, so it ends at 12.
						if (line == null) {
								Vector3[] points3 = new Vector3[4]{ Vector3.one, Vector3.one, Vector3.one, Vector3.one };
								int pointWidth = 4;
								if (Screen.height > 640) {
										pointWidth = 6;
								}
								if (Screen.height > 1280) {
										pointWidth = 12;
								}
								lineMaterial.color = fromColor;
								line = new VectorLine ("Line", points3, lineMaterial, pointWidth, LineType.Continuous);
								line.joins = Joins.Weld;
								line.sortingLayerID = 2;
								line.sortingOrder = 2;
						}

						if (map == null) {
								map = new Quarafen.Pikachu.Model.Map ();
						}

						// Starting at level 0 refills the hint count.
						if (levelIndex == 0) {
								PlayerPrefs.SetInt (GameConfig.KEY_CURRENT_HINT, GameConfig.MAX_HINT);
						}

						// LevelData is indexed directly, so levelIndex must already be within its
						// range.
						Quarafen.Pikachu.Model.Level level = GameConfig.LevelData [levelIndex];

						GameManager.Instance.TotalTime = level.totalTime;
						map.Init (level.levelType, level.totalRow, level.totalColumn);

						// Draw runs with refMapGO at unit scale, and scaleBlock is applied only
						// after the blocks are placed.
						refMapGO.transform.localScale = Vector3.one;
						map.Draw (refMapGO);

						refMapGO.transform.localScale = scaleBlock;
				}
				#endregion PUBLIC_METHODS

				#region EVENT_BUTTON
				VectorLine line;

				/// <summary>
				/// Converts the four (column, row) pairs in map.roadPoint to the centre of each
				/// cell: x = (Left + column·WIDTH + WIDTH/2)·scale.x, and y counts downward from
				/// Top by row, then is shifted by OFFSET_Y. Column 2, for example, lands two and a
				/// half block widths right of Left.
				/// </summary>
				void DrawLine ()
				{
						map.minRoadPoint = 10000;
						line.SetColor (fromColor);
						for (int i = 0; i < 4; i++) {
								line.points3 [i] = new Vector3 ((
								        GameConfig.Left +
								        map.roadPoint [i * 2] * Block.WIDTH + 
								        Block.WIDTH / 2) * GameConfig.scaleBlock.x,
								        (GameConfig.Top -
								        map.roadPoint [i * 2 + 1] * Block.HEIGHT - Block.HEIGHT / 2 + OFFSET_Y) * GameConfig.scaleBlock.y
								);
						}

						line.Draw3D ();

						// After a 0.1 s delay, the colour tweens from fromColor to toColor over
						// 0.1 s, so the path shows briefly and then fades.
						LeanTween.value (line.vectorObject, fromColor, toColor, 0.1f).setLoopOnce ().setDelay (0.1f).setOnUpdate (
								(Color c) => {
										line.SetColor (c);
								}
						
				);
				}

				/// <summary>
				/// lastedBlock always receives the previous tap, so each tap after the first is
				/// tested as a pair with the tap before it. Paused taps and taps that hit no object
				/// are ignored.
				/// </summary>
				private void OnTap (TapGesture gesture)
				{
						if (GameManager.Instance.isPaused) {
								return;
						}
						if (gesture.Selection != null) {
								lastedBlock = clickedBlock;
								clickedBlock = gesture.Selection.GetComponent<Block> ();
								clickedBlock.IsClick = true;

								if (clickedBlock.IsClick && SoundKit.instance != null) {
										SoundKit.instance.playOneShot (SoundPool.Instance.select, 1f);
								}
								if (lastedBlock != null && clickedBlock != null) {
										if (map.PointCheck (lastedBlock.column, lastedBlock.row,
												clickedBlock.column, clickedBlock.row, true)) {
												//Sound Effect
												if (SoundKit.instance != null) {
														SoundKit.instance.playOneShot (SoundPool.Instance.line, 1f);
												}

												GameManager.Instance.Score += 20;
												lastedBlock.Remove ();
												clickedBlock.Remove ();

												// mapArray is indexed [row, column], and 0 marks an
												// emptied cell.
												map.mapArray [lastedBlock.row, lastedBlock.column] = 0;
												map.mapArray [clickedBlock.row, clickedBlock.column] = 0;
												lastedBlock = null;
												clickedBlock = null;
												// When the board is finished, the method returns
												// before DrawLine and ArrangeMap run.
												if (map.FinishedMap ()) {
														HandleFinishMap ();
														return;
												}

												DrawLine ();
												map.ArrangeMap ();
										} else {
												//Sound Effect
												if (SoundKit.instance != null) {
														SoundKit.instance.playOneShot (SoundPool.Instance.noline, 1f);
												}

												// On a failed pair, the earlier block is deselected
												// and the new one stays selected as the first half
												// of the next pair.
												lastedBlock.IsClick = false;
												lastedBlock = clickedBlock;
										}
								}
						}
				}

				void HandleFinishMap ()
				{
						GameManager.Instance.GameState = GameState.COMPLETE;
				}

				/// <summary>
				/// Marks the pair in map.hintRoadPoint, stored as (column, row, column, row). A
				/// hint is charged only when that pair differs from the last charged one: pressing
				/// twice on {3,1,5,1} costs one hint.
				/// </summary>
				private void OnHintClick ()
				{
						if (GameManager.Instance.isPaused) {
								return;
						}

						int currentHint = PlayerPrefs.GetInt (GameConfig.KEY_CURRENT_HINT, GameConfig.MAX_HINT);
						// At zero hints, or when map.hasRoad() is false, nothing happens.
						if (currentHint > 0) {
								if (map.hasRoad ()) {
										//Sound Effect
										if (SoundKit.instance != null) {
												SoundKit.instance.playOneShot (SoundPool.Instance.hint, 1f);
										}

										Block block1 = map.mapBlockArray [map.hintRoadPoint [1], map.hintRoadPoint [0]];
										block1.IsHint = true;
										Block block2 = map.mapBlockArray [map.hintRoadPoint [3], map.hintRoadPoint [2]];
										block2.IsHint = true;
										bool isTheSame = false;
										if (map.hintRoadPoint [0] == lastHintMap [0]
												&& map.hintRoadPoint [1] == lastHintMap [1]
												&& map.hintRoadPoint [2] == lastHintMap [2]
												&& map.hintRoadPoint [3] == lastHintMap [3]) {
												isTheSame = true;
										}
										if (!isTheSame) {
												for (int i = 0; i < map.hintRoadPoint.Length; i++) {
														lastHintMap [i] = map.hintRoadPoint [i];
												}
												currentHint--;
												PlayerPrefs.SetInt (GameConfig.KEY_CURRENT_HINT, currentHint);
										}
								}
						}
				}

				/// <summary>
				/// Advancing from the last level (index MAX_LEVEL−1 becomes MAX_LEVEL) returns to
				/// the menu. Otherwise KEY_BREAKING_LEVEL is raised to the highest index reached,
				/// and it is never lowered here.
				/// </summary>
				public void OnNextLevel ()
				{
						GameConfig.levelIndex++;
						if (GameConfig.levelIndex >= GameConfig.MAX_LEVEL) {
								Application.LoadLevel ("Menu");
								return;
						}
						int currentBreakingLevel = PlayerPrefs.GetInt (GameConfig.KEY_BREAKING_LEVEL, 0);
						if (GameConfig.levelIndex > currentBreakingLevel) {
								PlayerPrefs.SetInt (GameConfig.KEY_BREAKING_LEVEL, GameConfig.levelIndex);
						}
						Init (GameConfig.levelIndex);
				}

				public void OnRestartLevel ()
				{
						Init (GameConfig.levelIndex);
				}

				/// <summary>
				/// Clears level progress and refills the hint count before restarting at level 0.
				/// </summary>
				public void OnResetGame ()
				{
						GameConfig.levelIndex = 0;
						PlayerPrefs.SetInt (GameConfig.KEY_BREAKING_LEVEL, 0);
						PlayerPrefs.SetInt (GameConfig.KEY_CURRENT_HINT, GameConfig.MAX_HINT);

						Init (GameConfig.levelIndex);
				}

				private void OnHomeClick ()
				{
						Application.LoadLevel ("Menu");
				}

				private void OnPauseClick ()
				{
						// A second pause while already paused is ignored.
						if (GameManager.Instance.isPaused) {
								return;
						}
						GameManager.Instance.GameState = GameState.PAUSE;
				}

				private void OnResumeClick ()
				{
						GameManager.Instance.GameState = GameState.RESUME;
				}

				private void OnRestartClick ()
				{
						OnRestartLevel ();
				}

				private void OnResetClick ()
				{
						OnResetGame ();
				}

				/// <summary>
				/// Persists the toggle state and mutes all audio through AudioListener.pause when
				/// it is off.
				/// </summary>
				private void Toggle (tk2dUIToggleButton button)
				{
						PlayerPrefsX.SetBool (GameConfig.KEY_AUDIO_ON, button.IsOn);
						AudioListener.pause = !button.IsOn;
				}
				#endregion EVENT_BUTTON
		}
}
