/*
 * Drives a character editor: currentSelection picks one of the faces sprites and three sliders
 * give an RGB tint, and both are shown live on preview images each frame. SaveChanges writes the
 * choice to the PlayerPrefs keys face, red, green and blue and hides the panel. Return reloads
 * those keys, discarding unsaved edits, and hides the panel too. colorlastSaved shows the last
 * saved tint.
 */
using UnityEngine;
using UnityEngine.UI;

public class characterCreation : MonoBehaviour
{
    public GameObject pImage, faceImage;

    public Sprite[] faces;

    public Text faceNumbertext;

    public int currentSelection;

    public Slider rSlider, gSlider, bSlider;

    public Button colorlastSaved;
    // Start is called before the first frame update
    void Start()
    {
        colorlastSaved.GetComponent<Image>().color = new Color(rSlider.value, gSlider.value, bSlider.value);
    }

    // Update is called once per frame
    void Update()
    {
        faceNumbertext.text = currentSelection.ToString();
        // Selections are 1-based, so face n shows faces[n - 1]; faces needs at least eight entries
        // for the values that left, right and randomButton produce.
        faceImage.GetComponent<Image>().sprite = faces[currentSelection - 1];

        pImage.GetComponent<Image>().color = new Color(rSlider.value, gSlider.value, bSlider.value);
    }

    public void SaveChanges()
    {
        PlayerPrefs.SetInt("face", currentSelection);
        PlayerPrefs.SetFloat("red", rSlider.value);
        PlayerPrefs.SetFloat("green", gSlider.value);
        PlayerPrefs.SetFloat("blue", bSlider.value);

        colorlastSaved.GetComponent<Image>().color = new Color(rSlider.value, gSlider.value, bSlider.value);


        gameObject.SetActive(false);


    }

    public void Return()
    {
        // Only the face has a default, 1; colours never saved read back as 0, giving black.
        currentSelection = PlayerPrefs.GetInt("face", 1);
        rSlider.value = PlayerPrefs.GetFloat("red");
        gSlider.value = PlayerPrefs.GetFloat("green");
        bSlider.value = PlayerPrefs.GetFloat("blue");
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Steps back one face, wrapping from 1 to 8.
    /// </summary>
    public void left()
    {
        currentSelection--;

        if (currentSelection < 1)
        {
            currentSelection = 8;
        }

        
    }

    /// <summary>
    /// Steps forward one face, wrapping from 8 to 1.
    /// </summary>
    public void right()
    {
        currentSelection++;

        if (currentSelection > 8)
        {
            currentSelection = 1;
        }

        
    }

    public void colorSelect(Button colorselect)
    {
        rSlider.value = colorselect.GetComponent<Image>().color.r;
        gSlider.value = colorselect.GetComponent<Image>().color.g;
        bSlider.value = colorselect.GetComponent<Image>().color.b;
    }

    public void randomButton()
    {
        // The int overload excludes its upper bound, so this yields 1 through 8; the float ranges
        // for the colours include both ends.
        currentSelection = Random.Range(1, 9);
        rSlider.value = Random.Range(0f, 1f);
        gSlider.value = Random.Range(0f, 1f);
        bSlider.value = Random.Range(0f, 1f);
        return;
    }


}
