/*
 * Reveals a Text's string over time. SetText resets the counters and starts typing, Update adds
 * characters as time passes, and Finish shows the whole string and calls the callback once per
 * run; SkipTypeText jumps straight to Finish.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Types a Text's string out, one character every `speed` seconds.
/// </summary>
public class UITextType : MonoBehaviour
{
    public delegate void OnComplete();

    private Text label;
    private string fullText = "";
    private float speed = 0.05f;
    private float timer = 0f;
    private int shownCount = 0;
    private bool isTyping = false;
    private OnComplete onComplete;

    public void SetText(string text, float speed)
    {
        // A Text is needed on the same object; before the first call, Update does nothing because
        // isTyping starts false.
        label = GetComponent<Text>();
        fullText = text ?? "";
        this.speed = speed;
        timer = 0f;
        shownCount = 0;
        isTyping = true;
        label.text = "";
    }

    public void SetOnComplete(OnComplete onComplete)
    {
        this.onComplete = onComplete;
    }

    public bool IsSkipable()
    {
        return isTyping;
    }

    public void SkipTypeText()
    {
        if (isTyping)
        {
            shownCount = fullText.Length;
            Finish();
        }
    }

    private void Update()
    {
        if (!isTyping)
        {
            return;
        }

        timer += Time.deltaTime;
        // Several characters can appear in one frame: with speed 0.05 and a 0.12 frame, two are
        // added and 0.02 carries over; a speed of 0 shows the rest at once.
        while (timer >= speed && shownCount < fullText.Length)
        {
            timer -= speed;
            shownCount++;
        }

        label.text = fullText.Substring(0, shownCount);
        if (shownCount >= fullText.Length)
        {
            Finish();
        }
    }

    private void Finish()
    {
        isTyping = false;
        label.text = fullText;
        onComplete?.Invoke();
    }
}
