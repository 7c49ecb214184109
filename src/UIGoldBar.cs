/*
 * Mirrors the saved gold or money balance on a rolling number, polling every frame and setting a
 * new target only when the value differs from the one last shown.
 */
using UnityEngine;
public class UIGoldBar : MonoBehaviour
{
    public enum Type
    {
        Gold,
        Money,
    }

    public Type type;
    public UIRollNumber rollNumber;

    /// <summary>
    /// Both start at 0, so a balance of 0 at start is never pushed to rollNumber.
    /// </summary>
    int shownGold = 0;
    float shownMoney = 0;
    void Update()
    {
        if (type == Type.Gold)
        {
            if (shownGold != GameSave.data.gold)
            {
                shownGold = GameSave.data.gold;
                rollNumber.targetValue = shownGold;
            }
        }
        else if (type == Type.Money)
        {
            if (shownMoney != GameSave.data.money)
            {
                shownMoney = GameSave.data.money;
                rollNumber.targetValue = shownMoney;
            }
        }
    }
}
