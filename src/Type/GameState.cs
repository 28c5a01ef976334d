/*
 * The round states that GameManager's GameState setter acts on.
 */
namespace Quarafen.Pikachu.Type
{
	public enum GameState
	{
		PLAY,
		PAUSE,
		RESUME,
		COMPLETE,
		TIMEOUT
	}
}
