using System;
using UnityEngine;

/// <summary>
/// A position, rotation (euler angles) and scale kept as data; in table text three "x;y;z" cells.
/// </summary>
[Serializable]
public class SerializeTransform
{
    public Vector3 Position;
    public Vector3 Rotation;
    public Vector3 Scale = Vector3.one;

    public void ImportData(CSVReader reader, ref int col)
    {
        Position = reader.GetVector3(col++);
        Rotation = reader.GetVector3(col++);
        Scale = reader.GetVector3(col++);
    }

    public void ExportData(CSVReader reader)
    {
        Position.ExportVector3(reader);
        Rotation.ExportVector3(reader);
        Scale.ExportVector3(reader);
    }

    public void SetTransform(Transform trans)
    {
        trans.position = Position;
        trans.eulerAngles = Rotation;
        trans.localScale = Scale;
    }

    public void SetLocalTransform(Transform trans)
    {
        trans.localPosition = Position;
        trans.localEulerAngles = Rotation;
        trans.localScale = Scale;
    }
}

/// <summary>
/// A fixed framing of the preview role for one item type (and extra type).
/// </summary>
[Serializable]
public class ModelTransConfig
{
    public ItemType ApplyItemType;
    public int ExtraType;
    public SerializeTransform ModelTrans = new SerializeTransform();
}
