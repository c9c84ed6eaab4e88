// Stand-in for the Photon PUN client: connection to the server stand-in, matchmaking, instantiation,
// and the network message loop (one JSON object per line over TCP).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class PhotonNetwork
{
    class Connection
    {
        public TcpClient tcp = new TcpClient();
        public StreamWriter writer;
        public string address;
    }

    // Incoming messages, queued by the reader thread; the source is a connection or, for the client's
    // own messages, the local token, renewed when a new connection starts or offlineMode goes on.
    static readonly Queue<(object source, JsonObject msg)> inbox = new Queue<(object, JsonObject)>();
    static object local = new object();
    static Connection connection;
    static ClientState state = ClientState.PeerCreated;
    static bool offline;
    static bool inLobby;
    static int instantiated;

    static PhotonNetwork()
    {
        Engine.FrameStarted += Dispatch;
    }

    public static string playerName { get; set; } = "";
    public static PhotonPlayer player { get; } = new PhotonPlayer(-1, null, true);
    public static Room room { get; private set; }
    public static TypedLobby lobby { get; private set; } = new TypedLobby("", LobbyType.Default);
    public static IPunPrefabPool PrefabPool { get; set; }
    public static bool isMasterClient => offline || (room != null && room.masterId == player.ID);
    public static ClientState connectionStateDetailed => offline ? ClientState.ConnectedToMaster : state;

    public static bool offlineMode
    {
        get => offline;
        set
        {
            if (value == offline)
                return;
            // Turning it on broadcasts nothing here, while PUN calls OnConnectedToMaster at once.
            if (value)
            {
                Close();
                local = new object();
            }
            offline = value;
            room = null;
            inLobby = false;
            state = ClientState.Disconnected;
            player.ID = value ? 1 : -1;
        }
    }

    /// <summary>
    /// The server address comes from the PUN_SERVER environment variable, else localhost:5055; PUN
    /// instead takes it from its PhotonServerSettings.
    /// </summary>
    public static void ConnectUsingSettings(string gameVersion)
    {
        if (offline || connection != null)
        {
            Debug.LogWarning("ConnectUsingSettings() ignored: " + (offline ? "offlineMode is on." : "already connected."));
            return;
        }
        string address = Environment.GetEnvironmentVariable("PUN_SERVER");
        if (string.IsNullOrEmpty(address))
            address = "localhost:5055";
        var conn = new Connection { address = address };
        connection = conn;
        local = new object();
        state = ClientState.Connecting;
        new Thread(() => Run(conn)) { IsBackground = true }.Start();
    }

    public static void Disconnect()
    {
        if (!offline && connection == null)
            return;
        Close();
        offline = false;
        room = null;
        inLobby = false;
        state = ClientState.Disconnected;
        player.ID = -1;
        Enqueue(local, new JsonObject { ["op"] = "disconnected" });
    }

    public static void JoinLobby(TypedLobby typedLobby)
    {
        if (!Ready("JoinLobby"))
            return;
        lobby = typedLobby ?? new TypedLobby("", LobbyType.Default);
        Send(new JsonObject { ["op"] = "lobby", ["lobby"] = lobby.Name });
    }

    public static void JoinRandomRoom()
    {
        if (!Ready("JoinRandomRoom"))
            return;
        state = ClientState.Joining;
        Send(new JsonObject { ["op"] = "random", ["lobby"] = lobby.Name, ["name"] = playerName });
    }

    public static void CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!Ready("CreateRoom"))
            return;
        state = ClientState.Joining;
        Send(new JsonObject
        {
            ["op"] = "create", ["room"] = roomName ?? Guid.NewGuid().ToString(), ["max"] = roomOptions?.MaxPlayers ?? 0,
            ["lobby"] = (typedLobby ?? lobby).Name, ["name"] = playerName
        });
    }

    // The room is left at once; OnConnectedToMaster is called before this returns.
    public static void LeaveRoom()
    {
        if (room == null)
        {
            Debug.LogWarning("LeaveRoom() ignored: not in a room.");
            return;
        }
        Send(new JsonObject { ["op"] = "leave" });
        room = null;
        inLobby = false;
        player.ID = -1;
        state = ClientState.ConnectedToMaster;
        // No OnLeftRoom is broadcast here, unlike PUN.
        Engine.Broadcast("OnConnectedToMaster");
    }

    public static void LoadLevel(string levelName)
    {
        SceneManager.LoadScene(levelName);
    }

    /// <summary>
    /// The group argument is ignored, and the prefab comes only from PrefabPool (Spawn logs an
    /// error without one), while PUN falls back to loading it from Resources.
    /// </summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        if (!offline && room == null)
        {
            Debug.LogError("PhotonNetwork.Instantiate(\"" + prefabName + "\") needs a room (or offlineMode).");
            return null;
        }
        int firstId = player.ID * 1000 + instantiated + 1;
        GameObject go = Spawn(prefabName, position, rotation, firstId, player.ID, out int count);
        if (go == null)
            return null;
        instantiated += count;
        // Only the position is sent, and receivers spawn with Quaternion.identity; PUN sends the
        // rotation too.
        if (!offline)
            Send(new JsonObject { ["op"] = "inst", ["prefab"] = prefabName, ["view"] = firstId, ["pos"] = Vec(position) });
        return go;
    }

    /// <summary>
    /// Any object is destroyed and announced, with no check that this client owns it or is master,
    /// which PUN makes.
    /// </summary>
    public static void Destroy(GameObject targetGo)
    {
        if (targetGo == null)
            return;
        PhotonView view = targetGo.GetComponent<PhotonView>();
        if (view != null && !offline && room != null)
            Send(new JsonObject { ["op"] = "destroy", ["view"] = view.viewID });
        Remove(targetGo, view);
    }

    internal static void SendRpc(PhotonView view, string method, object[] args, int toActor, bool buffered)
    {
        if (offline || room == null)
            return;
        var list = new JsonArray();
        foreach (object arg in args)
        {
            JsonNode node = Encode(arg);
            if (node == null)
            {
                Debug.LogError("RPC \"" + method + "\": an argument of type " + (arg == null ? "null" : arg.GetType().Name) + " cannot be sent.");
                return;
            }
            list.Add(node);
        }
        Send(new JsonObject
        {
            ["op"] = "rpc", ["view"] = view.viewID, ["method"] = method, ["args"] = list, ["to"] = toActor, ["buffered"] = buffered
        });
    }

    /// <summary>
    /// Refuses every matchmaking call in offline mode; PUN there lets JoinRandomRoom or CreateRoom
    /// make a local room and calls OnJoinedRoom.
    /// </summary>
    static bool Ready(string operation)
    {
        if (!offline && connection != null && (state == ClientState.ConnectedToMaster || state == ClientState.JoinedLobby))
            return true;
        Debug.LogWarning(operation + "() ignored: the client is " + connectionStateDetailed + (offline ? " (offlineMode)." : "."));
        return false;
    }

    static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, int firstId, int owner, out int count)
    {
        count = 0;
        if (PrefabPool == null)
        {
            Debug.LogError("PhotonNetwork.PrefabPool is not set: cannot instantiate \"" + prefabName + "\".");
            return null;
        }
        GameObject go = PrefabPool.Instantiate(prefabName, position, rotation);
        if (go == null)
            return null;
        foreach (PhotonView view in go.GetComponentsInChildren<PhotonView>())
        {
            view.viewID = firstId + count++;
            view.ownerId = owner;
        }
        return go;
    }

    static void Remove(GameObject go, PhotonView view)
    {
        if (view != null && view.ownerId != 0 && PrefabPool != null)
            PrefabPool.Destroy(go);
        else
            UnityEngine.Object.Destroy(go);
    }

    // Runs on Engine.FrameStarted: handles the queued messages in order; stops while a scene load is pending.
    static void Dispatch()
    {
        while (!Engine.LoadPending)
        {
            object source;
            JsonObject msg;
            lock (inbox)
            {
                if (inbox.Count == 0)
                    return;
                (source, msg) = inbox.Dequeue();
            }
            if (source != connection && source != local)
                continue;
            try
            {
                Handle(msg);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    static void Handle(JsonObject msg)
    {
        switch ((string)msg["op"])
        {
            case "welcome":
                state = ClientState.ConnectedToMaster;
                Engine.Broadcast("OnConnectedToMaster");
                break;
            // Only logs; PUN calls OnFailedToConnectToPhoton.
            case "connectFailed":
                Debug.LogError("Connect to the Photon server at " + connection.address + " failed: " + (string)msg["error"]);
                connection = null;
                state = ClientState.Disconnected;
                break;
            // PUN also calls OnConnectionFail before OnDisconnectedFromPhoton.
            case "closed":
                Debug.LogWarning("The connection to the Photon server was lost.");
                Disconnect();
                break;
            case "disconnected":
                Engine.Broadcast("OnDisconnectedFromPhoton");
                break;
            case "lobby":
                inLobby = true;
                if (room == null && state != ClientState.Joining)
                    state = ClientState.JoinedLobby;
                Engine.Broadcast("OnJoinedLobby");
                break;
            case "randomFailed":
                state = inLobby ? ClientState.JoinedLobby : ClientState.ConnectedToMaster;
                Engine.Broadcast("OnPhotonRandomJoinFailed");
                break;
            // Only logs; PUN calls OnPhotonCreateRoomFailed.
            case "createFailed":
                state = inLobby ? ClientState.JoinedLobby : ClientState.ConnectedToMaster;
                Debug.LogError("CreateRoom failed: a room named \"" + (string)msg["room"] + "\" exists.");
                break;
            case "joined":
                Joined(msg);
                break;
            // No OnPhotonPlayerConnected is broadcast, unlike PUN.
            case "entered":
                if (room != null)
                    room.players.Add(new PhotonPlayer((int)msg["actor"], (string)msg["name"], false));
                break;
            case "left":
                Left(msg);
                break;
            case "rpc":
            {
                if (room == null)
                    break;
                PhotonView view = PhotonView.Find((int)msg["view"]);
                string method = (string)msg["method"];
                if (view == null)
                {
                    Debug.LogWarning("Received RPC \"" + method + "\" for view " + (int)msg["view"] + ", which does not exist here.");
                    break;
                }
                var args = new List<object>();
                foreach (JsonNode node in (JsonArray)msg["args"])
                    args.Add(Decode(node));
                view.Execute(method, args.ToArray());
                break;
            }
            case "inst":
                if (room != null)
                    Spawn((string)msg["prefab"], DecodeVector((JsonArray)msg["pos"]), Quaternion.identity, (int)msg["view"], (int)msg["from"], out _);
                break;
            case "destroy":
            {
                PhotonView view = room == null ? null : PhotonView.Find((int)msg["view"]);
                if (view != null)
                    Remove(view.gameObject, view);
                break;
            }
        }
    }

    /// <summary>
    /// Only OnJoinedRoom is broadcast; PUN calls OnCreatedRoom first for the room's creator.
    /// </summary>
    static void Joined(JsonObject msg)
    {
        room = new Room((string)msg["room"]);
        player.ID = (int)msg["actor"];
        room.masterId = (int)msg["master"];
        foreach (JsonNode p in (JsonArray)msg["players"])
        {
            int id = (int)p["id"];
            room.players.Add(id == player.ID ? player : new PhotonPlayer(id, (string)p["name"], false));
        }
        instantiated = 0;
        inLobby = false;
        state = ClientState.Joined;
        Engine.Broadcast("OnJoinedRoom");
    }

    // Another player left or dropped: its objects go, the master may change.
    static void Left(JsonObject msg)
    {
        // No OnPhotonPlayerDisconnected or OnMasterClientSwitched is broadcast, unlike PUN.
        if (room == null)
            return;
        int actor = (int)msg["actor"];
        room.players.RemoveAll(p => p.ID == actor);
        foreach (PhotonView view in PhotonView.OwnedBy(actor))
            Remove(view.gameObject, view);
        room.masterId = (int)msg["master"];
    }

    /// <summary>
    /// Only bool, int, float, string and Vector3 can be sent; PUN also serializes types such as
    /// byte, double, arrays, Quaternion and PhotonPlayer.
    /// </summary>
    static JsonNode Encode(object arg)
    {
        switch (arg)
        {
            case bool b: return new JsonObject { ["b"] = b };
            case int i: return new JsonObject { ["i"] = i };
            case float f: return new JsonObject { ["f"] = f };
            case string s: return new JsonObject { ["s"] = s };
            case Vector3 v: return new JsonObject { ["v"] = Vec(v) };
            default: return null;
        }
    }

    static object Decode(JsonNode node)
    {
        var o = (JsonObject)node;
        if (o.ContainsKey("b"))
            return (bool)o["b"];
        if (o.ContainsKey("i"))
            return (int)o["i"];
        if (o.ContainsKey("f"))
            return (float)o["f"];
        if (o.ContainsKey("s"))
            return (string)o["s"];
        return DecodeVector((JsonArray)o["v"]);
    }

    static JsonArray Vec(Vector3 v)
    {
        return new JsonArray(v.x, v.y, v.z);
    }

    static Vector3 DecodeVector(JsonArray a)
    {
        return new Vector3((float)a[0], (float)a[1], (float)a[2]);
    }

    static void Enqueue(object source, JsonObject msg)
    {
        lock (inbox)
            inbox.Enqueue((source, msg));
    }

    static void Send(JsonObject msg)
    {
        try
        {
            connection?.writer?.Write(msg.ToJsonString() + "\n");
        }
        catch (Exception)
        {
            // the reader thread reports the lost connection
        }
    }

    static void Close()
    {
        connection?.tcp.Close();
        connection = null;
    }

    // Background thread: connects, then queues every line the server sends.
    static void Run(Connection conn)
    {
        try
        {
            int colon = conn.address.LastIndexOf(':');
            string host = colon < 0 ? conn.address : conn.address.Substring(0, colon);
            int port = colon < 0 ? 5055 : int.Parse(conn.address.Substring(colon + 1));
            conn.tcp.Connect(host, port);
            conn.tcp.NoDelay = true;
            conn.writer = new StreamWriter(conn.tcp.GetStream(), new UTF8Encoding(false)) { AutoFlush = true };
        }
        catch (Exception e)
        {
            Enqueue(conn, new JsonObject { ["op"] = "connectFailed", ["error"] = e.Message });
            return;
        }
        try
        {
            var reader = new StreamReader(conn.tcp.GetStream(), Encoding.UTF8);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (JsonNode.Parse(line) is JsonObject msg)
                    Enqueue(conn, msg);
            }
        }
        catch (Exception)
        {
        }
        Enqueue(conn, new JsonObject { ["op"] = "closed" });
    }
}
