using UnityEngine;


public class TreExchangeItemController : MonoBehaviour
{


    /// <summary>
    /// Empty lifecycle methods, so this component adds no behaviour.
    /// </summary>
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

}
