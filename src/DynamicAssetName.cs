/*
 * Component whose only content is one asset name string.
 */
using UnityEngine;

public class DynamicAssetName : MonoBehaviour
{
    public string m_AssetName;
}
