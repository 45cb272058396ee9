// Stand-in for the game server's account sync (AccountManager). No server is called: each push of the wallet
// is only counted.
using UnityEngine;

public class AccountManager : MonoBehaviour
{
    public static AccountManager instance = null;
    public int numberOfPushes;

    void Awake() { instance = this; }

    public void autoUpdateToServer() { numberOfPushes++; }
}
