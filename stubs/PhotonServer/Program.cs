// Stand-in for the Photon server: console entry point of the relay.
using System;
using System.Threading;

namespace PhotonServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 5055;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port" && i + 1 < args.Length && int.TryParse(args[i + 1], out int p))
                    port = p;
            }
            var server = new Server();
            port = server.Start(port);
            Console.WriteLine("PhotonServer listening on 127.0.0.1:" + port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
