using UnityEngine;

// Animation Name Define
public struct AnimationConst
{
    public static int DEFAULT_LAYER = 0;

    // Animation Transition Define
    public static float ANIMATION_BREAK_TRANSITION_NORMAL = 0.2f;
}
