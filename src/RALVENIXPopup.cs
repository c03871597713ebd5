using UnityEngine;
using UnityEngine.UI;
using MarkLight;

//This is the base class the method all the RALVENIX popup derives from.
public class RALVENIXPopup : MonoBehaviour
{
    public ClickButtonOnBack mainMenuBackHandler;
    static int openPopups;
    private void OnEnable()
    {
        // The main menu back handler stays off while any popup is enabled; this throws if it is
        // not assigned.
        openPopups++;
        mainMenuBackHandler.enabled = false;
    }
    private void OnDisable()
    {
        if (--openPopups == 0)
            mainMenuBackHandler.enabled = true;
    }
}
