/*
 * Displays a match title by id: looks it up in MatchTitleDB, loads its icon texture, sets the name
 * sprite and the star count, and can animate the newest star. Each loaded texture name is recorded
 * in an AssetNameCache, and OnDestroy unloads them all. The panel is activated even when the table
 * or the title is missing.
 */
using UnityEngine;

using AssetManage;

public class PKTitleShow : MonoBehaviour
{
    public UITexture Icon;
    public UISprite Name;
    public ShowStarLevel Stars;

    public GameObject SingleEffect;
    public GameObject AllEffect;

    //缓存加载的atlas和texture对象 mem对象
    private AssetNameCache assetCache = new AssetNameCache();

    public void Show(int titleId, bool showUpAnim = false)
    {
        MatchTitleDB titleDB = DatabaseMgr.GetGameDB<MatchTitleDB>();
        if (titleDB != null)
        {
            MatchTitleData titleData = titleDB.GetPKTitleDataById(titleId);
            if (titleData != null)
            {
                if (Icon)
                {
                    // IconName serves both as the texture asset name here and as the name sprite
                    // below.
                    var texture = ResourceMgr.LoadAsset<Texture>(AssetType.Texture, titleData.IconName);
                    // Recorded so the texture is released when this component is destroyed.
                    assetCache.Cache(AssetType.Texture, titleData.IconName);
                    Icon.mainTexture = texture;
                }
                if (Name)
                {
                    Name.spriteName = titleData.IconName;
                }
                if (Stars != null)
                {
                    Stars.SetStar(titleData.Star);
                    if (showUpAnim)
                    {
                        // Both effects are switched off first so effects from an earlier Show do
                        // not linger.
                        if (SingleEffect)
                        {
                            SingleEffect.SetActive(false);
                        };
                        if (AllEffect)
                        {
                            AllEffect.SetActive(false);
                        };
                        // Star counts from 1: with Star 3 and 5 star objects, index 2 scales up
                        // and gets the single effect, and AllEffect only shows for 5 of 5.
                        if (Stars.Stars.Count >= titleData.Star)
                        {
                            Transform star = Stars.Stars[titleData.Star - 1].transform;
                            star.GetComponent<TweenScale>().PlayForward();
                            if (SingleEffect)
                            {
                                // Moving the effect under the star and resetting its transform
                                // places it on that star.
                                SingleEffect.transform.parent = star;
                                GlobalFunc.ResetTransform(SingleEffect.transform);
                                SingleEffect.SetActive(true);
                            }
                            if (Stars.Stars.Count == titleData.Star && AllEffect)
                            {
                                AllEffect.SetActive(true);
                            }
                        }
                    }
                }
            }
        }
        gameObject.SetActive(true);
    }

    private void OnDestroy()
    {
        assetCache.UnloadAll();
    }
}
