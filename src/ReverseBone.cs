/*
 * Turns this transform opposite to otherFoot about z. Each frame, its z is its own start angle
 * minus otherFoot's change since Start, so +10° there gives −10° here.
 */
using UnityEngine;

public class ReverseBone : MonoBehaviour {
	
	public Transform otherFoot;
	public float firstAngle;
	public float angle;
	
	void Start () {
		
		angle = transform.localEulerAngles.z;
		firstAngle = otherFoot.localEulerAngles.z;
		
	}
	
	void Update () {
		
		
		float differenceAngle = firstAngle - otherFoot.localEulerAngles.z;
		
		transform.localEulerAngles = new Vector3(0,0,angle+differenceAngle);
		
		
		
	}
	
	
}
