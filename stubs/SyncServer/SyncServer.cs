// Stand-in for the program's sync web service (SyncService.asmx) and the update service: the
// three SOAP 1.1 methods of SyncServiceReference.SyncService (TestConnection, GetServerTime,
// ProcessRequest) and GET .../Update answering the required client version, served with
// HttpListener from a SQLite database seeded from seed.sql.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace PelmeDor.Synchronisation.Server
{
    class Program
    {
        const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";
        const string ServiceNamespace = "http://tempuri.org/";

        private static SyncDatabase database;
        private static XmlSerializer syncRequestSerializer = new XmlSerializer(typeof(SyncRequest));
        private static XmlSerializer syncResponseSerializer = new XmlSerializer(typeof(SyncResponse));

        static int Main(string[] args)
        {
            if (args.Length < 1 || args.Length > 2)
            {
                Console.Error.WriteLine("Usage: mono SyncServer.exe <url-prefix> [database-file]");
                Console.Error.WriteLine("  e.g. mono SyncServer.exe http://127.0.0.1:5005/ syncserver.db");
                return 1;
            }

            string prefix = args[0].EndsWith("/") ? args[0] : args[0] + "/";
            string databaseFile = Path.GetFullPath(args.Length > 1 ? args[1] : "syncserver.db");
            string seedFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.sql");

            database = new SyncDatabase(databaseFile, seedFile);

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("Listening on " + prefix);

            // One request at a time, so the database needs no locking.
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    HandleRequest(context);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                    try { context.Response.Abort(); } catch (Exception) { }
                }
            }
        }

        private static void HandleRequest(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath.TrimEnd('/');

            if (request.HttpMethod == "GET" && path.EndsWith("/Update", StringComparison.OrdinalIgnoreCase))
            {
                string version = database.GetClientVersion();
                Console.WriteLine("Update: required version " + version);
                Answer(context.Response, 200, "text/plain; charset=utf-8", version);
            }
            else if (request.HttpMethod == "POST")
            {
                string envelope;
                int status = 200;
                try
                {
                    envelope = HandleSoapRequest(request);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                    envelope = CreateFault(ex.Message);
                    status = 500;
                }
                Answer(context.Response, status, "text/xml; charset=utf-8", envelope);
            }
            else
            {
                // Any other request, such as a GET of the service with ?wsdl, gets 404 in this
                // stub, whereas an ASP.NET .asmx service answers that GET with its WSDL
                // description.
                Answer(context.Response, 404, "text/plain; charset=utf-8", "Not found");
            }
        }

        /// <summary>
        /// Dispatches on the SOAPAction header, or on the body's first element when there is none,
        /// and returns the response envelope.
        /// </summary>
        private static string HandleSoapRequest(HttpListenerRequest request)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(request.InputStream);

            XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("soap", SoapNamespace);
            ns.AddNamespace("svc", ServiceNamespace);
            XmlElement call = doc.SelectSingleNode("/soap:Envelope/soap:Body/*", ns) as XmlElement;
            if (call == null)
            {
                throw new Exception("The request has no SOAP body.");
            }

            string method = (request.Headers["SOAPAction"] ?? "").Trim('"', ' ');
            method = method.Length > 0 ? method.Substring(method.LastIndexOf('/') + 1) : call.LocalName;

            switch (method)
            {
                case "TestConnection":
                    Console.WriteLine("TestConnection");
                    return CreateResponse(method, "true");

                case "GetServerTime":
                    Console.WriteLine("GetServerTime");
                    return CreateResponse(method, XmlConvert.ToString(DateTime.Now, XmlDateTimeSerializationMode.RoundtripKind));

                case "ProcessRequest":
                    XmlNode requestData = call.SelectSingleNode("svc:requestData", ns);
                    if (requestData == null)
                    {
                        throw new Exception("ProcessRequest has no requestData.");
                    }
                    byte[] requestBytes = Convert.FromBase64String(requestData.InnerText);
                    SyncRequest syncRequest = (SyncRequest)SerialisationHelper.DecompressAndDeserialiseFromXml(requestBytes, syncRequestSerializer);
                    SyncResponse syncResponse = database.ProcessRequest(syncRequest);
                    byte[] responseBytes = SerialisationHelper.SerialiseAsXmlAndCompress(syncResponse, syncResponseSerializer);
                    return CreateResponse(method, Convert.ToBase64String(responseBytes));

                default:
                    throw new Exception("Unknown method: " + method);
            }
        }

        /// <summary>
        /// The document/literal wrapped answer: &lt;XResponse&gt;&lt;XResult&gt;value&lt;/XResult&gt;&lt;/XResponse&gt;.
        /// </summary>
        private static string CreateResponse(string method, string result)
        {
            return CreateEnvelope(writer =>
            {
                writer.WriteStartElement(method + "Response", ServiceNamespace);
                writer.WriteElementString(method + "Result", ServiceNamespace, result);
                writer.WriteEndElement();
            });
        }

        private static string CreateFault(string message)
        {
            return CreateEnvelope(writer =>
            {
                writer.WriteStartElement("soap", "Fault", SoapNamespace);
                writer.WriteElementString("faultcode", "soap:Server");
                writer.WriteElementString("faultstring", message);
                writer.WriteElementString("detail", "");
                writer.WriteEndElement();
            });
        }

        private static string CreateEnvelope(Action<XmlWriter> writeBody)
        {
            StringBuilder sb = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement("soap", "Envelope", SoapNamespace);
                writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
                writer.WriteAttributeString("xmlns", "xsd", null, "http://www.w3.org/2001/XMLSchema");
                writer.WriteStartElement("soap", "Body", SoapNamespace);
                writeBody(writer);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + sb.ToString();
        }

        private static void Answer(HttpListenerResponse response, int status, string contentType, string text)
        {
            byte[] body = new UTF8Encoding(false).GetBytes(text);
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }
    }
}
