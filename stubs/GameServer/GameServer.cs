// Stand-in for the game's server: a TCP listener on 127.0.0.1 speaking the client's framing (Protocol.Write/Read),
// one thread per connection; each request is handed, by its body type, to the handler registered for it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Protocols;

namespace GameServerStandIn
{
    public class Connection
    {
        readonly TcpClient m_Client;
        readonly NetworkStream m_Stream;
        readonly object m_WriteLock = new object();

        public readonly GameServer Server;
        public UserAccount Account;

        public Connection(GameServer server, TcpClient client)
        {
            Server = server;
            m_Client = client;
            m_Stream = client.GetStream();
        }

        public World World { get { return Server.World; } }

        public Role Role { get { return Account != null ? Account.Role : null; } }

        public void Send(ProtoBody body)
        {
            Protocol proto = new Protocol(body);
            byte[] frame = proto.ToBytes();
            if (!(body is HeartbeatInfoRsp))
            {
                GameServer.Log("-> " + proto.GetID().Name);
            }
            lock (m_WriteLock)
            {
                try
                {
                    m_Stream.Write(frame, 0, frame.Length);
                }
                catch (Exception e)
                {
                    GameServer.Log("send failed: " + e.Message);
                }
            }
            if (body is ItemUpdateNtf)
            {
                DressHandlers.BagChanged(this);
            }
        }

        public Protocol Read()
        {
            return Protocol.Read(m_Stream);
        }

        public void Close()
        {
            m_Client.Close();
        }
    }

    public class GameServer
    {
        static readonly object s_InitLock = new object();
        static bool s_Inited;

        readonly Dictionary<Type, Action<Connection, ProtoBody>> m_Handlers = new Dictionary<Type, Action<Connection, ProtoBody>>();
        readonly List<Connection> m_Connections = new List<Connection>();
        TcpListener m_Listener;

        public readonly World World;
        public int Port { get; private set; }

        public GameServer(World world)
        {
            World = world;
            // The handler sets also fill static tables (MallPayHandlers.PutReward...): one server at a time.
            lock (s_InitLock)
            {
                LoginHandlers.Register(this);
                EnterGameHandlers.Register(this);
                HallHandlers.Register(this);
                ProfileHandlers.Register(this);
                TreasureBoxHandlers.Register(this);
                MallPayHandlers.Register(this);
                MailQuestAchievementHandlers.Register(this);
                PkHandlers.Register(this);
                ManufactureHandlers.Register(this);
                LevelHandlers.Register(this);
                DressHandlers.Register(this);
                FriendShareHandlers.Register(this);
                BoyfriendHandlers.Register(this);
                GuildHandlers.Register(this);
                GuildHandlers.RegisterMap(this);
                ActivityHandlers.Register(this);
                RechargeActivityHandlers.Register(this);
                GmHandlers.Register(this);
            }
        }

        /// <summary>
        /// Loads the world from the seed file and listens on 127.0.0.1:port (0 = any free port, see Port).
        /// </summary>
        public static GameServer Run(int port, string seedPath)
        {
            GameServer server = new GameServer(World.Load(seedPath));
            server.Start(port);
            return server;
        }

        public static void Log(string text)
        {
            Console.WriteLine("[server] " + text);
        }

        public void On<T>(Action<Connection, T> handler) where T : ProtoBody
        {
            m_Handlers[typeof(T)] = (c, body) => handler(c, (T)body);
        }

        /// <summary>
        /// A handler for a request that needs a logged-in role; without one the request goes unanswered.
        /// </summary>
        public void OnRole<T>(Action<Connection, Role, T> handler) where T : ProtoBody
        {
            On<T>((c, req) =>
            {
                if (c.Role == null)
                {
                    Log(typeof(T).Name + " before login");
                    return;
                }
                handler(c, c.Role, req);
            });
        }

        /// <summary>
        /// The connection that holds the role, or null.
        /// </summary>
        public Connection ConnectionOf(Role role)
        {
            lock (m_Connections)
            {
                return m_Connections.Find(c => c.Role == role);
            }
        }

        public void Start(int port)
        {
            InitProtocols();
            m_Listener = new TcpListener(IPAddress.Loopback, port);
            m_Listener.Start();
            Port = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
            Thread thread = new Thread(AcceptLoop);
            thread.IsBackground = true;
            thread.Name = "GameServer accept";
            thread.Start();
            Log("listening on 127.0.0.1:" + Port);
        }

        public void Stop()
        {
            m_Listener.Stop();
            lock (m_Connections)
            {
                foreach (Connection c in m_Connections)
                {
                    c.Close();
                }
                m_Connections.Clear();
            }
        }

        /// <summary>
        /// Gives the account's role to this connection; another connection holding it is told so and closed.
        /// </summary>
        public void Attach(Connection c, UserAccount account)
        {
            lock (m_Connections)
            {
                foreach (Connection other in m_Connections)
                {
                    if (other != c && other.Account == account)
                    {
                        other.Account = null;
                        other.Send(new KickNtf { reason = KickReason.AccountDuplicate });
                        other.Close();
                    }
                }
            }
            c.Account = account;
        }

        static void InitProtocols()
        {
            lock (s_InitLock)
            {
                if (s_Inited)
                {
                    return;
                }
                s_Inited = true;
                ProtoBody.RegisterSerializeFunc(
                    (stream, body) => ProtoBuf.Serializer.NonGeneric.Serialize(stream, body),
                    (stream, type) => ProtoBuf.Serializer.NonGeneric.Deserialize(type, stream) as ProtoBody);
                try
                {
                    ProtoID.Init();
                }
                catch (Exception e)
                {
                    Log("ProtoID.Init: " + e.Message);
                }
                ProtoID reserve = ProtoIDReserve.CMD_SERVER_CONNECTED;
            }
        }

        void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = m_Listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                Connection c = new Connection(this, client);
                lock (m_Connections)
                {
                    m_Connections.Add(c);
                }
                Thread thread = new Thread(() => Serve(c));
                thread.IsBackground = true;
                thread.Name = "GameServer connection";
                thread.Start();
            }
        }

        void Serve(Connection c)
        {
            Log("connected");
            c.Send(new HeartbeatCfgNtf { interval = World.HeartbeatMs });
            try
            {
                Protocol proto;
                while ((proto = c.Read()) != null)
                {
                    Dispatch(c, proto);
                }
            }
            catch (Exception e)
            {
                if (!(e is IOException || e is ObjectDisposedException))
                {
                    Log("read failed: " + e.Message);
                }
            }
            lock (m_Connections)
            {
                m_Connections.Remove(c);
            }
            c.Close();
            Log("disconnected");
        }

        void Dispatch(Connection c, Protocol proto)
        {
            ProtoBody body = proto.GetBody();
            Action<Connection, ProtoBody> handler;
            if (body == null || !m_Handlers.TryGetValue(body.GetType(), out handler))
            {
                Log("unhandled " + (body != null ? proto.GetID().Name : "unknown id"));
                return;
            }
            if (!(body is HeartbeatInfo))
            {
                Log("<- " + proto.GetID().Name);
            }
            try
            {
                lock (World)
                {
                    handler(c, body);
                }
            }
            catch (Exception e)
            {
                Log(proto.GetID().Name + " failed: " + e);
            }
        }
    }
}
