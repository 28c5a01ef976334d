/*
 * A level-complete panel that counts the time bonus up from zero and then counts the total score,
 * and whose buttons ask the game view to go to the next level or restart.
 */
using UnityEngine;
using System.Collections;
using Quarafen.Pikachu.Manager;

namespace Quarafen.Pikachu.View
{
	public class CompleteView :BaseView
	{
		public tk2dTextMesh refScoreTM;
		public tk2dTextMesh refBonusTimeTM;

		#region COUNTUP      

		IEnumerator countUpTimeBonus;
		IEnumerator countUpScore;

		public void Setting (int timeBonus, int totalScore)
		{
			refScoreTM.text = "0";
			refBonusTimeTM.text = "0";

			gameObject.SetActive (true);

			// The score count is built and started inside the bonus callback, so it begins only
			// after the bonus count ends.
			countUpTimeBonus = CountUpScore (refBonusTimeTM, timeBonus, 0.5f, () => {

				countUpScore = CountUpScore (refScoreTM, totalScore, 1f,null);
				StartCoroutine (countUpScore);
			});

			StartCoroutine (countUpTimeBonus);
		}

		IEnumerator CountUpScore (tk2dTextMesh text, int value, float totalTime, System.Action action)
		{
			text.text = "0";
			float ut = 0;
			while (ut < totalTime) {
				// SmoothStep eases the count: at half of totalTime with value 200, nt is 0.5 and
				// the text shows 100.
				float nt = Mathf.SmoothStep (0, 1, Mathf.Clamp01 (ut / totalTime));

				int v = Mathf.Clamp (Mathf.RoundToInt (nt * value), 0, value);
				
				text.text = string.Empty + v;
				
				yield return 0;
				
				ut += Time.deltaTime;
			}
			// The loop can end before nt reaches 1, so the exact final value is written here.
			text.text = value + string.Empty;
			
			// Waits one more frame before running the callback.
			yield return null;

			if (action != null) {
				action ();
			}
		}

		#endregion 

		private void OnNextClick(){
			
			// If refGameViewHolder is null, the click does nothing.
			if (GameManager.Instance.refGameViewHolder != null) {
				GameManager.Instance.refGameViewHolder.refGameView.OnNextLevel ();
			}

			
		}
		private void OnTryAgainClick(){
			
			
			if (GameManager.Instance.refGameViewHolder != null) {
				GameManager.Instance.refGameViewHolder.refGameView.OnRestartLevel ();
			}
			
		}


	}
}
