/// <summary>
/// Signature of a game state listener; it matches the modes' OnGameStateChanged methods.
/// </summary>
public delegate void GameStateChangedHandler(GameState state);
