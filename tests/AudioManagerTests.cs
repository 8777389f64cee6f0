/*
 * Each test starts fresh. The constructor registers three bank prefabs and adds a new manager, and
 * Dispose destroys it. Loading is asynchronous: calls only start routines, and RunFrames pumps the
 * frames that finish the asset requests and fire the callbacks. Banks reads the manager's child
 * bank components in order. Errors captures Console.Error, where Debug.LogError writes, so that
 * refused loads can be checked by their logged messages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BelmeZa;
using Example;
using UnityEngine;
using Xunit;

// the stand-in's engine and the singleton are static
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class AudioManagerTests : IDisposable
    {
        private const string MUSIC = "Banks/Music";
        private const string SFX = "Banks/Sfx";
        private const string VOICE = "Banks/Voice";
        
        private ExampleAudioManager m_Manager;
        
        public AudioManagerTests()
        {
            foreach (string path in new[] { MUSIC, SFX, VOICE })
            {
                // Resources.Add overwrites by key, so each test gets new prefabs at the same
                // paths.
                Resources.Add(path, Prefab());
            }
            // Awake runs inside AddComponent, so Instance is this test's manager before the test
            // body runs.
            m_Manager = new GameObject("AudioManager").AddComponent<ExampleAudioManager>();
        }
        
        public void Dispose()
        {
            // Destroying the manager also destroys every bank parented under it and stops the
            // manager's coroutines.
            UnityEngine.Object.Destroy(m_Manager.gameObject);
        }
        
        #region Helpers
        
        private static GameObject Prefab()
        {
            GameObject prefab = new GameObject("Bank");
            prefab.AddComponent<SoundBank>();
            return prefab;
        }
        
        private static void RunFrames()
        {
            // The asset requests complete one frame after they are made, so five frames leave
            // slack for the routines that follow them.
            for (int i = 0; i < 5; i++)
            {
                Engine.RunFrame();
            }
        }
        
        private void Load(RData aBank, string aCategory)
        {
            m_Manager.LoadSoundBank(new SoundBankInfo(aBank, aCategory), null);
            RunFrames();
        }
        
        /// <summary>
        /// The manager's bank components, in load order.
        /// </summary>
        private List<SoundBank> Banks()
        {
            List<SoundBank> banks = new List<SoundBank>();
            for (int i = 0; i < m_Manager.transform.childCount; i++)
            {
                // Assumes one SoundBank per child object.
                banks.Add(m_Manager.transform.GetChild(i).gameObject.GetComponent<SoundBank>());
            }
            return banks;
        }
        
        /// <summary>
        /// Runs aAction and the frames after it, and returns what was logged as errors.
        /// </summary>
        private static string Errors(Action aAction)
        {
            TextWriter original = Console.Error;
            StringWriter errors = new StringWriter();
            // Debug.LogError writes to Console.Error, so swapping the writer captures the
            // manager's error logs.
            Console.SetError(errors);
            try
            {
                aAction();
                // Frames run inside the capture because some errors, such as a missing asset, are
                // only logged once the request completes.
                RunFrames();
            }
            finally
            {
                // Restored in finally, so a throwing action does not leave later tests writing
                // into this buffer.
                Console.SetError(original);
            }
            return errors.ToString();
        }
        
        #endregion
        
        [Fact]
        public void Start_SetsInstanceWithCategoriesAtFullVolume()
        {
            Assert.Same(m_Manager, AudioManager.Instance);
            // "NONE" is expected alongside the enum names, and each category starts at 1.0.
            foreach (string category in new[] { "NONE", "Music", "Sfx" })
            {
                Assert.Equal(1.0f, m_Manager.GetCategoryVolume(category));
            }
        }
        
        #region Load
        
        [Fact]
        public void LoadBySoundBankInfo_InstantiatesUnderManagerWithCategoryVolume()
        {
            // The volume is set before loading, so the test checks that it is applied to the bank
            // when the bank is created.
            m_Manager.SetCategoryVolume("Music", 0.5f);
            List<SoundBankInfo> infos = new List<SoundBankInfo> { new SoundBankInfo(new RData(MUSIC), "Music") };
            SoundBankInfo info = new SoundBankInfo(new RData(SFX), "Sfx");
            List<SoundBankInfo> listResult = null;
            SoundBankInfo infoResult = null;
            
            m_Manager.LoadSoundBanks(infos, aResult => listResult = aResult);
            m_Manager.LoadSoundBank(info, aResult => infoResult = aResult);
            RunFrames();
            
            // The callbacks must receive the very objects that were passed in, not copies.
            Assert.Same(infos, listResult);
            Assert.Same(info, infoResult);
            // A new RData with the same path counts as the same bank, because RData compares by
            // path.
            Assert.True(m_Manager.IsSoundBankLoaded(new RData(MUSIC)));
            Assert.True(m_Manager.IsSoundBankLoaded(info));
            // Music was requested first and gets 0.5, and Sfx keeps its default 1.0.
            Assert.Equal(new[] { 0.5f, 1.0f }, Banks().ConvertAll(aBank => aBank.m_Volume));
            Assert.All(Banks(), aBank => Assert.Same(m_Manager.transform, aBank.transform.parent));
        }
        
        [Fact]
        public void LoadBySoundBankInfo_RefusesInvalidRDataUnknownCategoryAndOtherCategory()
        {
            // Loading and unloading MUSIC as Music first ties that path to Music. The last entry
            // below then counts as a wrong category.
            Load(new RData(MUSIC), "Music");
            m_Manager.UnloadAllSoundBanks();
            List<SoundBankInfo> infos = new List<SoundBankInfo>
            {
                new SoundBankInfo(null, "Music"),
                new SoundBankInfo(new RData(""), "Music"),
                new SoundBankInfo(new RData(SFX), "Unknown"),
                new SoundBankInfo(new RData(MUSIC), "Sfx"),
            };
            
            string errors = Errors(() => m_Manager.LoadSoundBanks(infos, null));
            
            // None of the four entries may create a bank object.
            Assert.Equal(0, m_Manager.transform.childCount);
            // Counts occurrences of the phrase: one for the null RData and one for the empty path.
            Assert.Equal(2, errors.Split("an invalid RData").Length - 1);
            Assert.Contains("unsupported category: 'Unknown'", errors);
            Assert.Contains("in the wrong category 'Sfx' it should be 'Music'", errors);
        }
        
        [Fact]
        public void LoadBySoundBankInfo_MissingAssetIsReportedAndCanBeAskedAgain()
        {
            // The path has no registered asset, so the request completes with a null asset.
            RData late = new RData("Banks/Late");
            
            string errors = Errors(() => m_Manager.LoadSoundBank(new SoundBankInfo(late, "Sfx"), null));
            
            Assert.Contains("Error loading sound bank Banks/Late. Target was null.", errors);
            Assert.False(m_Manager.IsSoundBankLoaded(late));
            // A failed load is neither loaded nor loading, which lets the same RData be requested
            // again once the asset exists.
            Assert.False(m_Manager.IsSoundBankInLoadingState(late));
            
            Resources.Add("Banks/Late", Prefab());
            Load(late, "Sfx");
            Assert.True(m_Manager.IsSoundBankLoaded(late));
        }
        
        [Fact]
        public void LoadByEnum_UsesEnumNameAsCategory()
        {
            m_Manager.SetCategoryVolume("Sfx", 0.25f);
            // MUSIC is paired with Category.Sfx, so the enum name decides the category and both
            // banks get the Sfx volume 0.25.
            List<RDataAndEnum<Category>> banks = new List<RDataAndEnum<Category>> { new RDataAndEnum<Category>(new RData(MUSIC), Category.Sfx) };
            RDataAndEnum<Category> bank = new RDataAndEnum<Category>(new RData(SFX), Category.Sfx);
            List<RDataAndEnum<Category>> listResult = null;
            RDataAndEnum<Category> bankResult = null;
            
            m_Manager.LoadSoundBanks(banks, aResult => listResult = aResult);
            m_Manager.LoadSoundBank(bank, aResult => bankResult = aResult);
            RunFrames();
            
            Assert.Same(banks, listResult);
            Assert.Same(bank, bankResult);
            Assert.True(m_Manager.IsSoundBankLoaded(bank));
            Assert.Equal(new[] { 0.25f, 0.25f }, Banks().ConvertAll(aBank => aBank.m_Volume));
        }
        
        [Fact]
        public void LoadByRData_KeepsKnownCategoryAndRefusesUnknownBank()
        {
            // This load-and-unload ties MUSIC to Music, so the RData-only form below can find a
            // category for it while SFX has none.
            Load(new RData(MUSIC), "Music");
            m_Manager.UnloadAllSoundBanks();
            m_Manager.SetCategoryVolume("Music", 0.5f);
            List<RData> banks = new List<RData> { new RData(MUSIC) };
            RData neverSeen = new RData(SFX);
            List<RData> listResult = null;
            RData bankResult = null;
            
            m_Manager.LoadSoundBanks(banks, aResult => listResult = aResult);
            string errors = Errors(() => m_Manager.LoadSoundBank(neverSeen, aResult => bankResult = aResult));
            
            Assert.Contains("in an invalid category: NOT_FOUND", errors);
            Assert.Equal(banks, listResult);
            // The callback still receives the bank even though its load was refused.
            Assert.Same(neverSeen, bankResult);
            Assert.False(m_Manager.IsSoundBankLoaded(neverSeen));
            // Only MUSIC is created, and it has the Music volume 0.5.
            Assert.Equal(0.5f, Assert.Single(Banks()).m_Volume);
        }
        
        [Fact]
        public void Load_SkipsBankStillLoadingOrLoaded()
        {
            // the enum and SoundBankInfo forms run separate load routines
            RData music = new RData(MUSIC);
            // The enum form starts a load, and the bank stays in the loading state until frames
            // run.
            m_Manager.LoadSoundBank(new RDataAndEnum<Category>(music, Category.Music), null);
            Assert.True(m_Manager.IsSoundBankInLoadingState(new RData(MUSIC)));
            Assert.False(m_Manager.IsSoundBankLoaded(music));
            
            // A second request for a bank that is still loading must be skipped.
            m_Manager.LoadSoundBank(new RDataAndEnum<Category>(new RData(MUSIC), Category.Music), null);
            Load(new RData(MUSIC), "Music");
            Assert.False(m_Manager.IsSoundBankInLoadingState(music));
            // A request for a bank that is already loaded must also be skipped, so only one bank
            // exists in the end.
            Load(new RData(MUSIC), "Music");
            
            Assert.Single(Banks());
        }
        
        [Fact]
        public void ChangeSoundBanks_UnloadsOldBanksAndLoadsNewOnes()
        {
            Load(new RData(MUSIC), "Music");
            Load(new RData(SFX), "Sfx");
            
            // The old banks are removed at once, while the new ones only appear after frames run.
            // The RData form works here because MUSIC was loaded as Music before.
            m_Manager.ChangeSoundBanks(new List<RData> { new RData(MUSIC) }, null);
            Assert.Equal(0, m_Manager.transform.childCount);
            RunFrames();
            Assert.True(m_Manager.IsSoundBankLoaded(new RData(MUSIC)));
            Assert.False(m_Manager.IsSoundBankLoaded(new RData(SFX)));
            
            m_Manager.ChangeSoundBanks(new List<RDataAndEnum<Category>> { new RDataAndEnum<Category>(new RData(SFX), Category.Sfx) }, null);
            RunFrames();
            Assert.False(m_Manager.IsSoundBankLoaded(new RData(MUSIC)));
            Assert.True(m_Manager.IsSoundBankLoaded(new RData(SFX)));
            Assert.Single(Banks());
        }
        
        #endregion
        
        [Fact]
        public void Unload_DestroysInstanceInEachFormAndIgnoresBankNotLoaded()
        {
            // The five unload forms are each checked on one loaded bank. Calling the same form a
            // second time, when nothing is loaded, must not throw.
            List<Action<RData>> unloads = new List<Action<RData>>
            {
                aBank => m_Manager.UnloadSoundBank(aBank),
                aBank => m_Manager.UnloadSoundBanks(new List<RData> { aBank }),
                aBank => m_Manager.UnloadSoundBank(new RDataAndEnum<Category>(aBank, Category.Music)),
                aBank => m_Manager.UnloadSoundBanks(new List<RDataAndEnum<Category>> { new RDataAndEnum<Category>(aBank, Category.Music) }),
                aBank => m_Manager.UnloadAllSoundBanks(),
            };
            foreach (Action<RData> unload in unloads)
            {
                Load(new RData(MUSIC), "Music");
                
                unload(new RData(MUSIC));
                
                Assert.False(m_Manager.IsSoundBankLoaded(new RData(MUSIC)));
                Assert.Equal(0, m_Manager.transform.childCount);
                unload(new RData(MUSIC));
            }
        }
        
        [Fact]
        public void SetCategoryVolume_ReachesEveryBankOfCategoryOnlyAndSkipsUnknownCategory()
        {
            Load(new RData(MUSIC), "Music");
            // The category comes from the info and not the path, so the SFX bank joins Music here.
            Load(new RData(SFX), "Music");
            Load(new RData(VOICE), "Sfx");
            
            m_Manager.SetCategoryVolume("Music", 0.5f);
            m_Manager.SetCategoryVolume("Unknown", 0.5f);
            
            Assert.Equal(new[] { 0.5f, 0.5f, 1.0f }, Banks().ConvertAll(aBank => aBank.m_Volume));
            // An unknown category reads as 0.0, and setting its volume neither creates it nor
            // touches any bank.
            Assert.Equal(0.0f, m_Manager.GetCategoryVolume("Unknown"));
        }
        
        [Fact]
        public void PauseUnPauseAndStopCategory_ReachEachBankOfCategory()
        {
            Load(new RData(MUSIC), "Music");
            Load(new RData(SFX), "Music");
            Load(new RData(VOICE), "Sfx");
            List<SoundBank> banks = Banks();
            
            m_Manager.PauseCategory("Music");
            Assert.Equal(new[] { true, true, false }, banks.ConvertAll(aBank => aBank.m_Paused));
            m_Manager.UnPauseCategory("Music");
            Assert.Equal(new[] { false, false, false }, banks.ConvertAll(aBank => aBank.m_Paused));
            // The fadeless overload records -1 on both Music banks.
            m_Manager.StopCategory("Music");
            m_Manager.StopCategory("Sfx", 2.0f);
            Assert.Equal(new float?[] { -1.0f, -1.0f, 2.0f }, banks.ConvertAll(aBank => aBank.m_StopFade));
            
            // unknown categories are reported, not thrown on
            m_Manager.PauseCategory("Unknown");
            m_Manager.UnPauseCategory("Unknown");
            m_Manager.StopCategory("Unknown");
        }
        
        [Fact]
        public void Destroy_WhileLoading_NoCallbackAndInstanceCleared()
        {
            bool calledBack = false;
            // The manager is destroyed before the asset request can complete.
            m_Manager.LoadSoundBank(new SoundBankInfo(new RData(MUSIC), "Music"), aResult => calledBack = true);
            
            UnityEngine.Object.Destroy(m_Manager.gameObject);
            RunFrames();
            
            // The test expects the pending load never to call back once the manager is gone, and
            // Instance to be cleared by OnDestroy.
            Assert.False(calledBack);
            Assert.Null(AudioManager.Instance);
        }
    }
}
