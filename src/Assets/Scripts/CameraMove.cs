using UnityEngine;

public class CameraMove : MonoBehaviour
{

    playerController player;

    public float minY, maxY;
    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<playerController>();

    }

    // Update is called once per frame
    void Update()
    {
        // The player can be replaced or destroyed, so it is looked up again rather than kept from
        // Start.
        if (player == null)
        {
            player = FindObjectOfType<playerController>();
        }

        // Only x follows the player. y is clamped to minY..maxY and z is pinned at -10.
        transform.position = new Vector3(player.transform.position.x, Mathf.Clamp(player.transform.position.y, minY, maxY), -10);
    }

}
