using System.Collections.Generic;

/// <summary>
/// The current match: its name, the friend room's settings and the throw count of each item.
/// </summary>
public class MatchInfo
{
    public string matchName;
    public int BF_max_ju;
    // 2-金币 3-积分
    public int BF_coin_type;
    public long BF_dijin;
    public Dictionary<int, int> throwNum = new Dictionary<int, int>();

    public void SaveThrowNum(int itemid, int num)
    {
        throwNum[itemid] = num;
    }
}
