/*
 * Shows one collectible clothing reward in a level list. InitUI takes a LevelClothCollectVO, fills
 * the icon and name from its item, builds a drop-source line from a format constant and the
 * level's short id, and shows the lock marker when the VO's isLock flag is set. The VO class only
 * holds the item, level, lock state and map id.
 */
using UnityEngine;

public class LevelClothCollectItem : MonoBehaviour
{
    public UISprite ClothIcon;
    public UILabel Name;
    public UILabel DropOut;
    public UILabel Lock;

    private LevelClothCollectVO vo;

    private ItemData item;

    private LevelData level;

    public void InitUI(LevelClothCollectVO vo)
    {
        this.gameObject.SetActive(true);
        ClothIcon.atlas = vo.item.atlas;
        ClothIcon.spriteName = vo.item.icoName;
        Name.text = vo.item.name;
        // The format constant receives the short level id as its first argument. vo.level is read
        // here before vo is stored, so it must be set.
        DropOut.text = string.Format(GameConstDB.Instance.GetConstByKey("COMPLETELEVELAWARD"), SingletonVirtualDataBase<LevelDB>.Instance.GetShortLevelID(vo.level.Id));
        this.vo = vo;
        Lock.gameObject.SetActive(vo.isLock);
        item = vo.item;
        level = vo.level;
    }

    public void OnClick()
    {
        if (!vo.isLock)
        {
        }
    }

}

public class LevelClothCollectVO
{
    public ItemData item;
    public LevelData level;
    public bool isLock;
    public int mapId;

    public LevelClothCollectVO()
    { 

    }

    public LevelClothCollectVO(ItemData item, LevelData level, bool isLock, int mapId)
    {
        this.item = item;
        this.level = level;
        this.isLock = isLock;
        this.mapId = mapId;
    }

}
