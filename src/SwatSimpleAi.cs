/*
 * Sends a guard back and forth along a path. A countdown runs only while the person is not
 * walking, and when it expires the walk starts. The path is then reversed so the next trip goes
 * the other way.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SwatSimpleAi : MonoBehaviour
{
    public DancePeople targetPeople;
    public Vector2 randomIntervalVector;
    public float lastTimeLeft = -1f;

    public List<Transform> path = new List<Transform>();

    // Use this for initialization
    void Start()
    {
        // The first wait is drawn between x and y.
        lastTimeLeft = UnityEngine.Random.Range(randomIntervalVector.x, randomIntervalVector.y);
    }

    private void StartGuardMission()
    {
        targetPeople.WalkToTarget(path.ToArray(), true, false);
        targetPeople.transform.parent = targetPeople.normalParent;
        path.Reverse();

        lastTimeLeft = UnityEngine.Random.Range(randomIntervalVector.x, randomIntervalVector.y);
        // Later waits are at least one second; for example, a range of (0, 3) that yields 0.4
        // becomes 1.
        if (lastTimeLeft < 1f)
        {
            lastTimeLeft = 1f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (targetPeople.walkToTarget)
        { return; }

        if (lastTimeLeft >= 0)
        {
            lastTimeLeft -= Time.deltaTime;
            if (lastTimeLeft <= 0)
            {
                StartGuardMission();
            }
        }
    }
}
