/*
 * Inspector fields of FreeCamera: fly speed, acceleration and slow-down values, shift, ctrl and
 * enabled flags, and two object references.
 */
using UnityEngine;

public partial class FreeCamera {
    public float flySpeed;
    public float accelerationAmount;
    public float accelerationRatio;
    public float slowDownRatio;
    public bool shift;
    public bool ctrl;
    public bool isEnabled;
    public GameObject defaultCam;
    public GameObject playerObject;
}
