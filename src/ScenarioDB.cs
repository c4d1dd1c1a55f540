using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The parts of the scenario being played, filled from its script text by
/// Otome.Import.ImporterImpl ("Part:" records). The last one created is Instance.
/// </summary>
public class ScenarioDB : MonoBehaviour
{
    public static ScenarioDB Instance;

    public List<DialogPart> Part = new List<DialogPart>();

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public DialogPart GetPartById(int partId)
    {
        return Part.Find(m => m != null && m.id == partId);
    }

    public bool IsPartTag(string tag)
    {
        return GetIdByTag(tag) > -1;
    }

    /// <summary>
    /// The id of the part the tag names, or -1.
    /// </summary>
    public int GetIdByTag(string tag)
    {
        DialogPart part = Part.Find(m => m != null && !string.IsNullOrEmpty(m.tag) && m.tag == tag);
        return part != null ? part.id : -1;
    }

    /// <summary>
    /// Whether a passage of part carries the tag; passageId gets its id.
    /// </summary>
    public bool IsInSamePart(DialogPart part, string tag, ref int passageId)
    {
        if (part == null || string.IsNullOrEmpty(tag))
        {
            return false;
        }
        DialogPassage passage = part.Passage.Find(m => m != null && m.tag == tag);
        if (passage == null)
        {
            return false;
        }
        passageId = passage.id;
        return true;
    }
}
