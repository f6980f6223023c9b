using UnityEngine;

public class TestNavAgent2 : MonoBehaviour {
	public NavMeshAgent navMeshAgent;
	private int navMeshLayer;
	private NavMeshHit hit = new NavMeshHit();

    void Awake()
    {
        Debug.Log("Awake");
    }
	// Use this for initialization
	void Start () {

		int defaultLayer = NavMesh.GetNavMeshLayerFromName("Default");
		// One bit per layer index, e.g. layer 3 gives 8.
		navMeshLayer = 1 << defaultLayer;
		
		int Jump = NavMesh.GetNavMeshLayerFromName("Jump");
		// & 31 keeps the shift count within 0–31, the bit range of an int.
		navMeshLayer |= (1 << (Jump & 31));
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
