/*
 * Keeps a heap of ore transforms and its mesh colliders in step with loading and with missions.
 * Colliders are switched off on the "LoadObject" notification and back on at "EndLoaderLoad".
 * Splines are refreshed once at start and then frozen. HideStockHeapOres shrinks the nearest
 * visible ores to zero scale, and later nearest-ore searches skip them.
 */
using System.Collections.Generic;
using UnityEngine;

public class StartPointStockHeap : MonoBehaviour
{
    public Transform OreParent;
    public List<Transform> oreList = new List<Transform>();
    public StandInLine targetGetInStand;
    public List<CurvySpline> startPositionCurvySpline = new List<CurvySpline>();
    public bool hasBeenPick;
    public int targetCriminalCount = 1;

    public List<MeshCollider> stockHeapMeshColliderList = new List<MeshCollider>();
    public bool currentTargetMission;

    public DancePeople policeman;

    public void Awake()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "LoadObject");
        NotificationCenter.DefaultCenter.AddObserver(this, "EndLoaderLoad");

    }

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < startPositionCurvySpline.Count; ++i)
        {
            // Refresh once, then turn off automatic refreshing so the spline keeps this computed
            // state afterwards.
            startPositionCurvySpline[i].RefreshImmediately();
            startPositionCurvySpline[i].AutoRefresh = false;
            startPositionCurvySpline[i].AutoRefreshLength = false;
            startPositionCurvySpline[i].AutoRefreshOrientation = false;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void LoadObject(NotificationCenter.Notification note)
    {
        ToggleCollider(false);
    }

    public void EndLoaderLoad(NotificationCenter.Notification note)
    {
        ToggleCollider(true);
    }

    public void ToggleCollider(bool targetFlag)
    {
        // Sets every listed collider to the same state; an empty list does nothing.
        for (int i = 0; i < stockHeapMeshColliderList.Count; ++i)
        {
            stockHeapMeshColliderList[i].enabled = targetFlag;
        }
    }

    [ContextMenu("GetOreList")]
    public void GetOreList()
    {
        // Appends without clearing, so each run adds every child of OreParent again.
        for (int i = 0; i < OreParent.childCount; ++i)
        {
            oreList.Add(OreParent.GetChild(i));
        }
    }

    public void HideStockHeapOres(Transform targetPosition, int targetCount)
    {
        Transform targetOre = null;
        for (int i = 0; i < targetCount; ++i)
        {
            // Each pass picks the nearest ore not yet at zero scale, so hiding it lets the next
            // pass find the next nearest. For example, targetCount 3 hides the three closest
            // visible ores, or fewer if fewer remain.
            targetOre = getCloseTransform(oreList, targetPosition, true);
            if (targetOre != null)
            {
                targetOre.localScale = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// Linear scan for the entry nearest targetPosition. It returns null when the list is empty or
    /// every entry is skipped, and on a tie keeps the earlier index because the comparison is
    /// strict.
    /// </summary>
    public Transform getCloseTransform(List<Transform> array, Transform targetPosition, bool ignoreHideObject)
    {
        Transform result = null;
        float distance = float.MaxValue;
        float minDistance = float.MaxValue;
        int minIndex = -1;
        for (int i = 0; i < array.Count; ++i)
        {
            // A zero local scale is what marks an ore as hidden.
            if (array[i].localScale == Vector3.zero && ignoreHideObject)
            {
                continue;
            }

            distance = Vector3.Distance(targetPosition.position, array[i].position);
            if (distance < minDistance)
            {
                minDistance = distance;
                minIndex = i;
            }
        }

        if (minIndex != -1)
        {
            result = array[minIndex];
        }

        return result;
    }

}
