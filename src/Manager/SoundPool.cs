/*
 * Holds the game's clips in public fields; Awake publishes the last pool created through the
 * static Instance.
 */
using UnityEngine;

namespace Quarafen.Pikachu.Manager
{
	public class SoundPool : MonoBehaviour
	{
		public static SoundPool Instance;

		public AudioClip menu;
		public AudioClip background;
		public AudioClip select;
		public AudioClip line;
		public AudioClip noline;
		public AudioClip hint;

		void Awake ()
		{
			Instance = this;
		}
	}
}
