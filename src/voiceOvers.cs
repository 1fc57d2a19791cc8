using System;
using UnityEngine;

[System.Serializable]
public class voiceOvers : MonoBehaviour
{
    public AudioClip[] myClips;

    /// <summary>
    /// Plays the clip of that name through this object's AudioSource.
    /// </summary>
    public void playVO(String clipName)
    {
        foreach (AudioClip clip in myClips)
        {
            if (clip.name == clipName)
            {
                audio.clip = clip;
                audio.Play();
            }
        }
    }

    public void Main()
    {
    }
}
