using UnityEngine;

[RequireComponent(typeof(Animator))]
public class RootMotionScript : MonoBehaviour
{
	//This script needed only for Root Motion animation case
	//Если используется анимация с моушн-кости, добавьте скрипт на тот-же элемент, что и Animator
	
	void OnAnimatorMove ()
	{
		Animator animator = GetComponent<Animator>();
		
		if (animator)
		{
			Vector3 newPosition = transform.position;
			// Moves a fixed 10 units per second along world z, which is 0.2 per frame at 50 fps.
			newPosition.z += 10.0F * Time.deltaTime; // Time.deltaTime - время с последнего кадра, в независимости от FPS
			transform.position = newPosition;
		}
	}
}
