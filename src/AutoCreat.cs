/*
 * Spawns the prefab at the world origin when the scene starts and again every second, passing the
 * target's current x to MovingTest.SetUp as the distance to aim for.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using MEC;

public class AutoCreat : MonoBehaviour
{
    public Transform target;
    public GameObject game;

    // Start is called before the first frame update
    void Start()
    {
        GameObject arrow = Instantiate(game, new Vector3(0, 0, 0), Quaternion.identity);
        arrow.GetComponent<MovingTest>().SetUp(target.position.x);
        Timing.RunCoroutine(Creat());
    }

    IEnumerator<float> Creat()
    {
        yield return Timing.WaitForSeconds(1f);
        GameObject arrow = Instantiate(game, new Vector3(0, 0, 0), Quaternion.identity);
        arrow.GetComponent<MovingTest>().SetUp(target.position.x);
        // Each pass starts the next pass, which chains the one-second spawns.
        Timing.RunCoroutine(Creat());
    }

}
