using UnityEngine;

public class cloudGenerator : MonoBehaviour
{

    public objectPooler cloudPool;
    public Transform generationPoint;

    public float distanceBetweenClouds;
    

    public void SpawnClouds(Vector3 StartPosition)
    {
        GameObject cloud3 = cloudPool.GetPooledObject();
        cloud3.transform.position = StartPosition;
        cloud3.SetActive(true);

        GameObject cloud0 = cloudPool.GetPooledObject();
        cloud0.transform.position = new Vector3(StartPosition.x - distanceBetweenClouds, StartPosition.y - 2, StartPosition.z);
        cloud0.SetActive(true);

        GameObject cloud6 = cloudPool.GetPooledObject();
        cloud6.transform.position = new Vector3(StartPosition.x + distanceBetweenClouds, StartPosition.y - 2, StartPosition.z);
        cloud6.SetActive(true);
    }
}
