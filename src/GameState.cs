namespace LevelEditorGame
{
    /// <summary>
    /// What a screen's Update returns: None keeps the screen, any other state switches to it.
    /// </summary>
    public enum GameState
    {
        None,
        TitleScreen,
        PlayGame,
        Credits,
        ExitingGame
    }
}
