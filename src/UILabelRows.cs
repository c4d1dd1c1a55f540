using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows a list of text rows under a grid, one copy of the row label per text; the copies made
/// are kept in rows and reused. A row click hands its index to onClick.
/// </summary>
public static class UILabelRows
{
    public static void Show(UILabel prefab, UIGrid grid, List<UILabel> rows, IList<string> texts, Action<int> onClick)
    {
        for (int i = 0; i < texts.Count; ++i)
        {
            if (i >= rows.Count)
            {
                UILabel row = UnityEngine.Object.Instantiate(prefab);
                grid.AddChild(row.transform);
                row.transform.localScale = Vector3.one;
                rows.Add(row);
            }
            rows[i].text = texts[i];
            rows[i].gameObject.SetActive(true);
            int index = i;
            UIEventListener.Get(rows[i].gameObject).onClick = go =>
            {
                if (onClick != null)
                {
                    onClick(index);
                }
            };
        }
        for (int i = texts.Count; i < rows.Count; ++i)
        {
            rows[i].gameObject.SetActive(false);
        }
        grid.Reposition();
    }
}
