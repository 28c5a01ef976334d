// Stand-ins for the FingerGestures, SoundKit and ObjectPool plug-ins.
using System;
using UnityEngine;

public class TapGesture
{
	public GameObject Selection;
}

// The sound device: prints each clip it plays.
public class SoundKit : MonoBehaviour
{
	public static SoundKit instance;

	void Awake ()
	{
		instance = this;
	}

	public void playBackgroundMusic (AudioClip clip, float volume, bool loop)
	{
		playOneShot (clip, volume);
	}

	public void playOneShot (AudioClip clip, float volume)
	{
		if (!AudioListener.pause) {
			Console.WriteLine ("sound " + clip.name);
		}
	}
}

public static class ObjectPool
{
	public static void Recycle (this GameObject o)
	{
		UnityEngine.Object.Destroy (o);
	}
}
