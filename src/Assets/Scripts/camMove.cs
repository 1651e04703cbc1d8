using UnityEngine;

public class camMove : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
        // The move is a fixed step per frame with no Time.deltaTime, so the speed follows the
        // frame rate.
        transform.Translate(Vector3.right * 0.1f);

    }
}
