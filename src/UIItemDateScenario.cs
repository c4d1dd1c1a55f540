/*
 * Shows one date scenario entry with its name, intro and id, covers it with a mask until it has
 * been triggered, and passes its scenario id to the click handler.
 */
using UnityEngine;
using System;

public class UIItemDateScenario : MonoBehaviour
{    
    [SerializeField]
    UILabel scenarioName;
    [SerializeField]
    UILabel scenarioIntro;
    [SerializeField]
    UILabel scenarioIdLabel;
    [SerializeField]
    UISprite boyFriendIcon;    
    [SerializeField]
    GameObject unlockMask;

    Action<int> onClick;
    int scenarioId;

    public void ShowItem(DateScenarioData staticData, bool isTriggered, Action<int> clickHandler)
    {
        onClick = clickHandler;
        scenarioId = staticData.ScenarioId;
        scenarioName.text = staticData.ScenarioName;
        scenarioIntro.text = staticData.ScenarioIntro;
        scenarioIdLabel.text = staticData.ScenarioId.ToString();
        unlockMask.SetActive(!isTriggered);

        gameObject.SetActive(true);
    }

    public void OnClickItem()
    {
        // Clicks that come before ShowItem has set a handler do nothing.
        if (null != onClick)
        {
            onClick(scenarioId);
        }
    }
}
