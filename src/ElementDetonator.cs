/*
 * Makes a track element explode once when something touches it during play, and shows the same
 * explosion again during a replay. Update puts the element back in its intact state every frame
 * while play has not started, and also during a replay until a replay explosion has shown. Live
 * hits go through OnCollisionEnter or OnTriggerEnter, which crash the nearest rider and call
 * DetonateMe. Replay trigger hits call DetonateMeReplay instead. Both explode methods hide the
 * renderers, move the hierarchy to layer 8 and freeze the body.
 */
using UnityEngine;


[System.Serializable]

public class ElementDetonator : MonoBehaviour {


	public AudioClip sndExplosion;
	public Renderer[] otherRenderers;
	
	
	/// <summary>
	/// Set by both explode methods so each element explodes only once; only the reset in Update
	/// clears it.
	/// </summary>
	bool hasDetonated = false;
	Collider[] nearColliders;
	Collider iterCollider;
	int colLayer;
	DetonatorForce detForce;
	AudioSource myAudio;
	private Rigidbody myRigidbody;
	/// <summary>
	/// Set when a replay explosion plays and cleared when the recorder stops, so the next replay
	/// starts from an intact element.
	/// </summary>
	bool imInReplay;
	/// <summary>
	/// Starts true if any extra renderer was enabled at Start; the reset shows or hides all of them
	/// to match it.
	/// </summary>
	bool wereEnabled;
	int j;
	bool isIngame;
	private TrackElementControl parentControl;
	// Use this for initialization
	
	public virtual void  Start (){
		myRigidbody = GetComponent<Rigidbody> ();
		detForce = GetComponent(typeof(DetonatorForce)) as DetonatorForce;
		parentControl =(transform.parent.gameObject.GetComponent(typeof(TrackElementControl)) as TrackElementControl);
		myAudio = GetComponent<AudioSource>();
		wereEnabled = false;
		isIngame = Application.loadedLevelName.Equals("Game");
		for ( j=0;j<otherRenderers.Length;j++){
			if (otherRenderers[j].enabled){
				wereEnabled = true;
				break;
			}
		}
	}
	
	// Update is called once per frame
	
	public virtual void  Update (){
		if (!GUISettingss.multiplayer){
				// imInReplay keeps the reset from undoing an explosion already shown in this
				// replay until playback stops.
				if (!GUISettingss.isPlayStarted || ( GUISettingss.isOnReplay && !imInReplay)){
					hasDetonated = false;
					gameObject.layer = 11;
					gameObject.GetComponent<Renderer>().enabled = true;
					// In a non-game scene a static element shows its extra renderers while
					// kinematic and hides them otherwise; a dynamic element always hides them.
					if (!isIngame && !parentControl.isDynamic){
						if (myRigidbody.isKinematic && !wereEnabled){
							wereEnabled = true;
						}
						else
							if (!myRigidbody.isKinematic && wereEnabled){
								wereEnabled = false;
							}
					}
					else if (parentControl.isDynamic && wereEnabled){
						wereEnabled = false;
					}
					for (j=0;j<otherRenderers.Length;j++){
						if (otherRenderers[j] != null)
							otherRenderers[j].enabled = wereEnabled;
					}
					// In replay the collider is a trigger so replay hits go through OnTriggerEnter
					// instead of physics.
					GetComponent<Collider>().isTrigger = GUISettingss.isOnReplay;
					// Returning here skips the trigger assignment at the end of Update, so the
					// replay trigger setting made just above stays in place.
					return;
				}
		}
		
		
		if (GUISettingss.isOnReplay && Recorder.Instance.IsStopping && imInReplay)
		{
			imInReplay = false;
		}
		// Non-dynamic elements stay triggers during play, so they detonate via OnTriggerEnter.
		GetComponent<Collider>().isTrigger = !((transform.parent.gameObject.GetComponent(typeof(TrackElementControl)) as TrackElementControl).isDynamic);
	}
	
	public virtual void  OnCollisionEnter (Collision collision){
		if (!GUISettingss.isPlayStarted) return;
		// Layer 10 never sets off the element, and no collision counts before play starts.
		if ( !hasDetonated && collision.gameObject.layer != 10){
			if (collision.gameObject.layer == 9){
				// The later assignment wins, so power is always 15000.
				detForce.power = 50F;
				detForce.power = 15000F;
			}
			else{
				detForce.power = 15000F;
			}
			// Only the first collider named "Hips" within 200 units is marked crashed; if that
			// rider has already crashed, the loop stops without checking others.
			nearColliders = Physics.OverlapSphere(transform.position, 200.0F);
			for (int i=0;i<nearColliders.Length;i++){
				if (nearColliders[i].name == "Hips"){
					if ((nearColliders[i].transform.parent.gameObject.GetComponent(typeof(RiderAnimControl)) as RiderAnimControl).isCrashed) break;
					(nearColliders[i].transform.parent.gameObject.GetComponent(typeof(RiderAnimControl)) as RiderAnimControl).isCrashed = true;
					break;
				}
			}
			DetonateMe();
		}
	}
	public virtual void  OnTriggerEnter ( Collider collider  ){
		// Triggers count during play or replay; in the editor they are ignored.
		if (!GUISettingss.isPlayStarted && !GUISettingss.isOnReplay) return;
		// The replay branch is checked first, so a replay hit only shows the explosion, with no
		// force change and no rider crash.
		if (!hasDetonated && GUISettingss.isOnReplay && collider.gameObject.layer != 10){
			hasDetonated = true;
			imInReplay = true;
			DetonateMeReplay();
		}
		else
			if ( !hasDetonated  && collider.gameObject.layer != 10){
				if (collider.gameObject.layer == 9){
					detForce.power = 2000F;
					detForce.power = 15000F;
				}
				else{
					detForce.power = 15000F;
				}
				nearColliders = Physics.OverlapSphere(transform.position, 200.0F);
				for (int i=0;i<nearColliders.Length;i++){
					if (nearColliders[i].name == "Hips"){
						if ((nearColliders[i].transform.parent.gameObject.GetComponent(typeof(RiderAnimControl)) as RiderAnimControl).isCrashed) break;
						(nearColliders[i].transform.parent.gameObject.GetComponent(typeof(RiderAnimControl)) as RiderAnimControl).isCrashed = true;
						break;
					}
				}
				DetonateMe();
			}
		}
		
		public virtual void  DetonateMe (){
		Detonator detonator = GetComponent(typeof(Detonator)) as Detonator;
		detonator.Explode();
		// Silent in replay when replay sound is turned off.
		myAudio.PlayOneShot(sndExplosion, (GUISettingss.isOnReplay && !Recorder.Instance.WillPlaySound)?0F:GUISettingss.volumeFX);
		gameObject.GetComponent<Renderer>().enabled = false;
		for (j=0;j<otherRenderers.Length;j++){
			if (otherRenderers[j] != null)
				otherRenderers[j].enabled = false;
		}
		// Layer 8 on the whole hierarchy; Lift also ignores that layer.
		SetLayerRecursively(gameObject, 8);
		// Freezing the body keeps the hidden element from being pushed around after it explodes.
		myRigidbody.isKinematic = true;
			hasDetonated = true;
		}
		/// <summary>
		/// Replay version of DetonateMe: the sound plays only when the recorder has replay sound
		/// turned on, and it also sets imInReplay's partner flag hasDetonated.
		/// </summary>
		public virtual void  DetonateMeReplay (){
		Detonator detonator = GetComponent(typeof(Detonator)) as Detonator;
		detonator.Explode();
		if (Recorder.Instance.WillPlaySound)
			myAudio.PlayOneShot(sndExplosion, (GUISettingss.isOnReplay && !Recorder.Instance.WillPlaySound)?0F:GUISettingss.volumeFX);
		gameObject.GetComponent<Renderer>().enabled = false;
		for (j=0;j<otherRenderers.Length;j++){
			if (otherRenderers[j] != null)
				otherRenderers[j].enabled = false;
		}
		SetLayerRecursively(gameObject, 8);
		myRigidbody.isKinematic = true;
		hasDetonated = true;
		}
		
		/// <summary>
		/// Walks the hierarchy depth-first, so every descendant at any depth gets the new layer.
		/// </summary>
		public virtual void  SetLayerRecursively ( GameObject obj ,   int newLayer   ){
			obj.layer = newLayer;

			foreach ( Transform trr in obj.transform )
			{
				SetLayerRecursively(trr.gameObject, newLayer);
			}
		}
		
		
			}
