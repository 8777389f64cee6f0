/*
 * Implements an audio manager whose banks are SoundBank components and which drives them by
 * writing their fields. Init fills m_Categories from the Category enum before calling base.Init.
 * Two callbacks let the base class fetch a bank's component and set its volume. The sound-bank
 * calls look the bank up with GetSoundBank and then change its pause flag or stop fade. Each
 * music, sound, master-volume and all-sounds member throws NotSupportedException, so only category
 * and sound-bank calls work here.
 */
using System;
using BelmeZa;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Enum.GetNames turns these members into the category strings "Music" and "Sfx". RDataAndEnum
    /// loads use the member's name as the category.
    /// </summary>
    public enum Category { Music, Sfx }

    /// <summary>
    /// The game's audio manager. The members that the base classes leave to the game and that the
    /// example does not play are not supported.
    /// </summary>
    public class ExampleAudioManager : AbstractAudioManager<SoundBank>
    {
        /// <summary>
        /// Runs from Awake, so the categories exist as soon as AddComponent returns. The tests read
        /// both categories at volume 1.0 straight after that call.
        /// </summary>
        protected override void Init()
        {
            // in a game the inspector fills the categories
            m_Categories.AddRange(Enum.GetNames(typeof(Category)));
            base.Init();
        }

        #region AbstractCallback

        protected override SoundBank GetSoundBankComponent(GameObject aGameObject)
        {
            // Gives null when the object carries no SoundBank component.
            return aGameObject.GetComponent<SoundBank>();
        }

        protected override void SetSoundBankVolume(SoundBank aSoundBank, float volume)
        {
            // Stores the volume as given. A category volume of 0.5 that is set before a load ends
            // up as 0.5 on the new bank, as the tests expect.
            aSoundBank.m_Volume = volume;
        }

        #endregion

        #region SoundBank Api

        public override void PauseSoundBank(RData aSoundBank, float aFadeOut = 0.0f)
        {
            // The fade is ignored, and only the flag flips. PauseCategory reaches every bank of
            // its category through this method.
            GetSoundBank(aSoundBank).m_Paused = true;
        }

        public override void UnPauseSoundBank(RData aSoundBank, float aFadeIn = 0.0f)
        {
            GetSoundBank(aSoundBank).m_Paused = false;
        }

        public override void StopSoundBank(RData aSoundBank)
        {
            // A stop without a fade is recorded as -1. This keeps it apart from a stop with a fade
            // (for example 2.0) and from null, which means the bank was never stopped.
            StopSoundBank(aSoundBank, -1.0f);
        }

        public override void StopSoundBank(RData aSoundBank, float aFadeOut)
        {
            // The fade is kept unchanged. StopCategory("Sfx", 2.0f) leaves 2.0 in m_StopFade.
            GetSoundBank(aSoundBank).m_StopFade = aFadeOut;
        }

        #endregion

        #region Not supported

        /// <summary>
        /// Every member in this region throws at once, so a caller must stay with the category and
        /// sound-bank API.
        /// </summary>
        public override void SetMasterVolume(float aVolume) { throw new NotSupportedException(); }
        public override float GetMasterVolume() { throw new NotSupportedException(); }
        public override bool IsMusicPaused { get { throw new NotSupportedException(); } }
        public override IAudioObject PlayMusic(string aSoundName, float aVolume = 1.0f, float aDelay = 0.0f, float aStartTime = 0.0f) { throw new NotSupportedException(); }
        public override IAudioObject PlayMusic(string aSoundName, Transform aParent, float aVolume = 1.0f, float aDelay = 0.0f, float aStartTime = 0.0f) { throw new NotSupportedException(); }
        public override IAudioObject PlayMusic(string aSoundName, Vector3 aWorldPosition, Transform aParent = null, float aVolume = 1.0f, float aDelay = 0.0f, float aStartTime = 0.0f) { throw new NotSupportedException(); }
        public override bool PauseMusic(float aFadeOut = 0.0f) { throw new NotSupportedException(); }
        public override bool UnPauseMusic(float aFadeIn = 0.0f) { throw new NotSupportedException(); }
        public override bool StopMusic(float aFadeOut = 0.0f) { throw new NotSupportedException(); }
        public override IAudioObject PlaySound(string aSoundName, float aVolume = 1.0f, float aDelay = 0.0f, float aStartTime = 0.0f) { throw new NotSupportedException(); }
        public override IAudioObject PlaySound(string aSoundName, Transform aParent, float aVolume = 1.0f, float aDelay = 0.0f, float aStartTime = 0.0f) { throw new NotSupportedException(); }
        public override IAudioObject PlaySound(string aSoundName, Vector3 aWorldPosition, Transform aParent = null, float aVolume = 1.0f, float aDelay = 0.0f, float aStartTime = 0.0f) { throw new NotSupportedException(); }
        public override void PauseSound(string aSoundName, float aFadeOut = 0.0f) { throw new NotSupportedException(); }
        public override void UnPauseSound(string aSoundName, float aFadeIn = 0.0f) { throw new NotSupportedException(); }
        public override bool StopSound(string aSoundName) { throw new NotSupportedException(); }
        public override bool StopSound(string aSoundName, float aFadeOut) { throw new NotSupportedException(); }
        public override void PauseAll(float aFadeOut = 0.0f) { throw new NotSupportedException(); }
        public override void UnPauseAll(float aFadeIn = 0.0f) { throw new NotSupportedException(); }
        public override void StopAll() { throw new NotSupportedException(); }
        public override void StopAll(float aFadeOut) { throw new NotSupportedException(); }
        public override IAudioObject PlaySoundScheduled(string aSoundName, double aDspTime, Vector3 aWorldPosition, Transform aParent = null, float aVolume = 1.0f, float aStartTime = 0.0f) { throw new NotSupportedException(); }

        #endregion
    }
}
