/*
 * Intercepts a button's click to play a click effect and a sound, then runs the button's original
 * first click handler after a delay. Awake takes out the first onClick entry and adds PlayEffect
 * in its place. It then gets the effect object from GameMainController by type, loading and
 * registering it there if it is absent. PlayEffect moves that object under the clicked button and
 * starts DelayToExecute, which runs the saved handler and hides the effect.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class UIPlayEffect : MonoBehaviour
{
    public UIEffectType type;
    [SerializeField] string BtnEventName = string.Empty;
    public float duration = 0.5f;
    private UIButton button;
    private EventDelegate EventHandle;
    private GameObject cacheEffect;
    private EventDelegate defaultEvent;
    /// <summary>
    /// Blocks repeated clicks until the delayed handler has run.
    /// </summary>
    private bool isInCliking;

    [SerializeField]
    public SoundEffect SoundEffectType;

    void Awake()
    {
        isInCliking = false;
        button = GetComponent<UIButton>();
        EventHandle = new EventDelegate(this, "PlayEffect");
        // Only the first entry is taken out. Any further onClick entries stay in place and run on
        // click without the delay.
        if (button.onClick.Count > 0)
        {
            defaultEvent = button.onClick[0];
            BtnEventName = defaultEvent.methodName;
            button.onClick.RemoveAt(0);
        }
        button.onClick.Add(EventHandle);

        //Config Effect
        if (cacheEffect == null && (type != UIEffectType.None))
        {
            var obj = GameMainController.Instance.GetUIEffectByType(type);
            if (obj)
            {
                obj.SetActive(false);
                cacheEffect = obj;
            }
            else
            {
                GameObject prefab = LoadEffectByType(type);
                if (prefab)
                {
                    prefab.SetActive(false);
                    GameMainController.Instance.AddUIEffect(type, prefab);
                    cacheEffect = prefab;
                }
            }
        }
    }

    void PlayEffect()
    {
        if (isInCliking)
        {
            return;
        }
        isInCliking = true;
        //Play effect
        if (cacheEffect)
        {
            // Deactivating before moving the object restarts the effect when it is reactivated
            // under this button.
            cacheEffect.SetActive(false);
            cacheEffect.transform.parent = button.transform;
            cacheEffect.transform.localPosition = Vector3.zero;
            cacheEffect.SetActive(true);
        }

        //Play sound
        if (SoundEffectType != SoundEffect.None)
        {
            AudioController.Instance.PlayUISoundEffect(SoundEffectType);
        }
        
        StartCoroutine(DelayToExecute(duration));
    }

    IEnumerator DelayToExecute(float time)
    {
        // With type None there is no yield, so the handler runs at once, inside the StartCoroutine
        // call.
        if (type != UIEffectType.None)
        {
            yield return new WaitForSeconds(time);
        }

        if (defaultEvent != null)
        {
            defaultEvent.Execute();
        }

        if (cacheEffect)
        {
            cacheEffect.SetActive(false);
        }
        isInCliking = false;
    }

    private GameObject LoadEffectByType(UIEffectType type)
    {
        GameObject prefab = null;
        switch (type)
        {
            case UIEffectType.Normal:
			case UIEffectType.Main:
                // Normal and Main both load the same click asset. Other types load nothing, which
                // leaves cacheEffect null.
                prefab = ResourceMgr.LoadAsset<GameObject>(ResourcesType.Effect, "click");
			break;
        }
        return prefab;
    }
}
