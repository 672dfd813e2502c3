/*
 * Stand-in for the licence server, which can't be had here. It always refuses: asked for a
 * device's licence (GET /lizenz?geraet=…) it answers "KeineLizenz", and every registration
 * (POST /registrierung) gets 403 Forbidden. It listens on the address given as the first argument,
 * by default http://127.0.0.1:8765/, the address in the program's config.
 */
using System;
using System.Net;
using System.Text;
using System.Threading;

namespace LizenzServer
{
    public static class LizenzServerErsatz
    {
        public static void Main(string[] args)
        {
            string adresse = args.Length > 0 ? args[0] : "http://127.0.0.1:8765/";
            Starte(adresse);
            Console.WriteLine("Lizenzserver-Ersatz hört auf " + adresse + " und lehnt alles ab.");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Beantwortet Anfragen auf einem Hintergrund-Thread, bis der Listener beendet wird.
        /// </summary>
        public static HttpListener Starte(string adresse)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(adresse);
            listener.Start();

            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    try
                    {
                        Beantworte(listener.GetContext());
                    }
                    catch (Exception)
                    {
                        if (!listener.IsListening) return;
                    }
                }
            }) { IsBackground = true }.Start();

            return listener;
        }

        private static void Beantworte(HttpListenerContext anfrage)
        {
            bool lizenzAbfrage = anfrage.Request.HttpMethod == "GET" && anfrage.Request.Url.AbsolutePath.EndsWith("/lizenz");
            byte[] text = Encoding.UTF8.GetBytes(lizenzAbfrage ? "KeineLizenz" : "Abgelehnt");
            anfrage.Response.StatusCode = lizenzAbfrage ? 200 : 403;
            anfrage.Response.ContentType = "text/plain; charset=utf-8";
            anfrage.Response.OutputStream.Write(text, 0, text.Length);
            anfrage.Response.Close();
        }
    }
}
