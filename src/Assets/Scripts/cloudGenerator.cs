/*
 * Places three pooled cloud objects as an inverted V: one at the given position and one each
 * distanceBetweenClouds to the left and right, two units lower. Each object is taken from
 * cloudPool, positioned, and only then activated; generationPoint is not read here.
 */
using UnityEngine;

public class cloudGenerator : MonoBehaviour
{

    public objectPooler cloudPool;
    public Transform generationPoint;

    public float distanceBetweenClouds;
    

    public void SpawnClouds(Vector3 StartPosition)
    {
        GameObject cloud0 = cloudPool.GetPooledObject();
        cloud0.transform.position = StartPosition;
        cloud0.SetActive(true);

        GameObject cloud1 = cloudPool.GetPooledObject();
        cloud1.transform.position = new Vector3(StartPosition.x - distanceBetweenClouds, StartPosition.y - 2, StartPosition.z);
        cloud1.SetActive(true);

        GameObject cloud2 = cloudPool.GetPooledObject();
        cloud2.transform.position = new Vector3(StartPosition.x + distanceBetweenClouds, StartPosition.y - 2, StartPosition.z);
        cloud2.SetActive(true);
    }
}
