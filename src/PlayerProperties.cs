/*
 * Drives one player's name, avatar and turn timer panel in the networked game, matched to a Player
 * by id. On the client that owns that player, it sends the name and avatar once, buffered. While
 * that player has the turn and has not launched, it counts thirty seconds down, broadcasts the
 * remaining fraction every frame and launches through LaunchButton at zero. Any other state resets
 * the timer, and Player.NextTurn also resets it when ball kind must be chosen.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerProperties : MonoBehaviour
{
    public int id;
    public Text usernameUI;
    public Image timer;
    public Image avatar;

    private Player[] Players;
    private AvatarManager avatarM;
    private LaunchButton launchbutton;

    /// <summary>
    /// Full turn length in seconds, which time counts down from.
    /// </summary>
    private float initialTime = 30f;
    private float time = 30f;
    private bool playerSetup;

    private void Start()
    {
        launchbutton = FindObjectOfType<LaunchButton>();
        avatarM = FindObjectOfType<AvatarManager>();
        Players = FindObjectsOfType<Player>();

        SetupPlayer();
    }

    private void SetupPlayer()
    {
        if (Players.Length <= 1)
        {
            findPlayersFix();
        }

        foreach (Player player in Players)
        {
            if (player != null && player.id == id && player.GetComponent<PhotonView>().isMine)
            {
                SetName();
                SetAvatar();
                playerSetup = true;
            }
        }
    }

    private void Update()
    {
        // Name and avatar go out once, buffered for a later joiner, when this panel's player is
        // found.
        if (!playerSetup)
        {
            SetupPlayer();
        }

        if (Players.Length <= 1)
        {
            findPlayersFix();
        }

        foreach (Player player in Players)
        {
            if(player != null && player.id == id && player.GetComponent<PhotonView>().isMine)
            {
                if (player.hasTurn && !player.launched)
                {
                    timer.enabled = true;
                    time -= Time.deltaTime;
                    // Sent to all clients every frame, unbuffered, so both timer images track the
                    // owner's countdown.
                    GetComponent<PhotonView>().RPC("SetTimer_RPC", PhotonTargets.All, time);

                    if (time <= 0)
                    {
                        // Called again each frame while time stays at or below zero, until the
                        // player's launched or hasTurn flag changes.
                        launchbutton.LaunchBall();
                    }
                }
                else
                {
                    ResetTimer();
                }
            }
        }

    }

    public void ResetTimer()
    {
        timer.enabled = false;
        time = initialTime;
        GetComponent<PhotonView>().RPC("SetTimer_RPC", PhotonTargets.All, initialTime);
    }

    #region Properties Setter //

    [PunRPC]
    public void SetTimer_RPC(float time)
    {
        // The fill is the remaining fraction, so 15 of 30 seconds gives 0.5. A full fill hides the
        // image.
        timer.fillAmount = (time / initialTime);
        if (timer.fillAmount == 1f)
        {
            timer.enabled = false;
        }
        else
        {
            timer.enabled = true;
        }
    }

    public void SetName()
    {
        GetComponent<PhotonView>().RPC("SetName_RPC", PhotonTargets.AllBuffered, PhotonNetwork.playerName);
    }
    [PunRPC]
    public void SetName_RPC(string username)
    {
        usernameUI.text = username;
    }

    public void SetAvatar()
    {
        GetComponent<PhotonView>().RPC("SetAvatar_RPC", PhotonTargets.AllBuffered, SavedData.GetAvatar());
    }

    [PunRPC]
    public void SetAvatar_RPC(int avatarIndex)
    {
        avatar.sprite = avatarM.GetAvatarByIndex(avatarIndex);
    }
    #endregion

    private void findPlayersFix()
    {
        Players = FindObjectsOfType<Player>();
    }
}
