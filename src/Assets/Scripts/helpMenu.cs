/*
 * Runs a two-page help screen: left and right step currentSelection between 0 and 1 with
 * wraparound, and Update shows the matching page of each section every frame. The back and exit
 * buttons reset the page, hide the cloud descriptions and section panels, and go back to the table
 * of contents or close the menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class helpMenu : MonoBehaviour
{
    public GameObject tableOfCon, How, Obstacles, PUps;
    public GameObject Howto, Control;
    public GameObject Enemy, Hazard;
    public GameObject Coins, PowerUps;
    public GameObject obsHolder;
    public int currentSelection;
    public GameObject cloudDesc;
    public Text HowToPage,obsPage;

    void Start()
    {

        
    }


    void Update()
    {
        // Only the values 0 and 1 are handled; left and right keep the index in that range.
        if(currentSelection == 0)
        {
            HowToPage.text = "Page 1";
            obsPage.text = "Page 1";
            Howto.SetActive(true);
            Control.SetActive(false);

            Enemy.SetActive(true);
            Hazard.SetActive(false);

            Coins.SetActive(true);
            PowerUps.SetActive(false);
        }

        else if(currentSelection == 1)
        {
            HowToPage.text = "Page 2";
            obsPage.text = "Page 2";
            Howto.SetActive(false);
            Control.SetActive(true);

            Enemy.SetActive(false);
            Hazard.SetActive(true);

            Coins.SetActive(false);
            PowerUps.SetActive(true);
        }
    }

    public void left()
    {
        // Stepping left from page 0 wraps to page 1.
        currentSelection--;
        if (currentSelection < 0)
        {
            currentSelection = 1;
        }
    }

    public void right()
    {
        currentSelection++;
        if(currentSelection > 1)
        {
            currentSelection = 0;
        }
    }

    public void clearCloudDesc()
    {
        // Hides every direct child of cloudDesc, not cloudDesc itself.
        foreach (Transform t in cloudDesc.transform)
        {
            t.gameObject.SetActive(false);
        }
    }


    public void returnButton()
    {
        currentSelection = 0;
        clearCloudDesc();
        obsHolder.SetActive(true);
    }

    public void BackButton()
    {
        currentSelection = 0;
        How.SetActive(false);
        Obstacles.SetActive(false);
        PUps.SetActive(false);
        tableOfCon.SetActive(true);
        // returnButton runs last so that the cloud descriptions are hidden and obsHolder is shown
        // again for the next visit.
        returnButton();
    }

    public void exitButton()
    {
        BackButton();
        // Deactivating the object also stops its Update until the menu is opened again.
        this.gameObject.SetActive(false);

    }

}
