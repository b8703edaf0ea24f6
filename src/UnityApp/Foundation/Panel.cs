/*
 * Keeps a shared list of opened panels in open order so the most recent one still open can be
 * found.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityApp.Foundation
{
    /// <summary>
    /// A panel over the current view; panels stack, and closing one uncovers the one below.
    /// </summary>
    public class Panel : MonoBehaviour
    {
        static readonly List<Panel> opened = new List<Panel>();

        public virtual void Open()
        {
            OnOpenStart();
            gameObject.SetActive(true);
            // Removing first keeps each panel in the list once and moves a reopened panel to the
            // top.
            opened.Remove(this);
            opened.Add(this);
        }

        public virtual void Close()
        {
            opened.Remove(this);
            gameObject.SetActive(false);
            OnCloseFinish();
        }

        public virtual void OnOpenStart()
        {
        }

        public virtual void OnCloseFinish()
        {
        }

        public bool IsOpen()
        {
            return gameObject.activeSelf && opened.Contains(this);
        }

        public static Panel GetCurrentPanel()
        {
            // Destroyed panels, and ones closed or deactivated elsewhere, are pruned before the
            // last entry is taken; an empty list gives null.
            opened.RemoveAll(p => !p || !p.IsOpen());
            return opened.Count > 0 ? opened[opened.Count - 1] : null;
        }
    }
}
