using DarkTonic.MasterAudio;
using UnityEngine;

public enum EnemyProjectyleType
{
    unique
}

public class EnemyClass : MonoBehaviour
{
    // damage of every hit on a goblin
    public static event System.Action<int> GoblinHPChanged;

    protected Animator Animator;
    protected BoxCollider2D box;

    public string ShootSound;
    public EnemyProjectyleType projType;
    public int _hp;
    public float BaseSpeed;
    public float Speed;
    public int PointsForKill;
    public int PenaltyPoints;
    public float PointsForHit;
    public string StepSound;
    public string StopStepEvent;
    public int expForDeath;

    protected virtual void OnEnable()
    {
        Animator = GetComponent<Animator>();
        box = GetComponent<BoxCollider2D>();
    }

    /// <summary>
    /// Rebind puts the Animator back in its default state for reuse.
    /// </summary>
    protected void StatesInit()
    {
        Animator.Rebind();
    }

    protected void Shoot()
    {
        // The projectile object takes the enum value's name and starts at the shooter's position.
        var projectile = new GameObject(projType.ToString());
        projectile.transform.position = transform.position;

        // The literal "None" switches the shot sound off.
        if (ShootSound != "None")
        {
            MasterAudio.PlaySoundAndForget(ShootSound);
        }
    }

    // Only the player's shots hit a goblin's trigger.
    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        _hp -= 1;

        if (GoblinHPChanged != null)
        {
            // Reports a damage of 1, matching the single point taken above.
            GoblinHPChanged(1);
        }

        if (_hp == 0)
        {
            Death();
        }
    }

    public virtual void Death()
    {
        AchievementManager.Instance.totalGoblinsDeaths++;
        // The goblin is deactivated rather than destroyed, so OnEnable sets it up again when it is
        // reused.
        gameObject.SetActive(false);
    }
}
