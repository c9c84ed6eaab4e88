// Stand-in for the Photon server: a relay on this machine for the PUN stand-in clients.
// One JSON object per line over TCP, both ways. Client -> server:
//   lobby {lobby} | random {lobby, name} | create {room, max, lobby, name} | leave
//   rpc {view, method, args, to (actor, 0 = others), buffered} | inst {prefab, view, pos} | destroy {view}
// Server -> client: welcome | lobby | randomFailed | createFailed {room}
//   joined {room, actor, master, players [{id, name}]}, then the room's buffered items
//   entered {actor, name} | left {actor, master} | rpc, inst, destroy as sent, plus {from}
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace PhotonServer
{
    public class Server
    {
        class Client
        {
            public TcpClient tcp;
            public StreamWriter writer;
            public Room room;
            public int actor;
            public string name = "";
        }

        class Room
        {
            public string name;
            public string lobby;
            public int maxPlayers;
            public int nextActor = 1;
            public List<Client> players = new List<Client>();
            public List<(int actor, string line)> buffer = new List<(int, string)>();

            public int Master
            {
                get
                {
                    int master = 0;
                    foreach (Client c in players)
                        if (master == 0 || c.actor < master)
                            master = c.actor;
                    return master;
                }
            }
        }

        readonly object gate = new object();
        readonly List<Client> clients = new List<Client>();
        readonly List<Room> rooms = new List<Room>();
        TcpListener listener;

        public int Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(AcceptLoop) { IsBackground = true }.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        public void Stop()
        {
            listener?.Stop();
            lock (gate)
            {
                foreach (Client c in clients.ToArray())
                    c.tcp.Close();
            }
        }

        void AcceptLoop()
        {
            while (true)
            {
                TcpClient tcp;
                try
                {
                    tcp = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                tcp.NoDelay = true;
                var client = new Client { tcp = tcp };
                client.writer = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false)) { AutoFlush = true };
                lock (gate)
                {
                    clients.Add(client);
                    Send(client, new JsonObject { ["op"] = "welcome" }.ToJsonString());
                }
                new Thread(() => ReadLoop(client)) { IsBackground = true }.Start();
            }
        }

        void ReadLoop(Client client)
        {
            try
            {
                var reader = new StreamReader(client.tcp.GetStream(), Encoding.UTF8);
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    lock (gate)
                        Handle(client, (JsonObject)JsonNode.Parse(line));
                }
            }
            catch (Exception)
            {
            }
            lock (gate)
            {
                Leave(client);
                clients.Remove(client);
            }
            client.tcp.Close();
        }

        void Handle(Client client, JsonObject msg)
        {
            string op = (string)msg["op"];
            switch (op)
            {
                case "lobby":
                    // Photon's lobby also sends the room list and its updates; this stub only
                    // echoes "lobby" and sends no room list.
                    Send(client, new JsonObject { ["op"] = "lobby" }.ToJsonString());
                    break;
                case "random":
                {
                    Leave(client);
                    client.name = (string)msg["name"] ?? "";
                    string lobby = (string)msg["lobby"] ?? "";
                    Room room = rooms.Find(r => r.lobby == lobby && (r.maxPlayers == 0 || r.players.Count < r.maxPlayers));
                    if (room == null)
                        Send(client, new JsonObject { ["op"] = "randomFailed" }.ToJsonString());
                    else
                        Join(client, room);
                    break;
                }
                case "create":
                {
                    Leave(client);
                    client.name = (string)msg["name"] ?? "";
                    // Unlike the Photon server, which gives a room created without a name a unique
                    // generated name, this stub keeps "" as an ordinary name, so a second unnamed
                    // create while the first room exists gets createFailed.
                    string name = (string)msg["room"] ?? "";
                    if (rooms.Exists(r => r.name == name))
                    {
                        Send(client, new JsonObject { ["op"] = "createFailed", ["room"] = name }.ToJsonString());
                        break;
                    }
                    var room = new Room { name = name, lobby = (string)msg["lobby"] ?? "", maxPlayers = (int?)msg["max"] ?? 0 };
                    rooms.Add(room);
                    Join(client, room);
                    break;
                }
                case "leave":
                    Leave(client);
                    break;
                case "rpc":
                case "inst":
                case "destroy":
                    Relay(client, msg, op);
                    break;
            }
        }

        void Join(Client client, Room room)
        {
            client.room = room;
            client.actor = room.nextActor++;
            room.players.Add(client);
            var players = new JsonArray();
            foreach (Client c in room.players)
                players.Add(new JsonObject { ["id"] = c.actor, ["name"] = c.name });
            Send(client, new JsonObject
            {
                ["op"] = "joined", ["room"] = room.name, ["actor"] = client.actor, ["master"] = room.Master,
                ["players"] = players
            }.ToJsonString());
            foreach (var item in room.buffer)
                Send(client, item.line);
            string entered = new JsonObject { ["op"] = "entered", ["actor"] = client.actor, ["name"] = client.name }.ToJsonString();
            foreach (Client c in room.players)
                if (c != client)
                    Send(c, entered);
        }

        void Leave(Client client)
        {
            Room room = client.room;
            if (room == null)
                return;
            client.room = null;
            room.players.Remove(client);
            room.buffer.RemoveAll(item => item.actor == client.actor);
            if (room.players.Count == 0)
            {
                rooms.Remove(room);
                return;
            }
            string left = new JsonObject { ["op"] = "left", ["actor"] = client.actor, ["master"] = room.Master }.ToJsonString();
            foreach (Client c in room.players)
                Send(c, left);
        }

        // rpc: "to" = actor number, 0 = all others; "buffered" keeps it for later joiners.
        // inst and destroy always go to the others and are buffered.
        void Relay(Client client, JsonObject msg, string op)
        {
            Room room = client.room;
            if (room == null)
                return;
            int to = (int?)msg["to"] ?? 0;
            bool buffered = op != "rpc" || ((bool?)msg["buffered"] ?? false);
            msg.Remove("to");
            msg.Remove("buffered");
            msg["from"] = client.actor;
            string line = msg.ToJsonString();
            foreach (Client c in room.players)
                if (c != client && (to == 0 || c.actor == to))
                    Send(c, line);
            if (buffered && to == 0)
                room.buffer.Add((client.actor, line));
        }

        void Send(Client client, string line)
        {
            try
            {
                client.writer.Write(line + "\n");
            }
            catch (Exception)
            {
                client.tcp.Close();
            }
        }
    }
}
