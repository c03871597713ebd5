/*
 * Holds public, Inspector-assignable references to in-game HUD elements: compass and distance
 * readout, direction image, countdown panel, results panel, pause button and an input object.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIInGame : MonoBehaviour {

    public Image CompassPanel;
    public Text DistanceLabel;
    public RawImage DirectionRT;
    public Image CountDownPanel;
    public Text CountDownLabel;
    public Image ResultsPanel;
    public Text ResutlsTitle;
    public Text RestartButton;

    public Button PauseButton;
    public GameObject Input;

    void Start()
    {
   
    }
    void Update()
    {
       
    }

}
