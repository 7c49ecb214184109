/*
 * Sends a burst of pooled icons from a start point to a target point with DOTween. Each Emit
 * overload sets the shared start and target fields, then starts FlyToDelay, which takes one icon
 * from BhvEasyPool per emit step. FlyToDelay places the icon, optionally swaps its sprite, and
 * queues a sequence whose final callback returns the icon to the pool. animateType chooses between
 * spreading icons on a ring before flying, jumping there, or jumping straight from the start.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI 图片按数量飞向目标点
/// </summary>
[RequireComponent(typeof(BhvEasyPool))]
public class UIImageFlyTo : MonoBehaviour
{
    BhvEasyPool bhvEasyPool;
    public int emitCount = 10;
    [Header("===== 时间和间隔 =====")]
    [Tooltip("发射间隔时间")]
    public float emitTime = 0.05f;
    [Tooltip("过渡时间，动画基本时间长度")]
    public float duration = 1f;
    [Tooltip("移动延迟时间")]
    public float moveDelayTime = 0.3f;
    [Header("===== 范围 =====")]
    public float radiusMin = 80;
    public float radiusMax = 100;

    Vector3 startPosition;
    Vector3 targetPosition;
    public GameObject targetObject;
    public AnimateType animateType;

    public enum AnimateType
    {
        JumpTo,
        ExplodeMove,
        CurveTo
    }

    void Awake()
    {
        bhvEasyPool = GetComponent<BhvEasyPool>();
    }

    public void Emit(Vector3 endPos, IList<Sprite> sprites, float duration = 0)
    {
        startPosition = transform.position;
        targetPosition = endPos;
        // An empty list keeps the icons' own sprite.
        StartCoroutine(FlyToDelay(sprites.Count, duration, sprites.Count > 0 ? sprites : null));
    }

    public void Emit(Vector3 startPos, Vector3 endPos, int count = 0, float duration = 0)
    {
        startPosition = startPos;
        targetPosition = endPos;
        StartCoroutine(FlyToDelay(count, duration));
    }

    public void Emit(Vector3 endPos, int count = 0, float duration = 0)
    {
        // The start position is whatever the previous call left in the field, which is the zero
        // vector if no Emit has set it.
        targetPosition = endPos;
        StartCoroutine(FlyToDelay(count, duration));
    }

    public void Emit(int count = 0, float duration = 0)
    {
        startPosition = transform.position;
        Emit(targetObject ? targetObject.transform.position : Vector3.zero, count, duration);
    }

    void ReplaceSprite(GameObject icon, IList<Sprite> sprites, int index)
    {
        Image image = icon.GetComponent<Image>();
        if (index >= sprites.Count)
        {
            // Sprites repeat when there are more icons than sprites: with 3 sprites, icon 4 gets
            // sprite 1.
            index = index % sprites.Count;
        }
        image.sprite = sprites[index];
        image.SetNativeSize();
    }

    IEnumerator FlyToDelay(int count = 0, float duration = 0, IList<Sprite> sprites = null)
    {
        // Kept per burst, so a later Emit does not move the icons still to come.
        Vector3 startPosition = this.startPosition, targetPosition = this.targetPosition;
        if (duration == 0)
        {
            duration = this.duration;
        }
        // A zero count or zero duration falls back to emitCount or the duration field.
        if (count == 0)
        {
            count = emitCount;
        }
        // Icons are spaced evenly on a ring: with 4 icons the step is 90 degrees, so icon 1 is
        // placed at (0, radius).
        float deltaAngle = Mathf.PI * 2 / count;
        switch (animateType)
        {
            case AnimateType.ExplodeMove:
                for (int i = 0; i < count; i++)
                {
                    GameObject icon = bhvEasyPool.Get();
                    icon.transform.position = startPosition;
                    if (sprites != null)
                    {
                        ReplaceSprite(icon, sprites, i);
                    }
                    float radius = Random.Range(radiusMin, radiusMax);
                    float ox = Mathf.Cos(deltaAngle * i) * radius;
                    float oy = Mathf.Sin(deltaAngle * i) * radius;

                    // The wait comes after the icon is placed, so each new icon sits at the start
                    // point for emitTime before its pop-in tween begins.
                    if (emitTime > 0)
                    {
                        yield return new WaitForSeconds(emitTime);
                    }
                    float time = 0.3f + Random.Range(-0.2f, 0.2f);
                    Vector3 originScale = icon.transform.localScale;
                    icon.transform.localScale = Vector3.zero;
                    icon.transform.DOScale(Vector3.one, time).SetEase(Ease.OutBack);

                    // The first step moves to (ox, oy) in the icon's local space, lasting the
                    // random 0.1 to 0.5 s pop time. The fly to the target follows after
                    // moveDelayTime. The shrink is inserted at duration + moveDelayTime + 0.3,
                    // near where the fly ends.
                    DOTween.Sequence()
                    .Append(icon.transform.DOLocalMove(new Vector3(ox, oy, 0), time))
                    .Append(icon.transform.DOMove(targetPosition, duration).SetDelay(moveDelayTime))
                    .Insert(duration + moveDelayTime + 0.3f, icon.transform.DOScale(Vector3.zero, 0.3f))
                    .SetId(icon).AppendCallback(() =>
                     {
                         // Tweens identified by the icon are killed and its scale restored before
                         // the icon goes back to the pool, so the next Get receives it at its
                         // original size.
                         DOTween.Kill(icon);
                         icon.transform.localScale = originScale;
                         bhvEasyPool.Put(icon);
                     });
                }

                break;
            case AnimateType.JumpTo:
                for (int i = 0; i < count; i++)
                {
                    // In this mode the wait comes before each icon is taken, so the first icon
                    // also appears only after emitTime.
                    yield return new WaitForSeconds(emitTime);
                    GameObject icon = bhvEasyPool.Get();
                    icon.transform.position = startPosition;
                    if (sprites != null)
                    {
                        ReplaceSprite(icon, sprites, i);
                    }
                    float radius = Random.Range(radiusMin, radiusMax);
                    float ox = Mathf.Cos(deltaAngle * i) * radius;
                    float oy = Mathf.Sin(deltaAngle * i) * radius;

                    DOTween.Sequence()
                   .Append(icon.transform.DOLocalMove(new Vector3(ox, oy, 0), 0.3f))
                   .Append(icon.transform.DOJump(targetPosition, radius, 1, duration).SetDelay(moveDelayTime))
                   .AppendCallback(() =>
                    {
                        bhvEasyPool.Put(icon);
                    });

                }
                break;
            case AnimateType.CurveTo:
                for (int i = 0; i < count; i++)
                {
                    yield return new WaitForSeconds(emitTime);
                    GameObject icon = bhvEasyPool.Get();
                    icon.transform.position = startPosition;
                    Debug.Log(startPosition);
                    if (sprites != null)
                    {
                        ReplaceSprite(icon, sprites, i);
                    }
                    float radius = Random.Range(radiusMin, radiusMax);
                    // No ring spread here: each icon jumps directly from the start point, with a
                    // random arc height between radiusMin and radiusMax.
                    DOTween.Sequence()
                    .Append(icon.transform.DOJump(targetPosition, radius, 1, duration).SetDelay(moveDelayTime))
                    .AppendCallback(() =>
                     {
                         bhvEasyPool.Put(icon);
                     });
                }
                break;
        }
    }

}
