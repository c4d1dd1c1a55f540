/*
 * Shows a competitor's name, points and collection percent, and puts the competitor model at
 * CompetitorTrans with no rotation. MoveToPosition repeats only that placement, and ShowInfos
 * toggles the info block.
 */
using UnityEngine;

public class CompetitorShow : MonoBehaviour
{
    public UILabel Name;
    public UILabel Points;
    public UILabel Collect;
    public GameObject Infos;

    public Transform CompetitorTrans;

    private GameObject target;

    public void Show(GameObject target, string name, int point, int percent)
    {
        //设置名字
        if (Name)
            Name.text = name;

        //设置点数
        if (Points)
            Points.text = point.ToString();

        //设置收集度
        if (Collect)
            Collect.text = percent + "%";

        if (Infos)
            Infos.SetActive(true);

        //设置相机位置
        this.target = target;
        if (target)
        {
            // The model is deactivated while it is moved and then reactivated, so it reappears
            // only at the new spot.
            target.SetActive(false);
            target.transform.position = CompetitorTrans.position;
            target.transform.rotation = Quaternion.identity;
            target.SetActive(true);
        }

        gameObject.SetActive(true);
    }

    public void MoveToPosition(GameObject target)
    {
        if (target)
        {
            target.transform.position = CompetitorTrans.position;
            target.transform.rotation = Quaternion.identity;
        }
    }

    //显示信息
    public void ShowInfos(bool isShow)
    {
        if (Infos)
            Infos.SetActive(isShow);
    }
}
