/*
 * Configures a special goblin on top of EnemyClass. OnEnable swaps in its animator and stats. A
 * coroutine started when it becomes visible randomly attacks or teleports. Its cast, teleport and
 * death set flags on AchievementManager, which turns them into achievement checks. Cast sounds go
 * through AudioManager's queued events.
 */
using DarkTonic.MasterAudio;
using System.Collections;
using UnityEngine;

public class UniqueGoblin : EnemyClass
{
    bool isTeleporting = false;
    float attackDelay;

    protected override void OnEnable()
    {
        base.OnEnable();

        // reset the animator from the base class
        Animator.runtimeAnimatorController = GameManager.Instance.Unique;
        StatesInit();

        ShootSound = "None";
        projType = EnemyProjectyleType.unique;


        // HP scales with the global modifier: 1.2 gives RoundToInt(25.2) = 25.
        _hp = Mathf.RoundToInt(GameManager.Instance.goblinsHPModifer * 21);

        BaseSpeed = 0.49f;

        PointsForKill = 30;

        PenaltyPoints = GameManager.Instance.uniquPenalty;

        PointsForHit = 1f;

        Speed = BaseSpeed;

        StepSound = "step.goblin";

        StopStepEvent = "StopNormalGoblinsStep";

        box.offset = new Vector2(-0.02f, -0.31f);

        box.size = new Vector2(0.56f, 0.25f);
        expForDeath = 3;
    }


    protected override void OnTriggerEnter2D(Collider2D collision)
    {

        base.OnTriggerEnter2D(collision);
    }

    IEnumerator OnBecameVisible()
    {
        while (true)
        {
            // Random.Range with ints returns 0 to 5, so the delay is 3 to 8 whole seconds.
            attackDelay = 3 + Mathf.Round(UnityEngine.Random.Range(0, 6));

            yield return new WaitForSeconds(attackDelay);

            // Acts only while its local y is above 1.5; otherwise it draws a new delay and waits
            // again.
            if (transform.localPosition.y > 1.5f)
            {
                if (UnityEngine.Random.value < 0.5f)
                {
                    Animator.SetTrigger("attack");
                }
                else
                {
                    StartCoroutine(Teleport());
                }
                yield return new WaitForSeconds(1.75f);
            }
        }
    }

    void Attack()
    {
        Shoot();
    }

    void PlayCastSound()
    {
        AudioManager.Instance.AddFireStopStep("UniquePlayCastSound");
        AchievementManager.Instance.isUniqueCast = true;
    }

    void StopCastSound()
    {
        AchievementManager.Instance.isUniqueCast = false;
    }
    void changePosition()
    {
        // x is random in -4 to 4, y random between its current height and 0.9 above it, and z is
        // 0.
        Animator.transform.position = new Vector3(UnityEngine.Random.Range(-4f, 4f), UnityEngine.Random.Range(Animator.transform.position.y, Animator.transform.position.y + 0.9f));
        // Starts AchievementManager's welcome window.
        AchievementManager.Instance.isUniqueTeleported = true;

    }

    //teleport
    IEnumerator Teleport()
    {
        // Keeps calls from overlapping. The flag stays set through both waits, about 4.2 s.
        if (isTeleporting)
        {
            yield break;
        }

        isTeleporting = true;
        yield return new WaitForSeconds(UnityEngine.Random.Range(3f, 3f));

        MasterAudio.PlaySoundAndForget("unique.blink");

        Animator.SetTrigger("teleport");


        yield return new WaitForSeconds(1.2f);
        isTeleporting = false;

    }



    public override void Death()
    {
        // Cast and teleport state are copied to AchievementManager before dying; a true
        // uniqueDeadInCast runs its achievement check at once.
        if (AchievementManager.Instance.isUniqueCast)
        {
            AchievementManager.Instance.uniqueDeadInCast = true;
        }
        else
        {
            AchievementManager.Instance.uniqueDeadInCast = false;
        }

        if (AchievementManager.Instance.isUniqueTeleported)
        {
            AchievementManager.Instance.uniqueDeadAfterTP = true;
        }
        else
        {
            AchievementManager.Instance.uniqueDeadAfterTP = false;
        }

        // The cast sound's stop is queued so it is spaced after other queued events.
        AudioManager.Instance.AddFireStopStep("UniqueStopCastSound");


        base.Death();
    }
}
