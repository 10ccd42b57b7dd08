/*
 * Holding this UI button keeps the static Fire flag set, and releasing it clears the flag. A press
 * also advances the tutorial's shooting steps.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FireButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public static bool Fire;


    public void OnPointerUp(PointerEventData eventData)
    {
        Fire = false;
    }
    public void OnPointerDown(PointerEventData eventData)
    {
		
		if(TutorialHandling.Instance!=null)
        {
			if(TutorialHandling.Instance.ShootTheTarget || TutorialHandling.Instance.ShootTheTarget2)
			{
				// ShootTheTarget takes precedence over ShootTheTarget2, so one press clears only
				// one of them.
				if(TutorialHandling.Instance.ShootTheTarget)
				{
					TutorialHandling.Instance.ShootTheTarget=false;
					TutorialHandling.Instance.ChangeWeapon=true;
					TutorialHandling.Instance.OnlyOnceTrue();
				}
				else
				{
					TutorialHandling.Instance.ShootTheTarget2=false;
					TutorialHandling.Instance.JumpButton=true;
					TutorialHandling.Instance.OnlyOnceTrue();
				}
			}
			
		}
		
        // A press sets Fire only while grounded, but a release clears it in every case.
        if (AnimationControl.Instance.anim.GetBool("OnGround"))
        {
            Fire = true;
        }
    }
}
