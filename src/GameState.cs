public enum GameState {
    INTRO,
    GAMEPLAY,
    GAME_OVER
}
