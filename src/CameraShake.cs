/*
 * Jitters the camera by a random x and y offset around a stored rest position each frame while a
 * countdown runs. setCamPos must follow any camera move, or a shake snaps it back to the old
 * position.
 */
using UnityEngine;

/// <summary>
/// Shakes the camera around the rest position kept by setCamPos, then puts it back.
/// </summary>
public class CameraShake : MonoBehaviour {

	public static CameraShake Ins;

	public Transform camTransform;
	public float shakeAmount = 0.1f;
	public float shakeDuration = 0.3f;

	private Vector3 restPos;
	private float shakeTime;

	void Awake(){
		Ins = this;
		restPos = camTransform.position;
	}

	void Update(){
		if(shakeTime <= 0){
			return;
		}

		shakeTime -= Time.deltaTime;

		// Restoring here keeps the camera from staying at its last random offset.
		if(shakeTime <= 0){
			camTransform.position = restPos;
			return;
		}

		Vector3 pos = restPos;
		pos.x += Random.Range(-shakeAmount, shakeAmount);
		pos.y += Random.Range(-shakeAmount, shakeAmount);
		camTransform.position = pos;
	}

	public void setCamPos(){
		restPos = camTransform.position;
	}

	public void start2Shake(){
		start2Shake(shakeDuration);
	}

	public void start2Shake(float _time){
		shakeTime = _time;
	}
}
