using UnityEngine;

namespace UnityApp.Foundation
{
    public class UiView : MonoBehaviour
    {
        public virtual void OnBackButtonPressed()
        {
        }

        public virtual void OnMouseClicked()
        {
        }

        public virtual void OnUiViewOpening()
        {
        }

        public virtual void OnUiViewClosing()
        {
        }

        public virtual void OnUiViewCloseFinish()
        {
        }

        public virtual void SetActive(bool value, bool raiseEvent = true)
        {
            // The object changes state before the events, so opening runs on an active object and
            // closing on an inactive one.
            gameObject.SetActive(value);
            // Closing raises both closing events at once; raiseEvent false raises none.
            if (raiseEvent && value)
            {
                OnUiViewOpening();
            }
            else if (raiseEvent)
            {
                OnUiViewClosing();
                OnUiViewCloseFinish();
            }
        }
    }
}
