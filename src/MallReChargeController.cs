using UnityEngine;

public class MallReChargeController : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void ShowReCharge()
    {
        // Shows the panel; CancelReChargeClick hides it again.
        this.gameObject.SetActive(true);
    }

    public void CancelReChargeClick()
    {
        this.gameObject.SetActive(false);
    }
}
