using UnityEngine;
using System.Collections;

public class ExplodingBarrel : MonoBehaviour
{
	
	public ParticleSystem[] PE;
	
	public GameObject ExplodingMESH;
	public GameObject ShootingMESH;
	
	public GameObject ExplodingANIM;
	public GameObject ShootingANIM;
	
	public bool bActive;
	
	Barrel barrel;
	
	// Use this for initialization
	void Start ()
	{
	 
		bActive = false;
		#region Set Up
		ExplodingMESH.active = true;
		ShootingMESH.active = false;
		
		// Set the barrel up to have a reference to this script.
		barrel = Utilities.GetComponent<Barrel>(transform);
		// Barrel must be on this transform, or the back-reference fails.
		barrel.explodingBarrel = this;
		#endregion
		
	}
	 
	public void PlayParticleEffects(int PENumber)
	{
		// Index 0 plays bursts 0 to 5 and index 1 plays burst 6, so PE needs at least seven
		// entries; any other index plays nothing.
		switch (PENumber)
		{
			case 0:
				PE[0].Play();
				PE[1].Play();
				PE[2].Play();
				PE[3].Play();
				PE[4].Play();
				PE[5].Play();
				break;
			case 1:
				PE[6].Play();
				break;
		}
	}
	public void Explode()
	{
		ShootingMESH.active = false;
		
		ExplodingANIM.animation.Play();
		// With the collider off, the barrel stops taking hits once it explodes.
		this.collider.enabled = false;
	}
	public IEnumerator ShootAnimation()
	{
		// Enable shooting mesh.
		ShootingMESH.active = true;
		ExplodingMESH.active = false;
		
		// Play the shooting animation.
		ShootingANIM.animation.Play();
		
		// Freeze the barrel anim.
		AnimationState explode = animation[animation.clip.name];
		float speed = explode.speed;
		// Speed 0 freezes the barrel's own clip at its current frame; the old speed is saved first
		// so the clip resumes from the same point after the shot.
		explode.speed = 0;
		
		// Wait for barrel to fire.
		yield return new WaitForSeconds(ShootingANIM.animation.clip.length);
		
		// Stop the shooting animation.
		ShootingANIM.animation.Stop();
		
		// Remove the shooting mesh.
		ShootingMESH.active = false;
		ExplodingMESH.active = true;
		
		// Resume the barrel anim.
		explode.speed = speed;
	}
	 
	public void Destroyed()
	{
		ExplodingMESH.active = false;
		ShootingMESH.active = false;
	}
}
