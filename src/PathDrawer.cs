/*
 * Draws a path as line and circle images under this RectTransform and animates them with DOTween.
 * DrawPath and DrawTipsPath clamp the points in place, then add a circle at each interior point
 * and a line between each consecutive pair. Auto-fade objects grow, fade and destroy themselves;
 * the others wait in transFadeWhenTryMatch until the HideTipsState event fades them all. DrawPath
 * can also raise GetFlyPoint for each point, which UIGameMain turns into a flying star.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class PathDrawer : MonoBehaviour
{
    public Transform linePrefab;
    public Transform circlePrefab;
    public float speed = 0.35f;

    List<Transform> transFadeWhenTryMatch = new List<Transform>();

    private void OnEnable()
    {
        TelbeNex.GlobalEvent.Addlistener(TelbeNex.GlobalEvents.HideTipsState, OnHideTipsState);
    }
    private void OnDisable()
    {
        TelbeNex.GlobalEvent.Removelistener(TelbeNex.GlobalEvents.HideTipsState, OnHideTipsState);
    }
    private void OnHideTipsState()
    {

        // Removing the current entry and stepping i back drains the whole list, so later tips
        // start from an empty one.
        for (int i = 0; i < transFadeWhenTryMatch.Count; i++)
        {
            Transform trans = transFadeWhenTryMatch[i];
            // Lines are told apart from circles only by name, so the line prefab's name must
            // contain "Line".
            if (trans.name.Contains("Line"))
            {
                trans.localScale = new Vector3(1, 0, 1);
                trans.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutExpo);
            }
            // At speed 0.35 the fade waits 0.175 s and lasts 0.07 s, then the object is destroyed.
            trans.GetComponent<Image>().DOFade(0f, 0.2f * speed).SetDelay(0.5f * speed).OnComplete(()=> {
                Destroy(trans.gameObject);
            });
            transFadeWhenTryMatch.Remove(trans);
            i--;
        }
    }


    /// <summary>
    /// 限制路径在屏幕内
    /// </summary>
    public void ClampPathInScreen(Vector2[] rootPath)
    {
        // Uses this RectTransform's local rect and writes back into the caller's array; only x is
        // limited, y is kept as given.
        Rect rect = GetComponent<RectTransform>().rect;
        for (int i = 0; i < rootPath.Length; i++)
        {
            var pos = rootPath[i];
            pos.x = Mathf.Clamp(pos.x, rect.min.x, rect.max.x);
            rootPath[i] = pos;
        }
    }

    /// <summary>
    /// 不规则错误路径
    /// </summary>
    public void DrawErrorPath(Vector2[] rootPath)
    {

    }

    /// <summary>
    /// 绘制提示路径
    /// </summary>
    public void DrawTipsPath(Vector2[] paths)
    {
        ClampPathInScreen(paths);
        Vector2 lastPoint = Vector2.zero;
        for (int i = 0; i < paths.Length; i++)
        {
            // For points A, B, C this gives one circle at B and lines A–B and B–C; fewer than two
            // points draw no line. Tips are made with autoFade false, so they stay until
            // HideTipsState.
            if (i != 0 && i != paths.Length - 1)
            {
                CreatePoint(paths[i], false);
            }

            if (i == 0)
            {
                lastPoint = paths[i];
            }
            else
            {
                var start = lastPoint;
                var end = paths[i];
                CreatePath(start, end, false);
                lastPoint = end;
            }
        }
    }

    /// <summary>
    /// 绘制正确路径
    /// </summary>
    public void DrawPath(Vector2[] rootPath, bool showPoints = true)
    {
        ClampPathInScreen(rootPath);
        Vector2 lastPoint = Vector2.zero;
        for (int i = 0; i < rootPath.Length; i++)
        {
            // Each point, endpoints included, is sent with delay i × 0.1 s, so the fourth point
            // carries 0.3 s.
            if (showPoints)
                FlyToPointPos(rootPath[i], i * 0.1f);

            if (i != 0 && i != rootPath.Length - 1)
            {
                CreatePoint(rootPath[i]);
            }

            if (i == 0)
            {
                lastPoint = rootPath[i];
            }
            else
            {
                var start = lastPoint;
                var end = rootPath[i];
                CreatePath(start, end);
                lastPoint = end;
            }
        }
    }

    /// <summary>
    /// 画线
    /// </summary>
    public Transform CreatePath(Vector3 start, Vector3 end, bool autoFade = true, bool isError = false)
    {
        Vector3 localStart = start;
        Vector3 localEnd = end;
        Transform path = Instantiate(linePrefab);
        path.gameObject.SetActive(true);
        path.SetParent(transform);
        path.transform.localPosition = localStart;
        path.transform.SetAsLastSibling();
        // The line sits at start, is rotated by the signed angle from +x to the direction, and is
        // as wide as the distance and 48 high. Example: (0,0) to (0,100) gives width 100 and a 90°
        // rotation.
        float distance = (localStart - localEnd).magnitude;
        Vector2 dir = (localEnd - localStart).normalized;
        float ang = Vector2.SignedAngle(Vector2.right, dir);
        path.eulerAngles = new Vector3(0, 0, ang);
        path.localScale = Vector3.one;
        path.GetComponent<RectTransform>().sizeDelta = new Vector2(distance, 48);
        
        if(autoFade)
        {
            // Grows from zero height over 0.5 s; at speed 0.35 it fades over 0.175 s after a 0.35
            // s delay and is destroyed.
            path.transform.localScale = new Vector3(1, 0, 1);
            path.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutExpo);
            path.GetComponent<Image>().DOFade(0f, 0.5f * speed).SetDelay(1f * speed).OnComplete(() => 
            {
                Destroy(path.gameObject);
            });
        }
        else
        {
            transFadeWhenTryMatch.Add(path);
        }
        return path;
    }

    /// <summary>
    /// 画节点
    /// </summary>
    public Transform CreatePoint(Vector3 localPos, bool autoFade = true, bool isError = false)
    {
        // Converting to world space and reassigning it after parenting with worldPositionStays
        // false places the circle at localPos in this transform's space.
        Vector3 pos = transform.TransformPoint(localPos);
        Transform circle = Instantiate(circlePrefab);
        circle.gameObject.SetActive(true);
        circle.SetParent(transform, false);
        circle.transform.position = pos;
        circle.transform.SetAsLastSibling();

        if(autoFade)
        {
            // Auto-fade circles grow from zero scale, as the lines do, then fade out.
            circle.transform.localScale = Vector3.zero;
            circle.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutExpo);
            circle.GetComponent<Image>().DOFade(0f, 0.5f * speed).SetDelay(1f * speed).OnComplete(() => 
            {
                Destroy(circle.gameObject);
            });
        }
        else
        {
            transFadeWhenTryMatch.Add(circle);
        }

        return circle;
    }

    /// <summary>
    /// 飞向节点
    /// </summary>
    public void FlyToPointPos(Vector3 localPos, float delay = 0f)
    {
        // The listener in UIGameMain assigns this world position directly to the star.
        Vector3 pos = transform.TransformPoint(localPos);
        TelbeNex.GlobalEvent.Dispatcher<Vector3, float>(TelbeNex.GlobalEvents.GetFlyPoint, pos, delay);
    }
}
