// Stand-in for the physics ragdoll character controller (APRController). No physics: each call
// records the motion the character is playing.
using UnityEngine;

public class APRController : MonoBehaviour
{
    public GameObject Root;
    public string motion = "";

    void Play(string name)
    {
        motion = name;
    }

    public void BossMovement() => Play("BossMovement");
    public void BossMoveEnd() => Play("BossMoveEnd");
    public void BossHit() => Play("BossHit");
    public void BossHitFinal() => Play("BossHitFinal");
    public void Dead() => Play("Dead");
}
