namespace LinkSystem
{
    /// <summary>
    /// 道具棋子，匹配 id 从 100 开始，避开普通棋子的 id
    /// </summary>
    public enum ChessItemType
    {
        None = 0,
        RedPacket = 100,
        Hammer = 101,
    }
}
