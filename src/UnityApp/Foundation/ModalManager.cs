/*
 * Drives one shared modal object through a static instance. Each Display call fills title and
 * message from locale keys, stores the OK and cancel actions and shows the cancel button only when
 * asked. OK runs the stored OK action and every other close runs the stored cancel action, each
 * after the modal is hidden.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace UnityApp.Foundation
{
    /// <summary>
    /// The one modal view: a title and a message from the locale, an OK and a cancel button.
    /// Closing it any other way counts as cancel.
    /// </summary>
    public class ModalManager : MonoBehaviour
    {
        public static bool isOpenModal;

        public GameObject modal;
        public Text title;
        public Text message;
        public GameObject cancelButton;
        public GameObject loader;

        static ModalManager instance;
        Action okAction;
        Action cancelAction;

        void Awake()
        {
            instance = this;
            isOpenModal = false;
        }

        static void Display(string key, Action ok, Action cancel, bool withCancel)
        {
            // A key such as pause reads pause_title and pause_message.
            LocaleManager.Translate(instance.title, key + "_title");
            LocaleManager.Translate(instance.message, key + "_message");
            // A second Display while open overwrites the earlier actions.
            instance.okAction = ok;
            instance.cancelAction = cancel;
            instance.cancelButton.SetActive(withCancel);
            instance.modal.SetActive(true);
            isOpenModal = true;
        }

        static void Close(Action then)
        {
            // The modal is hidden and the flag cleared before the action runs, so the action may
            // open another modal.
            instance.modal.SetActive(false);
            isOpenModal = false;
            then?.Invoke();
        }

        public static void CloseModal()
        {
            Close(instance.cancelAction);
        }

        public void Ok()
        {
            Close(okAction);
        }

        public void Cancel()
        {
            CloseModal();
        }

        /// <summary>
        /// The round stands still until the modal closes.
        /// </summary>
        public static void DisplayPauseModal()
        {
            // Both closing paths restore timeScale 1, the back button included, since it goes
            // through CloseModal.
            Time.timeScale = 0;
            Action resume = () => Time.timeScale = 1;
            Display("pause", resume, resume, false);
        }

        public static void DisplayQuitModal()
        {
            Display("quit", Application.Quit, null, true);
        }

        public static void DisplayExpertCoinReviveModal(Action ok, Action cancel)
        {
            Display("expert_coin_revive", ok, cancel, true);
        }

        public static void DisplayExpertVideoReviveModal(Action ok, Action cancel)
        {
            Display("expert_video_revive", ok, cancel, true);
        }

        public static void DisplayRateAppModal()
        {
            Display("rate_app", () => Application.OpenURL(LinkManager.GetLink(LinkName.RateAppShort)), null, true);
        }

        public static void DisplayWowModal()
        {
            Display("wow", null, null, false);
        }

        public static void DisplayNetworkProblemModal()
        {
            Display("network_problem", null, null, false);
        }

        public static void DisplayLoader(bool value)
        {
            // The loader is shown apart from the modal and leaves isOpenModal unchanged.
            instance.loader.SetActive(value);
        }
    }
}
