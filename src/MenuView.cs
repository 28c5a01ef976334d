/*
 * Drives the menu scene. Start applies the saved sound setting and plays menu music. Buttons load
 * the game scene or call AndroidUtils helpers, and the sound toggle persists its state.
 */
using UnityEngine;
using Quarafen.Game.Utils;
using Quarafen.Pikachu.Manager;
using Quarafen.Pikachu.Scene;

namespace Quarafen.Pikachu.View
{
		public class MenuView : BaseView
		{
				public tk2dUIToggleButton soundOnOff;

				private void Start ()
				{
						bool isSoundOn = PlayerPrefsX.GetBool (GameConfig.KEY_AUDIO_ON, true);
						if (soundOnOff != null) {
								soundOnOff.IsOn = isSoundOn;
						}

						AudioListener.pause = !isSoundOn;
						if (SoundKit.instance != null) {
								SoundKit.instance.playBackgroundMusic (SoundPool.Instance.menu, 1f, true);
						}
				}
				/// <summary>
				/// GameView.Start reads GameConfig.levelIndex, so this makes play resume at the
				/// furthest level saved in KEY_BREAKING_LEVEL, or at 0 if none is saved.
				/// </summary>
				private void OnPlayClick ()
				{
						Application.LoadLevel ("Game");
						int currentBreakingLevel = PlayerPrefs.GetInt (GameConfig.KEY_BREAKING_LEVEL, 0);
						GameConfig.levelIndex = currentBreakingLevel;
				}

				private void OnMoreClick ()
				{
						AndroidUtils.MoreGame ();
				}

				private void OnGooglePlus ()
				{
						AndroidUtils.GooglePlus ();
				}

				private void OnExit ()
				{
						AndroidUtils.ExitGame ();
				}

				/// <summary>
				/// Stores the toggle under the same key GameView uses, so the setting carries
				/// between scenes.
				/// </summary>
				private void Toggle (tk2dUIToggleButton button)
				{
						PlayerPrefsX.SetBool (GameConfig.KEY_AUDIO_ON, button.IsOn);
						AudioListener.pause = !button.IsOn;
				}

				public override void Update ()
				{
						base.Update ();
						// On Android, holding Escape exits through the same path as the Exit
						// button.
						if (Application.platform == RuntimePlatform.Android) {
								if (Input.GetKey (KeyCode.Escape)) {
										OnExit ();
										return;
								}
						}
				}
		}
}
