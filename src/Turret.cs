/*
 * Aims and fires at objects tagged Player that enter the trigger. The trigger callbacks fill
 * trackingTargets. UpdateTarget runs every half second, picks a candidate inside the view cone and
 * drops it once it is past range. Each frame with a target, AttackBehaviour collects line-of-sight
 * time, then ShootingBehaviour fires a burst. Each shot schedules a BulletHit raycast toward
 * lastKnownPosition, which only sightRaycasts updates.
 */
using UnityEngine;
using System.Collections.Generic;

public class Turret : MonoBehaviour {

    public Transform target;

    public GameObject FireParticle;

    [Header("General")]
    public float range = 15f;
    public float turnSpeed = 10f;
    public float attackRate = 1.5f;
    public float shootRate = 0.3f;

    public float baseOffset = 0.3f;

    public List<CharacterStats> trackingTargets = new List<CharacterStats>();

    [Header("Unity Setup Fields")]
    public Transform partToRotate;
    public Transform firePoint;
    /// <summary>
    /// Aim point for BulletHit. It is set only when sightRaycasts sees the target, so shots go
    /// where the target was last seen.
    /// </summary>
    Vector3 lastKnownPosition;
    public LayerMask layer;

    public bool startShooting;

    float shootR;
    float attackR;

    int timesToShoot;
    int timesShot;
    public float viewAngleLimit;

    public GameObject ExplosionParticle;

    // Use this for initialization
    void Start()
    {
        InvokeRepeating("UpdateTarget", 0f, 0.5f);
    }

    private void OnTriggerEnter(Collider other)
    {
            if (other.GetComponent<CharacterStats>())
            {
                CharacterStats pl = other.GetComponent<CharacterStats>();
                if (pl.gameObject.tag == "Player")
                {
                    if (!trackingTargets.Contains(pl))
                    {
                        trackingTargets.Add(pl);
                    }
                }
            }


    }

    private void OnTriggerExit(Collider other)
    {
        // Unlike entry, exit does not check the Player tag.
        if (other.GetComponent<CharacterStats>())
        {
            CharacterStats pl = other.GetComponent<CharacterStats>();
          
            if (trackingTargets.Contains(pl))
            {
                trackingTargets.Remove(pl);
            }          
        }
    }

    void UpdateTarget()
    {

        // A later in-cone candidate replaces an earlier one, so the highest index wins. With
        // viewAngleLimit 45, a candidate 30 degrees off forward qualifies and one at 60 does not.
        for (int i = 0; i < trackingTargets.Count; i++)
        {
            if (trackingTargets[i] != target || target == null)
            {
                Vector3 dirToTarget = trackingTargets[i].transform.position - partToRotate.transform.position;
                float angle = Vector3.Angle(partToRotate.transform.forward, dirToTarget.normalized);

                if (angle < viewAngleLimit)
                {
                    target = trackingTargets[i].transform;
                }
            }                      

        }

        // Distance is measured from the turret root, not the rotating part. With range 15, a
        // target 16 units away is cleared and removed from the list until it enters the trigger
        // again.
        if (target)
        {
            float dist = Vector3.Distance(transform.position, target.transform.position);
            if (dist > range)
            {
                CharacterStats trgt = target.GetComponent<CharacterStats>();
            if (trackingTargets.Contains(trgt))
            {
                trackingTargets.Remove(trgt);
            }
            target = null;
        }
      }
    }

    // Update is called once per frame
    void Update()
    {
        if (target == null)
        {
            return;
        }

        AttackBehaviour();
        LockOnTarget();
    }

    void LockOnTarget()
    {
        Vector3 dir = target.position - partToRotate.transform.position;

        Quaternion lookRotation = Quaternion.LookRotation(dir);

        // The lerp factor is deltaTime * turnSpeed, about 0.17 at 60 fps with turnSpeed 10, so
        // each frame covers that share of the remaining turn. Only the yaw is kept afterwards.
        Vector3 rotation = Quaternion.Lerp(partToRotate.rotation, lookRotation, Time.deltaTime * turnSpeed).eulerAngles;
        partToRotate.rotation = Quaternion.Euler(0f, rotation.y, 0f);
    }

    public void AttackBehaviour()
    {
            if (!startShooting)
            {
          
                    // attackR grows only on frames with sight and is not reset when sight is lost.
                    // So 1.5 s of sight in total (the default attackRate) starts a burst.
                    if (sightRaycasts() == true)
                    {
                        attackR += Time.deltaTime;

                        if (attackR > attackRate)
                        {
                            startShooting = true;
                            timesShot = 0;
                            // Integer Random.Range excludes the upper bound, so a burst is 1 to 4
                            // shots.
                            timesToShoot = UnityEngine.Random.Range(1, 5);
                            attackR = 0;
                        }
                    }
            }
            else
            {
                ShootingBehaviour();
            }
    }

    void BulletHit()
    {
        float x = Random.Range(-baseOffset, baseOffset);
        float y = Random.Range(-baseOffset, baseOffset);
        float z = Random.Range(-baseOffset, baseOffset);
        Vector3 newoffset = new Vector3(z, x, y);


        // The integer range is 0 to 9, so only 9 passes: one shot in ten has no scatter.
        int miss = Random.Range(0, 10);

        if (miss > 8)
        {
            newoffset = Vector3.zero;
        }

        Vector3 pos = transform.position + Vector3.up * 1.1f;
        Vector3 targetPos = lastKnownPosition + Vector3.up;
        targetPos += newoffset;
        Vector3 dir = targetPos - pos;

        // RaycastAll returns hits in no guaranteed order, so the loop does not walk them nearest
        // first.
        RaycastHit[] hit = Physics.RaycastAll(pos, dir, 50);
        // Up to five hits on objects without a CharacterStats parent are allowed before the loop
        // stops. Hitting the player ends it at once, and other CharacterStats hits cost nothing.
        int bulletPass = 5;

        for (int i = 0; i < hit.Length; i++)
        {
            if (bulletPass == 0)
            {
                break;
            }

            if (gameObject.tag == "Flak88" && ExplosionParticle != null)
            {
                Instantiate(ExplosionParticle, hit[i].point, hit[i].transform.rotation);

            }

            if (hit[i].transform.GetComponentInParent<CharacterStats>())
            {
                CharacterStats pl = hit[i].transform.GetComponentInParent<CharacterStats>();
                if (pl.transform.gameObject.layer != 15)
                {
                    if (pl.transform.gameObject.tag == "Player")
                    {
                        // From a full bar, Flak88 hits go 1.0, 0.7, 0.4, 0.1, then 0 or below on
                        // the fourth hit. Other turrets need about 34 hits of 0.03.
                        if (gameObject.tag == "Flak88")
                        {
                           PlayerControl.Instance.GetComponent<PlayerHealth>().HealthBar.fillAmount -= 0.3f;

                        }
                        else
                        {
                            PlayerControl.Instance.GetComponent<PlayerHealth>().HealthBar.fillAmount -= 0.03f;

                        }
                       
                        // Cancelling first restarts the 0.3 s overlay timer, so rapid hits keep it
                        // shown.
                        CancelInvoke("DisableBloodEffect");

                        BloodEffect();

                        if (PlayerControl.Instance.GetComponent<PlayerHealth>().HealthBar.fillAmount <= 0)
                        {
                            PlayerControl.Instance.transform.GetComponent<PlayerHealth>().Died();
                        }

                        bulletPass = 0;
                    }
                }

            }
            else
            {
                bulletPass--;
            }
        }
    }

    public void ShootingBehaviour()
    {
        // Once timesShot reaches timesToShoot, the next frame ends the burst, and AttackBehaviour
        // collects sight time from zero again.
        if (timesShot < timesToShoot)
        {
            shootR += Time.deltaTime;
            if (shootR > shootRate)
            {
                GetComponent<AudioSource>().Play();

                for (int i = 0; i < FireParticle.transform.childCount; i++)
                {
                    FireParticle.transform.GetChild(i).GetComponent<ParticleSystem>().Stop();
                    FireParticle.transform.GetChild(i).GetComponent<ParticleSystem>().Emit(1);

                }
                timesShot++;
                shootR = 0;
                Invoke("BulletHit", 0.1f);
                AlertEveryoneInsideRange(30);

            }
        }
        else
        {
            startShooting = false;
        }
    }

    public bool sightRaycasts()
    {
        bool rayOn = false;
        RaycastHit hit;

        Vector3 targetPos = lastKnownPosition;

        if (target)
        {
            targetPos = target.transform.position;
        }

        Vector3 gunPosition = partToRotate.transform.position;

        Vector3 targetDir = targetPos - gunPosition;

        // Vector3.up is added to the direction, not the origin, so close targets get a steeper
        // upward tilt than far ones.
        if (Physics.Raycast(gunPosition, targetDir + Vector3.up, out hit, Mathf.Infinity, layer))
        {
            // Sight needs the first hit itself, not a parent, to have CharacterStats and be on
            // layer 11. It need not be the current target.
            if (hit.transform.GetComponent<CharacterStats>())
                if (target)
                    if (hit.transform.gameObject.layer == 11)
                        rayOn = true;
        }




        if (rayOn)
        {
            lastKnownPosition = target.transform.position;
        }


        return rayOn;
    }

    void BloodEffect()
    {
        PlayerControl.Instance.BloodEffect.gameObject.SetActive(true);

        Invoke("DisableBloodEffect", 0.3f);
    }
    void DisableBloodEffect()
    {
        PlayerControl.Instance.BloodEffect.gameObject.SetActive(false);


    }

    public void AlertEveryoneInsideRange(float range)
    {
        LayerMask NPCLayer = 1 << 15;

        Collider[] GuardAlert = Physics.OverlapSphere(transform.position, range, NPCLayer);

        for (int i = 0; i < GuardAlert.Length; i++)
        {
            if (GuardAlert[i].transform.GetComponent<EnemyAI>())
            {
                EnemyAI ai = GuardAlert[i].transform.GetComponent<EnemyAI>();
                // Only guards without a target are alerted. target is non-null here because Update
                // returns early when there is none.
                if (ai.target == null)
                {
                    ai.AI_State_HasTarget();
                    ai.target = target.GetComponent<CharacterStats>();
                    ai.charStats.alertLevel = 100;
                }
            }
        }
    }
}
