/*
 * Holds the dress-up effect settings as an inspector-configured EffectConfig array.
 */
using UnityEngine;

public class DressUpEffectDB : MonoBehaviour
{
    public EffectConfig[] Effects;
}
