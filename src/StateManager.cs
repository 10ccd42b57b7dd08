/*
 * Holds player state flags. Init must run before Tick, which copies CanMove from the shared
 * animator, plays Reload while Reloading, and eases animator layer 1 toward zero.
 */
using UnityEngine;

public class StateManager : MonoBehaviour {
	public bool prepareToJump;

	[HideInInspector] public bool jumpOnce;
	public bool canMove;
	public bool Shoot;
	public bool OnGround;
	public bool Run;
	public bool Reloading;
	public bool GetingUp;
	public bool DisableIK;
	public bool Aim;
	public bool ChangeWeapon;
	public bool layingdown;
	public static StateManager Instance;
	public void Init ()
	{
		Instance = this;
	}

	public void Tick(){
		canMove = AnimationControl.Instance.anim.GetBool("CanMove");
		if(Reloading)
		{
			GetComponent<Animator>().SetLayerWeight(1,1);
			GetComponent<Animator>().Play("Reload");
		}			
		

		
		if (!AnimationControl.Instance.anim.GetBool("ChangeWeapon"))
		{
			var layerValueChange = AnimationControl.Instance.anim.GetLayerWeight(1);
			// Lerp with t = 1.5·deltaTime moves 2.5% of the way per frame at 60 fps, so a weight
			// of 1 becomes 0.975. ChangeWeapon clears once the weight reaches 0.3.
			layerValueChange = Mathf.Lerp(layerValueChange,0,1.5f*Time.deltaTime);
			AnimationControl.Instance.anim.SetLayerWeight(1,layerValueChange);
			
			if (layerValueChange <= .3f)
			{ 
				Instance.ChangeWeapon = false;
			}
		}
		
		
	}
}
