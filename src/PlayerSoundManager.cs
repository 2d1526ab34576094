/*
 * Plays player sounds; the pop plays on the level object, since Die destroys the player right
 * after.
 */
using UnityEngine;

public class PlayerSoundManager : MonoBehaviour {

    public InAudioNode MoveSound;
    public InAudioNode ChargeSound;
    public InAudioNode PopSound;

    public void PlayMoveSound() {
        InAudio.Play(gameObject, MoveSound);
    }
   
    public void PlayPopSound() {
        InAudio.Play(GameLevel.Instance.gameObject, PopSound);
    }
}
