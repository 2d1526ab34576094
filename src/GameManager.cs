/*
 * Listens for GameOverEvent while enabled and reloads the active scene three seconds after it; at
 * Start it announces the serialized initial state with a GameStateChangeEvent.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {

    [SerializeField]
    private GameState _state;



    void OnEnable() {
        EventDispatcher.Instance.AddListener<GameOverEvent>(OnGameOver);
    }

    void OnDisable() {
        // Removing the listener here keeps the dispatcher from calling a disabled or destroyed
        // manager.
        EventDispatcher.Instance.RemoveListener<GameOverEvent>(OnGameOver);
    }

    void Start() {
        ChangeState(_state);
    }

    private void OnGameOver(GameOverEvent e) {
        StartCoroutine(RestartGame());
    }

    IEnumerator RestartGame() {
        yield return new WaitForSeconds(3);
        // Loading by build index restarts the same scene, rebuilding all its objects from the
        // scene setup.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    private void ChangeState(GameState newState) {
        switch (newState) {
            case GameState.INTRO:
                break;
            case GameState.GAMEPLAY:
                break;
            case GameState.GAME_OVER:
                break;
        }

        _state = newState;
        EventDispatcher.Instance.Dispatch(new GameStateChangeEvent(gameObject, newState));
    }
}
