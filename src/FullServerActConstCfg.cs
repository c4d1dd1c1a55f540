/*
 * Reads the data and view intervals in seconds from constants, each at least 1 and the view
 * interval never above the data one, and derives the progress step per refresh: data 10 and view 3
 * give 0.3.
 */
using UnityEngine;

public class FullServerActConstCfg
{
    public FullServerActConstCfg()
    {
        int dataRate = Mathf.Max(1, ConstValueDB.Instance.GetConstByKey("FullServerActDataRate"));
        int viewRate = Mathf.Max(1, ConstValueDB.Instance.GetConstByKey("FullServerActViewRate"));
        viewRate = Mathf.Min(viewRate, dataRate);
        ProgressStep = viewRate / (float)dataRate;
        DataReqRate = new WaitForSeconds(dataRate);
        ViewRefreshRate = new WaitForSeconds(viewRate);
    }

    public WaitForSeconds DataReqRate { get; private set; }

    public WaitForSeconds ViewRefreshRate { get; private set; }

    public float ProgressStep { get; private set; }
}
