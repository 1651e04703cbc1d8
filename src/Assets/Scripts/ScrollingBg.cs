/*
 * Scrolls a parallax background and, in one scene, tints it over time. Each frame the object moves
 * right by a fraction of the camera's horizontal movement. When the camera nears the rightmost
 * child layer, the leftmost layer is moved past it, so the children form a repeating ring. In the
 * "Endless Mode" scene, while gm.rideCloud is true and done is false, the three bgimages sprites
 * fade toward a red tint picked from gm.levelNum. done is set once all three match that tint, and
 * from then on Update stops calling apocalyptic.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScrollingBg : MonoBehaviour
{
    public float backgroundSize;
    public float parallaxSpeed;
	/// <summary>
	/// The camera counts as near the right end once it is within this many units of the rightmost
	/// layer's x position.
	/// </summary>
	private float viewZone = 10;
    private Transform camtransform;
    private Transform[] layers;
    private int leftIndex;
    private int rightIndex;
    private float lastCameraX;
	public GameObject[] bgimages;
	private Color apoColor;
	private float apoChangenum;
	public bool done;
	private string sceneName;
	private gameMaster gm;
    // Start is called before the first frame update
    public void Start()
    {
		Scene currentScene = SceneManager.GetActiveScene();
		sceneName = currentScene.name;
        camtransform = Camera.main.transform;
		// Layers are stored in child order, so the ring assumes child 0 starts leftmost and the
		// last child starts rightmost.
		layers = new Transform[transform.childCount];

        for (int i = 0; i < transform.childCount; i++)
        {
            layers[i] = transform.GetChild(i);
            // Once the loop ends, the ring starts with child 0 as leftmost and the last child as
            // rightmost.
            leftIndex = 0;
            rightIndex = layers.Length - 1;
        }

		gm = FindObjectOfType<gameMaster>();
		apoChangenum = 1;
		apoColor = new Color(1, apoChangenum, apoChangenum);
    }

    // Update is called once per frame
    void Update()
    {
        // Only the camera's movement since last frame is used. Example: the camera moves 2 units
        // and parallaxSpeed is 0.5, so the background moves 1 unit the same way and appears to
        // scroll at half speed.
        float deltaX = camtransform.position.x - lastCameraX;
        transform.position += Vector3.right * (deltaX * parallaxSpeed);

        lastCameraX = camtransform.position.x;

        // Example: the rightmost layer is at x = 40, so recycling happens once the camera passes x
        // = 30.
        if (camtransform.position.x > (layers[rightIndex].transform.position.x - viewZone))
        {
            ScrollRight();
        }

		// Each level from 3 to 8 lowers the green and blue channels further, giving a stronger red
		// tint. Level 9 sets them back to 1, which fades the sprites back toward white.
		if (sceneName == "Endless Mode" && !done && gm.rideCloud) {
			switch (gm.levelNum) 
			{
			case 3:
				apoChangenum = 0.8f;
				apocalyptic ();
				break;
			case 4:
				apoChangenum = 0.6f;
				apocalyptic ();
				break;
			case 5:
				apoChangenum = 0.5f;
				apocalyptic ();
				break;
			case 6:
				apoChangenum = 0.4f;
				apocalyptic ();
				break;
			case 7:
				apoChangenum = 0.3f;
				apocalyptic ();
				break;
			case 8:
				apoChangenum = 0.2f;
				apocalyptic ();
				break;
			case 9:
				apoChangenum = 1;
				apocalyptic ();
				break;
			default:
				break;
			}
		}
    }

    private void ScrollRight()
    {
        // Vector3.right times a scalar sets only x, so the moved layer's y and z become 0. It
        // lands one backgroundSize to the right of the current rightmost layer, then becomes the
        // new rightmost, and the next layer becomes leftmost.
        layers[leftIndex].position = Vector3.right * (layers[rightIndex].position.x + backgroundSize);
        rightIndex = leftIndex;
        leftIndex++;

        // Wraps the left index so it cycles through every layer in order.
        if (leftIndex == layers.Length)
        {
            leftIndex = 0;
        }
    }

	public void apocalyptic(){
		// Example: apoChangenum 0.5 gives the target color (1, 0.5, 0.5), full red with half green
		// and blue.
		apoColor = new Color (1, apoChangenum, apoChangenum);
		if ((bgimages [0].GetComponent<SpriteRenderer> ().color == apoColor) && (bgimages [1].GetComponent<SpriteRenderer> ().color == apoColor) && (bgimages [2].GetComponent<SpriteRenderer> ().color == apoColor)) {
			done = true;
		} else {
			// Each frame moves every sprite a fraction 0.1 * deltaTime of the way to the target,
			// about 0.0017 at 60 fps, so the fade is slow and eases out.
			bgimages [0].GetComponent<SpriteRenderer> ().color = Color.Lerp (bgimages [0].GetComponent<SpriteRenderer> ().color, apoColor, 0.1f * Time.deltaTime);
			bgimages [1].GetComponent<SpriteRenderer> ().color = Color.Lerp (bgimages [1].GetComponent<SpriteRenderer> ().color, apoColor, 0.1f * Time.deltaTime);
			bgimages [2].GetComponent<SpriteRenderer> ().color = Color.Lerp (bgimages [2].GetComponent<SpriteRenderer> ().color, apoColor, 0.1f * Time.deltaTime);
		}
	}
}
