/*
 * Logs the order nested coroutines run in: test1, test2 and test3 begin in turn, then end in
 * reverse about 0.7 s later.
 */
using UnityEngine;
using System.Collections;

public class TestCoroutine : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Debug.Log("start test1 !");
        StartCoroutine(this.test1());
	}
	

    private IEnumerator test1()
    {
        Debug.Log("test1 begin!");
        yield return new WaitForSeconds(0.2f);
        // Yielding the started coroutine makes test1 resume only after test2 finishes.
        yield return StartCoroutine(test2());
        Debug.Log("test1 end!");
        yield return 0;
    }

    private IEnumerator test2()
    {
        Debug.Log("test2 begin!");
        yield return StartCoroutine(test3());
        Debug.Log("test2 end!");
        yield return 0;
    }

    private IEnumerator test3()
    {
        Debug.Log("test3 begin!");
        yield return new WaitForSeconds(0.5f);
        Debug.Log("test3 end!");
    }
}
