/*
 * Keeps one date area's id and lock state, copied from a Protocols.MapData; a null message logs an
 * error and leaves the fields unchanged.
 */
using Protocols;

public class DateAreaNetData
{
    public int AreaId { get; set; }
    public EObjectLockState CurAreaState { get; set; }
	
    public void Serialize(Protocols.MapData areaData)
    {
        if (areaData!=null)
        {
            AreaId = areaData.Id;
            CurAreaState = (EObjectLockState)areaData.CurrentMapState;
        }
        else
        {
            Logger.LogError("MapData is null.");
        }
    }
}
