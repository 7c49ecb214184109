/*
 * Extension methods on UI Text that add a UITextType component on first use and pass each request
 * to it.
 */
using UnityEngine.UI;
public static class UITextTypeUtility {
    /// <summary>
    /// Speed defaults to 0.05. The callback is handed over after SetText and is null unless one is
    /// given.
    /// </summary>
    public static void TypeText(this Text label, string text, float speed = 0.05f, UITextType.OnComplete onComplete = null) {
        UITextType uiTextType = label.GetComponent<UITextType>();
        if (uiTextType == null) {
            uiTextType = label.gameObject.AddComponent<UITextType>();
        }

        uiTextType.SetText(text, speed);
        uiTextType.SetOnComplete(onComplete);
    }

    /// <summary>
    /// Even this query adds the component when it is missing.
    /// </summary>
    public static bool IsSkipable(this Text label) {
        UITextType uiTextType = label.GetComponent<UITextType>();
        if (uiTextType == null) {
            uiTextType = label.gameObject.AddComponent<UITextType>();
        }

        return uiTextType.IsSkipable();
    }

    public static void SkipTypeText(this Text label) {
        UITextType uiTextType = label.GetComponent<UITextType>();
        if (uiTextType == null) {
            uiTextType = label.gameObject.AddComponent<UITextType>();
        }

        uiTextType.SkipTypeText();
    }
}
