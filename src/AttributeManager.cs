/*
 * Singleton that pairs each coin or star gain with its collect effect. Each overload adds the
 * amount through Attributes with false as the last argument. It then hands the matching Refresh
 * call to VfxManager as the effect's callback, so that callback refreshes the shown total rather
 * than this method.
 */
using UnityEngine;

public class AttributeManager : MonoBehaviour
{
    public static AttributeManager inst;
    public Attributes attributes;
    private void Awake()
    {
        inst = this;
    }
    public void AddCoin(int coin, RewardReason reason, Transform pos = null)
    {
        attributes.AddCoin(coin, reason, false);
        VfxManager.inst.PlayGetCoinVfx(coin, pos, () => { attributes.RefreshCoin(); });
    }
    /// <summary>
    /// Same as the Transform overload, for a UI element's position.
    /// </summary>
    public void AddCoin(int coin, RewardReason reason, RectTransform pos = null)
    {
        attributes.AddCoin(coin, reason, false);
        VfxManager.inst.PlayGetCoinVfx(coin, pos, () => { attributes.RefreshCoin(); });
    }
    
    public void AddStar(int star, RewardReason reason, Transform pos = null)
    {
        attributes.AddStar(star, reason, false);
        VfxManager.inst.PlayGetStarVfx(star, pos, () => { attributes.RefreshStar(); });

    }
    public void AddStar(int star, RewardReason reason, RectTransform pos = null)
    {
        attributes.AddStar(star, reason, false);
        VfxManager.inst.PlayGetStarVfx(star, pos, () => { attributes.RefreshStar(); });
    }
}
