using UnityEngine;

/// <summary>
/// Tags a GameObject with one surface kind, chosen from a fixed enum in the Inspector.
/// </summary>
public class MaterialType : MonoBehaviour {

	[System.Serializable]
	public enum MaterialTypeEnum
	{
		Plaster,
		Metall,
		Folliage,
		Rock,
		Wood,
		Brick,
		Concrete,
		Dirt,
		Glass,
		Water
	}
	
	public MaterialTypeEnum TypeOfMaterial;

}
