/*
 * Runs the miner's side of a cave fight. Enter sets health to base plus endurance and clears the
 * flags. Every attackTime seconds Update either fights or eats the unit on the miner's tile, or,
 * once out of the fight, regains one health point; victory or defeat ends fighting and turns on
 * regeneration.
 */
using UnityEngine;

public class MinerController : MonoBehaviour
{
    public CaveCover cc;
    public CaveUnitController cuc;
    public CharStats cs;
    public NotificationController nc;
    public Animator anim;
    public int baseHealth = 10;
    public int baseDamage = 1;
    public int health;
    public int maxHealth;
    public float attackTime = 0.5f;
    public float timer;
    public bool dead;
    public bool vic;
    public bool startRegen;

    public void Enter() {
        maxHealth = baseHealth + cs.endurance[0];
        health = maxHealth;
        dead = false;
        vic = false;
        timer = 0;
    }

    void Update() {
        // Fighting needs the player in the cave with neither defeat nor victory; startRegen alone
        // keeps the timer running afterwards for healing.
        bool fighting = cc.isInCave && !dead && !vic;
        if (!fighting && !startRegen) {
            return;
        }
        timer += Time.deltaTime;
        if (timer < attackTime) {
            return;
        }
        timer = 0;

        if (fighting) {
            // One exchange per attackTime with the unit on the miner's tile.
            EnemyUnit enemy = cuc.GetEnemy(cc.playerPostion);
            if (!enemy) {
                return;
            }
            if (enemy.nodeType == 3) {
                // Food heals instead of fighting.
                int heal = enemy.GetDamage();
                health = Mathf.Min(maxHealth, health + heal);
                nc.CreateDamage("+" + heal, Color.green, 1f, 1f, 2);
                enemy.Death();
                cc.ProgressATile();
            }
            else {
                // The miner strikes first, so an enemy killed by this hit deals nothing back; with
                // baseDamage 1 and strength 2 each hit does 3.
                int dmg = baseDamage + cs.strength[0];
                enemy.health -= dmg;
                nc.CreateDamage("" + dmg, Color.white, 1f, 1f, 1);
                if (enemy.health <= 0) {
                    enemy.Death();
                    cc.ProgressATile();
                }
                else {
                    int enemyDmg = enemy.GetDamage();
                    health -= enemyDmg;
                    nc.CreateDamage("" + enemyDmg, Color.red, 1f, 1f, 2);
                    if (health <= 0) {
                        dead = true;
                        startRegen = true;
                        cc.CaveDefeat();
                    }
                }
            }
        }
        else if (health < maxHealth) {
            // One point per tick: from 0 back to 10 health takes 10 ticks, 5 seconds at the
            // default 0.5 s attackTime.
            health++;
        }
    }

    public void MinerWalk() {
        anim.Play("MinerWalk");
    }

    public void Victory() {
        vic = true;
        startRegen = true;
    }
}
