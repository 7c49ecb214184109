/*
 * Keeps one global UIManager that holds open windows as its children, plus a list of window
 * prefabs. GetWindow reactivates an existing child that has the requested component, or else
 * instantiates the matching prefab under itself, so later requests reuse that instance.
 * LockUserTouch shows or hides a mask placed above every window.
 */
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Makes Awake run before default-order scripts, so Instance is set before they use it.
/// </summary>
[DefaultExecutionOrder(-100)]
public class UIManager : MonoBehaviour {
    public GameObject[] mPrefabList;

    public static UIManager Instance;

    public bool hideOnStart;

    public GameObject mUILockMask;

    private void Awake() {
        UIManager.Instance = this;
        if (this.hideOnStart) {
            foreach (Transform item in base.transform) {
                item.gameObject.SetActive(value: false);
            }
        }

        // Touch always starts unlocked, whatever the mask's saved active state is.
        this.LockUserTouch(_lock: false);
    }

    public void LockUserTouch(bool _lock) {
        if (this.mUILockMask) {
            // Moving the mask to the last sibling draws it over every window, so it catches input
            // while active.
            this.mUILockMask.transform.SetAsLastSibling();
            this.mUILockMask.SetActive(_lock);
        }
    }

    /// <summary>
    /// Returns the first prefab that carries a T component, or null when none does.
    /// </summary>
    public GameObject GetFromPrefab<T>() {
        for (int i = 0; i < this.mPrefabList.Length; i++) {
            if (this.mPrefabList[i].GetComponent<T>() != null) {
                return this.mPrefabList[i];
            }
        }

        return null;
    }

    public T GetWindow<T>() {
        T result = default(T);
        // When T is not a Component subclass, such as an interface, nothing is searched and
        // default is returned.
        if (typeof(T).IsSubclassOf(typeof(Component))) {
            // Only direct children are checked, inactive ones included, and the first match is
            // switched on.
            foreach (Transform item in base.transform) {
                T component = item.GetComponent<T>();
                if (component != null) {
                    GameObject windowObject = null;
                    PropertyInfo property = component.GetType().GetProperty("gameObject");
                    windowObject = (GameObject)property.GetValue(component);
                    if (windowObject != null) {
                        windowObject.SetActive(value: true);
                        result = component;
                        break;
                    }
                }
            }

            if (result == null) {
                GameObject fromPrefab = GetFromPrefab<T>();
                if (fromPrefab != null) {
                    GameObject windowObject = UnityEngine.Object.Instantiate(fromPrefab);
                    windowObject.transform.SetParent(base.transform);
                    windowObject.transform.localScale = Vector3.one;
                    windowObject.transform.localEulerAngles = Vector3.zero;
                    windowObject.transform.localPosition = Vector3.zero;
                    RectTransform rectTransform = windowObject.GetComponent<RectTransform>();
                    if (rectTransform) {
                        // Zero offsets make the new window fill its anchor area inside the
                        // manager.
                        rectTransform.offsetMin = new Vector2(0f, 0f);
                        rectTransform.offsetMax = new Vector2(0f, 0f);
                    }

                    windowObject.SetActive(value: true);
                    result = windowObject.GetComponent<T>();
                }
            }
        }

        return result;
    }

    public T OpenWindow<T>() {
        return GetWindow<T>();
    }
}
