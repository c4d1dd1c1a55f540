using UnityEngine;
using System;

/// <summary>
/// One face slider: a single 0..1 value drives every LerpInfo, and each one moves one bone property
/// between its own limits.
/// </summary>
[Serializable]
public class CustomFaceCfgItem
{
    /// <summary>
    /// Configs for lerp move
    /// </summary>
    [SerializeField]
    LerpInfo[] m_LerpInfos;
    /// <summary>
    /// Slider GameObject name
    /// </summary>
    public string m_SliderName;

    /// <summary>
    /// Maps a 0..1 value onto one bone's position, rotation or scale, on one axis when m_IsSingle
    /// is set, otherwise on all three.
    /// </summary>
    [Serializable]
    class LerpInfo
    {
        /// <summary>
        /// Bone name
        /// </summary>
        [SerializeField]
        public string m_BoneName;
        /// <summary>
        /// location, rotation or scale
        /// </summary>
        [SerializeField]
        CustomPartType m_PartType;
        /// <summary>
        /// If just lerp passed value
        /// </summary>
        [SerializeField]
        bool m_IsSingle;
        /// <summary>
        /// Which axis will be lerp if m_IsSingle is true
        /// </summary>
        [SerializeField]
        CustomAxes m_CustomAxes;
        /// <summary>
        /// Min value if m_IsSingle is true
        /// </summary>
        [SerializeField]
        float m_MinVal;
        /// <summary>
        /// Max value if m_IsSingle is true
        /// </summary>
        [SerializeField]
        float m_MaxVal;
        /// <summary>
        /// Start value if m_IsSingle is false
        /// </summary>
        [SerializeField]
        Vector3 m_StartVec3;
        /// <summary>
        /// End value if m_IsSingle is false
        /// </summary>
        [SerializeField]
        Vector3 m_EndVec3;
        /// <summary>
        /// key for cache
        /// </summary>
        private string m_strSaveKey;

        /// <summary>
        /// The key is built on first use and cached. Bone "Nose" with Position gives
        /// "Nose|Position", and single-axis mode appends the axis. Items with the same bone, part
        /// and axis share one saved value. Renaming a bone or an enum member leaves older saved
        /// values unread.
        /// </summary>
        string SaveKey
        {
            get
            {
                if (m_strSaveKey == null)
                {
                    m_strSaveKey = m_BoneName + "|" + m_PartType;
                    if (m_IsSingle)
                    {
                        m_strSaveKey = m_strSaveKey + "|" + m_CustomAxes;
                    }
                }

                return m_strSaveKey;
            }
        }

        /// <summary>
        /// Save changed value to local file 
        /// </summary>
        /// <param name="boneTrans"></param>
        public void SaveBoneInfo(Transform boneTrans)
        {
            // Writes only when the bone matches m_BoneName. Otherwise any earlier saved value
            // stays.
            float? value = CalculateInverseLerp(boneTrans);
            if (value != null)
            {
                PlayerPrefs.SetFloat(SaveKey, value.Value);
            }
        }
        /// <summary>
        /// Load and apply the changed value which is cached
        /// </summary>
        /// <param name="boneTrans"></param>
        /// <returns></returns>
        public float? LoadBoneInfo(Transform boneTrans)
        {
            float? value = null;
            // With nothing saved, the bone keeps its current pose and null is returned.
            if (PlayerPrefs.HasKey(SaveKey))
            {
                value = PlayerPrefs.GetFloat(SaveKey);
                LerpMove(boneTrans, value.Value);
            }

            return value;
        }

        /// <summary>
        /// Calculate InverseLerp value
        /// </summary>
        /// <param name="boneTrans"></param>
        /// <returns></returns>
        public float? CalculateInverseLerp(Transform boneTrans)
        {
            // Returns null with an error log both for a missing or differently named bone and for
            // an unknown part type.
            if (boneTrans != null && boneTrans.name == m_BoneName)
            {
                switch (m_PartType)
                {
                    case CustomPartType.Position:
                        return CalculateInverseLerp(boneTrans.localPosition);
                    case CustomPartType.Rotation:
                        // eulerAngles are reported in 0..360, so rotation limits must lie in that
                        // range to read back. With limits -30..30, an angle of -10 reads as 350
                        // and clamps to 1.
                        return CalculateInverseLerp(boneTrans.localRotation.eulerAngles);
                    case CustomPartType.Scale:
                        return CalculateInverseLerp(boneTrans.localScale);
                    default:
                        Debug.LogError("Invalid m_PartType : " + m_PartType);
                        break;
                }
            }
            else
            {
                Debug.LogError("Invalid boneTrans.");
            }

            return null;
        }

        /// <summary>
        /// Apply value to speciefied bone's location, rotation or scale by m_PartType
        /// </summary>
        /// <param name="boneTrans"></param>
        /// <param name="t"></param>
        public void LerpMove(Transform boneTrans, float t)
        {
            // Unlike CalculateInverseLerp, the bone name is not checked here.
            if (boneTrans != null)
            {
                switch (m_PartType)
                {
                    case CustomPartType.Position:
                        boneTrans.localPosition = LerpMove(boneTrans.localPosition, t);
                        break;
                    case CustomPartType.Rotation:
                        // In single-axis mode, the other two angles keep their current values.
                        boneTrans.localRotation = Quaternion.Euler(LerpMove(boneTrans.localRotation.eulerAngles, t));
                        break;
                    case CustomPartType.Scale:
                        boneTrans.localScale = LerpMove(boneTrans.localScale, t);
                        break;
                    default:
                        Debug.LogWarning("Invalid m_PartType : " + m_PartType);
                        break;
                }
            }
            else
            {
                Debug.LogError("parameter 'boneTrans' is null.");
            }
        }

        /// <summary>
        /// Calculate Lerp value
        /// </summary>
        /// <param name="curV3"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        private Vector3 LerpMove(Vector3 curV3, float t)
        {
            if (m_IsSingle)
            {
                // The axis enum value is used as the Vector3 index, so it must be 0, 1 or 2.
                // Mathf.Lerp clamps t: with min 0.8, max 1.2 and t 0.5 the result is 1.0.
                curV3[(int)m_CustomAxes] = Mathf.Lerp(m_MinVal, m_MaxVal, t);
            }
            else
            {
                // All three components are replaced, ignoring the current value.
                curV3 = Vector3.Lerp(m_StartVec3, m_EndVec3, t);
            }

            return curV3;
        }

        /// <summary>
        /// Calculate InverseLerp value
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private float CalculateInverseLerp(Vector3 value)
        {
            if (m_IsSingle)
            {
                // The result is clamped to 0..1. With min 0.8, max 1.2 and value 1.1 it gives
                // 0.75. Equal min and max give 0.
                return Mathf.InverseLerp(m_MinVal, m_MaxVal, value[(int)m_CustomAxes]);
            }
            else
            {
                return GlobalFunc.InverseLerp(m_StartVec3, m_EndVec3, value);
            }
        }
    }

    /// <summary>
    /// Get current slider value
    /// max and min value is 0f and 1f
    /// </summary>
    /// <returns></returns>
    public float GetInversLerp()
    {
        // The first item whose bone resolves decides the slider value, and later items are
        // ignored. Returns 0 when none resolves.
        if (m_LerpInfos != null)
        {
            foreach (LerpInfo item in m_LerpInfos)
            {
                if (item != null)
                {
                    float? value = item.CalculateInverseLerp(CustomFaceUtils.FindFaceBone(item.m_BoneName));
                    if (value != null)
                    {
                        return value.Value;
                    }
                }
            }
        }

        return 0f;
    }

    /// <summary>
    /// Apply value for all LerpInfo in this Custom
    /// </summary>
    /// <param name="value">Max value is 1f, min value is 0f</param>
    public void LerpMove(float value)
    {
        // The same value drives every item. An item with a missing bone only logs an error.
        if (m_LerpInfos != null)
        {
            foreach (LerpInfo item in m_LerpInfos)
            {
                if (item != null)
                {
                    item.LerpMove(CustomFaceUtils.FindFaceBone(item.m_BoneName), value);
                }
            }
        }
    }

    /// <summary>
    /// Save value for all LerpInfo in this Custom
    /// </summary>
    public void SaveBoneInfos()
    {
        if (m_LerpInfos != null)
        {
            foreach (LerpInfo item in m_LerpInfos)
            {
                if (item != null)
                {
                    item.SaveBoneInfo(CustomFaceUtils.FindFaceBone(item.m_BoneName));
                }
            }
        }
    }
    /// <summary>
    /// Load cached value for all LerpInfo in this Custom
    /// </summary>
    /// <returns></returns>
    public float? LoadBonesInfos()
    {
        // Each item applies its own saved value, but ret is overwritten on every pass. The result
        // is the last item's value, and null if that item had none saved.
        float? ret = null;
        if (m_LerpInfos != null)
        {
            foreach (LerpInfo item in m_LerpInfos)
            {
                if (item != null)
                {
                    ret = item.LoadBoneInfo(CustomFaceUtils.FindFaceBone(item.m_BoneName));
                }
            }
        }

        return ret;
    }
}
