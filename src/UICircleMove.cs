/*
 * Each frame places the children of m_ItemParent on a circle of radius m_Radius around
 * m_CentreTrans. A child's vertical offset from the centre, measured in m_CommonParent's space,
 * sets its x.
 */
using UnityEngine;

public class UICircleMove : MonoBehaviour 
{
    [SerializeField]
    private Transform m_CentreTrans;
    [SerializeField]
    private float m_Radius;
    [SerializeField]
    private Transform m_ItemParent;
    [SerializeField]
    private Transform m_CommonParent;
    [SerializeField]
    private bool m_ShowInLeft;

    private Transform m_TmpTrans;

    void Start()
    {
        if (m_CommonParent == null)
        {
            m_CommonParent = m_CentreTrans.parent;
        }
    }

	void Update () 
    {
        if(m_ItemParent != null) 
        {
            for(int i = 0, childCnt = m_ItemParent.childCount; i < childCnt; ++i) 
            {
                m_TmpTrans = m_ItemParent.GetChild(i);
                float tTmpResult = m_Radius * m_Radius - Mathf.Pow(m_CommonParent.InverseTransformPoint(m_TmpTrans.position).y - m_CommonParent.InverseTransformPoint(m_CentreTrans.position).y, 2);
                // Children farther than the radius above or below keep their x. E.g. radius 100
                // and offset 60 give x = centre + 80, or centre − 80 with m_ShowInLeft.
                if (tTmpResult >= 0)
                {
                    float tTmpX = Mathf.Sqrt(tTmpResult);
                    if (m_ShowInLeft)
                    {
                        tTmpX = -tTmpX;
                    }
                    Vector3 tTmpPos = m_TmpTrans.localPosition;
                    // Only x changes. The centre's x is taken in the child's own parent space.
                    tTmpPos.x = m_TmpTrans.parent.InverseTransformPoint(m_CentreTrans.position).x + tTmpX;
                    m_TmpTrans.localPosition = tTmpPos;
                }
            }
        }
	}
}
