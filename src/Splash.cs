/*
 * Runs the loading-screen scene. Boss and player start their movement, and the boss slides from
 * bossStartPos toward bossEndPos in step with the load progress the loader reports. When the
 * loader hands back its operation, BossHit plays a two-second strike sequence. Only after that
 * sequence is the pending load allowed to activate.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Splash : MonoBehaviour
{
    public LoadScenes loader;
    public APRController boss;
    public APRController player;
    public Transform bossStartPos;
    public Transform bossEndPos;
    public Rigidbody pot;
    public AudioSource aus;

    // Start is called before the first frame update
    void Start()
    {
        boss.BossMovement();
        player.BossMovement();
        loader.InitScene(
            (operation) =>
            {
                boss.BossMoveEnd();
                StartCoroutine(BossHit(operation));
            },
            (f) =>
            {
                // The tween lasts as long as the progress step since the last report.
                float f1 = f - lastProgress;
                lastProgress = f;
                // Each report tweens the boss to the x at that fraction of the start-to-end line:
                // reports at 0.3 and then 0.5 give a 0.2-second tween to the halfway x.
                boss.transform.DOMoveX(Vector3.Lerp(bossStartPos.position, bossEndPos.position, f).x, f1).SetEase(Ease.Linear).OnUpdate(() =>
                {
                    boss.Root.transform.localPosition = Vector3.zero;
                    player.Root.transform.localPosition = Vector3.zero;
                });
            }
        );
    }

    private void Update()
    {
        // Zeroes both Root offsets every frame so they stay at their parents' origins.
        boss.Root.transform.localPosition = Vector3.zero;
        player.Root.transform.localPosition = Vector3.zero;
    }

    float lastProgress;

    IEnumerator BossHit(AsyncOperation operation)
    {
        float timer = 0;
        bool isDead = false;
        // Calls BossHit once per frame for two seconds; after the first second the final hit fires
        // once, guarded by isDead.
        while (timer < 2)
        {
            boss.BossHit();
            timer += Time.deltaTime;

            yield return null;

            if (timer > 1f && !isDead)
            {
                isDead = true;
                boss.BossHitFinal();
                aus.Play();
                pot.isKinematic = false;
                pot.AddForce(10 * Vector3.up - 300 * Vector3.forward);
                pot.AddTorque(new Vector3(120, 180, 300));
                player.Dead();
                // Two yoyo loops move the player up 3 units over 0.5 s and back down over another
                // 0.5 s.
                player.transform.DOMoveY(player.transform.position.y + 3, 0.5f).SetLoops(2,LoopType.Yoyo);;
            }
        }


        // Activation waits until the whole two-second sequence has finished.
        operation.allowSceneActivation = true;
    }
}
