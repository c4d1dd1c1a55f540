/*
 * Shows or hides the `effect` object while this object's trigger overlaps one named collider,
 * according to this object's height relative to that collider. There are two fixed pairings:
 * ef_ui_1 against RightAnchor, and ef_ui_2 against DragPanel.
 */
using UnityEngine;

public class EffectController : MonoBehaviour
{
    public GameObject effect;

    void Start()
    {

    }

    /// <summary>
    /// Runs on every physics step of an overlap. Both height bounds are exclusive. Leaving the
    /// trigger does not reset the effect, so it keeps its last state.
    /// </summary>
    void OnTriggerStay(Collider go)
    {
        // Worked example: with the anchor at y=2, the effect shows only for y strictly between 1.2
        // and 2.55.
        if(this.gameObject.name == "ef_ui_1" && go.gameObject.name == "RightAnchor")
        {
            BoxCollider bc = go.gameObject.GetComponent<BoxCollider>();
            if(this.gameObject.transform.position.y < bc.transform.position.y + 0.55)
            {
                if(this.gameObject.transform.position.y > bc.transform.position.y - 0.8)
                {
                    effect.gameObject.SetActive(true);
                }else
                {
                    effect.gameObject.SetActive(false);
                }
             }else
             {
                 effect.gameObject.SetActive(false);
             }
         }

        // Worked example: with the panel at y=1, the effect shows only for y strictly between
        // -0.55 and 0.85. The window lies wholly below the panel.
        if(this.gameObject.name == "ef_ui_2" && go.gameObject.name == "DragPanel")
        {
            BoxCollider bc = go.gameObject.GetComponent<BoxCollider>();
            if(this.gameObject.transform.position.y < bc.transform.position.y - 0.15)
            {
                if(this.gameObject.transform.position.y > bc.transform.position.y - 1.55)
                {
                    effect.gameObject.SetActive(true);
                }else
                {
                    effect.gameObject.SetActive(false);
                }
            }else
            {
                effect.gameObject.SetActive(false);
            }
        }
    }
}
