/*
 * Shakes a camera by jittering its local position inside a shrinking circle; StartShake arms it,
 * Update runs it, and at the end the camera is put back at (0, 0, -10).
 */
using UnityEngine;

public class CamShake : MonoBehaviour {
	private Vector3 CamOriginPosition;
	private Quaternion CamOriginRotation;
	
	private float CamShake_decay;
	private float CamShake_intensity;
	private float CamShake_Duration;
	private float CamShake_ElapsedTime;

	private Transform TargetCamTrans;
	
	public void StartShake(float Duration = 0.33f, float Scale = 1, Transform NewCamTrans = null) {
		CamShake_Duration = Duration;
		// Intensity also serves as Update's active flag, so a Scale of 0 gives no shake.
		CamShake_intensity = Scale * 20;
		CamShake_ElapsedTime = 0.0f;
		
		if (NewCamTrans != null) {
			TargetCamTrans = NewCamTrans;
		}
		else {
			TargetCamTrans = Camera.main.transform;
		}
	}
	
	void Update () {
		if(CamShake_intensity > 0) {
			CamShake_ElapsedTime += Time.deltaTime;

			// Ends about 0.01 s early, and ends on the first frame when Duration is 0, so the
			// division below never sees zero.
			if( CamShake_ElapsedTime - CamShake_Duration >= -0.01f) {
				CamShake_intensity = 0;
				Vector3 newXYZ = Vector3.zero;
				newXYZ.z = -10;
				TargetCamTrans.localPosition = newXYZ;
			}
			else {
				// The radius falls linearly: with Duration 0.33, Scale 1 (intensity 20) and 0.165
				// s elapsed, it is 10.
				CamShake_decay = (CamShake_Duration-CamShake_ElapsedTime)/CamShake_Duration * CamShake_intensity;
				Vector3 newXYZ_ = Random.insideUnitCircle * CamShake_decay;
				newXYZ_.z = -10;
				TargetCamTrans.localPosition = newXYZ_;
			}
		}
	}
}
