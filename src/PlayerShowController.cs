/*
 * Keeps a UI touch area lined up with a 3D character and turns the character when dragged. Setting
 * TargetPlayer or PlayerCamera re-runs MatchColliderPosition. That method takes the character's
 * horizontal viewport position in the player camera, pairs it with the fixed viewportPosY and
 * places this transform through SpaceTransform.MatchUi on the UI camera.
 */
using UnityEngine;

public class PlayerShowController : MonoBehaviour
{
    public BagCtrl bagCtrl;
    private Transform target;
    private Vector3 TargetOriginRotate;
    public Camera UiCamera;
    private Camera playerCamera;
    public bool IsMatchCollider = true;
    public float rotateSpeed = 1f;
    [Range(0f, 1f)]
    [SerializeField]
    private float viewportPosY = 0.5f;

    public GameObject TargetPlayer
    {
        get
        {
            return target != null ? target.gameObject : null;
        }
        set
        {
            // Assigning null is ignored and the previous target is kept. The rotation recorded
            // here is what ResetPlayerRotate restores.
            if (value != null)
            {
                target = value.transform;
                TargetOriginRotate = target.eulerAngles;
                MatchColliderPosition();
            }
        }
    }

    public Camera PlayerCamera
    {
        get
        {
            return playerCamera;
        }
        set
        {
            playerCamera = value;
            if (playerCamera != null)
            {
                MatchColliderPosition();
            }
        }
    }

    // 恢复初始角色
    public void ResetPlayerRotate()
    {
        if (null != TargetPlayer)
        {
            TargetPlayer.transform.eulerAngles = TargetOriginRotate;
        }
    }

    public void MatchColliderPosition()
    {
        if (null == UiCamera || null == target || null == playerCamera || !IsMatchCollider)
        {
            return;
        }
        var uiPointInPlayerCamera = playerCamera.WorldToViewportPoint(target.position);//IMPORTANT: 一定要使用ViewPort值
        SpaceTransform.MatchUi(UiCamera, transform, new Vector2(uiPointInPlayerCamera.x, viewportPosY));
    }

    private void OnDrag(Vector2 pressPos)
    {
        // Multi-touch is ignored. With rotateSpeed 1, a horizontal drag of 10 turns the model -10
        // degrees about its local Y axis.
        if (target != null && Input.touchCount <= 1)
        {
            //根据拖动鼠标移动角色模型以实现转动功能
            target.transform.Rotate(0f, -rotateSpeed * pressPos.x, 0f);
        }
    }

    void OnClick()
    {
        if (bagCtrl)
        {
            bagCtrl.OnReturnSortClick();
        }
    }

    void Start()
    {
        if (null == UiCamera)
        {
            UiCamera = GetComponentInParent<Camera>();
        }
        MatchColliderPosition();
    }
}
