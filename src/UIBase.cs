/*
 * Base for UI windows. Init refreshes the content and then plays the enter pop animation if a
 * UIPopAnimate is attached.
 */
using UnityEngine;

public abstract class UIBase : MonoBehaviour {
    protected virtual void AnimateEnter() {
        this.GetComponent<UIPopAnimate>()?.PopStart();
    }

    protected virtual void AnimateExit() {
        this.GetComponent<UIPopAnimate>()?.PopEnd();
    }

    protected virtual void Init() {
        this.Refresh();
        this.AnimateEnter();
    }

    /// <summary>
    /// Only starts the exit animation and does not itself deactivate or destroy the window.
    /// </summary>
    public virtual void Close() {
        this.AnimateExit();
    }

    public virtual void Refresh() {
    }
}
