/*
 * Tracks whether the app is in the menu, a round or after a round, times the round, and ends it by
 * counting stats, closing gameplay, showing the menu and then notifying one listener.
 */
using UnityEngine;

namespace UnityApp.Foundation
{
    public enum GameState
    {
        Menu,
        Play,
        End
    }

    public interface IGameDidEndHandler
    {
        void DidGameEnd(GameState gameState);
    }

    public static class GameManager
    {
        const string FIRST_TUTORIAL = "first_tutorial_played";

        static GameState state;
        static float startTime;
        static IGameDidEndHandler listener;

        public static void Initialize()
        {
            state = GameState.Menu;
            StatManager.ResetScore();
        }

        public static bool IsPlay()
        {
            return state == GameState.Play;
        }

        public static void StartRound()
        {
            startTime = Time.time;
            state = GameState.Play;
        }

        /// <summary>
        /// Time.time is scaled, so paused time is not counted; a round started at 12.5 and read at
        /// 40 gives 27.5.
        /// </summary>
        public static float GetCurrentGameElapsedTime()
        {
            return Time.time - startTime;
        }

        /// <summary>
        /// The menu is shown again before the listener hears that the round ended.
        /// </summary>
        public static void End(bool raiseEvent)
        {
            state = GameState.End;
            // The round is counted before the listener runs, so the listener already sees the new
            // total and the new-best flag.
            StatManager.CountRound();
            GameplayPanel.clickToStart = false;
            UiManager.GetView<MenuUi>().gameplayPanel.Close();
            UiManager.ShowView<MenuUi>();
            // Passing false ends the round without notifying the listener.
            if (raiseEvent && listener != null)
            {
                listener.DidGameEnd(state);
            }
        }

        public static void SetEventListener(IGameDidEndHandler handler)
        {
            listener = handler;
        }

        public static bool FirstTutorialWasPlayed()
        {
            // GetInt gives 0 for a missing key, so this is false until SetFirstTutorial has stored
            // 1.
            return PlayerPrefs.GetInt(FIRST_TUTORIAL) == 1;
        }

        public static void SetFirstTutorial()
        {
            PlayerPrefs.SetInt(FIRST_TUTORIAL, 1);
        }

        public static void PlayTutorial(bool value)
        {
            Panel tutorial = UiManager.GetView<MenuUi>().tutorialPanel;
            if (value)
            {
                tutorial.Open();
            }
            else
            {
                tutorial.Close();
            }
        }
    }
}
