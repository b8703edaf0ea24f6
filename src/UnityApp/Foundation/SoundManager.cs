/*
 * Plays effect and music sources unless muted, keeping the sound mode in PlayerPrefs.
 */
using System;
using UnityEngine;

namespace UnityApp.Foundation
{
    public enum SoundName
    {
        Button,
        Celebration,
        NotEnoughCurrency
    }

    public enum SoundMode
    {
        Sound,
        Mute
    }

    public static class SoundManager
    {
        const string SOUND_MODE = "sound_mode";
        const float CLIP_LENGTH = 0.2f;

        public static SoundMode soundMode;
        static AudioSource[] sources;

        /// <summary>
        /// sounds holds one source per SoundName, in its order.
        /// </summary>
        public static void Initialize(AudioSource[] sounds)
        {
            sources = sounds;
            // A missing key reads as 0, which is Sound, so sound is on until toggled.
            soundMode = (SoundMode)PlayerPrefs.GetInt(SOUND_MODE);
        }

        public static bool CheckMode(SoundMode mode)
        {
            return soundMode == mode;
        }

        public static void Toggle()
        {
            soundMode = soundMode == SoundMode.Sound ? SoundMode.Mute : SoundMode.Sound;
            PlayerPrefs.SetInt(SOUND_MODE, (int)soundMode);
        }

        /// <summary>
        /// The callback comes when the sound is over, also when the sound is off.
        /// </summary>
        public static void Play(SoundName name, Action callback = null)
        {
            // The source is picked by the enum's position: Button is sources[0], Celebration
            // sources[1] and NotEnoughCurrency sources[2].
            Play(sources[(int)name]);
            if (callback != null)
            {
                // The callback waits the fixed CLIP_LENGTH of 0.2 seconds through AppController,
                // not the clip's real length.
                AppController.WaitAction(callback, CLIP_LENGTH);
            }
        }

        public static void Play(AudioSource source)
        {
            if (soundMode == SoundMode.Sound)
            {
                source.Play();
            }
        }
    }
}
