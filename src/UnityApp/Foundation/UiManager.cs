using UnityEngine;

namespace UnityApp.Foundation
{
    /// <summary>
    /// Shows one view at a time and hands it the screen taps and the back key.
    /// </summary>
    public class UiManager : MonoBehaviour
    {
        public static bool eligibleForClick = true;
        public UiView[] views;

        static UiManager instance;
        UiView current;

        void Awake()
        {
            instance = this;
            eligibleForClick = true;
        }

        public static T GetView<T>() where T : UiView
        {
            foreach (UiView view in instance.views)
            {
                if (view is T found)
                {
                    return found;
                }
            }
            return null;
        }

        public static void ShowView<T>() where T : UiView
        {
            if (instance.current != null)
            {
                instance.current.SetActive(false);
            }
            instance.current = GetView<T>();
            instance.current.SetActive(true);
        }

        void Update()
        {
            if (current == null)
            {
                return;
            }
            // A tap on an open modal stays on the modal.
            if (Input.GetMouseButtonDown(0) && !ModalManager.isOpenModal)
            {
                current.OnMouseClicked();
            }
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                current.OnBackButtonPressed();
            }
        }
    }
}
