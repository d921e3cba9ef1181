using UnityEngine;

namespace Core.Utils
{
    /// <summary>
    /// The MonoBehaviour that the project's behaviours derive from.
    /// </summary>
    public class BaseBehaviour : MonoBehaviour
    {
    }
}
