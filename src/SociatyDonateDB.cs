using System.Collections.Generic;
using Otome.SocialDatas;
using UnityEngine;

/// <summary>
/// 协会捐献: the kinds of donation (1 clean, 2 repair) and what each costs and brings.
/// </summary>
public class SociatyDonateDB : SingletonVirtualDataBase<SociatyDonateDB>
{
    [DbField(DbFieldType.List)]
    public List<SociatyDonateData> DonateDatas = new List<SociatyDonateData>();

    public SociatyDonateData GetSociatyCostData(int id)
    {
        return DonateDatas.Find(m => m.Id == id);
    }
}
