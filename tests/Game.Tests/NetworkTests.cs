/*
 * Drives the client networking code against a plain loopback TcpListener that plays the server.
 * The first test boots the engine host, adds a NetworkLogic object and a Receiver behaviour, and
 * keeps stepping frames while it waits so that incoming messages are dispatched to handlers
 * registered in Start. After one receiver is destroyed, a second message reaches only the new one.
 * The second test uses a Session directly and polls GetMessage for the events it posts: a close by
 * the peer, an active disconnect, and a connect to a stopped listener.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Network;
using Protocols;
using UnityEngine;
using Xunit;

/// <summary>
/// The shared collection keeps xUnit from running these tests at the same time as other tests in
/// the EngineHost collection, because InitHost resets static engine state.
/// </summary>
[Collection("EngineHost")]
public class NetworkTests
{
    class Receiver : NetworkBehaviour
    {
        public List<string> Names = new List<string>();

        /// <summary>
        /// The test steps the host once after adding a Receiver, so this registration is done
        /// before any response is written.
        /// </summary>
        void Start()
        {
            AddNetworkHandler(ProtoID.CMD_LOGIN_USERLOGIN_RSP, OnUserLogin);
        }

        void OnUserLogin(Protocol msg)
        {
            Names.Add(NetworkLogic.ParseProtocol<UserLoginRsp>(msg).roleName);
        }
    }

    static void InitHost()
    {
        // A fresh temp folder per run keeps persistent data from one run out of the next.
        EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "GameTests-" + Guid.NewGuid().ToString("N"));
        EngineHost.Init(TestProject.RepoRoot);
        EngineHost.Reset();
    }

    /// <summary>
    /// Polls for up to ten seconds, sleeping 10 ms and advancing one 0.03-second frame per round.
    /// It returns quietly on timeout, so a missed wait shows up as the assertion that follows.
    /// </summary>
    static void RunUntil(Func<bool> done)
    {
        DateTime end = DateTime.Now.AddSeconds(10);
        while (!done() && DateTime.Now < end)
        {
            Thread.Sleep(10);
            EngineHost.Step(0.03f);
        }
    }

    [Fact]
    public void ServerMessageReachesHandlersOfLiveBehavioursOnly()
    {
        InitHost();
        // Port 0 lets the system pick a free port, which is read back on the next lines.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        new GameObject("Network").AddComponent<NetworkLogic>();
        Receiver first = new GameObject("First").AddComponent<Receiver>();
        EngineHost.Step(0.03f);

        NetworkController.Instance.Connect("127.0.0.1", port);
        using (TcpClient peer = listener.AcceptTcpClient())
        {
            NetworkStream stream = peer.GetStream();
            NetworkController.Instance.SendMessage(new UserLoginReq { account = "alice" });
            // The blocking read runs on its own task so that this thread can keep stepping frames
            // until the request arrives.
            Task<Protocol> request = Task.Run(() => Protocol.Read(stream));
            RunUntil(() => request.IsCompleted);
            Assert.Equal("alice", ((UserLoginReq)request.Result.GetBody()).account);

            new Protocol(new UserLoginRsp { roleName = "Alice" }).Write(stream);
            RunUntil(() => first.Names.Count > 0);
            Assert.Equal(new[] { "Alice" }, first.Names);

            // The step after the destroy lets it take effect and runs the second Receiver's Start.
            // Bob must then reach only the second receiver, while the first keeps just "Alice".
            UnityEngine.Object.Destroy(first.gameObject);
            Receiver second = new GameObject("Second").AddComponent<Receiver>();
            EngineHost.Step(0.03f);
            new Protocol(new UserLoginRsp { roleName = "Bob" }).Write(stream);
            RunUntil(() => second.Names.Count > 0);
            Assert.Equal(new[] { "Bob" }, second.Names);
            Assert.Equal(new[] { "Alice" }, first.Names);
        }
        NetworkController.Instance.Disconnect();
        listener.Stop();
    }

    /// <summary>
    /// Returns null after ten seconds without a message, so a caller's GetBody then throws.
    /// </summary>
    static Protocol WaitMessage(Session session)
    {
        DateTime end = DateTime.Now.AddSeconds(10);
        Protocol proto;
        while ((proto = session.GetMessage()) == null && DateTime.Now < end)
        {
            Thread.Sleep(10);
        }
        return proto;
    }

    [Fact]
    public void SessionPostsConnectAndDisconnectEvents()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        IPEndPoint endPoint = (IPEndPoint)listener.LocalEndpoint;
        Session session = new Session();
        session.Init();

        session.Connect(endPoint);
        TcpClient peer = listener.AcceptTcpClient();
        Assert.True(((ServerConnected)WaitMessage(session).GetBody()).success);
        peer.Close();
        // A close from the peer's side is reported as Passive, while Session.Disconnect below
        // gives Active.
        Assert.Equal(DisconnReason.Passive, ((ServerDisconnected)WaitMessage(session).GetBody()).reason);

        session.Connect(endPoint);
        peer = listener.AcceptTcpClient();
        Assert.True(((ServerConnected)WaitMessage(session).GetBody()).success);
        session.Disconnect();
        Assert.Equal(DisconnReason.Active, ((ServerDisconnected)WaitMessage(session).GetBody()).reason);
        peer.Close();
        listener.Stop();

        // With the listener stopped, the connect fails and is still reported as a ServerConnected
        // event, with success false.
        session.Connect(endPoint);
        Assert.False(((ServerConnected)WaitMessage(session).GetBody()).success);
    }
}
