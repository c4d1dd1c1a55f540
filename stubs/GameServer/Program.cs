// Stand-in for the game's server: reads the port from config/Server.ini (as the client's ServerConfig does) and starts it.
using System;
using System.IO;
using System.Threading;

namespace GameServerStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 0;
            string seed = Path.Combine(AppContext.BaseDirectory, "seed.json");
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port")
                {
                    port = int.Parse(args[++i]);
                }
                else if (args[i] == "--seed")
                {
                    seed = args[++i];
                }
            }
            if (port == 0)
            {
                port = ConfigPort();
            }
            if (port <= 0)
            {
                Console.Error.WriteLine("[server] no port: set [Server] Port in config/Server.ini or pass --port N");
                return 1;
            }
            GameServer server = GameServer.Run(port, seed);
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
            server.Stop();
            return 0;
        }

        /// <summary>
        /// The Port of section [Server] in config/Server.ini, found upwards from the working folder or the program's.
        /// </summary>
        static int ConfigPort()
        {
            foreach (string start in new string[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (string dir = start; dir != null; dir = Path.GetDirectoryName(dir))
                {
                    string path = Path.Combine(dir, "config", ServerConfig.ConfigFile);
                    if (File.Exists(path))
                    {
                        IniFile ini = new IniFile(path, false);
                        ini.ParseIni();
                        return ini.GetInt("Server", "Port", 0);
                    }
                }
            }
            return 0;
        }
    }
}
