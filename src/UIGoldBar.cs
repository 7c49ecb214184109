using UnityEngine;
/// <summary>
/// Sends the saved gold or money value to the roll counter only when it changes, so the roll is not
/// restarted every frame.
/// </summary>
public class UIGoldBar : MonoBehaviour
{
    public enum Type
    {
        Gold,
        Money,
    }

    public Type type;
    public UIRollNumber rollNumber;

    int value = 0;
    float valueF = 0;
    void Update()
    {
        if (type == Type.Gold)
        {
            if (value != GameSave.data.gold)
            {
                value = GameSave.data.gold;
                rollNumber.targetValue = value;
            }
        }
        else if (type == Type.Money)
        {
            // Exact float comparison; any change in money, however small, starts a new roll.
            if (valueF != GameSave.data.money)
            {
                valueF = GameSave.data.money;
                rollNumber.targetValue = valueF;
            }
        }
    }
}
