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
        var soundTypeTemp = soundType;
        // Enum.Parse throws if soundName does not match a SoundType member name exactly.
        this.soundType = (MainManager.SoundType) Enum.Parse(typeof(MainManager.SoundType), soundName);
        // exist turns true only when the parsed value differs from the field's prior value; once
        // true, later enables skip parsing.
        exist = soundTypeTemp != this.soundType;
    }

    void Update()
    {
        if(exist == false)
        {
            return;
        }

        if(play)
        {
            // Clear the flag first so one inspector toggle plays exactly once.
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
