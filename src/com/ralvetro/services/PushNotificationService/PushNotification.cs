/*
 * Gift popup for a pending push notification whose data sits in PushNotificationHandler's static
 * fields. Start hides everything, and half a second later it checks whether a notification is
 * pending and due. Showing one credits its currency amount through StoreManager, fills the title
 * and message, scales the panel up with an overshoot and fades the overlay images in. Hiding plays
 * the reverse, deactivates the parts when the animations end and resets the handler.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityApp.Foundation;
using UnityApp.Store;

namespace com.ralvetro.services.PushNotificationService
{
    public class PushNotification : MonoBehaviour
    {
        public static PushNotification Instance = null;
        public static bool isNotificationPopUpOpen = false;

        [SerializeField]
        private Text UITitle;

        [SerializeField]
        private Text UIMessage;

        [SerializeField]
        private GameObject components;

        [SerializeField]
        private RectTransform componentRect;

        [SerializeField]
        private GameObject giftBox;

        [SerializeField]
        private GameObject background;

        [SerializeField]
        private Image blackLayerRend;
        [SerializeField]
        private Image lightRend;

        private Color invisibleColor = new Color(0f, 0f, 0f, 0f);
        private Color visibleColor = new Color(1f, 1f, 1f, 1f);

        private Vector3 zeroScale = Vector3.zero;
        private Vector3 oneScale = Vector3.one;

        void Awake()
        {
            // Keeps the first instance; a later one leaves Instance alone but still runs its own
            // Start.
            Instance = (Instance == null) ? this : Instance;
        }

        // Use this for initialization
        void Start()
        {
            DisableComponent();
            // Invoke finds CheckToShow by name, so renaming the method silently stops this call.
            Invoke("CheckToShow", 0.5f);
        }

        private void DisableComponent()
        {
            components.SetActive(false);
            giftBox.SetActive(false);
            componentRect.transform.localScale = Vector3.zero;
            background.SetActive(false);
            blackLayerRend.color = invisibleColor;
            lightRend.color = invisibleColor;
        }

        private void CheckToShow()
        {
            if (PushNotificationHandler.isPushNotificationPending && PushNotificationHandler.IsToShowNow())
            {
                // Clearing the flag first keeps a later check from showing, and paying out, the
                // same notification again.
                PushNotificationHandler.isPushNotificationPending = false;
                ShowNotification();
            }
        }

        public void ShowNotification()
        {
            components.SetActive(true);
            giftBox.SetActive(false);
            background.SetActive(true);

            giftBox.SetActive(true);

            // Every ShowNotification call grants the amount, including direct calls made outside
            // CheckToShow.
            GiveVirtualCurrency();

            UITitle.text = PushNotificationHandler.title;
            UIMessage.text = PushNotificationHandler.message;

            OpenPopUpBox();
            isNotificationPopUpOpen = true;
        }

        public void HideNotification()
        {
            ClosePopUpBox();
            PushNotificationHandler.ResetVariables();
            isNotificationPopUpOpen = false;
        }

        private void OpenPopUpBox()
        {
            // Scale goes from 0 to 1.2 in 0.2 s, then the callback settles it to 1 in 0.1 s; the
            // 0.3 s fade runs alongside and ends at the same time.
            DoPopUp(componentRect, zeroScale, oneScale * 1.2f, 0.2f, () =>
            {
                DoPopUp(componentRect, oneScale * 1.2f, oneScale, 0.1f);
            });

            DoFade(invisibleColor, visibleColor, 0.3f);
        }

        private void ClosePopUpBox()
        {
            // Closing reverses this: 1 to 1.2 in 0.1 s, then to 0 in 0.2 s before the parts are
            // deactivated, while the background turns off after its own 0.3 s fade.
            DoPopUp(componentRect, oneScale, oneScale * 1.2f, 0.1f, () =>
            {
                DoPopUp(componentRect, oneScale * 1.2f, zeroScale, 0.2f, () =>
                {
                    components.SetActive(false);
                    giftBox.SetActive(false);
                });
            });

            DoFade(visibleColor, invisibleColor, 0.3f, () =>
            {
                background.SetActive(false);
            });
        }

        private void DoPopUp(RectTransform rect, Vector3 from, Vector3 to, float time, System.Action callback = null)
        {
            StartCoroutine(DoingPopUp(rect, from, to, time, callback));
        }

        private IEnumerator DoingPopUp(RectTransform rect, Vector3 from, Vector3 to, float time, System.Action callback = null)
        {
            rect.transform.localScale = from;
            // t counts seconds, so the loop ends on the first frame past time with a percentage
            // below 1; e.g. time 0.2 at 0.016 s frames last applies t 0.192 (0.96), and the
            // assignment after the loop snaps to the target.
            for (float t = 0.0f; t <= time; t += Time.deltaTime)
            {
                float percentage = t / time;

                rect.transform.localScale = Vector3.Lerp(from, to, percentage);
                yield return null;
            }
            rect.transform.localScale = to;

            if (callback != null)
            {
                callback();
            }
        }

        private void DoFade(Color startColor, Color endColor, float time, System.Action callback = null)
        {
            StartCoroutine(DoingFade(startColor, endColor, time, callback));
        }

        private IEnumerator DoingFade(Color startColor, Color endColor, float time, System.Action callback = null)
        {
            for (float t = 0.0f; t <= time; t += Time.deltaTime)
            {
                float percentage = t / time;

                // Both images take the same colour, running from transparent black to opaque
                // white; halfway through they are (0.5, 0.5, 0.5, 0.5).
                blackLayerRend.color = Color.Lerp(startColor, endColor, percentage);
                lightRend.color = Color.Lerp(startColor, endColor, percentage);
                yield return null;
            }
            blackLayerRend.color = endColor;
            lightRend.color = endColor;
            if (callback != null)
            {
                callback();
            }
        }


        private void GiveVirtualCurrency()
        {
            // Zero or negative amounts are skipped, so this only ever adds currency.
            if (PushNotificationHandler.amount > 0)
            {
                StoreManager.AddBalance(PushNotificationHandler.amount);
            }
        }
    }
}
