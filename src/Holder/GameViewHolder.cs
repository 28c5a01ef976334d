/*
 * Holds inspector references for the game scene: pause object, dialog, completion view, game view,
 * time bar and score text. It contains no logic.
 */
using UnityEngine;
using Quarafen.Pikachu.View;

namespace Quarafen.Pikachu.View.Holder
{
		public class GameViewHolder : BaseView
		{
				// GameObject need to hide when game pause
				public GameObject refPausedGO;
				public DialogView refDialogGO;
				public CompleteView refCompleteGO;
				public GameView refGameView;
				public tk2dUIProgressBar refElapsedTimePB;
				public tk2dTextMesh refScoreTM;
		}
}
