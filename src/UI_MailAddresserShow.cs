/*
 * Shows a mail sender entry by writing the SenderInfo's ToString text into the name label.
 */
using UnityEngine;
using Protocols;

public class UI_MailAddresserShow : MonoBehaviour
{
    public UILabel Time;
    public UILabel Name;
    public UISprite Icon;
    public UILabel Title;

    SenderInfo Addresser;

    public  void Show(SenderInfo addresser,int index  )
    {
        Addresser = addresser;
        Name.text = Addresser.ToString();
    }

    public void OnMailAddresserClick()
    {

    }
}
