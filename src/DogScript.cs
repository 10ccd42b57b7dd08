/*
 * Drives a companion dog that follows the player and, in attack mode, runs to a chosen enemy and
 * kills it. AwakeInit caches the agent and its defaults, and must run before Tick, which an
 * outside loop calls repeatedly. In follow mode the dog alternates between Player and PlayerBack
 * and scales its speed by distance. In attack mode, arriving at the target starts a chain of
 * Invokes: AttackFunc, then KillEnemy. KillEnemy clears the shared DogSigth state and returns the
 * dog to following. When the player's health bar empties, the dog plays its death clip once and
 * loses its Animation and CharacterStats components.
 */
using UnityEngine;

public class DogScript : MonoBehaviour
{
    UnityEngine.AI.NavMeshAgent agent;
    public GameObject Target;
    public GameObject Player;
    public GameObject PlayerBack;
    public bool AttackMode;
    public float AgentrotSpeed;
    /// <summary>
    /// Captured in AwakeInit, shrunk to 1.5 while chasing, and restored in KillEnemy.
    /// </summary>
    float DefaultStoppingDistance;
    public static DogScript Instance;
    public bool TargetToPlayer;
    /// <summary>
    /// Base for every follow-speed multiplier below.
    /// </summary>
    float DefaultSpeed;
    float distance;
    /// <summary>
    /// The two sound flags make the bark and bite play once per attack, and KillEnemy resets both.
    /// </summary>
    bool OnlyOnceSound = true; 
    bool OnlyOnceSound2 = true; 
    public float AttackRunSpeed=4.5f;
    bool OnlyOnceAttackFunc = true;
    bool OnlyOnceDieAnimation = true;
    public void AwakeInit()
    {
        Instance = this;
        Target = Player;
        agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        DefaultSpeed = agent.speed;
        DefaultStoppingDistance = agent.stoppingDistance;
        // The agent stays off until the first Tick turns it on.
        agent.enabled = false;
    }

    void Start ()
    {
        // Detaching from the parent lets the dog move in world space, not with whatever spawned
        // it.
        transform.parent = null;
    }
    public void Tick()
    {
        agent.enabled = true;
        // An empty health-bar fill is treated as player death and sends control to the death
        // branch.
        if (PlayerControl.Instance.GetComponent<PlayerHealth>().HealthBar.fillAmount > 0)
        {
			
			if (Target) {
				// The dog turns toward the previous destination before the new one is set.
				InstantlyTurn (agent.destination);
				agent.SetDestination (Target.transform.position);
			}
			
			if (!AttackMode) {
				{
					if (pathComplete ()) {
						// On arrival, the targets alternate: reaching PlayerBack switches back to
						// Player, and reaching Player switches to PlayerBack only when the dog
						// stands in front of it.
						if (Target == PlayerBack) {
							Target = Player;
						} else {
							Vector3 dirToPlayer = transform.position - Target.transform.position;
							Vector3 forward = Target.transform.TransformDirection (Vector3.forward);
							// dirToPlayer actually points from the target to the dog. With the
							// target facing +z and the dog 2 units ahead at +z, dot is 2, which is
							// positive, so the dog moves behind.
							float dot = Vector3.Dot (forward, dirToPlayer);
							if (dot > 0) {
								Target = PlayerBack;
							}
						}
						GetComponent<Animation>().CrossFade ("Idled");
						if (TargetToPlayer) {
							TargetToPlayer = false;
						}
					} 
					else {
						// Distance of 7 units or more means the dog has fallen behind. With
						// DefaultSpeed 3.5, it runs at 21 (×6) when the player runs, or walks at
						// 14 (×4). Closer than 7, the speeds are 7 (×2) and 3.5. While returning
						// from an attack (TargetToPlayer), the speed is fixed at ×2.
						distance = Vector3.Distance (transform.position, PlayerControl.Instance.transform.position);
						if (StateManager.Instance.Run || TargetToPlayer) {
							if (!TargetToPlayer) {
								if (distance >= 7) {
									agent.speed = DefaultSpeed * 6;
								} else {
									agent.speed = DefaultSpeed * 2;
								}
							} else {
								agent.speed = DefaultSpeed*2;
							}
							GetComponent<Animation>().CrossFade ("Run");
						} else {
							if (distance >= 7) {
								agent.speed = DefaultSpeed * 4;
							} else {
								agent.speed = DefaultSpeed;
							}
							GetComponent<Animation>().CrossFade ("Walk");
						}
					}
					
	            
				} 
						
			} else {
				{
					if (pathComplete ()) {
						// At the enemy, the dog disables its collider, marks it as bitten, puts
						// its AI on alert and plays the bite animation on it every tick.
						if (Target != null) {
							Target.GetComponent<CapsuleCollider>().enabled = false;
							Target.GetComponent<CharacterStats>().DogAttacking=true;
							Target.GetComponent<EnemyAI>().aiStates = EnemyAI.AIstates.alert;
							if (OnlyOnceAttackFunc) {
								GetComponent<Animation>().CrossFade ("Attack");
							}
							if(OnlyOnceSound2)
							{
								SoundEffectsHelper.Instance.EnemyDogBiteSoundEffect();
								OnlyOnceSound2=false;
							}
							Target.GetComponent<Animator> ().Play ("DogBite");
							// OnlyOnceAttackFunc keeps later ticks from scheduling AttackFunc
							// again while the Attack clip plays.
							if (GetComponent<Animation>().IsPlaying("Attack") && OnlyOnceAttackFunc) {
								Invoke ("AttackFunc", GetComponent<Animation>().GetClip("Attack").length);
								OnlyOnceAttackFunc = false;
							}
						}
						TargetToPlayer = true;
					} else {
						if (Target) {
							
							agent.speed = AttackRunSpeed;
							TargetToPlayer = true;
							agent.stoppingDistance = 1.5f;

							// Within 7 units the dog barks once, and the enemy retargets the dog
							// and alerts allies within 50 units.
							if(Vector3.Distance (transform.position, Target.transform.position)<7)
							{
								if(OnlyOnceSound)
								{
									SoundEffectsHelper.Instance.DogBarkSoundEffect();
									OnlyOnceSound=false;
								}
								Target.GetComponent<EnemyAI>().target=transform.GetComponent<CharacterStats>();
								Target.GetComponent<EnemyAI>().GetComponent<AlliesBehavior>().AlertEveryoneInsideRange(50);
							}
							// Re-armed while still closing in, so a fresh arrival can schedule the
							// attack chain.
							OnlyOnceAttackFunc=true;
							GetComponent<Animation>().CrossFade ("Run");
						} else {
							// A destroyed target sends the dog back to following the player.
							TargetToPlayer = true;
							AttackMode = false;
							Target = Player;
						}
					}
	            
				}
			}
        }
        else
        {
            // Death Animation
            if (OnlyOnceDieAnimation)
            {
                // The flag keeps later ticks from restarting the death clip, and DisableObj runs
                // once it has finished.
                GetComponent<Animation>().Play("Death01");
                Invoke("DisableObj", GetComponent<Animation>().GetClip("Death01").length);
                OnlyOnceDieAnimation = false;
            }
        }
    }
    void DisableObj()
    {
        Destroy(GetComponent<Animation>());
        Destroy(GetComponent<CharacterStats>());
    }

    /// <summary>
    /// Closer than 0.1 units, the direction is too short to be worth aiming at, so the turn is
    /// skipped. Otherwise the dog rotates a fraction of the way each call: 0.02 s × AgentrotSpeed
    /// 10 is 0.2.
    /// </summary>
    void InstantlyTurn(Vector3 destination)
    {
        if((destination - transform.position).magnitude < 0.1f)
            return;
        Vector3 offset = (destination - transform.position).normalized;
        Quaternion rotation = UnityEngine.Quaternion.LookRotation(offset);
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime *AgentrotSpeed);
    }
    void AttackFunc()
    {
        GetComponent<Animation>().CrossFade("Attack Jump");
        // When Attack Jump has played through, KillEnemy finishes the chain.
        Invoke("KillEnemy", GetComponent<Animation>().GetClip("Attack Jump").length);
    }
    void KillEnemy()
    {
        if (Target)
        {
            // Drops the player's auto-aim lock if it is on the enemy being killed.
            if (PlayerAutoTargetSight.Instance.gameObject.activeInHierarchy)
            {
                if (PlayerAutoTargetSight.Instance.AutoTargetObj == Target.transform.gameObject)
                {
                    PlayerAutoTargetSight.Instance.DisableAutoTarget();
                }
            }
            if (Target.transform.GetComponent<CharacterStats>().MainObjective)
            {
                Target.transform.GetComponentInChildren<PointCollision>().BulletHitObjective();
                
            }
            Target.GetComponent<bl_MiniMapItem>().DestroyItem(true);
            if (Target.GetComponent<CharacterStats>())
            {
                Target.GetComponent<CharacterStats>().health = 0;
            }
            // Removing the enemy from the static list keeps DogSigth from offering it again, and
            // the attack button is hidden once no tracked enemies remain.
            DogSigth.trackingTargets.Remove(Target.GetComponent<CharacterStats>());
            DogSigth.Instance.DogTarget = null;
            if (DogSigth.trackingTargets.Count <= 0)
            {
                DogSigth.Instance.DogAttackButton.gameObject.SetActive(false);
            }
            // Undoes the 1.5 stopping distance used while chasing.
            agent.stoppingDistance = DefaultStoppingDistance;
            if (Target.GetComponent<Animator>())
            {
                Target.GetComponent<Animator>().SetBool("Dead", true);

            }
            // In kill-all mode, each kill lowers the counter and updates the label, and reaching 0
            // or below opens the objective panel.
            if (EnemyCount.Instance != null)
            {
                if (EnemyCount.Instance.KillAllEnemies)
                {
                    EnemyCount.Instance.Counter--;
                    if (EnemyCount.Instance.EnemyLeft)
                    {
                        EnemyCount.Instance.EnemyLeft.text = EnemyCount.Instance.Counter.ToString();
                    }
                    if (EnemyCount.Instance.Counter <= 0)
                    {
                        EnemyCount.Instance.ActiveObjectivePanel();
                    }
                }
            }
            // Returns the dog to following the player and re-arms the one-shot sounds for the next
            // attack.
            AttackMode = false;
            Target = Player;
            OnlyOnceSound=true;
            OnlyOnceSound2 = true;
        }
    }
    /// <summary>
    /// Arrival means being within the stopping distance and either having no path or having zero
    /// velocity.
    /// </summary>
    bool pathComplete()
    {
        if (Vector3.Distance(agent.destination, agent.transform.position) <= agent.stoppingDistance)
        {
            if (!agent.hasPath || agent.velocity.sqrMagnitude == 0f)
            {
                return true;
            }
        }
        return false;
    }
    

}
