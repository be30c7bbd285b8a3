/*
 * Plays the object's attached AudioSource when triggered.
 */
using UnityEngine;

public class BBClipSoundEffect : BBClipEvent {

    public override void OnClipTrigger()
    {
        audio.Play();
    }

}
