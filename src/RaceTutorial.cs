/*
 * Runs a paged tutorial: HelpOpen shows the intro window, HelpStart closes it and shows page
 * helpid, and each NextHelp swaps to the next page until the last, then hides the help and calls
 * raceModeManager.TutorialEnd.
 */
using UnityEngine;
using System.Collections.Generic;

public class RaceTutorial : MonoBehaviour
{
    public List<GameObject> helpList;
    public MessageWindow firstWindow;
    public GameObject helpWindow;
    public int helpid;
    public RaceModeManager raceModeManager;

    public void HelpOpen()
    {
        firstWindow.Open();
        helpWindow.SetActive(false);
    }

    public void HelpStart()
    {
        firstWindow.Close();

        helpWindow.SetActive(true);
        helpList[helpid].SetActive(true);
    }

    public void NextHelp()
    {            
        // With 3 pages starting at 0, two calls advance and the third ends.
        if (helpid + 1 >= helpList.Count)
        {
            helpWindow.SetActive(false);
            firstWindow.fillter.SetActive(false);
            raceModeManager.TutorialEnd();
        }
        else
        {
            helpList[helpid].SetActive(false);
            helpList[helpid + 1].SetActive(true);
            helpid += 1;
        }
    }
}
