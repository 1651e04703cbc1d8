using UnityEngine;

public class tracker : MonoBehaviour
{
    private playerController player;
    public float speed; // how far it moves toward the player each frame

    // Use this for initialization
    void Start()
    {
        player = FindObjectOfType<playerController>();
    }

    // Update is called once per frame
    void Update()
    {
        //follow the player's height a step behind, so the lightning aims where the player was
        if (player)
        {
            transform.position = new Vector3(transform.position.x, Mathf.MoveTowards(transform.position.y, player.transform.position.y, speed), transform.position.z);
        }
    }
}
