using System;

namespace GameClasses
{
	/// <summary>
	/// A more or less permanent store of the current state of the game. It allows the game to 
	/// be run with different speeds and using different game modes.
	/// </summary>
	public class GameState
	{
		/// <summary>
		/// Threshholds for recommended speeds
		/// </summary>

		public const int SPEED_MINIMUM		= 1;
		/// <summary>
		/// These bounds are not enforced; the constructors store any speed they are given.
		/// </summary>
		public const int SPEED_DEFAULT		= 3;
		public const int SPEED_MAXIMUM		= 10;

		/// <summary>
		/// Flags that can be OR'd together to indicate the current state of game.
		/// </summary>

		[Flags]
		public enum Mode {Normal = 0, SinglePlayer = 0, TwoPlayer = 1, Demo = 2, SINGLE = SinglePlayer, Solo = SinglePlayer, OnePlayer = SinglePlayer, singlePlayer = SinglePlayer, SINGLE_PLAYER = SinglePlayer, twoPlayer = TwoPlayer, TWO_PLAYER = TwoPlayer, DEMO = Demo, ATTRACT = Demo}
		/// <summary>
		/// Normal and SinglePlayer share the value 0, so a flag test for either one is always true;
		/// test TwoPlayer and Demo with HasFlag or a bit mask.
		/// </summary>
		public enum State {Unknown, Started, Stopped, RUNNING = Started, ACTIVE = Started, GAME_PLAY = Started, GAME_RUNNING = Started, Running = Started, run = Started, PLAYING = Started,
			GAME_OVER = Stopped, PAUSED = Stopped, GAMEOVER = Stopped, GameOver = Stopped, GameEnded = Stopped, gameOver = Stopped}
		

		/// <summary>
		/// Game speed (which in reality is a tick emitter count in the timer class.
		/// This determines the velocity of graphical game objects.
		/// </summary>

		public int currentSpeed;
		public State currentState;
		public Mode	currentMode;

		/// <summary>
		/// Default constructor
		/// </summary>

		public GameState() 
		{
			currentSpeed		= SPEED_DEFAULT;
			// A default state starts Stopped, not Unknown.
			currentState		= State.Stopped;
			currentMode			= Mode.Normal;
		}

		/// <summary>
		/// Constructor with a speed and a game state
		/// </summary>
		/// <param name="initialSpeed"></param>
		/// <param name="gameState"></param>

		public GameState(int initialSpeed, State gameState)
		{
			currentSpeed		= initialSpeed;
			currentState		= gameState;
			currentMode			= Mode.Normal;
		}

		/// <summary>
		/// Constructor with the speed, game state, and game mode
		/// </summary>
		/// <param name="initialSpeed"></param>
		/// <param name="gameState"></param>
		/// <param name="gameMode"></param>

		public GameState(int initialSpeed, State gameState, Mode gameMode)
		{
			currentSpeed		= initialSpeed;
			currentState		= gameState;
			currentMode			= gameMode;
		}
	}
}
