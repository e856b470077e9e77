// Replacement for the SmartFoxServer 2X client's Sfs2X.SmartFox: one TCP link to the server, framed by DefaultSFSDataSerializer; a reader thread queues the server's events and ProcessEvents delivers them on the caller's thread (what a listener throws leaves ProcessEvents to its caller; the events after it wait for the next call). The environment variable GAME_SERVER_HOST, when set, replaces every host given to Connect.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Logging;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Requests;

namespace Sfs2X
{
    public class SmartFox
    {
        public const string HOST_SETTING = "GAME_SERVER_HOST";

        private readonly Dictionary<string, EventListenerDelegate> listeners = new Dictionary<string, EventListenerDelegate>();
        private readonly Queue<BaseEvent> events = new Queue<BaseEvent>();
        private TcpClient client;
        private NetworkStream stream;

        public string SessionToken { get; private set; }
        public bool IsConnected { get; private set; }
        public Room LastJoinedRoom { get; private set; }

        public void AddEventListener(string eventType, EventListenerDelegate listener)
        {
            EventListenerDelegate current;
            listeners.TryGetValue(eventType, out current);
            listeners[eventType] = current + listener;
        }

        public void Connect(string host, int port)
        {
            string setting = Environment.GetEnvironmentVariable(HOST_SETTING);
            if (!string.IsNullOrEmpty(setting)) {
                Logger.Info(HOST_SETTING + " replaces " + host + " with " + setting);
                host = setting;
            }
            TcpClient tcp = new TcpClient();
            lock (events)
                client = tcp;
            Logger.Info("connecting to " + host + ":" + port);
            Thread reader = new Thread(() => Run(tcp, host, port));
            reader.IsBackground = true;
            reader.Start();
        }

        private void Run(TcpClient tcp, string host, int port)
        {
            try {
                tcp.Connect(host, port);
            } catch (Exception e) {
                Logger.Info("connection to " + host + ":" + port + " failed: " + e.Message);
                Hashtable args = new Hashtable();
                args["success"] = false;
                args["errorMessage"] = e.Message;
                Enqueue(new SFSEvent(SFSEvent.CONNECTION, args));
                return;
            }
            NetworkStream s;
            lock (events) {
                if (client != tcp)
                    return;
                s = tcp.GetStream();
                stream = s;
            }
            while (true) {
                SFSObject message;
                try {
                    message = DefaultSFSDataSerializer.ReadFrame(s);
                } catch (Exception e) when (e is IOException || e is ObjectDisposedException) {
                    message = null;
                }
                if (message == null)
                    break;
                string type = message.GetUtfString("t");
                if (type == SFSEvent.CONNECTION && message.ContainsKey("tk")) {
                    SessionToken = message.GetUtfString("tk");
                    IsConnected = true;
                    Logger.Info("connected to " + host + ":" + port);
                }
                Hashtable args = new Hashtable();
                foreach (KeyValuePair<string, object> pair in ((SFSObject)message.GetSFSObject("p")).data)
                    args[pair.Key] = pair.Value;
                Enqueue(new SFSEvent(type, args));
            }
            bool lost;
            lock (events) {
                // The library reports a manual Disconnect as CONNECTION_LOST with reason "manual".
                // Here, Disconnect has already cleared client, so lost is false and no event is
                // queued for it. A CONNECTION_LOST queued here also carries no reason parameter.
                lost = client == tcp;
                if (lost) {
                    client = null;
                    stream = null;
                    IsConnected = false;
                }
            }
            tcp.Close();
            if (lost) {
                Logger.Info("connection to " + host + ":" + port + " lost");
                Enqueue(new SFSEvent(SFSEvent.CONNECTION_LOST, new Hashtable()));
            }
        }

        private void Enqueue(BaseEvent evt)
        {
            lock (events)
                events.Enqueue(evt);
        }

        public void ProcessEvents()
        {
            while (true) {
                BaseEvent evt;
                lock (events) {
                    if (events.Count == 0)
                        return;
                    evt = events.Dequeue();
                }
                EventListenerDelegate listener;
                if (!listeners.TryGetValue(evt.Type, out listener))
                    continue;
                listener(evt);
            }
        }

        public void Send(BaseRequest request)
        {
            NetworkStream s;
            lock (events)
                s = stream;
            if (s == null) {
                Logger.Info("not connected: " + request.Message.GetUtfString("t") + " request dropped");
                return;
            }
            try {
                lock (s)
                    DefaultSFSDataSerializer.WriteFrame(s, request.Message);
            } catch (Exception e) when (e is IOException || e is ObjectDisposedException) {
                Logger.Info("send failed: " + e.Message);
            }
        }

        public void Disconnect()
        {
            TcpClient tcp;
            lock (events) {
                tcp = client;
                client = null;
                stream = null;
                IsConnected = false;
            }
            if (tcp != null)
                tcp.Close();
        }
    }
}
