/*
 * Runs the loading screen between the lobby and a match. StartLoading swaps the canvases and
 * raises startLoading. Update then fills this object's Image at 0.2 per second, which takes about
 * 5 seconds from empty to full. On its first loading frame it also starts swapping in a random
 * avatar sprite every 0.2 seconds. Once the bar is full and Photon reports JoinedLobby, it asks
 * NetworkManager for a random room and stops the flow.
 */
using UnityEngine;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{
    public Canvas lobbyMenu;
    public Canvas loadingMenu;

    public bool startLoading;

    public Sprite[] avatars;
    public Image AvatarImage;

    bool start;
    float loadingSpeed = 0.2f;

    // Start is called before the first frame update
    void Start()
    {
        // Lets the avatar cycling start only once per loading run.
        start = true;
    }

    // Update is called once per frame
    void Update()
    {
        if(startLoading)
        {
            // fillAmount is clamped to 0..1, so it stops at exactly 1, which the equality test
            // below relies on.
            GetComponent<Image>().fillAmount += loadingSpeed * Time.deltaTime;
            
            if(start)
            {
                // InvokeRepeating looks the method up by its name string, so the string must match
                // the method's spelling exactly.
                InvokeRepeating("chnageAvatar", 0f, 0.2f);
                start = false;
            }

            // Both conditions are needed. The bar alone does not mean the lobby join has finished,
            // so the room request waits for both.
            if (PhotonNetwork.connectionStateDetailed == ClientState.JoinedLobby && GetComponent<Image>().fillAmount == 1)
            {
                FindObjectOfType<NetworkManager>().JoinRandomRoom();
                startLoading = false;
            }
        }
    }

    public void StartLoading()
    {
        lobbyMenu.enabled = false;
        loadingMenu.enabled = true;

        startLoading = true;
    }

    void chnageAvatar()
    {
        // Random.Range with ints excludes its upper bound, so every index is valid. An empty
        // avatars array throws here.
        AvatarImage.sprite = avatars[Random.Range(0, avatars.Length)];
    }
}
