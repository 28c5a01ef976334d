namespace Quarafen.Pikachu.Model
{
	public class Level
	{
		// 0: tiles stay put; 1, 2, 3, 4: they slide down, up, left, right into the gaps.
		public int levelType;
		public int totalRow;
		public int totalColumn;
		public float totalTime;
	}
}
