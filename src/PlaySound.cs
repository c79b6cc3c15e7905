/*
 * Resolves the serialized sound name to a MainManager.SoundType once enabled, then has MainManager
 * play it when Play is called or the play flag is set.
 */
using UnityEngine;
using System;

public class PlaySound : MonoBehaviour
{
    [SerializeField]
    string soundName = string.Empty;
    [SerializeField]
    bool checkIsPlay = false;
    [SerializeField]
    bool play = false;

    MainManager.SoundType soundType;
    bool exist = false;


    void OnEnable()
    {
        if (exist || string.IsNullOrEmpty(soundName))
        {
            return;
        }
        // Enum.Parse throws when no SoundType member matches, so exist stays false and Update does
        // nothing.
        this.soundType = (MainManager.SoundType) Enum.Parse(typeof(MainManager.SoundType), soundName);
        // exist turns true once the name is parsed; later enables skip parsing.
        exist = true;
    }

    void Update()
    {
        if(exist == false)
        {
            return;
        }

        if(play)
        {
            play = false;
            Play();
        }
    }

    public void Play()
    {
        if (MainManager.instance == null)
        {
            return;
        }
        MainManager.instance.PlaySound(this.soundType, this.checkIsPlay);
    }
}
