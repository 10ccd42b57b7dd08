/*
 * Steers a rocket toward the point 100 units ahead of the screen centre, removes it after 8
 * seconds, and resolves what it hits. Collisions and triggers are split by tag and layer: most
 * surfaces set off an area blast through KillAtRange, layer 17 colliders destroy their parent tank
 * and update the enemy counters, and Flak88 or layer 18 targets are destroyed in place.
 * KillAtRange first alerts nearby characters and turrets. It then kills layer 15 characters within
 * 20 units, ragdolls others in range, and finally destroys the rocket. OnlyOnceSound gates
 * PlaySound so the blast sound plays once until BoolTrue resets it.
 */
using UnityEngine;

public class RocketLauncher : MonoBehaviour
{
	/// <summary>
	/// Clip placed on this object's AudioSource when a trigger hit destroys a layer 17 tank or a
	/// layer 18 model.
	/// </summary>
	public AudioClip TankExplosion;

	/// <summary>
	/// True while PlaySound may still play the blast; PlaySound clears it and BoolTrue sets it
	/// back.
	/// </summary>
	bool OnlyOnceSound = true;

	void Start()
	{
		// Viewport (0.5, 0.5) is the screen centre and z is the distance from the camera, so the
		// rocket faces the point 100 units straight ahead of the view.
		transform.LookAt(Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 100.0f)));

		// Removes the rocket after 8 seconds if nothing it hits destroys it first.
		Destroy(gameObject, 8);		


	}

	void Update()
	{
		// Re-aims every frame so the rocket keeps following wherever the camera points.
		transform.LookAt(Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 100.0f)));
	}


	void OnCollisionEnter(Collision col)
	{
		// A hit that is not tagged Tank and not on layer 0 or 11 sets off the area blast. The
		// later branches are else-ifs, so they run only when this test fails: the layer 17 branch
		// needs a Tank tag, and the Flak88 branch needs layer 0 or 11.
		if (col.gameObject.tag != "Tank" && col.gameObject.layer != 11 && col.gameObject.layer != 0)
		{
			PlaySound();
			KillAtRange(gameObject);
		}

		else if (col.gameObject.layer == 17)
		{
			print(col.gameObject.layer + " + " + col.gameObject.name);
			// The tank's health bar sits on the hit collider's parent. It is forced to zero, so
			// the check below passes and one hit kills.
			if (col.transform.parent.GetComponent<EnemyHealth>().HealthBar.fillAmount != 0)
			{
				col.transform.parent.GetComponent<EnemyHealth>().HealthBar.fillAmount = 0;
			}
			if (col.transform.parent.GetComponent<EnemyHealth>().HealthBar.fillAmount <= 0)
			{
				if (EnemyCount1.Instance != null && EnemyCount1.Instance.KillAllEnemies)
				{

					// Counts down the kill-all objective, mirrors the count in the EnemyLeft text,
					// and opens the objective panel once it reaches zero or below.
					EnemyCount1.Instance.Counter -= 1;
					
					if (EnemyCount1.Instance.EnemyLeft)
					{
						
						EnemyCount1.Instance.EnemyLeft.text = EnemyCount1.Instance.Counter.ToString();
					}
					if (EnemyCount1.Instance.Counter <= 0) EnemyCount1.Instance.ActiveObjectivePanel();
					
				}

				if (EnemyTankCount.Instance != null)
				{
					EnemyTankCount.TankCount--;
					EnemyTankCount.Instance.UpdateTankCount();
				}
				SoundEffectsHelper.Instance.RPGBlastEffect();

				// Order is tank effect, minimap marker, the parent object, then the rocket.
				// Destroy takes effect at the end of the frame, so the parent is still readable in
				// these calls.
				col.transform.parent.GetComponent<DestroyTank>().DestroyedTank();
				col.transform.parent.GetComponent<bl_MiniMapItem>().DestroyItem(true);
				Destroy(col.transform.parent.gameObject);
				Destroy(gameObject);
			}
		}
		else if (col.gameObject.tag == "Flak88")
			{
				if (EnemyCount1.Instance != null && EnemyCount1.Instance.KillAllEnemies)
				{

					EnemyCount1.Instance.Counter -= 1;
					
					if (EnemyCount1.Instance.EnemyLeft)
					{
						
						EnemyCount1.Instance.EnemyLeft.text = EnemyCount1.Instance.Counter.ToString();
					}

					if (EnemyCount1.Instance.Counter <= 0) EnemyCount1.Instance.ActiveObjectivePanel();
					
				}
			print("18");
			// The Turret component found in the children is removed, but the object itself is not
			// destroyed here.
			col.gameObject.GetComponent<DestroyTank>().DestroyedTank();	
			if(col.gameObject.GetComponentInChildren<Turret>())
				{
					Destroy(col.gameObject.GetComponentInChildren<Turret>());
				}
			SoundEffectsHelper.Instance.RPGBlastEffect();
			
			// Alerts layer 15 characters with AlliesBehavior within 60 units of the rocket, each
			// spreading the alert over 20 units toward the player.
			Collider[] colliders = Physics.OverlapSphere(transform.position, 60);
			for (int i = 0; i < colliders.Length; i++)
			{
				if (colliders[i].GetComponent<CharacterStats>() && colliders[i].transform.gameObject.layer == 15 && colliders[i].GetComponent<AlliesBehavior>())
				{
					colliders[i].GetComponent<AlliesBehavior>().AlertEveryoneInsideRangeTowardsPlayer(20, PlayerControl.Instance.GetComponent<CharacterStats>());
				}
			}

			Destroy(gameObject);
		}

	}

	void OnTriggerEnter(Collider col)
	{
		// Unlike OnCollisionEnter, the layer 17 test below is a separate if. A layer 17 trigger
		// not tagged Tank therefore runs both the area blast and the tank kill in the same call.
		if (col.gameObject.tag != "Tank" && col.gameObject.layer != 11 && col.gameObject.layer != 0)
		{
			PlaySound();
			KillAtRange(gameObject);
		}

		if (col.gameObject.layer == 17)
		{

			print(col.gameObject.layer + " + " + col.gameObject.name);



			if (col.transform.parent.GetComponent<EnemyHealth>().HealthBar.fillAmount != 0)
			{
				col.transform.parent.GetComponent<EnemyHealth>().HealthBar.fillAmount = 0;
			}


			if (col.transform.parent.GetComponent<EnemyHealth>().HealthBar.fillAmount <= 0)
			{
				if (EnemyCount1.Instance != null && EnemyCount1.Instance.KillAllEnemies)
				{

					EnemyCount1.Instance.Counter--;

					if (EnemyCount1.Instance.EnemyLeft)
					{

						EnemyCount1.Instance.EnemyLeft.text = EnemyCount1.Instance.Counter.ToString();
					}

					if (EnemyCount1.Instance.Counter <= 0) EnemyCount1.Instance.ActiveObjectivePanel();

				}

				if (EnemyTankCount.Instance != null)
				{
					EnemyTankCount.TankCount--;
					EnemyTankCount.Instance.UpdateTankCount();
				}
				// Trigger kills play TankExplosion on this object's AudioSource instead of the
				// shared RPG blast effect.
				GetComponent<AudioSource>().clip = TankExplosion;
				GetComponent<AudioSource>().Play();
				col.transform.parent.GetComponent<DestroyTank>().DestroyedTank();
				col.transform.parent.GetComponent<bl_MiniMapItem>().DestroyItem(true);
				Destroy(col.transform.parent.gameObject);
				Destroy(gameObject);
			}

		}

		else if (col.gameObject.layer == 18)
			{
				print("18");
				// Layer 18 models get their own destroy call and the explosion sound; this branch
				// does not destroy the rocket.
				col.gameObject.GetComponent<ModelDestroy>().DestroyModel();
				GetComponent<AudioSource>().clip = TankExplosion;
				GetComponent<AudioSource>().Play();
		}
	}

	/// <summary>
	/// The parameter only supplies the sphere centre. Since the rocket passes itself, the 20 unit
	/// radius is measured from the rocket.
	/// </summary>
	void KillAtRange(GameObject col)
	{
		SoundForAlertingOtherEnemies();
		WeaponEffects.Instance.ExplosionEffect(transform.position);
		Collider[] colliders = Physics.OverlapSphere(col.transform.position, 20);
		for (int i = 0; i < colliders.Length; i++)
		{
			// Layer 15 characters within 20 units are killed. Auto-aim and dog targeting drop
			// them, allies are alerted, health goes to -1, and their minimap marker is removed.
			if (colliders[i].GetComponent<CharacterStats>())
				if (colliders[i].transform.gameObject.layer == 15)
				{					
					if (PlayerAutoTargetSight.Instance.gameObject.activeInHierarchy &&PlayerAutoTargetSight.Instance.AutoTargetObj == colliders[i].transform.gameObject)PlayerAutoTargetSight.Instance.DisableAutoTarget();
					RemoveFromDogSigth(colliders[i].transform.gameObject);
					if (colliders[i].GetComponent<AlliesBehavior>())
					{
						colliders[i].GetComponent<AlliesBehavior>().AlertEveryoneInsideRangeTowardsPlayer(20, PlayerControl.Instance.GetComponent<CharacterStats>());
					}
					colliders[i].GetComponent<CharacterStats>().health = -1;
					colliders[i].GetComponent<bl_MiniMapItem>().DestroyItem(true);
					// Counts down EnemyCount's kill-all objective the same way the tank branches
					// count down EnemyCount1.
					if (EnemyCount.Instance != null && EnemyCount.Instance.KillAllEnemies)
					{

						EnemyCount.Instance.Counter--;

						if (EnemyCount.Instance.EnemyLeft)
						{

							EnemyCount.Instance.EnemyLeft.text = EnemyCount.Instance.Counter.ToString();
						}

						if (EnemyCount.Instance.Counter <= 0) EnemyCount.Instance.ActiveObjectivePanel();

					}
					colliders[i].transform.GetComponent<CharacterStats>().alert = true;
					colliders[i].transform.GetComponent<CharacterStats>().alertLevel = 100;
					if (colliders[i].transform.GetComponent<AlliesBehavior>())
					{
						colliders[i].transform.GetComponent<AlliesBehavior>().AlertEveryoneInsideRangeTowardsPlayer(40, PlayerControl.Instance.GetComponent<CharacterStats>());
					}
					if (colliders[i].transform.GetComponent<EnemyAI>())
					{
						// The EnemyAI gets this rocket's CharacterStats as its target before it
						// switches into chase.
						colliders[i].transform.GetComponent<EnemyAI>().target = transform.GetComponent<CharacterStats>();						
						colliders[i].transform.GetComponent<EnemyAI>().AI_State_Chase();
					}

					colliders[i].transform.GetComponent<bl_MiniMapItem>().DestroyItem(true);
				}
			// Any collider in range with RagdollEnable, whether or not it passed the test above,
			// loses the Turret on its grandparent. It then goes limp and is removed after 14
			// seconds.
			if (colliders[i].transform.GetComponent<RagdollEnable>())
			{
				Destroy(colliders[i].transform.parent.parent.GetComponent<Turret>());
				colliders[i].transform.GetComponent<RagdollEnable>().EnableRagdoll();
				Destroy(colliders[i].transform.gameObject, 14);
			}

			
		}

		// The rocket is destroyed after the sweep, at the end of the frame.
		Destroy(gameObject);
		Invoke("BoolTrue", 1);
	}

	void PlaySound()
	{
		if (OnlyOnceSound)
		{
			SoundEffectsHelper.Instance.RPGBlastEffect();
			OnlyOnceSound = false;
		}
	}
	/// <summary>
	/// Clears the character from DogScript's Target, DogSigth's DogTarget and the static
	/// trackingTargets list, wherever it is found.
	/// </summary>
	public void RemoveFromDogSigth(GameObject obj)
	{

		GameObject enemy = obj.transform.GetComponent<CharacterStats>().gameObject;
		if (enemy == DogScript.Instance.Target)
		{
			DogScript.Instance.Target = null;
		}
		if (enemy == DogSigth.Instance.DogTarget)
		{

			DogSigth.Instance.DogTarget = null;
		}

		if (DogSigth.trackingTargets.Contains(enemy.GetComponent<CharacterStats>()))
		{
			DogSigth.trackingTargets.Remove(enemy.GetComponent<CharacterStats>());
		}
	}
	void BoolTrue()
	{
		OnlyOnceSound = true;
	}

	void SoundForAlertingOtherEnemies()
	{
		// Within 50 units, characters with AlliesBehavior spread an alert over 20 units toward the
		// player. Objects without CharacterStats but with a Turret retarget to the player's
		// transform.
		Collider[] colliders = Physics.OverlapSphere(transform.position, 50);
		for (int i = 0; i < colliders.Length; i++)
		{
			if (colliders[i].gameObject.GetComponent<CharacterStats>() != null)
			{
				if (colliders[i].GetComponent<AlliesBehavior>())
				{
					colliders[i].GetComponent<AlliesBehavior>().AlertEveryoneInsideRangeTowardsPlayer(20, PlayerControl.Instance.GetComponent<CharacterStats>());
				}
			}
			else if (colliders[i].transform.GetComponent<Turret>())
			{
				colliders[i].transform.GetComponent<Turret>().target = PlayerControl.Instance.transform;
			}
		}
	}

}
