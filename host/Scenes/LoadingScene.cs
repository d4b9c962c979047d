using System.Linq;
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// "EventHorizon", the loading scene: the objects kept across scenes (Gamemanager with its shop
    /// and chest parts, SoundManager, TutorialController, the IAP manager) are made here. When they
    /// already live (the scene opened again), the new copies step aside as their Awake decides.
    /// Gamemanager loads the data and the saved progress and goes on to the scene they call for.
    /// </summary>
    public static class LoadingScene
    {
        private static GameObject[] units;

        public static void Build()
        {
            units = units ?? Scenes.Asset(Prefabs.Units);
            Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";

            var sound = Obj("SoundManager", null, typeof(SoundManager)).GetComponent<SoundManager>();
            sound.AudioResources = sound.gameObject.AddComponent<AudioSource>();
            sound.AudioResources.clip = AudioClip.Create("Music", 120f);
            sound.AudioResources.loop = true;

            Obj("TutorialController", null, typeof(TutorialController));
            Obj("IAPManager", null, typeof(SIS.IAPManager), typeof(SIS.IAPListener));

            var manager = Obj("Gamemanager", null, typeof(Gamemanager)).GetComponent<Gamemanager>();
            manager.CharacterPrefabs = units;
            manager.StartPointPlayer = new Vector3(-8f, Prefabs.Ground, 0f);
            manager.StartPointEnemy = new Vector3(8f, Prefabs.Ground, 0f);
            manager.IconEnemy = Sprites("IconEnemy", StaticDatagame.MaxEnemyCount);
            manager.IconEnemyLock = Sprites("IconEnemyLock", StaticDatagame.MaxEnemyCount);
            manager.TypeBoderCardTall = Sprites("BoderTall", 4);
            manager.TypeBoderCardShort = Sprites("BoderShort", 4);
            manager.BackOfCard = Sprites("BackOfCard", 4);
            Fill();
        }

        public static System.Collections.Generic.List<Sprite> Sprites(string name, int count)
        {
            return Enumerable.Range(1, count).Select(i => new Sprite { name = name + i }).ToList();
        }
    }
}
