/*
 * Runs one TCP connection at a time for the main thread. Connect starts a thread that connects and
 * then reads, and after a successful connect a second thread writes. m_Lock guards both queues and
 * m_Link, and Monitor.Wait/PulseAll on it wake the writer. Each thread holds its own Link and acts
 * only while m_Link is still that object. Changing m_Link is how Connect, EndConnect, Disconnect
 * and Drop retire the old threads.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Protocols;

namespace Network
{
    /// <summary>
    /// One TCP connection to the game server. Connecting, sending and receiving run on background
    /// threads; what arrives, together with the local connect and disconnect events, is queued for
    /// GetMessage, which the main thread polls. Each Connect makes a new link; a link that was
    /// replaced or closed by EndConnect/Disconnect posts nothing more.
    /// </summary>
    public class Session
    {
        /// <summary>
        /// Stands for one connection attempt. Only its identity matters for ownership, and
        /// Connected becomes true once the socket is up.
        /// </summary>
        class Link
        {
            public Socket Socket;
            public NetworkStream Stream;
            public bool Connected;
        }

        /// <summary>
        /// Shared by all sessions in the process, so ProtoID.Init runs at most once.
        /// </summary>
        static bool s_TableReady;

        readonly object m_Lock = new object();
        readonly Queue<Protocol> m_Incoming = new Queue<Protocol>();
        readonly Queue<Protocol> m_Outgoing = new Queue<Protocol>();
        Link m_Link;

        public void Init()
        {
            lock (typeof(Session))
            {
                if (!s_TableReady)
                {
                    // Set before the call, so an Init that throws is logged and is not tried
                    // again.
                    s_TableReady = true;
                    try
                    {
                        ProtoID.Init();
                    }
                    catch (Exception e)
                    {
                        Logger.LogException(e);
                    }
                }
            }
        }

        public void Connect(IPEndPoint endPoint)
        {
            Link link = new Link();
            lock (m_Lock)
            {
                // Closing the old link and replacing m_Link makes its loops see a different link
                // and stop. PulseAll wakes its sender if it is waiting.
                Close(m_Link);
                m_Link = link;
                Monitor.PulseAll(m_Lock);
            }
            // Socket.Connect blocks, so it runs on its own background thread.
            Thread thread = new Thread(() => Run(link, endPoint));
            thread.IsBackground = true;
            thread.Name = "Session " + endPoint;
            thread.Start();
        }

        /// <summary>
        /// Gives up a connect still in progress; its result is not posted.
        /// </summary>
        public void EndConnect()
        {
            lock (m_Lock)
            {
                // Only a link still connecting is given up. When Run finishes, it finds m_Link
                // changed, closes the socket and posts nothing.
                if (m_Link != null && !m_Link.Connected)
                {
                    m_Link = null;
                    Monitor.PulseAll(m_Lock);
                }
            }
        }

        public void ClearProtoList()
        {
            lock (m_Lock)
            {
                m_Incoming.Clear();
            }
        }

        /// <summary>
        /// Closes the connection; an open one posts ServerDisconnected{Active}.
        /// </summary>
        public void Disconnect()
        {
            lock (m_Lock)
            {
                Link link = m_Link;
                if (link == null)
                {
                    return;
                }
                m_Link = null;
                // Cleared so messages meant for this connection are not sent on a later one.
                m_Outgoing.Clear();
                Close(link);
                // A link still connecting posts no event here.
                if (link.Connected)
                {
                    PostDisconnected(DisconnReason.Active);
                }
                Monitor.PulseAll(m_Lock);
            }
        }

        public void SendMessage(Protocol proto)
        {
            lock (m_Lock)
            {
                m_Outgoing.Enqueue(proto);
                // Wakes SendLoop. With no link the message stays queued, and the sender of the
                // next connection sends it.
                Monitor.PulseAll(m_Lock);
            }
        }

        public Protocol GetMessage()
        {
            lock (m_Lock)
            {
                // Returns null when nothing is queued, so the main thread can poll without
                // blocking.
                return m_Incoming.Count > 0 ? m_Incoming.Dequeue() : null;
            }
        }

        void Run(Link link, IPEndPoint endPoint)
        {
            Socket socket = new Socket(endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                socket.Connect(endPoint);
            }
            catch (Exception e)
            {
                socket.Close();
                Logger.LogWarning("Connect {0} failed: {1}", endPoint, e.Message);
                lock (m_Lock)
                {
                    // A failure is posted only if the attempt is still current, so a replaced
                    // attempt fails silently.
                    if (m_Link == link)
                    {
                        m_Link = null;
                        m_Incoming.Enqueue(new Protocol(ProtoIDReserve.CMD_SERVER_CONNECTED, new ServerConnected { success = false }));
                    }
                }
                return;
            }

            lock (m_Lock)
            {
                // The link was replaced or given up while Connect blocked, so the socket is closed
                // unused.
                if (m_Link != link)
                {
                    socket.Close();
                    return;
                }
                // Turns off Nagle's algorithm, so small messages are sent without waiting to be
                // batched.
                socket.NoDelay = true;
                link.Socket = socket;
                link.Stream = new NetworkStream(socket);
                link.Connected = true;
                m_Incoming.Enqueue(new Protocol(ProtoIDReserve.CMD_SERVER_CONNECTED, new ServerConnected { success = true }));
            }

            Thread sender = new Thread(() => SendLoop(link));
            sender.IsBackground = true;
            sender.Name = "Session sender";
            sender.Start();
            // The connect thread goes on as the receiver.
            ReceiveLoop(link);
        }

        void ReceiveLoop(Link link)
        {
            // A null from Protocol.Read ends the loop and reports Passive, and an exception
            // reports Exception.
            DisconnReason reason = DisconnReason.Passive;
            try
            {
                Protocol proto;
                while ((proto = Protocol.Read(link.Stream)) != null)
                {
                    if (proto.GetID() == ProtoID.CMD_STATIC_NULL)
                    {
                        Logger.LogWarning("Session: skipped a message with an unknown id.");
                        continue;
                    }
                    lock (m_Lock)
                    {
                        // The link was replaced, so the message and the disconnect event are both
                        // dropped.
                        if (m_Link != link)
                        {
                            return;
                        }
                        m_Incoming.Enqueue(proto);
                    }
                }
            }
            catch (Exception e)
            {
                reason = DisconnReason.Exception;
                // Errors are logged only for the current link, so errors caused by closing a
                // replaced link stay quiet.
                if (m_Link == link)
                {
                    Logger.LogWarning("Session receive: {0}", e.Message);
                }
            }
            Drop(link, reason);
        }

        void SendLoop(Link link)
        {
            try
            {
                while (true)
                {
                    Protocol proto;
                    lock (m_Lock)
                    {
                        // Sleeps until a message arrives or the link is replaced. Every PulseAll
                        // in this class rechecks this condition.
                        while (m_Link == link && m_Outgoing.Count == 0)
                        {
                            Monitor.Wait(m_Lock);
                        }
                        if (m_Link != link)
                        {
                            return;
                        }
                        proto = m_Outgoing.Dequeue();
                    }
                    // Writes outside the lock, so a slow write does not block SendMessage or
                    // GetMessage.
                    proto.Write(link.Stream);
                }
            }
            catch (Exception e)
            {
                if (m_Link == link)
                {
                    Logger.LogWarning("Session send: {0}", e.Message);
                }
                // The receive side then fails on the closed socket. Its Drop returns early, so
                // only one disconnect is posted.
                Drop(link, DisconnReason.Exception);
            }
        }

        void Drop(Link link, DisconnReason reason)
        {
            lock (m_Lock)
            {
                // Only the first Drop for a link posts a disconnect.
                if (m_Link != link)
                {
                    return;
                }
                m_Link = null;
                m_Outgoing.Clear();
                Close(link);
                PostDisconnected(reason);
                Monitor.PulseAll(m_Lock);
            }
        }

        void PostDisconnected(DisconnReason reason)
        {
            // Called with m_Lock already held.
            m_Incoming.Enqueue(new Protocol(ProtoIDReserve.CMD_SERVER_DISCONNECTED, new ServerDisconnected { reason = reason }));
        }

        static void Close(Link link)
        {
            // A link that never connected has no socket, so there is nothing to close.
            if (link == null || link.Socket == null)
            {
                return;
            }
            try
            {
                // Shutdown may throw on a socket that is already shut down. The error is ignored
                // so that Close still runs.
                link.Socket.Shutdown(SocketShutdown.Both);
            }
            catch (Exception)
            {
            }
            link.Socket.Close();
        }
    }
}
