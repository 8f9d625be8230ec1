// Stand-in for the Renrivan activation server, a licence server that is not here: it refuses every request (HTTP 403), whatever the key.
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace Renrivan.Licensing.Server
{
    public sealed class ActivationServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public ActivationServer(string address)
        {
            _listener.Prefixes.Add(address);
            _listener.Start();
            Task.Run(Serve);
        }

        public static void Main(string[] args)
        {
            using (new ActivationServer(args[0]))
            {
                Console.WriteLine("Refusing every request at {0}", args[0]);
                Thread.Sleep(Timeout.Infinite);
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private async Task Serve()
        {
            while (true)
            {
                var context = await _listener.GetContextAsync();
                context.Response.StatusCode = (int)HttpStatusCode.Forbidden;
                context.Response.Close();
            }
        }
    }
}
