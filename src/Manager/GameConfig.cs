/*
 * Static settings read across the game: the board origin, block scale, the level index in play,
 * the hint limit, PlayerPrefs key names and five levels of 4 × 6 or 6 × 8 tiles, even counts so
 * that tiles can be dealt in pairs.
 */
using UnityEngine;
using Quarafen.Pikachu.Model;

namespace Quarafen.Pikachu.Manager
{
	public static class GameConfig
	{
		// Board origin: the top left corner of the map's ring.
		public static readonly int Left = 0;
		public static readonly int Top = 0;
		public static Vector3 scaleBlock = Vector3.one;

		/// <summary>
		/// Mutable; the example and the tests also read it to pick the current LevelData entry.
		/// </summary>
		public static int levelIndex;
		public const int MAX_HINT = 3;

		public const string KEY_AUDIO_ON = "audio_on";
		public const string KEY_CURRENT_HINT = "current_hint";
		public const string KEY_BREAKING_LEVEL = "breaking_level";

		public static readonly Level[] LevelData = {
			new Level { levelType = 1, totalRow = 4, totalColumn = 6, totalTime = 120 },
			new Level { levelType = 2, totalRow = 4, totalColumn = 6, totalTime = 120 },
			new Level { levelType = 3, totalRow = 4, totalColumn = 6, totalTime = 120 },
			new Level { levelType = 4, totalRow = 4, totalColumn = 6, totalTime = 120 },
			new Level { levelType = 0, totalRow = 6, totalColumn = 8, totalTime = 180 }
		};
		public static readonly int MAX_LEVEL = LevelData.Length;
	}
}
