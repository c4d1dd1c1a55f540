/*
 * Applies a configured sorting layer, sorting order and render queue to the renderers of all
 * particle systems under this object, and optionally to every child renderer. By default the
 * change runs once in Start. When m_ValidInStart is false it runs instead on every OnEnable, so
 * the settings are applied again each time the object is shown. ChangeEffectRender gathers the
 * renderers and ChangeRendererSetting writes only the settings whose flags are on.
 */
using UnityEngine;

/// <summary>
/// 序列帧动画使用唯一一个specularFactor属性保存当前在哪一帧，
/// 与NGUI的OnEnable数据流冲突
/// 表现形式为每个ui effect的sortlayer sortorder都会集体增加1
/// 用当前下面这个类修改：
/// ChangeEffectRender()放到Start();
///
/// 不能在awake中最后调用changeeffect，会被界面重新打开后改回去！
/// </summary>
public class UIEffect : MonoBehaviour
{
    public bool m_UseSortOrder = false;
    public int m_EffectSortOrder = 0;
    public bool m_UseRenderQ = false;
    public int m_EffectRendererQ = 0;
    public string m_EffectSortLayer = "Default";
    /// <summary>
    /// 如果为false则validInEditMode才生效
    /// 否动态加载在awake中调用会在renderer初始化前调用
    /// 从而effect的sortorder就（外面+1）会集体加1
    /// 
    /// 是否在Start中修改特效的Render,
    /// 由于Effect可能要随界面开关使用，所以放到Enable中去修改
    /// 否则Effect放到State界面中，随着界面重新打开再次修改sortorder
    /// 导致血条遮蔽特效丢失
    /// </summary>
    public bool m_ValidInStart = true;
    /// <summary>
    /// Change All renderers in the effect.
    /// 
    /// (Rarely use this setting, it will follow the rules like mentioned above.)
    /// </summary>
    public bool IsChangeAllRenderers = false;

    void ChangeEffectRender()
    {
        ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();
        if (particles != null)
        {
            foreach (ParticleSystem particle in particles)
            {
                ChangeRendererSetting(particle.renderer);
            }
        }
        // Particle renderers are also Renderers, so with this flag they receive the same values a
        // second time.
        if (IsChangeAllRenderers)
        {
            Renderer[] renderers = GetComponentsInChildren<Renderer>();
            if (renderers != null)
            {
                foreach (Renderer render in renderers)
                {
                    ChangeRendererSetting(render);
                }
            }
        }
        
    }

    private void ChangeRendererSetting(Renderer render)
    {
        if (render == null)
        {
            Logger.LogWarning("ChangeRendererSetting's param is null.");
                return;
        }
        // An empty layer name leaves the renderer's current sorting layer untouched.
        if (!string.IsNullOrEmpty(m_EffectSortLayer))
        {
            render.sortingLayerName = m_EffectSortLayer;
        }
        if (m_UseSortOrder)
        {
            render.sortingOrder = m_EffectSortOrder;
        }
        if (m_UseRenderQ)
        {
            // Renderer.material gives this renderer its own material instance, so the queue change
            // does not reach other renderers sharing the asset.
            render.material.renderQueue = m_EffectRendererQ;
        }
    }

    [ExecuteInEditMode]
    void OnEnable()
    {
        // OnEnable runs on every re-enable, so this path re-applies the settings each time the
        // effect is switched back on.
        if (!m_ValidInStart)
        {
            ChangeEffectRender();
        }
    }

    void Start()
    {
        if (m_ValidInStart)
        {
            ChangeEffectRender();
        }
    }
}
