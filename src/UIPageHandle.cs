/*
 * Page-indicator tab strip. Init makes the number of active child handles equal to pageMax, by
 * cloning the first child or by hiding the extra children, and then runs the base tab setup. A
 * pressed handle gets a punch-scale tween. The selected state is shown by the alpha of the
 * handle's Graphic.
 */
#pragma warning disable 0618,0168
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UIPageHandle : UIBaseTab 
{
    public void Init(int page = 0, int pageMax = 5)
    {
        // Example: pageMax 5 with 3 children clones the first child twice. With 7 children, the
        // children at sibling index 5 and 6 are hidden. All children are re-activated first, so
        // handles hidden by an earlier smaller pageMax come back.
        var missingCount = pageMax - transform.childCount;
        foreach (Transform child in transform){
            child.gameObject.SetActive(true);
        }
        var first = transform.GetChild (0);
        if (missingCount > 0) {
            for (int i = 0; i < missingCount; i++) {
                Transform trans = GameObject.Instantiate (first);
                trans.SetParent (this.transform);
                trans.transform.localScale = Vector3.one;
                trans.transform.localEulerAngles = Vector3.zero;
            }
        } else {
            foreach (Transform child in transform){
                if (child.GetSiblingIndex() >= pageMax){
                    child.gameObject.SetActive(false);
                }
            }
        }
        base.Init();
    }
    public override void OnButtonDown(int index)
    {
        transform.GetChild(index).transform.DOPunchScale(Vector3.one * 0.1f, 0.5f, 10, 1);
    }
    protected override void UpdateTabState(GameObject handle, bool selected)
    {
        Graphic graphic = null;
        // With a child, the child's Graphic is tinted, otherwise the handle's own.
        if (handle.transform.childCount > 0)
        {
            graphic = handle.transform.GetChild(0).GetComponent<Graphic>();
        }
        else 
        {
            graphic = handle.GetComponent<Graphic>();
        }
        if (graphic)
        {
            // Selected handles are opaque white. Unselected ones are white at 0.6 alpha.
            graphic.color = selected ? Color.white : new Color(1, 1, 1, 0.6f);
        }
    }
}
