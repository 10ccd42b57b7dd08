/*
 * Handles one objective point in a chain of points listed by a PointsCollection two levels up.
 * Each player touch or BulletHitObjective call advances the static PointsCollection.Index shared
 * by all points. It then activates the next point, plants a bomb after a pickup animation, frees
 * hostages, or ends the level. Completion shows the objective panel, which is the grandparent of
 * Objective_Which_Is_Completed, and schedules its hiding. On the last step it also schedules
 * LevelComplete, which freezes time. Delayed steps run through Invoke, so ForRef and TempRunSpeed
 * must be set before their timers fire.
 */
using UnityEngine;

public class PointCollision : MonoBehaviour
{
	public GameObject Objective_Which_Is_Completed;
	public GameObject MapIcon;
	public GameObject Bomb;
	public GameObject ForKillingMajor_RefofParent;
	public GameObject[] Hostage;

	public static PointCollision Instance;
	private GameObject ForRef;
	public static GameObject NextObj;

	private float TempRunSpeed;
	private float TempWalkSpeed;


	void Start()
	{
		// Each point that starts overwrites this, so the last one started is the one kept.
		Instance = this;
	}

	void OnTriggerEnter(Collider col)
	{
		// Only colliders tagged Player advance the chain, and other objects entering the trigger
		// are ignored.
		if(col.gameObject.tag == "Player")
		{
			MainFunctionality(col.gameObject);
			
		}
	}


	/// <summary>
	/// In the shooting case the chain is read from ForKillingMajor_RefofParent's PointsCollection,
	/// not this object's grandparent. Auto-targeting is dropped if it is locked on that parent.
	/// </summary>
	public void BulletHitObjective()
	{
		MapIcon.transform.GetChild(0).GetComponent<bl_MiniMapItem>().DestroyItem(true);

		// Incremented before the bounds check: with three Points and Index 0 this activates
		// Points[1], and at Index 3 nothing further is activated.
		PointsCollection.Index ++;
		if(ForKillingMajor_RefofParent.transform.childCount > 0) 
		{
			if(PlayerAutoTargetSight.Instance.gameObject.activeInHierarchy && PlayerAutoTargetSight.Instance.AutoTargetObj == ForKillingMajor_RefofParent.transform.gameObject)
			{
				PlayerAutoTargetSight.Instance.DisableAutoTarget();
			}
			if(PointsCollection.Index < ForKillingMajor_RefofParent.transform.GetComponent<PointsCollection>().Points.Length)
			{
				ForKillingMajor_RefofParent.transform.GetComponent<PointsCollection>().Points[PointsCollection.Index].gameObject.SetActive(true);
				PointsCollection.Object = ForKillingMajor_RefofParent.transform.GetComponent<PointsCollection>().Points[PointsCollection.Index];
			}
		}
		
		Objective_Which_Is_Completed.transform.parent.parent.gameObject.SetActive(true);
		Objective_Which_Is_Completed.transform.GetChild(0).gameObject.SetActive(true);
		print("OBJECTIVE COMPLETED MAJOR KILLED");
		// Removes the marker particle effects on this object and its first child, then raises
		// Brake.
		Destroy(GetComponent<ParticleSystem>());
				if(transform.GetChild(0).GetComponent<ParticleSystem>())
					Destroy(transform.GetChild(0).GetComponent<ParticleSystem>());
				
				PointsCollection.Brake = true;
		
		 Invoke("Disable_Obj_Panel", 2 );
	}


	public void MainFunctionality(GameObject col)
	{
		// Example: with three Points, Index 0 becomes 1, which passes the check below and targets
		// Points[1]; the third touch makes Index 3 and falls to the hostage or final branch.
		PointsCollection.Index ++;
		if(transform.parent.parent.GetComponent<PointsCollection>())
		{
			if(PointsCollection.Index < transform.parent.parent.GetComponent<PointsCollection>().Points.Length)
			{
				// When the grandparent has only one child, this point ends the level instead of
				// advancing.
				if(transform.parent.parent.childCount >1)
				{
					MapIcon.transform.GetChild(0).GetComponent<bl_MiniMapItem>().DestroyItem(true);

					NextObj= transform.parent.parent.GetComponent<PointsCollection>().Points[PointsCollection.Index];
					if(Bomb != null)
					{
						// Bomb path: the player is frozen, with the old speed saved in
						// TempRunSpeed, and plays the plant animation. Speed returns at 1.5 s and
						// the bomb appears at 1.8 s.
						Invoke("ActiveBomb", 1.8f );
						TempRunSpeed = PlayerControl.Instance.speed ;
						PlayerControl.Instance.speed = 0;
						col.gameObject.GetComponent<CharacterAudioManager>().RunSoundFoot = false;
						PickUpAnimation(col.gameObject);

						print("ACTIVE BOMB");

					}
					else
					{
						print("Book");
						if(NextObj)
						{
							NextObj.gameObject.SetActive(true);
							PointsCollection.Object = NextObj;
						}
						SoundEffectsHelper.Instance.HealthPickupSoundEffect();
					}
				}
				else
				{
					
					Objective_Which_Is_Completed.transform.parent.parent.gameObject.SetActive(true);
					Objective_Which_Is_Completed.transform.GetChild(0).gameObject.SetActive(true);
					
					
					 Invoke("Disable_Obj_Panel", 1 );
					 Invoke("LevelComplete", 2 );
					
					PointsCollection.Brake = true;

					gameObject.SetActive(false);

					
				}
				
				// Every branch that advances hides this point so it cannot be triggered again.
				gameObject.SetActive(false);
			}
			else
			{
			
				// Past the end of the chain with hostages assigned, the hostages are unparented
				// and blended to an idle animation, and the panel's second child is shown instead
				// of its first.
				if(Hostage.Length > 0 && Hostage[0].gameObject != null)
				{
					MapIcon.transform.GetChild(0).GetComponent<bl_MiniMapItem>().DestroyItem(true);

					Invoke("Disable_Obj_Panel", 2 );
					
					Objective_Which_Is_Completed.transform.parent.parent.gameObject.SetActive(true);
					Objective_Which_Is_Completed.transform.GetChild(1).gameObject.SetActive(true);
					
					
					
					for(int Index=0; Index < Hostage.Length; Index ++)
					{
						
						Hostage[Index].GetComponent<Animation>().Blend("breathing_idle",0.5f);
						Hostage[Index].transform.parent = null;
					}

					
					// A panel group with exactly two children also ends the level here.
					if(Objective_Which_Is_Completed.transform.parent.transform.childCount == 2)
					{
						 Invoke("Disable_Obj_Panel", 1 );
						 Invoke("LevelComplete", 2 );
					}

					if(EnemyCount.Instance != null)
					{
						EnemyCount.Instance.LevelCompleteOrNot();
					}
					gameObject.SetActive(false);
				}
				else
				{

					Objective_Which_Is_Completed.transform.parent.parent.gameObject.SetActive(true);
					Objective_Which_Is_Completed.transform.GetChild(0).gameObject.SetActive(true);
					
					
					 Invoke("Disable_Obj_Panel", 1 );
					 Invoke("LevelComplete", 2 );
					
					PointsCollection.Brake = true;

					

					gameObject.SetActive(false);
				}
			}
			
		}

	}
	
	private void ReturnToPreviousAnimation()
	{
		// Runs 1.5 s after PickUpAnimation and depends on the ForRef it set.
		PlayerControl.Instance.speed = TempRunSpeed;
		ForRef.GetComponent<CharacterAudioManager>().RunSoundFoot =true;
	}

	private void PickUpAnimation(GameObject col)
	{

		col.transform.GetComponent<Animator>().Play("PlantBomb");
		ForRef = col;
		  Invoke("ReturnToPreviousAnimation", 1.5f);

	}
	private void Disable_Obj_Panel()
	{
		print("DEACTIVE PANEL");
		Objective_Which_Is_Completed.transform.parent.parent.gameObject.SetActive(false);
	}
	
	private void LevelComplete()
	{
		GameOverAndCompleteHandler.Instance.GameCompleteFunc();
		
		Time.timeScale = 0;
	}

	private void ActiveBomb()
	{
		Bomb.transform.parent = null;
		// Uses the player's right-hand x and z but keeps the bomb's own height, then shows the
		// blast button.
		Bomb.transform.position = new Vector3(PlayerControl.Instance.RightHandPos.transform.position.x,Bomb.transform.position.y,
		                                      PlayerControl.Instance.RightHandPos.transform.position.z);
		ButtonController.Instance.BombBlastButtonObj.gameObject.SetActive(true);
		Bomb.gameObject.SetActive(true);

	}
}
