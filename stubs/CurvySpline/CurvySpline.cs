// Stand-in for the Curvy spline asset's CurvySpline component (global namespace), which GameLogic looks for
// among a map copy's children to remove it: a plain component with no data.
using UnityEngine;

public class CurvySpline : MonoBehaviour
{
}
