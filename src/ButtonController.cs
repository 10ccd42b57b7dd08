/*
 * Handles the player's on-screen buttons. Each public method is a button callback that changes
 * player, camera, weapon, time-scale or tutorial state through scene singletons reached by
 * Instance. Next, previous and pick-up weapon requests are only raised as static flags for other
 * code to read, while zoom, running, slow motion, jumping and getting up act at once. The private
 * Zoom and TimeSlow flags carry state between calls: JumpButton drops the zoom camera offset and
 * GetUpButton puts it back, and TimeButton toggles slow motion on and off. Many buttons also
 * advance a tutorial step when TutorialHandling exists and its matching flag is set.
 */
using UnityEngine;
using UnityEngine.UI;
using ControlFreak2;
using UnityEngine.Advertisements;
using CnControls;


public class ButtonController : MonoBehaviour {
    /// <summary>
    /// Static request flags raised by the weapon buttons. This class only ever sets them to true,
    /// apart from Awake, which resets all four to false.
    /// </summary>
    public static bool NextWeapon = false;
    public static bool PrevWeapon;
    public static bool Fire;
    public static bool PickUpWeapon;
    public Sprite DefaultTexture;
    public Sprite ClickTexture;
    public GameObject SettingSliderButton;
    public GameObject SettingPanel;
    public GameObject JumpButtonObj;
    public GameObject GetUpButtonObj;
    public GameObject TwoGunButtonObj;
    public GameObject CameraObj;
    public GameObject WatchAddButtonObj;
    public GameObject BombBlastButtonObj;
    public GameObject TimeButtonObj;
    public GameObject RunButtonObj;
    public GameObject CameraZoomCollider;
    public GameObject ZoomButtonObj;
    public GameObject AutoTargetHandling;
    /// <summary>
    /// Assigned in Awake and used by EndTimeSlowFunction, GetUpButton and TimeButton, so they act
    /// on the most recently awakened instance.
    /// </summary>
    public static ButtonController Instance;


    /// <summary>
    /// True between TimeSlowFunction and EndTimeSlowFunction. TimeButton reads it to decide whether
    /// a tap starts or ends slow motion.
    /// </summary>
    private bool TimeSlow;
    private bool BlendWalk;
    private bool BlendRun;

    /// <summary>
    /// True only while slow motion was started from TimeButton. In that case TimeSlowFunction also
    /// slows the animator, and GetUpButton leaves the slow motion running.
    /// </summary>
    public bool TImeSlowButtonPressed;

    public GameObject Dog;
    public GameObject[] Bombs;

    /// <summary>
    /// Zoom toggle state. It stays set through a jump so that GetUpButton can restore the zoomed
    /// camera offset.
    /// </summary>
    private bool Zoom;
    public Sprite Forword;
    public Sprite Back;
    public Sprite Left;
    public Sprite Right;
    public Sprite RunTexture;
    public Sprite WalkTexture;
    public Sprite ZoomIn;
    public Sprite ZoomOut;

    /// <summary>
    /// Clears the auto-target tracking list from the end, so each removal does not shift the
    /// indexes still to visit. It then drops the current target references and switches the
    /// auto-target handling object on, so handling begins with no tracked targets. JumpButton calls
    /// this.
    /// </summary>
    public void ActiveAutoTarget()
    {

        for (int i = PlayerAutoTargetSight.Instance.trackingTargets.Count - 1; i >= 0; i--)
        {
            PlayerAutoTargetSight.Instance.trackingTargets.Remove(PlayerAutoTargetSight.Instance.trackingTargets[i]);
        }
        PlayerAutoTargetSight.Instance.AutoTargetObj = null;
        PlayerAutoTargetSight.Instance.target = null;


        AutoTargetHandling.gameObject.SetActive(true);

    }

    /// <summary>
    /// Does the same clearing as ActiveAutoTarget, but first lets PlayerAutoTargetSight disable its
    /// own lock and at the end switches the handling object off. GetUpButton calls this.
    /// </summary>
    public void DeactiveAutoTarget()
    {
        PlayerAutoTargetSight.Instance.DisableAutoTarget();

        for (int i = PlayerAutoTargetSight.Instance.trackingTargets.Count - 1; i >= 0; i--)
        {
            PlayerAutoTargetSight.Instance.trackingTargets.Remove(PlayerAutoTargetSight.Instance.trackingTargets[i]);
        }
        PlayerAutoTargetSight.Instance.AutoTargetObj = null;
        PlayerAutoTargetSight.Instance.target = null;


        AutoTargetHandling.gameObject.SetActive(false);
    }

    /// <summary>
    /// Static fields keep their values across scene loads, so the weapon flags are reset here. The
    /// rewarded-ad button starts hidden.
    /// </summary>
    void Awake()
    {
        Instance = this;
        NextWeapon = false;
        PrevWeapon = false;
        Fire = false;
        PickUpWeapon = false;
        WatchAddButtonObj.gameObject.SetActive(false);
    }
    /// <summary>
    /// When the RemoveADDS preference is not 1, this tries the rewardedVideo placement, then any
    /// ready Unity Ads placement, then an AdMob interstitial, loading the next one after showing.
    /// In both branches ammo is refilled and the button hidden at once, without waiting for any ad
    /// to finish.
    /// </summary>
    public void WatchAddButton()
    {
        if (PlayerPrefs.GetInt("RemoveADDS") != 1)
        {
            if (Advertisement.IsReady("rewardedVideo"))
            {
                Advertisement.Show("rewardedVideo");
            }
            else if (Advertisement.IsReady())
            {
                Advertisement.Show();
            }
            else
            {
                AdmobAd.Instance().ShowInterstitialAd();
                AdmobAd.Instance().LoadInterstitialAd(true);
            }
            AmmoPickup();
            WatchAddButtonObj.gameObject.SetActive(false);
        }
        else
        {
            AmmoPickup();
            WatchAddButtonObj.gameObject.SetActive(false);
        }
    }
    public void ZoomButton()
    {
        if (TutorialHandling.Instance != null && TutorialHandling.Instance.ZoomIn == true)
        {
            TutorialHandling.Instance.ZoomIn = false;
            TutorialHandling.Instance.GameComplete = true;
            TutorialHandling.Instance.OnlyOnceTrue();
        }

        // Zoom toggles only while the player is not lying down; otherwise the tap does nothing.
        // Zooming in shifts the camera's parent 0.2 units along local x and shows the zoom
        // collider. Zooming out returns the parent to the origin.
        if (!StateManager.Instance.layingdown)
        {
            if (Zoom == false)
            {
                ZoomButtonObj.GetComponent<Image>().sprite = ZoomOut;
                CameraObj.transform.parent.transform.localPosition = new Vector3(0.2f, 0, 0);
                CameraZoomCollider.gameObject.SetActive(true);

                Zoom = true;
            }
            else
            {
                ZoomButtonObj.GetComponent<Image>().sprite = ZoomIn;
                CameraObj.transform.parent.transform.localPosition = Vector3.zero;
                CameraZoomCollider.gameObject.SetActive(false);

                Zoom = false;
            }
        }
    }
    /// <summary>
    /// Refills every available weapon, setting the clip to weaponStats.maxBullets and the reserve
    /// to maxAmmo. For example, maxBullets 30 and maxAmmo 120 ends with 30 in the clip and 120
    /// carried. The weapon with ID Bozoka instead gets exactly one round loaded and one carried,
    /// and its RPG model is shown again. The canvas bullet counters are refreshed once, after the
    /// loop.
    /// </summary>
    public void AmmoPickup()
    {
        for (int i = 0; i < WeaponManager.Instance.AvailableWeapons.Count; i++)
        {
            int BulletInClip = WeaponManager.Instance.AvailableWeapons[i].weaponStats.maxBullets;
            int TotalAmmo = WeaponManager.Instance.AvailableWeapons[i].maxAmmo;
            if (WeaponManager.Instance.AvailableWeapons[i].weaponID != "Bozoka")
            {
                WeaponManager.Instance.AvailableWeapons[i].weaponStats.curBullets = BulletInClip;
                WeaponManager.Instance.AvailableWeapons[i].carryingAmmo = TotalAmmo;
            }
            else if (WeaponManager.Instance.AvailableWeapons[i].weaponID == "Bozoka")
            {
                WeaponManager.Instance.AvailableWeapons[i].weaponStats.curBullets = 1;
                WeaponManager.Instance.AvailableWeapons[i].carryingAmmo = 1;

                HandleShooting.Instance.RPGModel.gameObject.SetActive(true);
            }
        }
        WeaponManager.Instance.UpdateCanvasBullets();
    }
    public void NextButton()
    {
        // Besides raising NextWeapon, this moves the tutorial from its weapon-change step to the
        // second shooting step.
        if (TutorialHandling.Instance != null && TutorialHandling.Instance.ChangeWeapon == true)
        {
            TutorialHandling.Instance.ChangeWeapon = false;
            TutorialHandling.Instance.ShootTheTarget2 = true;
            TutorialHandling.Instance.OnlyOnceTrue();
        }


        NextWeapon = true;


    }
    public void PreviousButton()
    {
        PrevWeapon = true;
    }
    public void PickUpWeaponButton()
    {
        PickUpWeapon = true;
    }

    /// <summary>
    /// Detonates each bomb that is active in the hierarchy in two passes around its position, then
    /// hides it. Inactive bombs are skipped. The blast button is hidden on every loop pass whatever
    /// the bomb's state.
    /// </summary>
    public void BlastBomb()
    {

        for (int i = 0; i < Bombs.Length; i++)
        {
            if (Bombs[i].gameObject.activeInHierarchy)
            {

                // First pass, radius 20, hits only colliders that have CharacterStats on layer 15.
                // Each one is released from the player's auto-target lock and from the dog's
                // targeting. Its allies within 20 are alerted towards the player, its health is
                // set to -1 and its minimap marker is removed.
                Collider[] cols = Physics.OverlapSphere(Bombs[i].transform.position, 20);
                foreach (Collider col in cols)
                {
                    if (col.GetComponent<CharacterStats>() && col.transform.gameObject.layer == 15)
                    {
                        if (PlayerAutoTargetSight.Instance.gameObject.activeInHierarchy) {
                            if (PlayerAutoTargetSight.Instance.AutoTargetObj == col.transform.gameObject)
                            {
                                PlayerAutoTargetSight.Instance.DisableAutoTarget();
                            }
                        }
                        RemoveFromDogSigth(col.transform.gameObject);
                        if (col.GetComponent<AlliesBehavior>())
                        {
                            col.GetComponent<AlliesBehavior>().AlertEveryoneInsideRangeTowardsPlayer(20, PlayerControl.Instance.GetComponent<CharacterStats>());

                        }
                        col.GetComponent<CharacterStats>().health = -1;
                        col.GetComponent<bl_MiniMapItem>().DestroyItem(true);

                        // In kill-all mode each hit collider lowers the remaining-enemy counter.
                        // For example, Counter 3 with two hits ends at 1. Reaching 0 or below
                        // opens the objective panel.
                        if (EnemyCount.Instance != null)
                        {
                            if (EnemyCount.Instance.KillAllEnemies == true)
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

                    }
                }

                // Second pass, radius 5. The else-if chain applies only the first match per
                // collider, in this order: player (health bar emptied, Died called), any
                // CharacterStats (allies alerted within 40, health -1), ModelDestroy, DestroyTank
                // (plus a child ragdoll if present), then a bare RagdollEnable. Layer-15 enemies
                // here were already counted by the wider pass.
                Collider[] colliders = Physics.OverlapSphere(Bombs[i].transform.position, 5);
                foreach (Collider col in colliders)
                {
                    if (col.GetComponent<PlayerHealth>())
                    {
                        col.GetComponent<PlayerHealth>().HealthBar.fillAmount = 0;
                        col.GetComponent<PlayerHealth>().Died();
                    }
                    else if (col.GetComponent<CharacterStats>())
                    {
                        if (col.GetComponent<AlliesBehavior>())
                        {
                            col.GetComponent<AlliesBehavior>().AlertEveryoneInsideRangeTowardsPlayer(40, PlayerControl.Instance.GetComponent<CharacterStats>());

                        }
                        col.GetComponent<CharacterStats>().health = -1;
                    }
                    else if (col.GetComponent<ModelDestroy>())
                    {
                        col.GetComponent<ModelDestroy>().DestroyModel();
                    }
                    else if (col.GetComponent<DestroyTank>())
                    {
                        col.GetComponent<DestroyTank>().DestroyedTank();
                        if (col.GetComponentInChildren<RagdollEnable>())
                        {
                            col.GetComponentInChildren<RagdollEnable>().EnableRagdoll();
                        }
                    }
                    else if (col.GetComponent<RagdollEnable>())
                    {
                        col.GetComponent<RagdollEnable>().EnableRagdoll();
                    }
                }
                
                // After the bomb is hidden, the next point object, if any, is shown and made
                // current in PointsCollection. The explosion still uses the bomb's position, which
                // deactivation leaves unchanged.
                Bombs[i].gameObject.SetActive(false);
                if (PointCollision.NextObj)
                {
                    PointCollision.NextObj.gameObject.SetActive(true);
                    PointsCollection.Object = PointCollision.NextObj;
                }
                WeaponEffects.Instance.ExplosionEffect(Bombs[i].transform.position);
               
            }
            BombBlastButtonObj.gameObject.SetActive(false);
           
        }
    }
    /// <summary>
    /// Takes the GameObject holding obj's CharacterStats and clears it from DogScript's target,
    /// DogSigth's current target and DogSigth's static tracking list, so the dog drops it.
    /// BlastBomb calls this for each enemy it kills.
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
    /// <summary>
    /// Opens or closes the settings panel according to the button's current sprite. DefaultTexture
    /// plays SettingOn, and any other sprite plays SettingOf. The button is blanked (sprite null,
    /// alpha 0), and one second later a helper restores full alpha with the other sprite. A tap
    /// during that second sees the null sprite and so takes the closing branch.
    /// </summary>
    public void SettingSlider()
    {
        print("INS");
        if (SettingSliderButton.GetComponent<Image>().sprite == DefaultTexture)
        {
            SettingSliderButton.GetComponent<Image>().sprite = null;
            Color TempAlpha = SettingSliderButton.GetComponent<Image>().color;
            TempAlpha.a = 0f;
            SettingSliderButton.GetComponent<Image>().color = TempAlpha;
            Invoke("ClickTextureFunc", 1);
            SettingPanel.GetComponent<Animation>().Play("SettingOn");
        }

        else
        {
            SettingSliderButton.GetComponent<Image>().sprite = null;
            Color TempAlpha = SettingSliderButton.GetComponent<Image>().color;
            TempAlpha.a = 0f;
            SettingSliderButton.GetComponent<Image>().color = TempAlpha;
            Invoke("DefaultTextureFunc", 1);
            SettingPanel.GetComponent<Animation>().Play("SettingOf");
        }
    }
    /// <summary>
    /// Invoked one second after opening. Restores the button with ClickTexture, so the next tap
    /// takes the closing branch.
    /// </summary>
    void ClickTextureFunc()
    {
        Color TempAlpha1 = SettingSliderButton.GetComponent<Image>().color;
        TempAlpha1.a = 1f;
        SettingSliderButton.GetComponent<Image>().color = TempAlpha1;
        SettingSliderButton.GetComponent<Image>().sprite = ClickTexture;
    }
    /// <summary>
    /// Invoked one second after closing. Restores DefaultTexture, so the next tap opens the panel
    /// again.
    /// </summary>
    void DefaultTextureFunc()
    {
        Color TempAlpha1 = SettingSliderButton.GetComponent<Image>().color;
        TempAlpha1.a = 1f;
        SettingSliderButton.GetComponent<Image>().color = TempAlpha1;
        SettingSliderButton.GetComponent<Image>().sprite = DefaultTexture;
    }
    public void RestartButton()
    {

    }
    /// <summary>
    /// Acts only while the animator's OnGround bool is true. It starts auto-targeting and removes
    /// any zoom camera offset, keeping Zoom set so that GetUpButton can restore it. It also sets
    /// the player's rigidbody mass to 1, disables the dog's capsule collider, hides the jump
    /// button, and flags the jump in StateManager before resetting the animation pose.
    /// </summary>
    public void JumpButton()
    {

        if (AnimationControl.Instance.anim.GetBool("OnGround"))
        {

            ActiveAutoTarget();


            if (Zoom)
            {
                CameraObj.transform.parent.transform.localPosition = Vector3.zero;
                CameraZoomCollider.gameObject.SetActive(false);
            }


            if (TutorialHandling.Instance != null && TutorialHandling.Instance.JumpButton == true)
            {
                TutorialHandling.Instance.JumpButton = false;
                TutorialHandling.Instance.GetUpButton = true;
                TutorialHandling.Instance.OnlyOnceTrue();
            }
            PlayerControl.Instance.GetComponent<Rigidbody>().mass = 1;
            print("JumpActive");
            if (Dog)
            {
                Dog.GetComponent<CapsuleCollider>().enabled = false;
            }
            JumpButtonObj.SetActive(false);
            StateManager.Instance.prepareToJump = true;

            AnimationControl.Instance.NormalPosition();
        }

    }
    public void TimeButton()
    {
        // Remaining slow-motion charges exist only as the number text on the button's first child
        // and are parsed on every tap. int.Parse throws if that text is not an integer.
        int charges = int.Parse(TimeButtonObj.transform.GetChild(0).GetComponent<Text>().text);
        // With charges left, a tap either starts slow motion and spends one (3 becomes 2) or, if
        // slow motion is already running, ends it without spending. With 0 charges, a tap can only
        // end running slow motion, refilling the second child's fill image.
        if (charges > 0)
        {
            if (!TimeSlow)
            {
                if (TutorialHandling.Instance != null && TutorialHandling.Instance.SlowMotion == true)
                {
                    TutorialHandling.Instance.SlowMotion = false;
                    TutorialHandling.Instance.Run = true;
                    TutorialHandling.Instance.OnlyOnceTrue();
                }

                charges -= 1;
                TimeButtonObj.transform.GetChild(0).GetComponent<Text>().text = charges.ToString();
                TImeSlowButtonPressed = true;
                TimeSlowFunction();
            }
            else
            {
                TImeSlowButtonPressed = false;
                EndTimeSlowFunction();
            }
        }
        else if (TimeSlow)
        {
            Instance.TimeButtonObj.transform.GetChild(1).GetComponent<Image>().fillAmount = 1;
            TImeSlowButtonPressed = false;
            EndTimeSlowFunction();
        }
    }
    /// <summary>
    /// Both branches set timeScale to 0.3. The animator speed also drops to 0.3 only when the
    /// button started the slow motion; otherwise the animator keeps its own speed under the scaled
    /// time.
    /// </summary>
    public void TimeSlowFunction()
    {
        CameraObj.GetComponent<CameraFilterPack_Blur_Bloom>().enabled = true;
        SlowMotionSoundEffect.Instance.SlowStart();
        if (TImeSlowButtonPressed)
        {
            Time.timeScale = 0.3f;
            AnimationControl.Instance.anim.speed = 0.3f;
        }
        else
        {
            Time.timeScale = 0.3f;
        }
        TimeSlow = true;
        GettingAllTheAudioclips.Instance.EffectSound();
    }
    /// <summary>
    /// Undoes TimeSlowFunction. It resets the second child's fill image to 1 and hides it, removes
    /// the blur, ends the sound, and restores timeScale and animator speed to 1.
    /// </summary>
    public void EndTimeSlowFunction()
    {
        Instance.TimeButtonObj.transform.GetChild(1).GetComponent<Image>().fillAmount = 1;
        Instance.TimeButtonObj.transform.GetChild(1).gameObject.SetActive(false);

        CameraObj.GetComponent<CameraFilterPack_Blur_Bloom>().enabled = false;
        SlowMotionSoundEffect.Instance.SlowEnd();
        Time.timeScale = 1;
        AnimationControl.Instance.anim.speed = 1;
        TimeSlow = false;
        GettingAllTheAudioclips.Instance.EffectSound();
    }

    /// <summary>
    /// Reads StateManager.Run before anything changes it. Walking switches to running (speed 0.2,
    /// WalkTexture icon), and running switches to walking (speed 0.1, RunTexture icon). BlendWalk
    /// then picks RunToWalk or WalkToRun, which brings the animator's Run float and
    /// StateManager.Run into line.
    /// </summary>
    public void RunButton()
    {
        if (!StateManager.Instance.Run)
        {
            if (TutorialHandling.Instance != null && TutorialHandling.Instance.Run == true)
            {
                TutorialHandling.Instance.Run = false;
                TutorialHandling.Instance.ZoomIn = true;
                TutorialHandling.Instance.OnlyOnceTrue();
            }
            RunButtonObj.GetComponent<Image>().sprite = WalkTexture;
            PlayerControl.Instance.speed = 0.2f;
            BlendRun = true;
            BlendWalk = false;
        }
        else
        {
            RunButtonObj.GetComponent<Image>().sprite = RunTexture;
            PlayerControl.Instance.speed = 0.1f;
            BlendWalk = true;
            BlendRun = false;
        }
        if (BlendWalk)
        {
            RunToWalk();
        }
        else
        {
            WalkToRun();
        }
    }
    /// <summary>
    /// Toggles the left-hand weapon through the static IK_Handler_Player.TwoHandedWeapon flag,
    /// showing or hiding the current weapon's twoHandedWeapon model when it has one. The pistol
    /// equip or unequip animation plays on animator layer 3 at full weight only when the player is
    /// not lying down. Equipping also resets the IK aim weight to 0.
    /// </summary>
    public void SecondGunButton()
    {
        if (TutorialHandling.Instance != null && TutorialHandling.Instance.TwoGunAndFire == true)
        {
            TutorialHandling.Instance.ShootTheTarget2 = true;
            TutorialHandling.Instance.TwoGunAndFire = false;
            TutorialHandling.Instance.OnlyOnceTrue();
        }
        if (IK_Handler_Player.TwoHandedWeapon)
        {
            IK_Handler_Player.TwoHandedWeapon = false;
            if (WeaponManager.Instance.newWeapon.twoHandedWeapon.weaponModel != null)
            {
                print("Deactive");
                WeaponManager.Instance.newWeapon.twoHandedWeapon.weaponModel.gameObject.SetActive(false);
                WeaponManager.Instance.newWeapon.WeaponLeftHand = false;
            }
            if (!StateManager.Instance.layingdown)
            {
                AnimationControl.Instance.anim.SetLayerWeight(3, 1f);
                AnimationControl.Instance.anim.Play("Pistol_UnEquip");
            }
            else
            {
                IK_Handler_Player.TwoHandedWeapon = false;
            }
        }
        else
        {
            if (!StateManager.Instance.layingdown)
            {
                AnimationControl.Instance.anim.SetLayerWeight(3, 1f);
                AnimationControl.Instance.anim.Play("Pistol_Equip");
            }
            IK_Handler_Player.TwoHandedWeapon = true;
            IK_Handler_Player.Instance.curAimWeight = 0;
            if (WeaponManager.Instance.newWeapon.twoHandedWeapon.weaponModel != null)
            {
                WeaponManager.Instance.newWeapon.twoHandedWeapon.weaponModel.gameObject.SetActive(true);
                WeaponManager.Instance.newWeapon.WeaponLeftHand = true;
            }
        }
    }
    /// <summary>
    /// Sets the animator's Run float to 1 and marks the state as running; RunToWalk does the
    /// reverse with 0.
    /// </summary>
    void WalkToRun()
    {
        AnimationControl.Instance.anim.SetFloat("Run", 1);
        StateManager.Instance.Run = true;
    }
    /// <summary>
    /// Stops the player's rigidbody, turns auto-targeting off, reapplies the zoom offset that
    /// JumpButton removed if Zoom is still set, re-enables the dog's collider and fires the GetUp
    /// trigger. Slow motion ends here only when TimeButton did not start it and timeScale is not 1,
    /// so button-started slow motion carries on.
    /// </summary>
    public void GetUpButton()
	    {
	        PlayerControl.Instance.GetComponent<Rigidbody>().velocity = Vector3.zero;
	        PlayerControl.Instance.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            Instance.DeactiveAutoTarget();

            if (Zoom)
	        {
	            CameraObj.transform.parent.transform.localPosition = new Vector3(0.2f, 0, 0);
	            CameraZoomCollider.gameObject.SetActive(true);
	        }
	        if (TutorialHandling.Instance != null && TutorialHandling.Instance.GetUpButton == true)
	        {
	            TutorialHandling.Instance.GetUpButton = false;
	            TutorialHandling.Instance.DogAttackButton = true;
	            TutorialHandling.Instance.OnlyOnceTrue();
	        }

	        if (Dog)
	        {
	            Dog.GetComponent<CapsuleCollider>().enabled = true;
	        }
	        if (!TImeSlowButtonPressed && Time.timeScale != 1)
	        {
	            EndTimeSlowFunction();
	        }
	        AnimationControl.Instance.anim.SetTrigger("GetUp");
	        StateManager.Instance.OnGround = false;
	        GetUpButtonObj.gameObject.SetActive(false);
	    }
    void RunToWalk()
    {
        AnimationControl.Instance.anim.SetFloat("Run", 0);
        StateManager.Instance.Run = false;
    }
}
