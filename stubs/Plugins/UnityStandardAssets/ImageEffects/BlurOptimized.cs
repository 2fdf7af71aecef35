// Stand-in of the standard assets' blur image effect: a behaviour whose enabled flag the scripts
// toggle and read; it draws nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : MonoBehaviour
    {
    }
}
