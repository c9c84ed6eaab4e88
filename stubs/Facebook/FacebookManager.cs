// Stand-in for the Facebook sign-in: nobody is signed in here.
using UnityEngine;

public class FacebookManager : MonoBehaviour
{
    public static bool isFacebookLogin;
    public static FacebookManager Instance;

    public Sprite PlayerAvatar;
}
