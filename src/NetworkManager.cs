/*
 * Keeps one NetworkManager across scenes. A later copy destroys its own GameObject in Awake, while
 * the kept one is marked DontDestroyOnLoad and fetches its Network component in Start.
 */
using UnityEngine;

public class NetworkManager : MonoBehaviour
{
    private Network network;
    static NetworkManager _instance;

    // Get Instance
    public static NetworkManager Instance
    {
        get
        {
            return _instance;
        }
    }

    private void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        _instance = this;
    }
    private void Start()
    {
        network = this.gameObject.GetComponent<Network>();

        DontDestroyOnLoad(this.gameObject);
    }
}
