using UnityEngine;

public class TestNavAgent1 : MonoBehaviour {
	
	public NavMeshAgent navAgent;
	public Vector3 pos1 = new Vector3(0.0f, 0.0f, 0.0f);
	public Vector3 pos2 = new Vector3(0.0f, 0.0f, 3.281286f);
	private Vector3 currentDest=Vector3.zero;
	// Use this for initialization
	void Start () {
		// The transform is moved while the agent is disabled, so the re-enabled agent starts from
		// pos1.
		navAgent.enabled = false;
		transform.position = pos1;
		navAgent.enabled = true;
		navAgent.SetDestination(pos1);
		currentDest = pos1;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
