/*
 * Keeps the latest left and right cone positions and, while active, scores the player on each
 * frame that the bike's X lies between them. Cone triggers feed positions through
 * CheckAndSortConePositions, and ActivateCones and DeactivateCones switch checking on and off.
 * Update calls either the player's pose scoring or cone scoring, chosen by the type of the last
 * cone reported.
 */
using UnityEngine;
using System;

[Serializable]
public class ConeHandler : MonoBehaviour
{
    private Vector3 coneLPos;
    private Vector3 coneRPos;
    private float curMaxBoundriesX;
    private float curMinBoundriesX;
    private bool checkConeBoundries;
    private int coneCount;
    private GameConeType curConeType;
    public playerScript playerObject;
    public float boundsBuffer;

    public virtual void Restart()
    {
        checkConeBoundries = false;
        coneCount = 0;
    }
    public virtual void ActivateCones()
    {
        checkConeBoundries = true;
        coneCount = 0;
    }
    public virtual void DeactivateCones()
    {
        checkConeBoundries = false;
        coneCount = 0;
    }
    public virtual void Update()
    {
        if (!checkConeBoundries)
            return;

        if (!playerObject.isAlive)
            return;

        // Scoring starts only after three cone positions have arrived since the last activate,
        // deactivate or restart.
        if (coneCount <= 2)
            return;

        float bikeX = playerObject.transform.position.x;

        if (bikeX > curMaxBoundriesX || bikeX < curMinBoundriesX)
            return;

        if (curConeType == GameConeType.Red)
        {
            playerObject.CheckPoseScore();
        }
        else if (curConeType == GameConeType.Orange)
            playerObject.CheckConeScore();
    }
    public virtual void CheckAndSortConePositions(Vector3 curConePosition, ConeOrientation curConeOrientation, GameConeType coneType)
    {
        // Set maximum 3 cones
        if (coneCount < 3)
            coneCount++;

        curConeType = coneType;
        switch (curConeOrientation)
        {
            case ConeOrientation.Left:
                coneLPos = curConePosition;
                break;
            case ConeOrientation.Right:
                coneRPos = curConePosition;
                break;
        }

        // Check if maybe we have to setup the bounder (left or right cone).  
        curMaxBoundriesX = coneLPos.x + boundsBuffer;
        curMinBoundriesX = coneRPos.x - boundsBuffer;
    }
    public virtual void Main() { }
}
