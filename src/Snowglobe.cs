/*
 * Drives a particle system's emission from shaking the device. Each fixed step measures the
 * largest per-axis change in acceleration per second, raises the emission rate while that reaches
 * minShakeDiff and lets it decay otherwise; holding Space simulates a full shake.
 */
using UnityEngine;

public class Snowglobe : MonoBehaviour {
	
	private ParticleSystem pSystem;
	
	public float minShakeDiff	= 0.6f;
	public float maxShakeDiff	= 0.6f;
	public float minEmissionRate= 0;
	public float maxEmissionRate= 0;
	
	private Vector3 accOld;
	private Vector3 acc;
	
	private float shakeTime;
	private float shakeDiff;
	private float emissionRate;
	
	void Awake(){
		pSystem	= (ParticleSystem)gameObject.GetComponent(typeof(ParticleSystem));
		pSystem.enableEmission = false;
		
		accOld = Input.acceleration;
		emissionRate = 0;
	}
	
	void FixedUpdate (){
		
		if(Input.GetKey(KeyCode.Space)){
			shakeDiff = maxShakeDiff;
		}
		else{
			acc = Input.acceleration;
			float diff	= Mathf.Max(Mathf.Max(Mathf.Abs(acc.x-accOld.x), Mathf.Abs (acc.y-accOld.y)), Mathf.Abs (acc.z-accOld.z));
			// Dividing by the fixed step turns the change into a rate, e.g. a change of 0.02 over
			// 0.02 s gives 1.0.
			shakeDiff = diff/Time.fixedDeltaTime;
			accOld = acc;
		}
		
		if(shakeDiff >= minShakeDiff){
			emissionRate = Mathf.Clamp(emissionRate + (maxEmissionRate-minEmissionRate) * ((shakeDiff-minShakeDiff) / (maxShakeDiff-minShakeDiff)) * Time.fixedDeltaTime, minEmissionRate, maxEmissionRate);
			pSystem.emissionRate = emissionRate;
		}
		else{
			// Decays by a third of maxEmissionRate per second, so a full rate fades out in about
			// three seconds.
			emissionRate-= maxEmissionRate*0.33f * Time.fixedDeltaTime;
		}
		
		if(emissionRate > 0){
			pSystem.emissionRate = emissionRate;	
		}
		
		//disable emssion at the end
		pSystem.enableEmission = (emissionRate>0);
	}
}
