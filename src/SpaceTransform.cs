/*
 * Static helpers that convert between screen, viewport and world positions through a camera, and
 * that measure or mirror points along chosen axes. The MatchWorldSpace overloads build a plane
 * facing the camera through a world point, replace that point's viewport position, and cast the
 * new screen point back onto the plane through UnprojectToPlane. The axis helpers read
 * AxialComponent as bit flags, where bit i selects vector component i.
 */
using UnityEngine;

/// <summary>
/// 空间变化工具
/// </summary>
public class SpaceTransform
{
    /// <summary>
    /// 将屏幕空间上的一点变换到空间中的指定平面上
    /// </summary>
    /// <param name="destPlane">目标指定平面</param>
    /// <param name="camera">进行变化的相机</param>
    /// <param name="screenPoint">需要变换的屏幕空间上的一点</param>
    public static Vector3 UnprojectToPlane(Plane destPlane, Camera camera, Vector3 screenPoint)
    {
        // Vector3.zero is returned both for a null camera and when the ray misses the plane
        // (parallel to it, or the plane lies behind the ray origin). This makes a miss look the
        // same as a real hit at the origin.
        if (camera != null)
        {
            //获取射入点的屏幕射线
            var ray = camera.ScreenPointToRay(screenPoint);
            float distance = 0;
            //如果射线与指定平面存在交互
            if (destPlane.Raycast(ray, out distance))
            {
                //此射线上的该距离，即为匹配成功的世界坐标点
                return ray.GetPoint(distance);
            }
        }

        return Vector3.zero;
    }

    /// <summary>
    /// 将一个世界坐标点进行空间匹配。
    /// </summary>
    /// <param name="camera">进行空间转换的摄像机</param>
    /// <param name="worldPoint">需要匹配的世界坐标</param>
    /// <param name="xPos">视平面上的x位置</param>
    public static Vector3 MatchWorldSpace(Camera camera, Vector3 worldPoint, float xPos)
    {
        //获取匹配目标世界坐标containing(包含)平面
        var destPlane = new Plane(-camera.transform.forward, worldPoint);
        //获取匹配目标世界坐标的视平面坐标
        var viewport = camera.WorldToViewportPoint(worldPoint);
        // Only x is replaced; y and the depth z are kept, and the ray cast ignores the depth.
        viewport.x = xPos;

        //将视平面坐标转换为空间坐标，并匹配到包含匹配目标的平面
        return UnprojectToPlane(destPlane, camera, camera.ViewportToScreenPoint(viewport));
    }

    public static Vector3 MatchWorldSpace(Camera camera, Vector3 worldPoint, Vector2 viewportPos)
    {
        Vector3 validWorldPoint = worldPoint;
        int zFlag = 1;
        // A point with a smaller z than the camera is mirrored through the camera's z, the plane
        // is built there, and the result is mirrored back. With the camera at z 0 and the point at
        // z -10, the plane sits at z 10.
        if (validWorldPoint.z < camera.transform.position.z)
        {
            validWorldPoint = GetSymmetryPoint(AxialComponent.Z, worldPoint, camera.transform.position);
            zFlag = -1;
            Logger.LogWarning(string.Format("Point({0}) is in the back of Camera({1}).", worldPoint, camera.transform.position));
        }
        //获取匹配目标世界坐标containing(包含)平面
        var destPlane = new Plane(-camera.transform.forward, validWorldPoint);
        //获取匹配目标世界坐标的视平面坐标
        var viewport = camera.WorldToViewportPoint(worldPoint);
        // x and y are overwritten, so only the depth from the original point survives, and the ray
        // ignores it.
        viewport.x = viewportPos.x;
        viewport.y = viewportPos.y;

        //将视平面坐标转换为空间坐标，并匹配到包含匹配目标的平面
        var pointInSpace = UnprojectToPlane(destPlane, camera, camera.ViewportToScreenPoint(viewport));
        if (zFlag < 0)
        {
            pointInSpace = GetSymmetryPoint(AxialComponent.Z, pointInSpace, camera.transform.position);
        }
        return pointInSpace;
    }

    /// <summary>
    /// 匹配ui到设置坐标上。
    /// </summary>
    /// <param name="uiCamera">ui摄像机</param>
    /// <param name="uiElement">需要进行匹配装换的ui元素</param>
    /// <param name="viewportPoint">相对于ui摄像机的视平面坐标</param>
    public static void MatchUi(Camera uiCamera, Transform uiElement, Vector2 viewportPoint)
    {
        if (null == uiCamera)
        {
            return;
        }
        Vector3 worldPosition = uiCamera.ViewportToWorldPoint(viewportPoint);
        // Keeps the element's own z, so only x and y move.
        worldPosition.z = uiElement.position.z;
        uiElement.position = worldPosition;
    }

    public static float CalcAxialDistance(AxialComponent axial, Vector3 pos1, Vector3 pos2)
    {
        // Only the lowest selected axis counts. With value 5 (bits 0 and 2), pos1 (1,0,5) and pos2
        // (4,0,0) give 3 from x alone.
        int iAxial = (int)axial;

        for (int i = 0; i < 3; ++i)
        {
            if ((((1 << i) & iAxial)) != 0)
            {
                return Mathf.Abs(pos1[i] - pos2[i]);
            }
        }
        // -1 means no axis bit was set.
        return -1.0f;
    }

    public static float CalcAxialDistance(AxialComponent axial, Transform pos1, Transform pos2)
    {
        if (null == pos1 || null == pos2 || AxialComponent.None == axial)
        {
            return -1.0f;
        }

        return CalcAxialDistance(axial, pos1.position, pos2.position);
    }

    /// <summary>
    /// Each selected component becomes 2*center - src; mirroring z 3 about z 1 gives -1.
    /// </summary>
    public static Vector3 GetSymmetryPoint(AxialComponent axial, Vector3 src, Vector3 symcenter)
    {
        Vector3 result = src;
        int iAxial = (int)axial;
        for(int i = 0; i < 3; ++i)
        {
            if ((((1 << i) & iAxial)) != 0)
            {
                float offset = symcenter[i] - src[i];
                result[i] = symcenter[i] + offset;
            }
        }

        return result;
    }
}
