/*
 * A two-button dialog: Setting fills in the title and button labels and stores two callbacks, and
 * each button's click handler calls its stored callback.
 */
using UnityEngine;
using Quarafen.Pikachu.Manager;

namespace Quarafen.Pikachu.View
{
	public class DialogView :BaseView
	{
		
		public tk2dTextMesh refTittleTM;
		
		public tk2dUIItem refOkBT;
		public tk2dUIItem refCancelBT;
		
		public tk2dTextMesh refOkTM;
		public tk2dTextMesh refCancelTM;

		#region Action
		System.Action noAction;
		System.Action yesAction;
		#endregion


		// Use this for initialization
		void Start ()
		{
			
		}

		#region Public Methods

		/// <summary>
		/// A label is skipped when its text mesh is null, and a button is renamed only when both
		/// the button and its text mesh are set. The callbacks are always replaced, even with null.
		/// </summary>
		public void Setting (string _tittle, string _yes, string _no, System.Action _yesAction, System.Action _noAction)
		{
			
			noAction = _noAction;
			yesAction = _yesAction;
			
			if (refTittleTM != null) {
				refTittleTM.text = _tittle;
			}
			if (refOkBT != null && refOkTM != null) {
				refOkBT.gameObject.name = "OK"; 
				refOkTM.text = _yes;
			}

			if (refCancelBT != null && refCancelTM != null) {
				refCancelBT.gameObject.name = "Cancel"; 
				refCancelTM.text = _no;
			}
		}

		#endregion

		#region Events Handler

		private void refCancelBT_OnClick ()
		{
            // Does nothing when no callback was given to Setting.
            if(noAction!=null)
                noAction();

		}

		private void refOkBT_OnClick ()
		{
            if(yesAction!=null)
                yesAction();

		}

		#endregion

	}
}
