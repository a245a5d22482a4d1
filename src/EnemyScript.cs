/*
 * Base class for enemies. Start looks up the level master, the tagged target base and the health
 * bar image, records the starting health as the maximum, then calls Init for subclasses. Trigger
 * callbacks pick a defense turret or base structure as the target and release it when it leaves.
 * TakeDamage lowers health, redraws the bar and, on reaching zero, reports the kill and calls
 * Explode. Subclasses supply Init, AimTarget, FireProjectile and Explode.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class EnemyScript : MonoBehaviour, IDamageable<int>, IExplodable {
	public float 	forwardSpeed;
	public int 		health;
	public int 		maxHealth;
	public Image	healthBar;
	public int		cashValue;

	public GameObject	explosion;
	
	public LevelMaster levelMaster;
	
	public Transform 	targetBase;
	
	public Transform	target;
	public float 		reloadTime;
	public float		firePauseTime;
	public float		nextFireTime;
	
	public bool	dead;
	
	public GameObject	brokenPartsPrefab;
	public GameObject	brokenVehicle;
	public float		explosionRadius;
	public float		explosionPower;

	public bool			isMoving;

	void Start () {
		dead = false;
		levelMaster = GameObject.FindWithTag("LevelMaster").GetComponent<LevelMaster>();
		targetBase = GameObject.FindWithTag("EnemyTarget").GetComponent<Transform>();
        healthBar = transform.FindChild("EnemyCanvas").FindChild("HealthBackground").FindChild("Health").GetComponent<Image>();
        // The inspector's health becomes the maximum, so the bar starts full.
        maxHealth = health;
        isMoving = true;
        Init();
	}

    // called once from Start
    public virtual void Init() {
		// override implementation
	}

	private void switchMoving() {
		if(isMoving) {
			isMoving = false;
		} else {
			isMoving = true;
		}
	}
	
	void OnTriggerStay ( Collider other ){
		// Only acquires a target when none is held, so the first one is kept until it leaves the
		// trigger.
		if(!this.target){
			if(other.gameObject.tag == "DefenseTurret" || other.gameObject.tag == "BaseStructure"){ // activate attack
				// The first shot comes after half the reload time, for example 1 second with
				// reloadTime 2.
				nextFireTime = Time.time + reloadTime * 0.5f;
				target = other.gameObject.transform;
			}
		}
	}

	void OnTriggerExit ( Collider other ){
		if(other.gameObject.transform == this.target){
			this.target = null;
		}
	}
	
	public void TakeDamage ( int damage ){
		health -= damage;
		healthBar.fillAmount = (float)health/(float)maxHealth;
		// Apache's Explode sets dead, which stops further hits from reporting the kill again.
		if(health <= 0 && !dead){
			levelMaster.ReceiveEvent("EnemyDestroyed", maxHealth, gameObject.transform);
			Explode();
		}
	}
	
	public void FireIfIsTime (){
		if(Time.time >= nextFireTime){
			FireProjectile();
		}
	}
	
	public virtual void AimTarget (){
		// override implementation
	}
	
	public virtual void FireProjectile (){
		// override implementation
	}
	
	public virtual void Explode (){
		// override implementation
	}
}
