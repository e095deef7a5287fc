/*
 * Shows the saved star count every frame and owns a shared particle system found by name.
 * ShowParticle activates it and emits one particle; Update deactivates it once no particles are
 * alive, and OnDisable deactivates it directly.
 */
using UnityEngine;

public class Stars : MonoBehaviour 
{
	public UITextField starsText;
	/// <summary>
	/// Static so ShowParticle works without a reference; the last Awake that finds the object sets
	/// it.
	/// </summary>
	public static ParticleSystem particle;
	
	public void Awake()
	{
		GameObject obj = GameObject.Find("particle_star_xpGain");
		if (obj != null)
		{
			particle = obj.GetComponent<ParticleSystem>();
			// Starts inactive so nothing plays until ShowParticle is called.
			particle.gameObject.active = false;
		}
	}
	
	public void OnDisable()
	{
		if (particle != null)
		{
			particle.gameObject.active = false;
		}
	}
	
	public void Update()
	{
		if (particle != null && !particle.IsAlive())
		{
			particle.gameObject.active = false;	
		}
		
		// Before save data exists, the text keeps its previous value.
		if (Game.GetSaveData() != null)
		{
			int stars = Game.GetSaveData().stars;
			starsText.SetText("" + stars);
		}
	}
	
	public static void ShowParticle()
	{
		if (particle == null)
		{
			Debug.LogError("no stars particle");
			return;
		}
		
		particle.gameObject.active = true;
		particle.Emit(1);
	}
}
