using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Click effects are pooled in a static list and there is one static drag effect, both shared by
/// every instance of this component.
/// </summary>
public class ScreenClickEffectCtrl : MonoBehaviour
{
    private string clickEffectName = "effect_ui_01";
    private string DragEffectName = "effect_ui_02";
    //a global effect object for drag event.
    private static GameObject DragEffect;
    //click effects object list, may be we need more than one.
    private static List<GameObject> clickEffects = new List<GameObject>();
    private enum EffectType
    {
        Click,
        Drag,
    }

    /// <summary>
    /// Effects are parented to this camera. Without it, no effect is created.
    /// </summary>
    private Camera effectCamera
    {
        get
        {
            return BackgroundManager.ScreenEffectCam;
        }
    }

    public static bool IsShowEffect { get; set;}
    
    [SerializeField]
    private float ClickDruationTime;

    private bool isInLoading
    {
        get { return LoadingManager.Instance.IsLoading(); }
    }

	//
	// not support mouse mode
	//
	private bool isOnPC
    {
        get 
        {
			return false;
        }
    }

    void Start()
    {
        InitEffect();
    }

    //new drag effect
    private void InitEffect()
    {
        if (DragEffect == null)
        {
            // Only set when the drag effect is first created. Because the flag is static, a later
            // false persists across instances.
            IsShowEffect = true;
            DragEffect = GetNewEffectObject(EffectType.Drag);
        }
        if (DragEffect != null)
        {
            DragEffect.SetActive(false);
        }
    }

    //handler for finger click
    private void OnClick()
    {
        //don't show click effect.
        if ((!IsShowEffect && !isInLoading))
        {
            return;
        }
        if (isOnPC)
        {
            PCClickInput();
        }
        else
        {
            TouchClickInput();
        }
    }

    //handler for finger drag start
    private void OnDragStart()
    {
        
        //don't show drag effect.
        if ((!IsShowEffect && !isInLoading))
        {
            return;
        }
        //hide drag effect when new drag event is repear.
        if (DragEffect != null)
            DragEffect.gameObject.SetActive(false);
    }

    private void OnDrag()
    {
        if ((!IsShowEffect && !isInLoading))
        {
            return;
        }
        //don't show drag effect.
        if (DragEffect == null)
        {
            return;
        }
        if (isOnPC)
        {
            PCDrag();
        }
        else
        {
            TouchDrag();
        }
    }

    private void TouchDrag()
    {
        // Only the first touch moves the drag effect.
        if (Input.touchCount > 0)
        {
            SetEffectInitPos(DragEffect, Input.GetTouch(0).position);
            DragEffect.SetActive(true);
        }
    }


    // on mobile
    private void TouchClickInput()
    {     
        if (Input.touchCount > 0)
        {
            // One click effect per active touch.
            for (int i = 0; i < Input.touchCount; ++i)
            {
                //start a new effect for each touch.
                PlayClickEffect(Input.GetTouch(i).position);
            }
        }
    }

    // on PC
    private void PCClickInput()
    {
        PlayClickEffect(Input.mousePosition);
    }

    private void PCDrag()
    {
        SetEffectInitPos(DragEffect, Input.mousePosition);
        DragEffect.SetActive(true);
    }


    private void PlayClickEffect(Vector3 screenPos)
    {
        GameObject effectObj = null;
        for (int j = 0; j < clickEffects.Count; ++j)
        {
            //find out one of is not active.
            if (!clickEffects[j].gameObject.activeSelf)
            {
                effectObj = clickEffects[j];
                break;
            }
        }
        //all on the screen, create a new one and add to the list.
        if (effectObj == null)
        {
            effectObj = GetNewEffectObject(EffectType.Click);
            if (effectObj != null)
            {
                clickEffects.Add(effectObj);
            }
        }

        if (effectObj != null)
        {
            effectObj.SetActive(true);
            // Deactivating after ClickDruationTime seconds returns the effect to the pool.
            Timer.RegSchedule(ClickDruationTime, ()=>{effectObj.SetActive(false);});
        }
        SetEffectInitPos(effectObj, screenPos);
    }

    private void SetEffectInitPos(GameObject effectGo, Vector3 screenPos)
    {
        if (effectGo == null)
        {
            return;
        }

        var pos = effectCamera.ScreenToWorldPoint(screenPos);
        // Touch positions arrive with z 0. The world depth is then forced to 5.
        pos.z = 5;
        effectGo.transform.position = pos;
    }

    //create an new effect game object and put it in sence.
    private GameObject GetNewEffectObject(EffectType type)
    {
        // Returns null without a camera. DragEffect then stays null and is retried on the next
        // Start.
        if (null == effectCamera)
            return null;

        string effectName = type == EffectType.Click ? clickEffectName : DragEffectName;
		GameObject go = ResourceMgr.LoadAsset<GameObject>(ResourcesType.Effect, effectName);
        if (go != null)
        {
            go.transform.parent = (effectCamera.transform);
			// NameToLayer returns a layer index. mask.value is that index, not a bit mask.
			LayerMask mask = LayerMask.NameToLayer ("Default");
            NGUITools.SetLayer(go, mask.value);
        }
        return go;
    }

}
