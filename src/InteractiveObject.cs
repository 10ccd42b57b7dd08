using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CarDriversSeatVariables
{
	public Animation frontLeftDoor;
	public CarPhysics car;
	public CameraOrbitCenterInfo cameraCenter;
	public string animatorTriggerInterrupt;
	public bool isPassenger;
}

public class InteractiveObject : MonoBehaviour 
{
	public Collider interactionStartCollider;
	public string animatorTriggerStart;
	public CarDriversSeatVariables carDriversSeatVariables; //if driver seat then assign these references in the inspector
	[HideInInspector]
	public List<CharacterInteraction> availableCharacterInteractions = new List<CharacterInteraction>(); //for adding and removing with Remove method with a specific parameter
	[HideInInspector]
	public CharacterInteraction closestCharacterInteraction; //for selecting the highlighted instance of the character interaction from the collider
	public bool isInterruptable;

	bool calculateClosest = true; //for calculation of the closest cinstance of the character interaction from the collider

	void Update()
	{
		if(calculateClosest)
		CalculateClosestInteractiveObject();
	}

	/// <summary>
	/// Ties keep the earlier list entry, because only a strictly smaller distance replaces it. An
	/// empty list clears the selection.
	/// </summary>
	void CalculateClosestInteractiveObject() //calculate the closest instance of character interaction to the collider
	{
		float distance = Mathf.Infinity;

		// Distance is measured from this object's transform position, not from the trigger
		// collider's bounds.
		if(availableCharacterInteractions.Count > 0)
		   for(int i=0;i<availableCharacterInteractions.Count;i++)
			{
				if(i == 0)
					{
						if(availableCharacterInteractions[0])
						{
							distance = (transform.position - availableCharacterInteractions[0].transform.position).magnitude;
							closestCharacterInteraction = availableCharacterInteractions[0];
						}
					}
				else	
					{
						if(availableCharacterInteractions[i])
						if((transform.position - availableCharacterInteractions[i].transform.position).magnitude < distance)
						{
							distance = (transform.position - availableCharacterInteractions[i].transform.position).magnitude;
							closestCharacterInteraction = availableCharacterInteractions[i];
						}
					}
		}
		else
			closestCharacterInteraction = null;
	}

	public void SetCharacterInteraction(CharacterInteraction interaction)
	{
		// Freezes the selection: Update stops recalculating until RemoveCharacterInteraction turns
		// it back on.
		calculateClosest = false; //do not update this instance of character interaction to the collider until the character has finished the interaction
		closestCharacterInteraction = interaction;
	}

	public void RemoveCharacterInteraction(CharacterInteraction interaction)
	{
		calculateClosest = true; //update this instance of character interaction to the collider
		availableCharacterInteractions.Remove(interaction);
	}

	void OnTriggerEnter(Collider other)
	{
		// Only colliders whose own GameObject carries a CharacterInteraction are tracked.
		if(other.gameObject.GetComponent<CharacterInteraction>())
		{
			// The Contains check keeps a character from being listed twice when its collider
			// enters again, so one Remove clears it.
			if(!availableCharacterInteractions.Contains(other.gameObject.GetComponent<CharacterInteraction>()))
			availableCharacterInteractions.Add(other.gameObject.GetComponent<CharacterInteraction>());
		}
	}

	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.GetComponent<CharacterInteraction>())
		{
			// Removing a character that is not in the list does nothing.
			availableCharacterInteractions.Remove(other.gameObject.GetComponent<CharacterInteraction>());
		}
	}
}
