/*
 * Helicopter enemy that, once initialised, steers its navigation agent toward the enemy target
 * base while its rotor transform spins every physics step. When destroyed it marks itself dead,
 * spawns the explosion effect and a broken-parts object at its own pose, then pushes away nearby
 * rigidbodies from a slightly randomised point.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class Apache : EnemyScript {
	private NavMeshAgent agent;
	public Transform helix;
	private Vector3 currentPos;
	private Quaternion currentRot;

	public override void Init (){
		this.agent = GetComponent<NavMeshAgent>();
		agent.SetDestination(this.targetBase.position);
	}

	void FixedUpdate () {
		// Spins the rotor about its local Y axis at 1000 degrees per second.
		helix.Rotate(0, 1000 * Time.deltaTime, 0);
	}

	public override void Explode (){
		dead = true;
		Instantiate(explosion, transform.position, Quaternion.identity);
		createBrokenPartsAndDestroy();
	}

	private void createBrokenPartsAndDestroy (){
		currentPos = this.transform.position;
		currentRot = this.transform.rotation;
		// The integer overload of Random.Range excludes its maximum, so x and z each shift by -2,
		// -1, 0 or 1.
		Vector3 newPos = currentPos + new Vector3(Random.Range(-2,2),0, Random.Range(-2,2));
		// Destroy is deferred to the end of the frame, so the lines below still run and can read
		// this component's fields.
		Destroy(this.gameObject);
		this.brokenVehicle = Instantiate(this.brokenPartsPrefab, currentPos, currentRot) as GameObject;
		Collider[] colliders = Physics.OverlapSphere(newPos, this.explosionRadius);
		foreach (Collider objectWithinRadius in colliders) {
			if(objectWithinRadius.attachedRigidbody == null){
				continue;
			}
			objectWithinRadius.attachedRigidbody.AddExplosionForce(this.explosionPower, newPos, this.explosionRadius, 0.0F, ForceMode.Impulse);
			// Adds a world-Z impulse of 3 to 9 times forwardSpeed, so the debris carries on in
			// that direction.
			objectWithinRadius.attachedRigidbody.AddForce( new Vector3(0, 0, Random.Range(3,10) * forwardSpeed), ForceMode.Impulse );
		}
	}
}
