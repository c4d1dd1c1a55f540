/*
 * Attaches dress-up effects from DressUpEffectDB to a character's bones and replays them when
 * clothing changes. InitDressUp adds this component once to a player object, and Awake loads the
 * effect database before BindEffects attaches each effect to a bone found by name and stores it by
 * item type in a left/right slot pair. PlayDressUpEffect restarts the matching effects by turning
 * them off and on again. DebindEffect and FinitFittingEffect destroy the bound effect objects and
 * the component.
 */
using System.Collections.Generic;
using UnityEngine;

public class DressUpController : MonoBehaviour
{
    private DressUpEffectDB effectDB;

    private GameObject player;
    /// <summary>
    /// Per item type, slot 0 holds the Left effect and slot 1 the Right effect; either slot may
    /// stay null.
    /// </summary>
    private Dictionary<ItemType, GameObject[]> effectMap = new Dictionary<ItemType, GameObject[]>();
    /// <summary>
    /// Every attached effect object, kept so DebindEffect can destroy them all.
    /// </summary>
    private List<GameObject> effectBind = new List<GameObject>();
    public static DressUpController InitMainDressUp()
    {
        var mainPlayer = GameMainController.Instance.MainPlayer;
        if (null == mainPlayer)
        {
            Logger.LogError( "[FittingEffect] Main player is null!");
            return null;
        }
        return InitDressUp(mainPlayer);
    }

    /// <summary>
    /// An existing controller is reused without binding again; only a newly added one binds
    /// effects, to the player's first child.
    /// </summary>
    public static DressUpController InitDressUp( GameObject playerGo )
    {
        if( null == playerGo )
        {
            Logger.LogError("[FittingEffect] playerGo is null!");
            return null;
        }
        DressUpController dpController = null;
        dpController = playerGo.GetComponent<DressUpController>();
        if (null == dpController)
        {
            dpController = playerGo.AddComponent<DressUpController>();
            if (playerGo.transform.childCount > 0)
            {
                dpController.BindEffects(playerGo.transform.GetChild(0).gameObject);
            }
            else
            {
                Logger.LogError("playerGo has no child.");
            }
        }
        return dpController;
    }
    public static void FinitFittingEffect(DressUpController dressupCtrl)
    {
        if (null != dressupCtrl)
        {
            dressupCtrl.DebindEffect();
            GameObject.Destroy(dressupCtrl);
            dressupCtrl = null;
        }
    }
	void Awake () {
        // AddComponent on an active object runs Awake immediately, so effectDB is loaded before
        // InitDressUp calls BindEffects.
        effectDB = DatabaseMgr.GetGameDB<DressUpEffectDB>(false);
        if (effectDB == null) Logger.Log( "EffectDB is null" );
    }

    public void BindEffects(GameObject objToBind)
    {
        if(null == objToBind)
        {
            Logger.LogError("Obj to bind is null!");
            return;
        }
        Logger.Log( string.Format("[DRESSUP] Start to Bind Effects {0}", objToBind.transform.name ));
        player = objToBind;
        foreach (var effect in effectDB.Effects)
        {
            var effectPrefab = effect.GetPrefab();
            // Bones are found by a recursive name search; an effect whose bone is missing is
            // logged and left unbound.
            Transform attachedBone = player.transform.FindDeepChild(effect.AttachBone);
            if (null == attachedBone)
            {
                Logger.LogError(string.Format("Can not find bone {0}, attached failed!", effect.AttachBone));
                continue;
            }
            // Parented under the bone and placed at the database offset with no rotation and unit
            // scale, then kept inactive until played.
            effectPrefab.transform.parent = attachedBone;
            effectPrefab.transform.localPosition = effect.Offset;
            effectPrefab.transform.localRotation = Quaternion.Euler(Vector3.zero);
            effectPrefab.transform.localScale = Vector3.one;
            effectPrefab.SetActive(false);

            GameObject[] prefab;
            // A later entry for the same part and side replaces the earlier one in the map, though
            // both stay in effectBind.
            if (effectMap.TryGetValue(effect.DressUpPart, out prefab))
            {
                prefab[(effect.EffectPart == EClothPart.Left ? 0 : 1 )] = effectPrefab;
            }
            else
            {
                prefab = new GameObject[2];
                prefab[(effect.EffectPart == EClothPart.Right ? 1 : 0)] = effectPrefab;
                effectMap[effect.DressUpPart] = prefab;
            }
            effectBind.Add( effectPrefab );
            Logger.Log( string.Format("Bind effect {0} to {1}", effectPrefab.transform.name, effect.AttachBone) );
        }
    }

    public void PlayDressUpEffect(ItemType part, EClothPart clothPart)
    {
        GameObject[] effectTuple;
        if (effectMap.TryGetValue(part, out effectTuple))
        {
            // Left plays only slot 0, Right plays only slot 1, and any other side value plays
            // both.
            if (null != effectTuple[0] && clothPart != EClothPart.Right) 
            {
                // Deactivating before reactivating restarts an effect that is still active.
                effectTuple[0].SetActive(false);
                effectTuple[0].SetActive(true);
                Logger.Log( string.Format("Play effect {0}", effectTuple[0].transform.name) );
            }
            if ( null != effectTuple[1] && clothPart != EClothPart.Left)
            {
                effectTuple[1].SetActive(false);
                effectTuple[1].SetActive(true);
                Logger.Log(string.Format("Play effect {0}", effectTuple[1].transform.name));
            }
        }
    }

    public void DebindEffect()
    {
        // Only destroys the objects; effectBind and effectMap still hold the references
        // afterwards.
        foreach (var effect in effectBind)
        {
            Destroy( effect );
        }
    }
}

public static class TransformDeepChildExtension
    {
        /// <summary>
        /// Checks direct children with Transform.Find, then searches each child's subtree in order,
        /// returning the first match or null.
        /// </summary>
        public static Transform FindDeepChild(this Transform aParent, string aName)
        {
            var result = aParent.Find(aName);
            if (result != null)
                return result;

            foreach (Transform child in aParent)
            {
                result = child.FindDeepChild(aName);
                if (result != null)
                    return result;
            }
            return null;
        }
    }
