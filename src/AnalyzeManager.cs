/*
 * Keeps a static handle to itself and, in Awake, collects the Analyzer components on its own
 * GameObject and calls Init on each in the order GetComponents returns them. Each of its eight
 * public methods then loops over that array and passes its arguments unchanged to the matching
 * Analyzer method, so one game call reaches every service.
 */
using AetherSDK.Scripts.Runtime.Utility;
using UnityEngine;

/// <summary>
/// Initialises every Analyzer on this object and forwards the game's analytics calls to each.
/// </summary>
public class AnalyzeManager : MonoBehaviour
{
    public static AnalyzeManager inst;
    Analyzer[] analyzers;

    void Awake()
    {
        // If several AnalyzeManagers wake, inst ends up pointing at the last one.
        inst = this;
        // Only this GameObject is searched, not its children, and the array is fixed here; the
        // forwarding methods need Awake to have run first, since analyzers is null until then.
        analyzers = GetComponents<Analyzer>();
        foreach (var analyzer in analyzers)
        {
            analyzer.Init();
        }
    }

    public void OnBtnClicked(string btnId)
    {
        foreach (var analyzer in analyzers) analyzer.OnBtn(btnId);
    }

    public void OnBtnFirstClicked(string btnId)
    {
        foreach (var analyzer in analyzers) analyzer.OnBtnFirstTime(btnId);
    }

    public void OnEvent(string actionId)
    {
        foreach (var analyzer in analyzers) analyzer.OnEvent(actionId);
    }

    public void OnReward(double amount, RewardReason reason, string unit)
    {
        // unit is always passed on, so the Analyzer's empty-string default for unit never applies
        // on this path.
        foreach (var analyzer in analyzers) analyzer.OnReward(amount, reason, unit);
    }

    public void OnSpend(double amount, SpendReason reason, string unit)
    {
        foreach (var analyzer in analyzers) analyzer.OnSpend(amount, reason, unit);
    }

    public void OnBegin(string missionId)
    {
        foreach (var analyzer in analyzers) analyzer.OnBegin(missionId);
    }

    public void OnCompleted(string missionId)
    {
        foreach (var analyzer in analyzers) analyzer.OnCompleted(missionId);
    }

    public void OnFailed(string missionId, string cause)
    {
        foreach (var analyzer in analyzers) analyzer.OnFailed(missionId, cause);
    }
}
