/*
 * Maps the turn from currentDir to targetDir to a value in [-1, 1], signed by the Y component of
 * their cross product.
 */
using UnityEngine;

public static class UsefullFunctions {
    public static float GetHorizontalInput(Vector3 currentDir, Vector3 targetDir)
    {
        currentDir = currentDir.normalized;
        targetDir = targetDir.normalized;
        float angle = Vector3.Angle(currentDir, targetDir);
        Vector3 cross = Vector3.Cross(currentDir, targetDir);
        if (cross.y < 0)
            angle = -angle;

        float finalAngle = 1;
        if (angle < 0)
            finalAngle = -1;

        angle = Mathf.Abs(angle);

        // Example: 45 degrees gives 0.5, and because Lerp clamps, 120 degrees gives 1.
        finalAngle *= Mathf.Lerp(0f, 1f, angle / 90f);

        return finalAngle;
    }
}
