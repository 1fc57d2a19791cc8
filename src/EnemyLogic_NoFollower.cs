/*
 * Drives one enemy unit: it steers along GameLogic.newWayPoints with its rigidbody, finds and
 * fires on nearby towers, shows a damage bar, and pays out or counts a leak when it dies or
 * reaches a CPU trigger. Start finds GameLogic and the voice-over component from scene objects and
 * scales health, so the spawner must set myHealthMultiplier before Start runs. FixedUpdate handles
 * targeting (activeTarget), fire timing (canShoot) and waypoint steering on each physics step.
 * OnGUI draws the bar from myScreenPos and myHealthAlpha, which FixedUpdate refreshes. Damage
 * arrives through ApplyDamage or ApplyDamageFromFighter, which share the same death path and the
 * iamDead guard.
 */
using System;
using UnityEngine;

[System.Serializable]
public class EnemyLogic_NoFollower : MonoBehaviour
{
    public String _name = "";
    public String _desc = "";
    public int _radius = 8;
    public float _rate = 3f;
    public int enemyNum = 0;

    public int _myValue = 0;
    public GameLogic GameLogic;
    public int myStartHealth = 15;
    public int myHealth = 15;
    public Transform target;
    public Transform myParticleTrail;
    public Transform myExplosion;
    public AudioClip myExplosionSound;
    /// <summary>
    /// Scales the inspector health in Start; left at 0 the unit would start with 0 health, so
    /// EnemySpawnLogic writes it right after instantiating.
    /// </summary>
    public float myHealthMultiplier = 0;
    public Transform myTurret;
    public Transform myTarget;
    public Transform myShootFrom;
    public Transform myProjectile;
    public Transform mzBlast;
    public LayerMask targetMask = -1;
    private bool iamDead = false;

    public float mySpeed;
    private float shootCounter = 0f;

    private Vector3 myScreenPos;
    public GameObject mySelection;
    /// <summary>
    /// Indexed by myHealthValue, which runs from 0 up to 9, so ten images are read.
    /// </summary>
    public Texture2D[] myHealthImages;
    public int myHealthValue = 0;
    private float myHealthAlpha = 0f;

    private int col_num = 0;
    private bool col_ignore = false;
    public int myCurrentWP = 0;
    public int myNextWP = 1;
    public float myDist = 0;
    /// <summary>
    /// Seconds spent on the current leg, and the random cap after which FixedUpdate moves on to the
    /// next waypoint even if it was not reached.
    /// </summary>
    private float timeOffset = 0;
    private float timeOffsetLimit;

    private int killWPnum = 6;
    public Transform myMoney;
    private Vector3 lookatgroup;
    public voiceOvers gameVO;


    public void Start()
    {
        // All setup is skipped when no _GameLogic object exists, leaving these fields at their
        // inspector values.
        if (GameObject.Find("_GameLogic"))
        {
            GameLogic = (GameLogic)GameObject.Find("_GameLogic").GetComponent("GameLogic");
            gameVO = (voiceOvers)GameObject.Find("_VoiceOver").GetComponent("voiceOvers");

            myHealth = (int)(myHealth * myHealthMultiplier);
            myStartHealth = myHealth;

            myCurrentWP = 0;
            myNextWP = 1;
            // Faces waypoint 1 from the start; lookatgroup is later eased toward each next
            // waypoint rather than snapped.
            lookatgroup = (Vector3)GameLogic.newWayPoints[myNextWP];
            transform.LookAt(lookatgroup);
            myScreenPos = Camera.main.WorldToScreenPoint(transform.position);


            //UI
            myHealthValue = (int)(Mathf.Round( ((float)myHealth / myStartHealth) * 10) - 1);
            mySelection.active = false;



            // The first leg gets 3 to 6 seconds before the timeout forces an advance; later legs
            // draw 2 to 6.
            timeOffsetLimit = UnityEngine.Random.Range(3f, 6f);
        }
    }

    public void OnGUI()
    {

        // The bar is drawn only once the unit has taken damage.
        if (!GameManager.wanttoquit && myHealth < myStartHealth)
        {
            GUI.depth = -4;
            Color c = GUI.color;
            c.a = myHealthAlpha;
            GUI.color = c;
            // Screen points have their origin at the bottom-left and GUI rects at the top-left, so
            // y is flipped; the 16x4 bar is centred on the unit and sits directly above its screen
            // point.
            Rect pos = new Rect((myScreenPos.x - 8), (Screen.height - myScreenPos.y - 4), 16, 4);
            GUI.DrawTexture(pos, myHealthImages[myHealthValue]);
        }
    }

    public void FixedUpdate()
    {
        if (!GameLogic.gameOver)
        {
            if (myHealth > 0)
            {

                // selected
                if (transform == GameLogic.mySelectedItem)
                    mySelection.active = true;
                else
                    mySelection.active = false;


                // health
                if (myHealth < myStartHealth)
                {
                    // Alpha rises as health falls: myHealthValue 9 gives 0.3, 4 gives 0.8 and 0
                    // gives 1.2.
                    myHealthAlpha = (10 - myHealthValue) * 0.1f + 0.2f;
                    // The screen position is refreshed only while damaged, because OnGUI draws
                    // nothing before that.
                    myScreenPos = Camera.main.WorldToScreenPoint(transform.position);
                }

                // turrets
                if (myTurret)
                {

                    // activeTarget may pick a new tower here, so myTarget is set inside this
                    // block.
                    if (activeTarget())
                    {
                        Vector3 dir = myTarget.position - myTurret.transform.position;
                        Quaternion rot = Quaternion.LookRotation(dir);
                        // Eases the turret a fraction of the way on each step, so it can still be
                        // turning when canShoot fires along myShootFrom.
                        myTurret.transform.rotation = Quaternion.Lerp(myTurret.transform.rotation, rot, Time.deltaTime * 4.0f);

                        // canShoot is reached only with a target in range, so the reload timer
                        // does not advance while the unit is idle.
                        if (canShoot())
                        {
                            Transform shot = (Transform)Instantiate(myProjectile, myShootFrom.position, myShootFrom.rotation);
                            shot.name = "Enemy Projectile";

                            // Keeps the new projectile from colliding with this unit's own
                            // collider at the muzzle.
                            Physics.IgnoreCollision(shot.collider, collider);

                            if (mzBlast)
                                Instantiate(mzBlast, myShootFrom.position, myTurret.transform.rotation);
                        }
                    }
                }
                else if (_name == "Enemy Mech" && activeTarget() && canShoot())
                {
                    // Turretless units fire only when named "Enemy Mech"; because of the && chain,
                    // canShoot's timer runs only while a target is in range.
                    Transform shot = (Transform)Instantiate(myProjectile, myShootFrom.position, myShootFrom.rotation);
                    // The homing target and the collision ignore are set only when the projectile
                    // prefab is named missileEnemy; other projectiles fly on myShootFrom's
                    // rotation.
                    if (myProjectile.transform.name == "missileEnemy")
                    {
                        ((MissileLogicEnemy)shot.GetComponent("MissileLogicEnemy")).myTarget = myTarget;
                        shot.name = "Enemy Missle";

                        Physics.IgnoreCollision(shot.collider, collider);
                    }

                    if (mzBlast)
                        Instantiate(mzBlast, myShootFrom.position, myShootFrom.rotation);
                }




                // timeOffset counts time on the current leg; it resets whenever myNextWP advances.
                timeOffset += Time.deltaTime;
                // move
                if (myNextWP < GameLogic.newWayPoints.Count - 1)
                    myDist = Vector3.Distance(rigidbody.position, (Vector3)GameLogic.newWayPoints[myNextWP]);

                // Reaching the waypoint or the timeout advances myNextWP, never past the last of
                // newWayPoints.
                if ((myDist < 3f || timeOffset > timeOffsetLimit) && myNextWP < GameLogic.newWayPoints.Count - 1)
                {
                    // myCurrentWP stays one behind myNextWP.
                    myNextWP++;
                    myCurrentWP++;
                    timeOffset = 0;
                    timeOffsetLimit = UnityEngine.Random.Range(2f, 6f);
                }


                // At the last index lookatgroup stops being updated, so the unit keeps its final
                // heading.
                if (myNextWP < GameLogic.newWayPoints.Count - 1)
                    lookatgroup = Vector3.Lerp(lookatgroup, (Vector3)GameLogic.newWayPoints[myNextWP], Time.deltaTime * 1.5f);
                transform.LookAt(lookatgroup);

                // Clears the raw x component of the rotation quaternion after LookAt; it is a
                // quaternion component, not a pitch angle in degrees.
                Quaternion rot2 = transform.rotation;
                rot2.x = 0;
                transform.rotation = rot2;



                Vector3 dir2 = ((Vector3)GameLogic.newWayPoints[myNextWP] - rigidbody.position).normalized;
                // Speed scales with the distance to the next waypoint: with mySpeed 0.5 and myDist
                // 10 the velocity is 5 units/s, dropping to 1.5 at the 3-unit advance threshold.
                // Once myNextWP is the last index, myDist is no longer measured and keeps its last
                // value.
                rigidbody.velocity = dir2 * (mySpeed * myDist);
                Vector3 pos2 = rigidbody.position;
                // Height is pinned to 0.1 on every step, so the unit stays on the ground plane.
                pos2.y = 0.1f;
                rigidbody.position = pos2;

            }
        }
        else if (!GameManager.wanttoquit)
        {
            // When the game is over, each unit still running this explodes and removes itself
            // unless the player is quitting.
            Instantiate(myExplosion, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
    }

    public void ApplyDamage(int damage, TowerLogic from)
    {
        if (!iamDead) // prevents multiple hits after being dead
        {
            myHealth -= damage;
            if (myHealth <= 0)
            {
                iamDead = true;
                // Death path: explosion, kill and money counters, floating payout text, kill
                // credit to the tower if one was passed, then removal; iamDead stops a second hit
                // in the same frame from repeating it.
                Instantiate(myExplosion, transform.position, Quaternion.identity);
                GameLogic.enemiesDestroyed++;
                GameLogic.money += _myValue;
                sendMonies(_myValue);
                if (from) from._kills++;
                Destroy(gameObject);
            }
            else
            {
                // Maps remaining health to a bar index in tenths: 7 of 15 gives round(4.67)-1 = 4,
                // and full health gives 9. Values below 1 are clamped to 0, so image 0 covers
                // everything under 15 percent.
                myHealthValue = (int)(Mathf.Round( ((float)myHealth / myStartHealth) * 10) - 1);
                if (myHealthValue < 1) myHealthValue = 0;
            }
        }
    }

    /// <summary>
    /// Same as ApplyDamage, but with no tower to credit.
    /// </summary>
    public void ApplyDamageFromFighter(int damage)
    {
        if (!iamDead) // prevents multiple hits after being dead
        {
            myHealth -= damage;
            if (myHealth <= 0)
            {
                iamDead = true;
                Instantiate(myExplosion, transform.position, Quaternion.identity);
                GameLogic.enemiesDestroyed++;
                GameLogic.money += _myValue;
                sendMonies(_myValue);
                Destroy(gameObject);
            }
            else
            {
                myHealthValue = (int)(Mathf.Round( ((float)myHealth / myStartHealth) * 10) - 1);
                if (myHealthValue < 1) myHealthValue = 0;
            }
        }
    }

    public void sendMonies(int val)
    {
        // myMoney must carry a TextMesh; it shows the payout, e.g. "$12" for a value of 12.
        Transform shot = (Transform)Instantiate(myMoney, transform.position, Quaternion.identity);
        ((TextMesh)shot.gameObject.GetComponent(typeof(TextMesh))).text = "$" + val;
    }

    public bool canShoot()
    {
        // Time accumulates only when this is called, and it returns true once the total reaches
        // _rate, then resets to 0: with _rate 3 and a 0.02 s physics step, about 150 calls pass
        // between shots.
        if (shootCounter < _rate)
        {
            shootCounter += Time.deltaTime;
            return false;
        }
        else
        {
            shootCounter = 0;
            return true;
        }
    }

    public bool activeTarget()
    {
        // A held target is kept while within _radius, measured from the turret if there is one and
        // otherwise from the body. Once out of range it is dropped and this call returns false, so
        // a new search happens on the next call.
        if (myTarget)
        {
            if (myTurret)
            {
                if (Vector3.Distance(myTarget.position, myTurret.transform.position) < _radius)
                    return true;
                else
                {
                    myTarget = null;
                    return false;
                }
            }
            else
            {
                if (Vector3.Distance(myTarget.position, transform.position) < _radius)
                    return true;
                else
                {
                    myTarget = null;
                    return false;
                }
            }
        }
        else
        {
            float dist = 9999f;
            Transform tempTarget = null;
            // The search is centred on the body even for turret units, filtered by targetMask, and
            // picks the nearest collider tagged tower; 9999 is only a starting bound.
            Collider[] hitColliders = Physics.OverlapSphere(transform.position, _radius, targetMask.value);

            foreach (Collider c in hitColliders)
            {
                if (c.transform.tag == "tower")
                {
                    var tdist = Vector3.Distance(c.transform.position, transform.position);
                    if (tdist < dist)
                    {
                        dist = tdist;
                        tempTarget = c.transform;
                    }
                }
            }

            if (tempTarget)
            {
                myTarget = tempTarget;
                return true;
            }
            else
                return false;
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        // Any collider whose name contains CPU counts as the goal; the unit is counted as a leak
        // and removes itself without a payout.
        if (other.transform.name.IndexOf("CPU") > -1)
        {
            GameLogic.enemiesSucceded++;

            // The voice line switches to gameover from the tenth leak on.
            if (GameLogic.enemiesSucceded < 10)
                gameVO.playVO("danger");
            else
                gameVO.playVO("gameover");

            Destroy(gameObject);
        }
    }

    public void Main()
    {
    }
}
