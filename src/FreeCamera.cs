/*
 * Flies this object with the movement axes and Q/E along directions taken from defaultCam, scales
 * the step with Shift and Ctrl while they are held, swaps which of the two Camera components
 * renders on F2, and moves playerObject here on M. isEnabled records which camera is active
 * between calls to switchCamera.
 */
using System;
using UnityEngine;

[Serializable]
public partial class FreeCamera : MonoBehaviour {
    /// <summary>
    /// Defaults; Shift multiplies the fly speed by accelerationRatio, Ctrl by slowDownRatio.
    /// </summary>
    public FreeCamera() {
        this.flySpeed = 0.5f;
        this.accelerationAmount = 3;
        this.accelerationRatio = 3;
        this.slowDownRatio = 0.5f;
    }

    public virtual void Update () {
         // Each press multiplies and each release divides, so releasing restores the speed: 0.5 ×
         // 3 = 1.5, then back to 0.5; Shift and Ctrl held together give 0.5 × 3 × 0.5 = 0.75.
         if(Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift)){
            shift = true;
                       flySpeed *= accelerationRatio;
        }
        if(Input.GetKeyUp(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.RightShift)){
                       shift = false;
            flySpeed /= accelerationRatio;
        }
        if(Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.RightControl)){
            ctrl = true;
            flySpeed *= slowDownRatio;
        }
        if(Input.GetKeyUp(KeyCode.LeftControl) || Input.GetKeyUp(KeyCode.RightControl)){
            ctrl = false;
            flySpeed /= slowDownRatio;
        }
        // Steps apply once per frame with no time scaling, against defaultCam's forward and right
        // directions.
        if(Input.GetAxis("Vertical") != 0)
            this.transform.Translate(-this.defaultCam.transform.forward * flySpeed * Input.GetAxis("Vertical"));
        if(Input.GetAxis("Horizontal") != 0)
            this.transform.Translate(-this.defaultCam.transform.right * flySpeed * Input.GetAxis("Horizontal"));
        // E wins when both keys are held, and vertical moves use half the fly speed.
        if(Input.GetKey(KeyCode.E))
            this.transform.Translate(this.defaultCam.transform.up * flySpeed * 0.5f);
        else if(Input.GetKey(KeyCode.Q))
            this.transform.Translate(-this.defaultCam.transform.up * flySpeed * 0.5f);
        if(Input.GetKeyDown(KeyCode.F2))
            switchCamera();

        if(Input.GetKeyDown(KeyCode.M))
            playerObject.transform.position = this.transform.position;
    }

    public virtual void switchCamera () {
        if(isEnabled == false) {
            // Starting from defaultCam's position keeps the view in place when switching;
            // switching back leaves this object wherever it flew.
            this.transform.position = this.defaultCam.transform.position;
            this.defaultCam.GetComponent<Camera>().enabled = false;
            this.GetComponent<Camera>().enabled = true;
            isEnabled = true;
        }
        else if(isEnabled == true) {
            this.GetComponent<Camera>().enabled = false;
            this.defaultCam.GetComponent<Camera>().enabled = true;
            isEnabled = false;
        }
    }

    public void Main () {}
}
