/*
 * Platform actions: opens a store search or a social page through Application.OpenURL, and quits
 * through Application.Quit.
 */
using UnityEngine;

namespace Quarafen.Pikachu.Scene
{
	public static class AndroidUtils
	{
		public static void MoreGame ()
		{
			Application.OpenURL ("market://search?q=pub:Quarafen");
		}

		public static void GooglePlus ()
		{
			Application.OpenURL ("https://plus.google.com/+Quarafen");
		}

		public static void ExitGame ()
		{
			Application.Quit ();
		}
	}
}
