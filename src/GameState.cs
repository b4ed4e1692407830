/// <summary>
/// Values written to Game.state by the menus and the run.
/// </summary>
public enum GameState
{
	MAIN_MENU = Game.S_MENUS,
	CHOOSING_SPELL = Game.S_INGAME
}
