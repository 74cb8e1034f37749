/// <summary>
/// Round phases; PlayerController moves only while the state is IN_GAME.
/// </summary>
public enum GameStates
{
    MAIN_MENU,
    IN_GAME
}
