// The host's and the tests' side of the engine stand-in: steps frames, presses the screen or the
// back key for the next frame, and clears the world for a fresh scene.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Advertisements;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static int frame;
        internal static bool tapped, backPressed;
        static bool tapNext, backNext;
        internal static List<System.Action> nextFrame = new List<System.Action>();
        public static bool quit;

        /// <summary>
        /// Ends the scene; the saved preferences are kept unless a fresh in-memory set is asked for.
        /// </summary>
        public static void Clear(bool keepPrefs = false)
        {
            foreach (var o in objects)
            {
                o.destroyed = true;
            }
            objects.Clear();
            frame = 0;
            Time.time = 0;
            Time.timeScale = 1;
            nextFrame.Clear();
            Soomla.Store.SoomlaStore.Reset();
            Social.Reset();
            Advertisement.Reset();
            CrossPromotion.CloseMoreGames();
            PushService.launchNotification = null;
            tapped = backPressed = tapNext = backNext = quit = false;
            Random.source = new System.Random(0);
            Physics2D.touching.Clear();
            if (!keepPrefs)
            {
                UsePrefs(null);
            }
        }

        /// <summary>
        /// Keeps the preferences in this file, read now and written on each change; null keeps them
        /// in memory.
        /// </summary>
        public static void UsePrefs(string file)
        {
            PlayerPrefs.Load(file);
        }

        public static void Tap()
        {
            tapNext = true;
        }

        public static void Back()
        {
            backNext = true;
        }

        public static void Step()
        {
            frame++;
            Time.time += Time.deltaTime;
            tapped = tapNext;
            backPressed = backNext;
            tapNext = backNext = false;
            var due = nextFrame;
            nextFrame = new List<System.Action>();
            due.ForEach(action => action());
            if (Time.timeScale > 0)
            {
                Physics2D.Step();
            }
            List<MonoBehaviour> behaviours = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in behaviours.Where(b => b.live && !b.started))
            {
                b.started = true;
                b.Send("Start");
            }
            foreach (var b in behaviours.Where(b => b.live))
            {
                b.Send("Update");
            }
            foreach (var b in behaviours)
            {
                b.RunTimers();
            }
            foreach (var b in behaviours.Where(b => b.live))
            {
                b.Send("LateUpdate");
            }
            tapped = backPressed = false;
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < (int)System.Math.Round(seconds * 60); i++)
            {
                Step();
            }
        }

        /// <summary>
        /// The components of type T on objects that are active in the hierarchy, in creation order.
        /// </summary>
        public static IEnumerable<T> Active<T>()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>());
        }

        internal static void AwakeTree(Transform t)
        {
            if (!t.gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (var b in t.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Awake(b);
            }
            foreach (var child in t.children.ToList())
            {
                AwakeTree(child);
            }
        }

        internal static void Awake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                b.Send("Awake");
            }
        }
    }
}
