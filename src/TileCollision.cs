namespace LevelEditorGame
{
    /// <summary>
    /// How a tile stops the player.
    /// </summary>
    enum TileCollision
    {
        /// <summary>
        /// Does not stop the player.
        /// </summary>
        Passable = 0,

        /// <summary>
        /// Stops the player from every side.
        /// </summary>
        Impassable = 1,

        /// <summary>
        /// Holds the player only from above.
        /// </summary>
        Platform = 2,
    }
}
