/*
 * Keeps a registry of loaded sound banks for a Unity audio manager, generic over the component
 * type T that each instantiated bank carries. Every load overload turns its request into
 * SoundBankInfo lists (an RData plus a category string). It then runs a LoadSoundBanks_Internal
 * coroutine, which validates them, starts each RData load, waits, instantiates the prefabs and
 * files each component by RData and by category. m_SoundBankInfos doubles as the category
 * registry: once an RData is recorded under a category it keeps it, so later loads by bare RData
 * find it there. Category volume, pause and stop map a category to its components and pass them to
 * abstract per-bank hooks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BelmeZa.Extension.Unity;
using BelmeZa.Logging;

namespace BelmeZa
{
	public abstract class AbstractAudioManager<T> : AudioManager where T : Component
	{
        #region Logger
        
        /// <summary>
        /// The tag is the closed generic type's name, and a static field exists once per closed
        /// type, so each T gets its own logger.
        /// </summary>
        static private TaggedLogger m_Logger = TaggedLogger.Get(typeof(AbstractAudioManager<T>).ToString());
        
        #endregion
        
        // categories constants
        private const string CAT_NONE = "NONE";
        /// <summary>
        /// Returned by GetSoundBankCategory for an RData with no SoundBankInfo entry;
        /// IsSoundBankInfoValid rejects any info carrying it, so a bare-RData load of a
        /// never-registered bank is dropped with an error.
        /// </summary>
        private const string CAT_NOT_FOUND = "NOT_FOUND";
        
        /// <summary>
        /// Category names known to the manager; InitCategories turns each into a bank list and a
        /// volume entry, so a name missing here is an unsupported category. Starts with the NONE
        /// entry.
        /// </summary>
        public List<string> m_Categories = new List<string>() {CAT_NONE};
        public List<string> m_EnumBank = new List<string>();
        /// <summary>
        /// RData-to-category pairs searched linearly by GetSoundBankCategory; entries are appended
        /// on first valid load and are not removed by unloading, so an RData keeps its category
        /// across unload and reload. Public and of a [Serializable] type, so Unity can fill it in
        /// the inspector.
        /// </summary>
        public List<SoundBankInfo> m_SoundBankInfos = new List<SoundBankInfo>();
        
        
        /// <summary>
        /// Maps each loaded RData to the component of its instantiated bank; presence of a key here
        /// is what IsSoundBankLoaded tests.
        /// </summary>
        protected Dictionary<RData, T> m_LoadedSoundBanks = new Dictionary<RData, T>();
        /// <summary>
        /// RData whose Load has started but whose bank has not yet been added; lets a second
        /// request for the same RData be skipped while the first is in flight.
        /// </summary>
        protected List<RData> m_InLoadingSoundBanks = new List<RData>();
        /// <summary>
        /// Live per-category lists of loaded components, keyed only by names from m_Categories;
        /// GetSoundBanks hands out this same list, not a copy.
        /// </summary>
        protected Dictionary<string, List<T>> m_SoundBanksByCategory = new Dictionary<string, List<T>>();
        /// <summary>
        /// Current volume per category, defaulting to 1.0 in InitCategories; kept so that banks
        /// added later start at their category's volume.
        /// </summary>
        protected Dictionary<string, float> m_CategoriesVolume = new Dictionary<string, float>();
        

        protected override void Init()
        {
            // Must run before any load, since AddSoundBank and SetCategoryVolume reject categories
            // that have no entry in the dictionaries built here.
            InitCategories();
        }

        protected void OnDestroy()
        {
            // Stopped first so that no pending load coroutine resumes after the collections below
            // are set to null.
            StopAllCoroutines();
            
            m_Categories = null;
            m_EnumBank = null;
            m_SoundBankInfos = null;
            m_LoadedSoundBanks = null;
            m_SoundBanksByCategory = null;
            m_CategoriesVolume = null;
            
            base.OnDestroy();
        }

        private void InitCategories()
        {
            // Duplicate names are skipped by the ContainsKey checks; e.g. {"NONE", "Music",
            // "Music"} yields two bank lists, each at volume 1.0. Entries that already exist keep
            // their lists and volumes.
            foreach (string category in m_Categories)
            {
                if (!m_SoundBanksByCategory.ContainsKey(category))
                {
                    m_SoundBanksByCategory.Add(category, new List<T>());
                }
                if (!m_CategoriesVolume.ContainsKey(category))
                {
                    m_CategoriesVolume.Add(category, 1.0f);
                }
            }
        }

        /// <summary>
        /// Besides validating, this records the bank's category in m_SoundBankInfos the first time
        /// a bank is seen under a supported category, so the category sticks to that RData from then on.
        /// </summary>
        private bool IsSoundBankInfoValid(SoundBankInfo bank)
        {
            // check if the RData is valid
            if (RData.IsNullOrEmpty(bank.m_RData))
            {
                m_Logger.LogError(string.Format("You're trying to load a sound bank with an invalid RData: {0}.", bank.m_RData));
                return false;
            }
            
            // check if the category is valid
            if (bank.m_Category == CAT_NOT_FOUND)
            {
                m_Logger.LogError(string.Format("You're trying to add a sound bank in an invalid category: {0}.", bank.m_Category));
                return false;
            }

            // check if the bank is already loaded in another category
            string loadedCategory = GetSoundBankCategory(bank.m_RData);
            // An RData already registered under category A can't be loaded as category B; a
            // request for the same category passes.
            if (loadedCategory != CAT_NOT_FOUND && bank.m_Category != loadedCategory)
            {
                m_Logger.LogError(string.Format("You're trying to add a sound bank '{0}' in the wrong category '{1}' it should be '{2}'.", bank.m_RData, bank.m_Category, loadedCategory));
                return false;
            }
            
            // remember the sound bank info
            if (loadedCategory == CAT_NOT_FOUND && m_SoundBanksByCategory.ContainsKey(bank.m_Category))
            {
                // Recorded only when the category has a bank list; an info with an unknown
                // category still passes validation but is not recorded, and AddSoundBank refuses
                // it after it has loaded.
                m_SoundBankInfos.Add(bank);
            }
            
            return true;
        }

        #region LoadSoundBanks_Internal
        
        /// <summary>
        /// Lets the non-generic load coroutine call back a caller whose callback is typed by the
        /// enum parameter E, which the coroutine itself does not know.
        /// </summary>
        public abstract class AbstractLoadCompleteCallbackWrapper
        {
            public abstract void CallItBack();
            public abstract void Clear();
        }
        
        public class LoadListCompleteCallbackWrapper<E> : AbstractLoadCompleteCallbackWrapper
        {
            public List<RDataAndEnum<E>> m_SoundBanks;
            public Action<List<RDataAndEnum<E>>> OnLoadCompleteCallback;
            
            public override void CallItBack()
            {
                // Passes back the caller's own list as given, not only the banks that were
                // actually added.
                OnLoadCompleteCallback(m_SoundBanks);
            }

            public override void Clear()
            {
                // Run right after CallItBack so the wrapper no longer holds the list or the
                // delegate.
                m_SoundBanks = null;
                OnLoadCompleteCallback = null;
            }
        }
        
        public class LoadBankCompleteCallbackWrapper<E> : AbstractLoadCompleteCallbackWrapper
        {
            public RDataAndEnum<E> m_SoundBank;
            public Action<RDataAndEnum<E>> OnLoadCompleteCallback;
            
            public override void CallItBack()
            {
                // Hands back the same RDataAndEnum the caller passed in, whether or not its bank
                // was added.
                OnLoadCompleteCallback(m_SoundBank);
            }

            public override void Clear()
            {
                m_SoundBank = null;
                OnLoadCompleteCallback = null;
            }
        }
        
        /// <summary>
        /// Serves the enum-typed overloads; its steps match the Action overload below, and only the
        /// callback step differs.
        /// </summary>
        private System.Collections.IEnumerator LoadSoundBanks_Internal(List<SoundBankInfo> aSoundBankInfos, AbstractLoadCompleteCallbackWrapper aLoadCompleteCallback)
        {
            // 1. start collection of banks to load list
            List<Coroutine> bankLoadingRoutines = new List<Coroutine>();
            List<SoundBankInfo> noDupBanks = new List<SoundBankInfo>();
            foreach (var info in aSoundBankInfos)
            {
                // check that we can load the sound bank
                if (!IsSoundBankInfoValid(info))
                {
                    continue;
                }
                // Runs after validation, so a valid but already-loaded bank is skipped with a
                // warning, while an invalid one is skipped with an error.
                if (IsSoundBankLoaded(info.m_RData))
                {
                    m_Logger.LogWarning(string.Format("You're trying to load a sound bank that is already loaded: '{0}'.", info.m_RData));
                    continue;
                }
                if(IsSoundBankInLoadingState(info.m_RData))
                {
                    m_Logger.LogWarning(string.Format("You're trying to load a sound bank that is already waiting to be loaded: '{0}'.", info.m_RData));
                    continue;
                }

                // add it to the sound bank to load list (if all the above conditions are met)
                bankLoadingRoutines.Add(info.m_RData.Load());
                // Marked as loading in the same pass, so a duplicate later in this list is caught
                // by the check above; e.g. [A, A] starts one load and logs one warning.
                m_InLoadingSoundBanks.Add(info.m_RData);
                noDupBanks.Add(info);
            }

            // 3. wait for all the sound banks to be loaded
            yield return MultiRoutine.StartCoroutines(this, bankLoadingRoutines.ToArray());

            // 4. make the sound banks available for play & cleanup
            foreach (var info in noDupBanks)
            {
                // Cleared before AddSoundBank, so a bank that AddSoundBank rejects ends up neither
                // loading nor loaded and can be requested again.
                m_InLoadingSoundBanks.Remove(info.m_RData);
                
                AddSoundBank(info);
                // Comes after AddSoundBank, which instantiates from m_RData.target.
                info.m_RData.Dispose();
            }
            
            // 5. return the list of loaded banks
            if (aLoadCompleteCallback != null)
            {
                // Fires even when every entry was skipped or rejected.
                aLoadCompleteCallback.CallItBack();
                aLoadCompleteCallback.Clear();
            }
        }

        /// <summary>
        /// Variant used by the RData and SoundBankInfo overloads, which adapt its list result to
        /// their own callback shapes.
        /// </summary>
        private System.Collections.IEnumerator LoadSoundBanks_Internal(List<SoundBankInfo> aSoundBankInfos, Action<List<SoundBankInfo>> aLoadCompleteCallback)
        {
            // 1. start collection of banks to load list
            List<Coroutine> bankLoadingRoutines = new List<Coroutine>();
            List<SoundBankInfo> noDupBanks = new List<SoundBankInfo>();
            foreach (var info in aSoundBankInfos)
            {
                // check that we can load the sound bank
                if (!IsSoundBankInfoValid(info))
                {
                    continue;
                }
                if (IsSoundBankLoaded(info.m_RData))
                {
                    m_Logger.LogWarning(string.Format("You're trying to load a sound bank that is already loaded: '{0}'.", info.m_RData));
                    continue;
                }
                if(IsSoundBankInLoadingState(info.m_RData))
                {
                    m_Logger.LogWarning(string.Format("You're trying to load a sound bank that is already waiting to be loaded: '{0}'.", info.m_RData));
                    continue;
                }
                
                // add it to the sound bank to load list (if all the above conditions are met)
                bankLoadingRoutines.Add(info.m_RData.Load());
                m_InLoadingSoundBanks.Add(info.m_RData);
                noDupBanks.Add(info);
            }

            // 3. wait for all the sound banks to be loaded
            yield return MultiRoutine.StartCoroutines(this, bankLoadingRoutines.ToArray());

            // 4. make the sound banks available for play & cleanup
            foreach (var info in noDupBanks)
            {
                m_InLoadingSoundBanks.Remove(info.m_RData);
                
                AddSoundBank(info);
                info.m_RData.Dispose();
            }
            
            // 5. return the list of loaded banks
            if (aLoadCompleteCallback != null)
            {
                // Receives the full input list in its original order, including entries skipped or
                // rejected above; the single-bank overloads rely on it holding exactly their one
                // element at index 0.
                aLoadCompleteCallback(aSoundBankInfos);
            }
        }
        
        #endregion

        /// <summary>
        /// Instantiates the loaded prefab and files its component; the target must be a GameObject,
        /// or the cast throws InvalidCastException.
        /// </summary>
        private void AddSoundBank(SoundBankInfo aBank)
        {
            // check if the bank can be loaded
            if (!m_SoundBanksByCategory.ContainsKey(aBank.m_Category))
            {
                m_Logger.LogError(string.Format("You're trying to load a sound bank with an unsupported category: '{0}'.", aBank.m_Category));
                return;
            }
            // The load finished without a target; nothing is registered, so IsSoundBankLoaded
            // stays false for this RData.
            if (aBank.m_RData.target == null)
            {
                m_Logger.LogError(string.Format("NullReference :: Error loading sound bank {0}. Target was null.", aBank.m_RData.ToString()));
                return;
            }
            
            // create the instance for the sound bank 
            GameObject go = (GameObject)Instantiate(aBank.m_RData.target);
            // The instance is attached to this manager's transform through ChangeParentExt.
            go.transform.ChangeParentExt(transform, true);
            // The subclass hook picks the T out of the new instance.
            T soundBank = GetSoundBankComponent(go);
            
            // remember the sound bank
            m_LoadedSoundBanks.Add(aBank.m_RData, soundBank);
            // The Add above throws on a duplicate key; the loaded and in-loading checks in
            // LoadSoundBanks_Internal keep a repeated RData from reaching that point.
            m_SoundBanksByCategory[aBank.m_Category].Add(soundBank);
            
            // the sound bank is created muted, we need to set it's volume to the current category volume
            SetSoundBankVolume(soundBank, GetCategoryVolume(aBank.m_Category));
        }

        /// <summary>
        /// Undoes AddSoundBank: drops the RData entry, removes the component from its category
        /// list, requests destruction of its GameObject, then calls the subclass hook. The
        /// SoundBankInfo entry stays, so the category survives the unload.
        /// </summary>
        private void RemoveSoundBank(RData aSoundBank)
        {
            T soundBank = GetSoundBank(aSoundBank);
            
            // can't remove a soundbank that is not loaded
            if (soundBank == null)
            {
                m_Logger.Log(string.Format("You're trying to unload a sound bank that is not loaded: '{0}'.", aSoundBank));
                return;
            }
            
            // remove the sound bank
            m_LoadedSoundBanks.Remove(aSoundBank);
            // The category comes from m_SoundBankInfos; every added bank has an entry there,
            // because IsSoundBankInfoValid records it before the load starts.
            m_SoundBanksByCategory[GetSoundBankCategory(aSoundBank)].Remove(soundBank);
            Destroy(soundBank.gameObject);
            
            // call the destroy callback
            OnSoundBankDestroy(aSoundBank);
        }

        /// <summary>
        /// Linear scan that returns the first recorded category for the RData, or NOT_FOUND.
        /// </summary>
        private string GetSoundBankCategory(RData aSoundBank)
        {
            foreach (var bank in m_SoundBankInfos)
            {
                if (bank.m_RData == aSoundBank)
                {
                    return bank.m_Category;
                }
            }
            return CAT_NOT_FOUND;
        }
        
        /// <summary>
        /// Returns null when the RData isn't loaded, including while it is still loading.
        /// </summary>
        protected T GetSoundBank(RData aSoundBank)
        {
            if (IsSoundBankLoaded(aSoundBank))
            {
                return m_LoadedSoundBanks[aSoundBank];
            }
            return null;
        }

        /// <summary>
        /// Null for an unknown category; otherwise the live list, so changes made to it alter the
        /// registry.
        /// </summary>
        protected List<T> GetSoundBanks(string aCategory)
        {
            if (!m_SoundBanksByCategory.ContainsKey(aCategory))
            {
                return null;
            }
            return m_SoundBanksByCategory[aCategory];
        }

        /// <summary>
        /// Reverse lookup that scans every loaded entry, so each call costs one pass over
        /// m_LoadedSoundBanks; returns null if the component isn't registered.
        /// </summary>
        protected RData GetSoundBankRData(T aSoundBank)
        {
            foreach (var loadedRData in m_LoadedSoundBanks)
            {
                if (loadedRData.Value == aSoundBank)
                {
                    return loadedRData.Key;
                }
            }
            
            return null;
        }
        
        #region AbstractCallback
        
        /// <summary>
        /// Called once per added bank to take the T from the freshly instantiated object.
        /// </summary>
        protected abstract T GetSoundBankComponent(GameObject aGameObject);
        /// <summary>
        /// Called when a bank is added, with its category's stored volume, and from
        /// SetCategoryVolume for each bank in that category.
        /// </summary>
        protected abstract void SetSoundBankVolume(T aSoundBank, float volume);
        /// <summary>
        /// Runs after the bank has left both dictionaries and its GameObject has been passed to
        /// Destroy.
        /// </summary>
        protected virtual void OnSoundBankDestroy(RData aSoundBank) { }
        
        #endregion
        
        #region API
        
        public sealed override bool IsSoundBankLoaded(SoundBankInfo aSoundBankInfo)
        {
            return IsSoundBankLoaded(aSoundBankInfo.m_RData);
        }
        
        public sealed override bool IsSoundBankLoaded(RData aSoundBank)
        {
            return m_LoadedSoundBanks.ContainsKey(aSoundBank);
        }
        
        public sealed override bool IsSoundBankInLoadingState(RData aSoundBank)
        {
            return m_InLoadingSoundBanks.Contains(aSoundBank);
        }
        
        public sealed override bool IsSoundBankLoaded<E>(RDataAndEnum<E> aSoundBank)
        {
            return IsSoundBankLoaded(aSoundBank.m_RData);
        }

        public sealed override Coroutine ChangeSoundBanks(List<RData> aBanksToLoad, Action<List<RData>> aLoadCompleteCallback)
        {
            // Unloading finishes before the new load starts, so banks in the new list that were
            // just unloaded are loaded again from scratch.
            UnloadAllSoundBanks();
            return LoadSoundBanks(aBanksToLoad, aLoadCompleteCallback);
        }
        
        public sealed override Coroutine ChangeSoundBanks<E>(List<RDataAndEnum<E>> aBanksToLoad, Action<List<RDataAndEnum<E>>> aLoadCompleteCallback)
        {
            UnloadAllSoundBanks();
            return LoadSoundBanks<E>(aBanksToLoad, aLoadCompleteCallback);
        }

        public sealed override Coroutine LoadSoundBanks(List<RData> aSoundBanks, Action<List<RData>> aLoadCompleteCallback)
        {
            Action<List<SoundBankInfo>> localCallback = delegate(List<SoundBankInfo> aSoundBankInfos)
            {
                // Built from every input entry, whether or not it was loaded.
                var res = new List<RData>(aSoundBankInfos.Count);
                foreach (var element in aSoundBankInfos)
                {
                    res.Add(element.m_RData);
                }
                
                if (aLoadCompleteCallback != null)
                {
                    aLoadCompleteCallback(res);
                }
            };
            
            // copy the list
            var bankInfos = new List<SoundBankInfo>(aSoundBanks.Count);
            foreach (var bank in aSoundBanks)
            {
                // The category comes from m_SoundBankInfos; an RData never registered gets
                // NOT_FOUND and is rejected, so this overload only loads banks already known with
                // a category.
                bankInfos.Add(new SoundBankInfo(bank, GetSoundBankCategory(bank)));
            }
            
            return StartCoroutine(LoadSoundBanks_Internal(bankInfos, localCallback));
        }
        
        public sealed override Coroutine LoadSoundBank(RData aSoundBank, Action<RData> aLoadCompleteCallback)
        {
            Action<List<SoundBankInfo>> localCallback = delegate(List<SoundBankInfo> aSoundBankInfos)
            {
                if (aLoadCompleteCallback != null)
                {
                    // Index 0 exists because the coroutine passes back the one-element list built
                    // below.
                    aLoadCompleteCallback(aSoundBankInfos[0].m_RData);
                }
            };
            
            // convert RData to SoundBankInfo
            var bankInfos = new List<SoundBankInfo>
            {
                new SoundBankInfo(aSoundBank, GetSoundBankCategory(aSoundBank)),
            };
            
            return StartCoroutine(LoadSoundBanks_Internal(bankInfos, localCallback));
        }

        public sealed override Coroutine LoadSoundBanks(List<SoundBankInfo> aSoundBankInfos, Action<List<SoundBankInfo>>aLoadCompleteCallback)
        {
            // The caller's list and callback go straight through, so the callback gets that same
            // list back.
            return StartCoroutine(LoadSoundBanks_Internal(aSoundBankInfos, aLoadCompleteCallback));
        }

        public sealed override Coroutine LoadSoundBank(SoundBankInfo aSoundBankInfo, Action<SoundBankInfo>aLoadCompleteCallback)
        {
            Action<List<SoundBankInfo>> localCallback = delegate(List<SoundBankInfo> aSoundBankInfos)
            {
                if (aLoadCompleteCallback != null)
                {
                    aLoadCompleteCallback(aSoundBankInfos[0]);
                }
            };
            
            var bList = new List<SoundBankInfo>();
            bList.Add(aSoundBankInfo);
            
            return StartCoroutine(LoadSoundBanks_Internal(bList, localCallback));
        }
        
        public sealed override Coroutine LoadSoundBanks<E>(List<RDataAndEnum<E>> aSoundBanks, Action<List<RDataAndEnum<E>>> aLoadCompleteCallback)
        {
            LoadListCompleteCallbackWrapper<E> localCallback = null;
            if (aLoadCompleteCallback != null)
            {
                // A wrapper is created only when there is a callback; with null, the coroutine
                // skips its callback step.
                localCallback = new LoadListCompleteCallbackWrapper<E>{m_SoundBanks = aSoundBanks, OnLoadCompleteCallback = aLoadCompleteCallback};
            }
            
            // convert RData to SoundBankInfo
            var bankInfos = new List<SoundBankInfo>(aSoundBanks.Count);
            foreach (var bank in aSoundBanks)
            {
                // The category is the enum value's name: for an enum member named Music it is
                // "Music", which must appear in m_Categories for AddSoundBank to accept the bank.
                bankInfos.Add(new SoundBankInfo(bank.m_RData, bank.m_Enum.ToString()));
            }
            
            return StartCoroutine(LoadSoundBanks_Internal(bankInfos, localCallback));
        }

        public sealed override Coroutine LoadSoundBank<E>(RDataAndEnum<E> aSoundBank, Action<RDataAndEnum<E>> aLoadCompleteCallback)
        {
            LoadBankCompleteCallbackWrapper<E> localCallback = null;
            if (aLoadCompleteCallback != null)
            {
                localCallback = new LoadBankCompleteCallbackWrapper<E>{m_SoundBank = aSoundBank, OnLoadCompleteCallback = aLoadCompleteCallback};
            }
            
            // convert RData to SoundBankInfo
            var bankInfos = new List<SoundBankInfo>
            {
                new SoundBankInfo(aSoundBank.m_RData, aSoundBank.m_Enum.ToString()),
            };
            
            return StartCoroutine(LoadSoundBanks_Internal(bankInfos, localCallback));
        }
        
		public sealed override void UnloadSoundBanks(List<RData> aSoundBanks)
		{
            foreach (var soundBank in aSoundBanks)
            {
                UnloadSoundBank(soundBank);
            }
		}

        /// <summary>
        /// An RData that isn't loaded only produces a log message, so a second unload of the same
        /// bank does nothing further.
        /// </summary>
        public sealed override void UnloadSoundBank(RData aSoundBank)
        {
            RemoveSoundBank(aSoundBank);
        }

		public sealed override void UnloadSoundBanks<E>(List<RDataAndEnum<E>> aSoundBanks)
		{
            foreach (RDataAndEnum<E> soundBank in aSoundBanks)
            {
                RemoveSoundBank(soundBank.m_RData);
            }
		}

        public sealed override void UnloadSoundBank<E>(RDataAndEnum<E> aSoundBank)
        {
            RemoveSoundBank(aSoundBank.m_RData);
        }
		
		public sealed override void UnloadAllSoundBanks()
        {
            // The keys are copied into a new list first, because RemoveSoundBank removes from
            // m_LoadedSoundBanks, and enumerating its key collection while it changes would throw
            // InvalidOperationException.
            UnloadSoundBanks(new List<RData>(m_LoadedSoundBanks.Keys));
        }
		
		public sealed override void SetCategoryVolume(string aCategory, float aVolume)
		{
            // The unknown-category check uses the bank lists; both dictionaries get the same keys
            // in InitCategories.
            List<T> soundBanks = GetSoundBanks(aCategory);
            if (soundBanks == null)
            {
                m_Logger.LogError(string.Format("You're trying to change the volume of an unknown category: '{0}'.", aCategory));
                return;
            }
            
            // Stored even when the category has no banks yet, so banks added later pick it up in
            // AddSoundBank.
            m_CategoriesVolume[aCategory] = aVolume;
            foreach (T soundBank in soundBanks)
            {
                SetSoundBankVolume(soundBank, aVolume);
            }
		}

        public sealed override float GetCategoryVolume(string aCategory)
        {
            // Logs and returns 0.0 for a category with no volume entry.
            if (!m_CategoriesVolume.ContainsKey(aCategory))
            {
                m_Logger.LogError("You're trying to change the volume of an unknown category.");
                return 0.0f;
            }

            return m_CategoriesVolume[aCategory];
        }

        // PAUSE 
        public override void PauseCategory(string aCategory, float aFadeOut = 0.0f)
		{
            List<T> soundbank = GetSoundBanks(aCategory);
            if (soundbank == null)
            {
                m_Logger.LogError(string.Format("You're trying to pause an unknown category: '{0}'.", aCategory));
                return;
            }

            foreach (T sb in soundbank)
            {
                // Each component is mapped back to its RData because the per-bank hook takes an
                // RData; this costs one scan of m_LoadedSoundBanks per bank.
                RData SBrdata = GetSoundBankRData(sb);
                if (SBrdata != null)
                {
                    PauseSoundBank(SBrdata, aFadeOut);
                }
            }
		}

        // UNPAUSE 
        public override void UnPauseCategory(string aCategory, float aFadeIn = 0.0f)
		{
            List<T> soundbank = GetSoundBanks(aCategory);
            if (soundbank == null)
            {
                m_Logger.LogError(string.Format("You're trying to unpause an unknown category: '{0}'.", aCategory));
                return;
            }

            foreach (T sb in soundbank)
            {
                RData SBrdata = GetSoundBankRData(sb);
                if (SBrdata != null)
                {
                    UnPauseSoundBank(SBrdata, aFadeIn);
                }
            }
		}

        // STOP 
        public override void StopCategory(string aCategory)
        {
            // Forwards -1.0 as the fade-out value, which StopCategory passes to StopSoundBank for
            // each bank in the category.
            StopCategory(aCategory, -1.0f);
        }

        public override void StopCategory(string aCategory, float aFadeOut)
		{
            List<T> soundbank = GetSoundBanks(aCategory);
            if (soundbank == null)
            {
                m_Logger.LogError(string.Format("You're trying to stop an unknown category: '{0}'.", aCategory));
                return;
            }

            foreach (T sb in soundbank)
            {
                RData SBrdata = GetSoundBankRData(sb);
                if (SBrdata != null)
                {
                    StopSoundBank(SBrdata, aFadeOut);
                }
            }
		}

		#endregion
	}
}
