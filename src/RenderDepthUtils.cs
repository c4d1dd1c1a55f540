/*
 * Sets the render queue on the materials of each particle system under an effect, or of a single
 * renderer.
 */
using UnityEngine;

public class RenderDepthUtils
{
    public static void ChangeEffectRendererQ(GameObject effect, int rendererQ)
    {
        if (null == effect)
        {
            return;
        }

        ParticleSystem[] particles = effect.GetComponentsInChildren<ParticleSystem>();
        if (particles != null)
        {
            foreach (var particle in particles)
            {
                ChangeRendererQ(particle.renderer, rendererQ);
            }
        }
    }

    public static void ChangeRendererQ(Renderer renderer, int rendererQ)
    {
        if (null == renderer || null == renderer.material)
        {
            return;
        }
        // Reading renderer.material gives this renderer its own material instance, so the shared
        // material keeps its queue.
        renderer.material.renderQueue = rendererQ;
    }
}
