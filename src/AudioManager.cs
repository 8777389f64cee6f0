/*
 * Declares the whole audio API as an abstract singleton component, reached through
 * MonoSingleton<AudioManager>. It covers bank checks, loading and unloading that return a
 * Coroutine and report through callbacks, master and category volume, music and sound effects, and
 * pause, unpause and stop at category, bank and global level, plus scheduled playback.
 * SoundBankInfo pairs an RData with a category name and is the unit the load code passes around.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelmeZa
{
    /// <summary>
    /// Facility to load sound packages / data, and maintain the list of playing sounds.
    /// </summary>
    public abstract class AudioManager : MonoSingleton<AudioManager>, IAudioManager
    {
        #region Check Sound Banks

        /// <summary>
        /// In AbstractAudioManager, "loaded" means instantiated and registered, not merely started;
        /// IsSoundBankInLoadingState covers the time in between.
        /// </summary>
        public abstract bool IsSoundBankLoaded(RData aSoundBank);
        public abstract bool IsSoundBankLoaded(SoundBankInfo aSoundBankInfo);
        public abstract bool IsSoundBankLoaded<E>(RDataAndEnum<E> aSoundBank);
        public abstract bool IsSoundBankInLoadingState(RData aSoundBank);
        
        #endregion

        #region Load | Unload Sound Banks

        // load (and change) + callback
        public abstract Coroutine ChangeSoundBanks(List<RData> aBanksToLoad, Action<List<RData>> aLoadCompleteCallback);
        /// <summary>
        /// In AbstractAudioManager, every loaded bank is unloaded first, then the given list is
        /// loaded.
        /// </summary>
        public abstract Coroutine ChangeSoundBanks<E>(List<RDataAndEnum<E>> aBanksToLoad, Action<List<RDataAndEnum<E>>> aLoadCompleteCallback);
        
        // load + callback
        public abstract Coroutine LoadSoundBanks(List<RData> aBanks, Action<List<RData>> aLoadCompleteCallback);
        /// <summary>
        /// The bare RData overloads carry no category; AbstractAudioManager looks it up from
        /// earlier registrations.
        /// </summary>
        public abstract Coroutine LoadSoundBank(RData aBank, Action<RData> aLoadCompleteCallback);
        
        /// <summary>
        /// The SoundBankInfo overloads supply the category explicitly.
        /// </summary>
        public abstract Coroutine LoadSoundBanks(List<SoundBankInfo> aSoundBankInfos, Action<List<SoundBankInfo>> aLoadCompleteCallback);
        public abstract Coroutine LoadSoundBank(SoundBankInfo aSoundBankInfo, Action<SoundBankInfo> aLoadCompleteCallback);
        
        /// <summary>
        /// The enum overloads use the enum value's name as the category.
        /// </summary>
        public abstract Coroutine LoadSoundBanks<E>(List<RDataAndEnum<E>> aSoundBanks, Action<List<RDataAndEnum<E>>> aLoadCompleteCallback);
        public abstract Coroutine LoadSoundBank<E>(RDataAndEnum<E> aSoundBank, Action<RDataAndEnum<E>> aLoadCompleteCallback);

        // unload
        public abstract void UnloadSoundBanks(List<RData> aSoundBanks);
        public abstract void UnloadSoundBank(RData aSoundBank);

        public abstract void UnloadSoundBanks<E>(List<RDataAndEnum<E>> aSoundBanks);
        public abstract void UnloadSoundBank<E>(RDataAndEnum<E> aSoundBank);
        
        public abstract void UnloadAllSoundBanks();

        #endregion
        
        #region Manage volume

        public abstract void SetMasterVolume(float aVolume);
        public abstract float GetMasterVolume();

        /// <summary>
        /// AbstractAudioManager stores the volume per category name and applies it to every bank in
        /// that category, including banks added later.
        /// </summary>
        public abstract void SetCategoryVolume(string aCategory, float aVolume);
        public abstract float GetCategoryVolume(string aCategory);

        public abstract bool IsMusicPaused { get; }
        #endregion
        
        #region Music

        // play
        public abstract IAudioObject PlayMusic(string aSoundName, float aVolume = 1.0f, float aDelay = 0.0f, float aStartTime = 0.0f);
        public abstract IAudioObject PlayMusic(string aSoundName, Transform aParent, float aVolume = 1.0f, float aDelay = 0.0f, float aStartTime = 0.0f);
        public abstract IAudioObject PlayMusic(string aSoundName, Vector3 aWorldPosition, Transform aParent = null, float aVolume = 1.0f, float aDelay = 0.0f, float aStartTime = 0.0f);

        // pause
        public abstract bool PauseMusic(float aFadeOut = 0.0f);

        // unpause
        public abstract bool UnPauseMusic(float aFadeIn = 0.0f);

        // stop
        public abstract bool StopMusic(float aFadeOut = 0.0f);
        
        #endregion

        #region Sfx

        // play
        public abstract IAudioObject PlaySound(string aSoundName, float aVolume = 1.0f, float aDelay = 0.0f, float aStartTime = 0.0f);
        public abstract IAudioObject PlaySound(string aSoundName, Transform aParent, float aVolume = 1.0f, float aDelay = 0.0f, float aStartTime = 0.0f);
        public abstract IAudioObject PlaySound(string aSoundName, Vector3 aWorldPosition, Transform aParent = null, float aVolume = 1.0f, float aDelay = 0.0f, float aStartTime = 0.0f);
        
        // pause
        public abstract void PauseSound(string aSoundName, float aFadeOut = 0.0f);

        // unpause
        public abstract void UnPauseSound(string aSoundName, float aFadeIn = 0.0f);

        // stop
        public abstract bool StopSound(string aSoundName);
        public abstract bool StopSound(string aSoundName, float aFadeOut);
        
        #endregion
        
        #region Category Api
        
        // pause
        public abstract void PauseCategory(string aCategory, float aFadeOut = 0.0f);

        // unpause
        public abstract void UnPauseCategory(string aCategory, float aFadeIn = 0.0f);

        // stop
        public abstract void StopCategory(string aCategory);
        public abstract void StopCategory(string aCategory, float aFadeOut);
        
        #endregion
        
        #region SoundBank Api
        
        // pause
        public abstract void PauseSoundBank(RData aSoundBank, float aFadeOut = 0.0f);

        // unpause
        public abstract void UnPauseSoundBank(RData aSoundBank, float aFadeIn = 0.0f);

        // stop
        public abstract void StopSoundBank(RData aSoundBank);
        public abstract void StopSoundBank(RData aSoundBank, float aFadeOut);
        
        #endregion
        
        #region Generic Api
        
        // pause
        public abstract void PauseAll(float aFadeOut = 0.0f);

        // unpause
        public abstract void UnPauseAll(float aFadeIn = 0.0f);

        // stop
        public abstract void StopAll();
        public abstract void StopAll(float aFadeOut);
        
        #endregion

        #region Play Scheduled
        
        /// <summary>
        /// Only this method takes its start time as a double; the other play methods take float
        /// delays.
        /// </summary>
        public abstract IAudioObject PlaySoundScheduled(string aSoundName, double aDspTime, Vector3 aWorldPosition, Transform aParent = null, float aVolume = 1.0f, float aStartTime = 0.0f);

        #endregion
    }
    
    /// <summary>
    /// [Serializable] lets Unity store lists of this type, such as m_SoundBankInfos, on a
    /// component.
    /// </summary>
    [Serializable]
    public class SoundBankInfo
    {
        public RData m_RData;
        /// <summary>
        /// Must match a name in m_Categories for AbstractAudioManager to add the bank.
        /// </summary>
        public string m_Category;
        
        public SoundBankInfo()
        {
            
        }
        
        public SoundBankInfo(RData aData, string aCategory)
        {
            m_RData = aData;
            m_Category = aCategory;
        }
        
        /// <summary>
        /// Copies references, so the new info shares the same RData instance as the original.
        /// </summary>
        public SoundBankInfo(SoundBankInfo aInfo)
        {
            m_RData = aInfo.m_RData;
            m_Category = aInfo.m_Category;
        }
    }
}
