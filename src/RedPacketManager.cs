/*
 * Stores the total count of opened red packets in PlayerPrefs through static get and set methods,
 * and reading returns 0 until a value is saved.
 */
using UnityEngine;
using VelbeTec;

public class RedPacketManager : Singleton<RedPacketManager>
{
    private const string PREF_KEY_TOTAL_OPEN_RED_PACKET_COUNT = "total_open_red_packet_count";
    
    public static int GetTotalOpenRedPacketCount()
    {
        return PlayerPrefs.GetInt(PREF_KEY_TOTAL_OPEN_RED_PACKET_COUNT, 0);
    }

    public static void SetTotalOpenRedPacketCount(int count)
    {
        PlayerPrefs.SetInt(PREF_KEY_TOTAL_OPEN_RED_PACKET_COUNT, count);
    }
}
