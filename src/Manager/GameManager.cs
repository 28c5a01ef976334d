/*
 * Runs the game scene's clock and score. While not paused, Update adds each frame's deltaTime to
 * the elapsed time, shows elapsed over TotalTime on the progress bar and switches to TIMEOUT once
 * it reaches TotalTime; PAUSE, COMPLETE and TIMEOUT stop it. The GameState setter resets, pauses,
 * resumes or ends the round by showing and hiding the holder's objects, and Score writes through
 * to the score text. Awake publishes the instance in the static Instance.
 */
using UnityEngine;
using Quarafen.Pikachu.Type;
using Quarafen.Pikachu.View.Holder;

namespace Quarafen.Pikachu.Manager
{
	public class GameManager : MonoBehaviour
	{
		public static GameManager Instance;

		public GameViewHolder refGameViewHolder;
		public bool isPaused;
		public float TotalTime;
		private float elapsedTime;

		private int score;
		public int Score {
			get {
				return score;
			}
			set {
				score = value;
				refGameViewHolder.refScoreTM.text = score.ToString ();
			}
		}

		public GameState GameState {
			set {
				GameViewHolder holder = refGameViewHolder;
				switch (value) {
				case GameState.PLAY:
					elapsedTime = 0;
					Score = 0;
					isPaused = false;
					holder.refCompleteGO.gameObject.SetActive (false);
					holder.refDialogGO.gameObject.SetActive (false);
					holder.refPausedGO.SetActive (true);
					break;
				case GameState.PAUSE:
					isPaused = true;
					holder.refPausedGO.SetActive (false);
					break;
				case GameState.RESUME:
					isPaused = false;
					holder.refPausedGO.SetActive (true);
					break;
				case GameState.COMPLETE:
					isPaused = true;
					// Whole seconds left, truncated: TotalTime 120 with 35.3 elapsed gives 84.
					int bonus = (int)(TotalTime - elapsedTime);
					holder.refCompleteGO.Setting (bonus, Score + bonus);
					break;
				case GameState.TIMEOUT:
					isPaused = true;
					holder.refDialogGO.gameObject.SetActive (true);
					holder.refDialogGO.Setting ("Time is up", "Retry", "Menu", holder.refGameView.OnRestartLevel, () => Application.LoadLevel ("Menu"));
					break;
				}
			}
		}

		void Awake ()
		{
			Instance = this;
		}

		void Update ()
		{
			if (isPaused) {
				return;
			}
			elapsedTime += Time.deltaTime;
			refGameViewHolder.refElapsedTimePB.Value = elapsedTime / TotalTime;
			if (elapsedTime >= TotalTime) {
				GameState = GameState.TIMEOUT;
			}
		}
	}
}
