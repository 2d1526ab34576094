// Stand-in for the InAudio sound plug-in: the sound device is not rebuilt, so a played sound is
// written to the console.
using System;
using UnityEngine;

public class InAudioNode : UnityEngine.Object {
    public InAudioNode(string name) {
        this.name = name;
    }
}

public static class InAudio {
    public static void Play(GameObject gameObject, InAudioNode node) {
        Console.WriteLine("sound " + node.name + " on " + gameObject.name);
    }
}
