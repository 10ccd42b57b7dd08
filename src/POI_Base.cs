/*
 * Base point-of-interest component that only stores which POIType it is.
 */
using UnityEngine;

public class POI_Base : MonoBehaviour {

	public enum POIType{deadbody, unconsious, other};
	public POIType poiType;
}
