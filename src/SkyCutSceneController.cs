/*
 * Makes a NavMesh character wander. It idles, then runs toward a random point up to 10 units away
 * on x and z. It returns to idle when it gets close or when its random timer of up to 10 seconds
 * expires. Awake also randomizes how long the first idle lasts.
 */
using UnityEngine;
using UnityEngine.AI;

public class SkyCutSceneController : MonoBehaviour {

	private enum State {
		Idle,
		Walk
	}

	private Transform cachedTran;
	private Animation cachedAnim;
	private NavMeshAgent navAgent;

	private State state;

	private float stateTimer;
	
	private Vector3 destPos = Vector3.zero;

	private void Awake() {
		cachedTran = transform;
		cachedAnim = GetComponent<Animation>();
		navAgent = GetComponent<NavMeshAgent>();

		stateTimer = Time.time + Random.Range(0f, 10f);
	}

	private void Update() {
		if (state == State.Idle) {
			if (Time.time > stateTimer) {
				Play_Walk();
			}
		}
		else if (state == State.Walk) {
			// This is a squared distance, so the 0.5 limit means about 0.71 units. The y of
			// destPos is the height at departure, so a height change also counts toward the
			// distance.
			float distance = (destPos - cachedTran.position).sqrMagnitude;
			if (distance < 0.5f || Time.time > stateTimer) {
				Play_Idle();
			}
		}
	}

	private void Play_Idle() {
		cachedAnim.Play("Idle");
		this.state = State.Idle;

		// Each state lasts a new random time between 0 and 10 seconds.
		stateTimer = Time.time + Random.Range(0f, 10f);

		navAgent.isStopped = true;
	}

	private void Play_Walk() {
		cachedAnim.Play("Run");
		this.state = State.Walk;

		stateTimer = Time.time + Random.Range(0f, 10f);

		SearchDestination();

		navAgent.destination = destPos;
		navAgent.isStopped = false;
	}

	private void SearchDestination() {
		float x = cachedTran.position.x + Random.Range(-10f, 10f);
		float z = cachedTran.position.z + Random.Range(-10f, 10f);
		destPos = new Vector3(x, cachedTran.position.y, z);

		cachedTran.LookAt(destPos);
	}
}
