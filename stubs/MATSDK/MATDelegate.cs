// Stand-in for the MAT SDK's callback script, which the SDK's native side messages (nothing does here).
using UnityEngine;

namespace MATSDK
{
    public class MATDelegate : MonoBehaviour
    {
    }
}
