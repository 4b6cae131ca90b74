/*
 * Calls Util.showQc when the scene starts, then quits the application three seconds later.
 */
using UnityEngine;
using System.Collections;

public class Thanks : MonoBehaviour {
    void Start()
    {
        Util.showQc();
        StartCoroutine(delayExitGame());
    }
    IEnumerator delayExitGame()
    {
        yield return new WaitForSeconds(3f);
        Application.Quit();
    }
}
