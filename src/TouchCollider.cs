/*
 * Marks an object with the TouchPart it stands for; RequireComponent makes Unity add a
 * BoxCollider.
 */
using UnityEngine;
[RequireComponent(typeof(BoxCollider))]
class TouchCollider : MonoBehaviour
{
    public TouchPart Part;
}
