/*
 * Serializable data that describes, for each face part, which bones a slider moves and how. Each
 * bone holds position, rotation and scale parts. Each part has X, Y and Z axis entries that give a
 * base value and an offset range. Flags can hide a whole part or a single axis from the slider
 * list that NewCustomFaceCtrl builds.
 */
using UnityEngine;

public class NewCustomFaceCfgs : MonoBehaviour {

    [System.Serializable]
    public class FacePartInfo
    {
        public string FacePartName;
        public BoneInfo[] BoneInfos;
    }

    [System.Serializable]
    public class BoneInfo
    {
        public string BoneName;
        /// <summary>
        /// When set, the slider value is negated for this bone's position X only, so that axis
        /// moves the opposite way.
        /// </summary>
        public bool NeedReverse;
        public TransPartInfo Position = new TransPartInfo
        {
            TransPartName = "位置",
        };
        public TransPartInfo Rotation = new TransPartInfo
        {
            TransPartName = "旋转",
        };
        public TransPartInfo Scale = new TransPartInfo
        {
            TransPartName = "拉伸",
        };
    }

    [System.Serializable]
    public class TransPartInfo
    {
        public string TransPartName;
        public bool IsDisable;

        public AxesInfo XAxes = new AxesInfo
        {
            AxesName = "左右",
            OffsetVal = 0.0f,
            OriginVal = 0.0f,
        };
        public AxesInfo YAxes = new AxesInfo
        {
            AxesName = "上下",
            OffsetVal = 0.0f,
            OriginVal = 0.0f,
        };
        public AxesInfo ZAxes = new AxesInfo
        {
            AxesName = "前后",
            OffsetVal = 0.0f,
            OriginVal = 0.0f,
        };
    }

    [System.Serializable]
    public struct AxesInfo
    {
        public string AxesName;
        public bool IsDisable;
        /// <summary>
        /// The value an axis takes when the slider is in the middle. OffsetVal is subtracted from
        /// it at one end of the slider and added at the other.
        /// </summary>
        public float OriginVal;
        public float OffsetVal;
    }

    public FacePartInfo[] FaceConfigs;
}
