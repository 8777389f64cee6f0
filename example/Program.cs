/*
 * Registers bank prefabs under "Banks/Music" and "Banks/Sfx", adds the manager and reads
 * AudioManager.Instance. It then starts one load by SoundBankInfo and one by enum pair.
 * Engine.RunFrame is pumped until both callbacks have fired, since loads finish on later frames.
 * Category volume, pause and stop are then driven and checked on the bank components' fields, and
 * the program ends by unloading one bank and destroying the manager.
 */
using System;
using System.Collections.Generic;
using BelmeZa;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Plays the game's part: stores two bank prefabs, starts the manager and runs each job.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            foreach (string bankName in new[] { "Music", "Sfx" })
            {
                GameObject prefab = new GameObject(bankName + "Bank");
                prefab.AddComponent<SoundBank>();
                // The key must match the path given to RData below, because loading looks the
                // asset up by this exact string.
                Resources.Add("Banks/" + bankName, prefab);
            }
            GameObject managerObject = new GameObject("AudioManager");
            // AddComponent sends Awake at once, so Instance can be read on the next line.
            managerObject.AddComponent<ExampleAudioManager>();
            AudioManager manager = AudioManager.Instance;
            Console.WriteLine("started: " + (manager != null));

            RData music = new RData("Banks/Music");
            RData sfx = new RData("Banks/Sfx");
            int callbacks = 0;
            manager.LoadSoundBanks(new List<SoundBankInfo> { new SoundBankInfo(music, "Music") }, delegate { callbacks++; });
            manager.LoadSoundBank(new RDataAndEnum<Category>(sfx, Category.Sfx), delegate { callbacks++; });
            // Each load calls back only after its asset request is done, one frame or more later.
            // If a callback never fired, this loop would not end.
            while (callbacks < 2)
            {
                Engine.RunFrame();
            }
            Console.WriteLine("loaded: Music " + manager.IsSoundBankLoaded(music) + ", Sfx " + manager.IsSoundBankLoaded(sfx));

            // Reads the banks as the manager's children in load order, with Music requested first
            // at index 0 and Sfx at index 1.
            SoundBank musicBank = managerObject.transform.GetChild(0).gameObject.GetComponent<SoundBank>();
            SoundBank sfxBank = managerObject.transform.GetChild(1).gameObject.GetComponent<SoundBank>();
            manager.SetCategoryVolume("Music", 0.5f);
            Console.WriteLine("Music volume: " + manager.GetCategoryVolume("Music") + ", bank volume: " + musicBank.m_Volume);
            manager.PauseCategory("Music");
            Console.WriteLine("Music bank paused: " + musicBank.m_Paused);
            manager.StopCategory("Sfx", 2.0f);
            Console.WriteLine("Sfx bank stopped with fade: " + sfxBank.m_StopFade);

            // After this, one bank, Sfx, should remain under the manager.
            manager.UnloadSoundBank(music);
            Console.WriteLine("unloaded: Music loaded " + manager.IsSoundBankLoaded(music) + ", banks left " + managerObject.transform.childCount);
            // Destroy sends OnDestroy and also destroys the bank children. The next line prints
            // whether Instance has been cleared.
            UnityEngine.Object.Destroy(managerObject);
            Console.WriteLine("destroyed: Instance is null " + (AudioManager.Instance == null));
        }
    }
}
