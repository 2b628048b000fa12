/*
 * Per-level settings kept on a scene object.
 */
using UnityEngine;

public class LevelConfig : MonoBehaviour
{
    /// <summary>
    /// 重听关卡价格
    /// </summary>
    public int replayPrice
    {
        get
        {
            // Integer division steps the price by 100 every ten levels: index 1 to 9 gives 100, 10
            // to 19 gives 200, and 25 gives 300.
            return ((index * 10 / 100) + 1) * 100;
        }
    }
    /// <summary>
    /// 关卡编号，最小为1
    /// </summary>
    [Header("关卡编号，最小为1")]
    public int index =1;
    [Header("解锁需要达成几个Boss全灭的关卡")]
    public int unlockCondBosses = 0;
    [Header("关卡类型（特殊玩法）")]
    public LevelType type;
    
}
