/*
 * Boots the app: Awake sets up game state, sound, locale, ads, player sign-in and push handling;
 * Start plays the music and initializes the store; only when the store reports ready are the
 * default character set and the menu shown. The static instance also runs timed callbacks for
 * other code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.ralvetro.services.PushNotificationService;
using UnityApp.Ads;
using UnityApp.Social;
using UnityApp.Store;
using UnityEngine;

namespace UnityApp.Foundation
{
    /// <summary>
    /// The start: the services, then the store; once it is ready, the menu.
    /// </summary>
    public class AppController : MonoBehaviour
    {
        public CharacterStore characterStore;
        public AudioSource[] sounds;
        public AudioSource music;
        public NewUpdateInfo newUpdateInfo;
        public int startingBalance = 1000;

        static AppController instance;

        void Awake()
        {
            instance = this;
            GameManager.Initialize();
            SoundManager.Initialize(sounds);
            LocaleManager.Initialize();
            AdManager.Initialize();
            GameCenterManager.Authenticate();
            PushNotificationHandler.Initialize();
        }

        void Start()
        {
            SoundManager.Play(music);
            StoreManager.AddStores(new List<IStore> { characterStore });
            StoreManager.Initialize(OnStoreReady, startingBalance);
        }

        void OnStoreReady()
        {
            // The store's first character must exist; it becomes the default item of the character
            // store.
            StoreManager.SetItemAsDefault(StoreName.Character, characterStore.characters[0].id);
            UiManager.ShowView<MenuUi>();
            if (newUpdateInfo.isNewUpdate())
            {
                newUpdateInfo.ShowUpdateInfo();
            }
        }

        public static void WaitAction(Action action, float seconds)
        {
            // Runs as a coroutine of this object with WaitForSeconds, which counts scaled time, so
            // a callback waits while Time.timeScale is 0 and is dropped if this object is disabled
            // or destroyed.
            instance.StartCoroutine(Wait(action, seconds));
        }

        static IEnumerator Wait(Action action, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            action();
        }
    }
}
