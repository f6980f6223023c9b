using UnityEngine;

public class UIRound : MonoBehaviour
{
    public Vector3 rotate = new Vector3(0, 0, -100);
	
	// Update is called once per frame
	void Update () {
        // With the default vector, this spins 100 degrees per second about z. It follows
        // Time.timeScale, so it stops when the game is paused.
        transform.Rotate(rotate * Time.deltaTime);
	}
}
