/*
 * Each second, starts the printing coroutine and then calls StopCoroutine on it. stop_via_method
 * chooses between passing a fresh PrintRandom() enumerator and the one cached in cr_print_random.
 * PrintRandom prints a random value once per second, reusing one WaitForSeconds.
 */
using UnityEngine;
using System.Collections;

public class test : MonoBehaviour
{
    WaitForSeconds wfs;
    IEnumerator cr_print_random;

    public bool stop_via_method;

    IEnumerator Start()
    {
        wfs = new WaitForSeconds(1.0f);
        cr_print_random = PrintRandom();
        while (true)
        {
            StartCoroutine(stop_via_method ? PrintRandom() : cr_print_random);
            yield return wfs;
            StopCoroutine(stop_via_method ? PrintRandom() : cr_print_random);
        }
    }

    IEnumerator PrintRandom()
    {
        while (true)
        {
            print(Random.value);
            yield return wfs;
        }
    }
}
