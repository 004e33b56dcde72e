// Stand-in web service host (not a real server): an HttpListener on 127.0.0.1 that hands each request
// to the handler registered for its path. Add a service by adding its handler in CreateHandlers.
// Licence/activation operations of any service must always refuse (SOAP fault or a false answer).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Stubs.WebServices.Rma;

namespace Stubs.WebServices
{
    /// <summary>One outside service, answering the requests sent to its path.</summary>
    public interface IServiceHandler
    {
        /// <summary>Path of the service, e.g. "/spms_outter/services/RmaQuery".</summary>
        string Path { get; }

        void Handle(HttpListenerContext context);
    }

    public sealed class WebServiceHost : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, IServiceHandler> handlers = new Dictionary<string, IServiceHandler>(StringComparer.OrdinalIgnoreCase);
        private Thread loop;

        public WebServiceHost(int port, string dataDir)
        {
            Port = port;
            foreach (var handler in CreateHandlers(dataDir)) handlers[handler.Path.TrimEnd('/')] = handler;
            listener.Prefixes.Add(BaseUrl + "/");
        }

        public int Port { get; }

        public string BaseUrl => "http://127.0.0.1:" + Port;

        public IEnumerable<string> Paths => handlers.Keys;

        /// <summary>The services the stand-in answers, each with its state from dataDir.</summary>
        private static IEnumerable<IServiceHandler> CreateHandlers(string dataDir)
        {
            var rma = RmaStore.Load(Path.Combine(dataDir, "rma.json"));
            yield return new RmaQueryHandler(rma);
            yield return new RmaQuereyServiceHandler(rma);
            yield return new Stubs.WebServices.CloudChart.EvleliaMailHandler(dataDir);
            yield return new Stubs.WebServices.Register.EvleliaRegisterHandler(dataDir); // same path: serves the register operations, hands the rest to the mail handler
            foreach (var handler in Stubs.WebServices.Certificate.CertificateApiHandler.All(Path.Combine(dataDir, "certificate.json"))) yield return handler;
            yield return new Stubs.WebServices.Maintenance.MaintenanceLoginHandler(Path.Combine(dataDir, "maintenance.json"));
            yield return new Stubs.WebServices.CloudSync.CloudSyncHandler(dataDir);
        }

        public void Start()
        {
            listener.Start();
            loop = new Thread(Serve) { IsBackground = true, Name = "WebServiceHost" };
            loop.Start();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Dispatch(context));
            }
        }

        private void Dispatch(HttpListenerContext context)
        {
            try
            {
                IServiceHandler handler;
                if (handlers.TryGetValue(context.Request.Url.AbsolutePath.TrimEnd('/'), out handler))
                {
                    handler.Handle(context);
                }
                else
                {
                    Write(context.Response, 404, "text/plain", "no service at " + context.Request.Url.AbsolutePath);
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                try { Write(context.Response, 500, "text/plain", ex.Message); } catch (Exception) { }
            }
        }

        internal static void Write(HttpListenerResponse response, int status, string contentType, string text)
        {
            byte[] bytes = new UTF8Encoding(false).GetBytes(text);
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.OutputStream.Close();
        }

        public void Stop()
        {
            if (listener.IsListening) listener.Stop();
            listener.Close();
        }

        public void Dispose() => Stop();
    }
}
