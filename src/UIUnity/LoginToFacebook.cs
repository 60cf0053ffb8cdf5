/*
 * Starts a Facebook login when the tk2d UI item on the same object is clicked; Start hooks the
 * handler once.
 */
using UnityEngine;

public class LoginToFacebook : MonoBehaviour 
{
    // Use this for initialization
    void Start ()
    {
        this.GetComponent<tk2dUIItem>().OnClickUIItem += this.HandleFacebookLogin;
    }

    void HandleFacebookLogin(tk2dUIItem btn)
    {
        FacebookManager.Login(false);
    }
}
