/*
 * Keeps one TCP connection to the game server for the whole session, reassembles the incoming byte
 * stream into packets and hands each packet to the matching Messages handler. Update drains
 * available bytes into the shared buffer and reads a 3-byte header into method and mesLength. Once
 * the whole packet is buffered, it passes it to PacketReader. A method value of 0 marks that the
 * next header is due, and at most one packet is dispatched per frame. Outgoing packets go through
 * SendMessage, and connection failures show a disconnect dialog.
 */
using UnityEngine;
using System.Net.Sockets;
using Parse;
using System.Collections.Generic;
using System.Net;

public class ServerSocket : MonoBehaviour {
    /// <summary>
    /// Set by the first Start; any later copy destroys its own game object, so callers reach the
    /// first instance.
    /// </summary>
    public static ServerSocket instance;

    public string serverIP = "203.0.113.10";
    public int serverPort = 1593;

    /// <summary>
    /// 0 means no header has been parsed yet; otherwise it holds the method byte of the packet
    /// being assembled.
    /// </summary>
    private int method;
    /// <summary>
    /// Total packet length from the header, including the 3 header bytes.
    /// </summary>
    private int mesLength;
    private List<byte> buffer;
    private static TcpClient client;
    private NetworkStream ns;
    private bool isConnected = true;
    /// <summary>
    /// Time of the last accepted send; -1 lets the first send through the throttle.
    /// </summary>
    private float lastPacket = -1;
    private float timeToCheckSocket;
    /// <summary>
    /// Consecutive once-a-second polls that reported the socket readable.
    /// </summary>
    private int falsePing;

    void Start()
    {
        if (instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);

        buffer = new List<byte>();
        client = new TcpClient();

        // Web player builds need the server's socket policy fetched before connecting; this waits
        // up to 3000 ms.
        Security.PrefetchSocketPolicy(serverIP, serverPort, 3000);

        try
        {
            client.Connect(IPAddress.Parse(serverIP), serverPort);
            ns = client.GetStream();
        }
        catch
        {
            // A failed connect leaves ns null, so Update reads nothing and SendMessage sends
            // nothing.
            onDisconnect();
        }

        method = 0;
       
        // Web player builds skip the internet check below.
        if (Application.isWebPlayer) return;
        if (!IsConnected()) {
            GameObject prefDialog = Instantiate(Resources.Load("Prefabs/GUI/Dialogs/DialogInternetCon")) as GameObject;
            prefDialog.transform.parent = GameObject.Find("Canvas").transform;
            prefDialog.transform.localScale = new Vector3(1, 1, 1);
            prefDialog.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            prefDialog.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            Debug.Log("internet");
        }
    }

    void Update()
    {
        while (ns != null && ns.DataAvailable && isConnected)
        {
            int x = ns.ReadByte();
            if (x > -1)
            {
                buffer.Add((byte)x);
            }
        }

        if (method == 0 && buffer.Count >= 3)
        {
            method = buffer[0];
            byte[] mLen = new byte[2];
            // The length bytes are big-endian and are swapped on little-endian machines before
            // conversion, e.g. header bytes 00 0A give 10.
            if (System.BitConverter.IsLittleEndian)
            {
                mLen[0] = buffer[2];
                mLen[1] = buffer[1];
            } else
            {
                mLen[0] = buffer[1];
                mLen[1] = buffer[2];
            }
            mesLength = System.BitConverter.ToInt16(mLen, 0);
        }

        if (method != 0 && buffer.Count >= mesLength)
        {
            // The copy keeps the header, which is why PacketReader starts reading at position 3.
            byte[] mes = new byte[mesLength];
            for (int i = 0; i < mesLength; i++)
            {
                mes[i] = buffer[i];
            }
            buffer.RemoveRange(0, mesLength);
            PacketReader pr = new PacketReader(mes);

            switch (method)
            {
                case 1:
                    Messages.instance.initUser(pr);
                    break;
                case 2:
                    Messages.instance.setCampaigns(pr);
                    break;
                case 3:
                    Messages.instance.updateCampaign(pr);
                    break;
                case 4:
                    Messages.instance.setTanks(pr);
                    break;
                case 5:
                    Messages.instance.setSkills(pr);
                    break;
                case 6:
                    Messages.instance.setExploredTanks(pr);
                    break;
                case 7:
                    Messages.instance.updateUser(pr);
                    break;
                case 8:
                    Messages.instance.setFriends(pr);
                    break;
                case 9:
                    Messages.instance.setFriendInfo(pr);
                    break;
                case 10:
                    Messages.instance.setUserRating(pr);
                    break;
                case 11:
                    Messages.instance.setNewLevel(pr);
                    break;

                case 30:
                    Messages.instance.initBattle(pr);
                    break;
                case 31:
                    Messages.instance.tankTurn(pr);
                    break;
                case 32:
                    Messages.instance.tankMove(pr);
                    break;
                case 33:
                    Messages.instance.tankAttack(pr);
                    break;
                case 34:
                    Messages.instance.useSkill(pr);
                    break;

                case 40:
                    Messages.instance.battleResults(pr);
                    break;
                case 41:
                    Messages.instance.reInitBattle(pr);
                    break;

                case 42:
                    Messages.instance.initBattleRegion(pr);
                    break;
                case 43:
                    Messages.instance.reInitBattleRegion(pr);
                    break;
                case 44:
                    Messages.instance.battleRegionResults(pr);
                    break;
                case 45:
                    Messages.instance.usePremiumTank(pr);
                    break;

                case 254:
                    Messages.instance.mess254(pr);
                    break;
                case 255:
                    Messages.instance.mess255(pr);
                    break;

                default:
                    Debug.Log("Метод #" + method + " не известен...");
                    break;
            }
            // Resetting both lets the next Update parse a fresh header from whatever remains in
            // buffer.
            method = 0;
            mesLength = 0;
        }

        // --- Check socket. if host disconnected --- //
        timeToCheckSocket += Time.deltaTime;
        if (timeToCheckSocket > 1 && isConnected && client != null)
        {
            timeToCheckSocket = 0;
            // Poll with SelectRead returns true when data is waiting or the peer has closed. More
            // than 10 consecutive true results, over 11 seconds, mark the connection as lost.
            if (client.Client.Poll(9999, SelectMode.SelectRead))
            {
                falsePing++;
            } else
            {
                falsePing = 0;
            }
            if (falsePing > 10)
            {
                isConnected = false;
                onDisconnect();
            }
        }
    }

    public void SendMessage(byte[] message, bool ignore = false)
    {
        try
        {
            // Unless ignore is set, a message sent within 0.5 seconds of the previous accepted one
            // is discarded without error. Nothing is sent once isConnected is false.
            if (ns != null && (ignore || Time.time - lastPacket > 0.5f) && isConnected)
            {
                lastPacket = Time.time;
                ns.Write(message, 0, message.Length);
            }
        }
        catch
        {
            // A write exception shows the disconnect dialog but leaves isConnected unchanged.
            onDisconnect();
        }
    }

    /// <summary>
    /// Instantiates the disconnect dialog under the scene's Canvas object, stretched to fill it.
    /// </summary>
    private void onDisconnect()
    {
        GameObject prefDialog = Instantiate(Resources.Load("Prefabs/GUI/Dialogs/DialogDisconnect")) as GameObject;
        prefDialog.transform.parent = GameObject.Find("Canvas").transform;
        prefDialog.transform.localScale = new Vector3(1, 1, 1);
        prefDialog.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        prefDialog.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        Debug.Log("Disconnect");
    }

    /// <summary>
    /// Reports whether an HTTP request to a public web page can be opened; any exception means
    /// false. OpenRead blocks until the request succeeds or fails.
    /// </summary>
    public static bool IsConnected()
    {
        try
        {
            using (var client = new WebClient())
            using (client.OpenRead("http://www.google.com"))
                return true;
        }
        catch
        {
            return false;
        }
    }
}
