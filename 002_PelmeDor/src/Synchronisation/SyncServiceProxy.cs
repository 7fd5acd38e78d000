/*
 * Wraps the generated SyncService client. Upload and download requests are wrapped in a
 * SyncRequest, stamped with DeviceIdentifier and sent as gzip-compressed XML through SendRequest.
 * SendRequest starts an asynchronous call and polls it every half second for up to Timeout
 * seconds, trying up to MaxAttempts times. The reply is decompressed into a SyncResponse, and the
 * matching upload or download part is returned.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using System.IO.Compression;
using System.Diagnostics;
using System.Threading;

using PelmeDor.Synchronisation.SyncServiceReference;

namespace PelmeDor.Synchronisation
{    
    public class SyncServiceProxy
    {      
        public SyncService service = new SyncService();
     
        /// <summary>
        /// Created once per proxy and reused for every request.
        /// </summary>
        private XmlSerializer syncRequestSerializer = new XmlSerializer(typeof(SyncRequest));
        private XmlSerializer syncResponseSerializer = new XmlSerializer(typeof(SyncResponse));

        public string ServiceUrl { get { return service.Url; } set { service.Url = value; } }

        /// <summary>
        /// In seconds, compared against the elapsed TotalSeconds in SendRequest.
        /// </summary>
        public int Timeout { get; set; }
        public int MaxAttempts { get; set; }

        public string DeviceIdentifier { get; set; }

        public SyncServiceProxy()
        {
            Timeout = 60; //seconds
            MaxAttempts = 3;
        }

        public SyncUploadResponse UploadChanges(SyncUploadRequest uploadRequest)
        {
            SyncRequest syncRequest = new SyncRequest();
            syncRequest.UploadRequest = uploadRequest;

            SyncResponse syncResponse = SendRequest(syncRequest);
            
            if (Debugger.IsAttached)
            {
                foreach (SyncTable syncTable in uploadRequest.ClientChanges)
                {
                    StringBuilder sb = null;
                    
                    foreach (SyncRecord record in syncTable.Records)
                    {
                        sb = new StringBuilder();
                        string separator = ", ";

                        sb.AppendFormat("Uploaded Changes {0} ", syncTable.EntityName);
                        for (int i = 0; i < record.Values.Length; i++)
                        {                            
                            // Values line up with ColumnNames by index, and a null value is shown
                            // as empty.
                            string value = (record.Values[i] == null ? "" : record.Values[i].ToString());

                            sb.AppendFormat("{0}{1}={2}", separator, syncTable.ColumnNames[i], value);
                            separator = ", ";
                        }
                    }

                }
            }

            return syncResponse.UploadResponse;
        }

        public SyncDownloadResponse DownloadChanges(SyncDownloadRequest downloadRequest)
        {
            
            SyncRequest syncRequest = new SyncRequest();
            syncRequest.DownloadRequest = downloadRequest;

            SyncResponse syncResponse = SendRequest(syncRequest);

            if (Debugger.IsAttached)
            {
                foreach (SyncTable syncTable in syncResponse.DownloadResponse.ServerChanges)
                {
                    StringBuilder sb = null;
                    if (syncTable.Records != null)
                    {
                        foreach (SyncRecord record in syncTable.Records)
                        {
                            sb = new StringBuilder();
                            string separator = ", ";
                            sb.AppendFormat("Download Changes {0} ", syncTable.EntityName);
                            for (int i = 0; i < record.Values.Length; i++)
                            {
                                string value = (record.Values[i] == null ? "" : record.Values[i].ToString());
                                sb.AppendFormat("{0}{1}={2}", separator, syncTable.ColumnNames[i], value);
                                separator = ", ";
                            }
                        }
                    }

                }
            }

            return syncResponse.DownloadResponse;            
        }

        private SyncResponse SendRequest(SyncRequest syncRequest)
        {
            syncRequest.DeviceIdentifier = DeviceIdentifier;

            byte[] requestBytes = SerialisationHelper.SerialiseAsXmlAndCompress(syncRequest, syncRequestSerializer);
            byte[] responseBytes = null;

            // A timed-out attempt leaves responseBytes null and starts the next attempt without
            // ending the earlier call. With the defaults of 60 seconds and 3 attempts, this can
            // wait about three minutes before "Request timed out." Only a SocketException is
            // caught; it is retried on earlier attempts and rethrown on the last one.
            for (int attempts = 0; attempts < MaxAttempts; attempts++)
            {
                try
                {
                    IAsyncResult ar = this.service.BeginProcessRequest(requestBytes, ProcessRequestCallback, service);

                    DateTime startTime = DateTime.Now;

                    while (!ar.IsCompleted)
                    {
                        // Elapsed time is checked between 500 ms sleeps, so the wait can exceed
                        // Timeout by up to half a second.
                        if ((DateTime.Now - startTime).TotalSeconds > Timeout)
                        {
                            break;
                        }
                        Thread.Sleep(500);
                    }

                    if (ar.IsCompleted)
                    {
                        responseBytes = service.EndProcessRequest(ar);
                        break;
                    }
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    if (attempts >= MaxAttempts - 1)
                    {
                        throw ex;
                    }
                }
            }            

            // Reached when no attempt completed within its timeout.
            if (responseBytes == null)
            {
                throw new Exception("Request timed out.");
            }

            return (SyncResponse)SerialisationHelper.DecompressAndDeserialiseFromXml(responseBytes, syncResponseSerializer);
        }

        /// <summary>
        /// Left empty; SendRequest detects completion by polling IsCompleted instead.
        /// </summary>
        public static void ProcessRequestCallback(IAsyncResult ar)
        {
        }

        public DateTime GetServerTime()
        {
            // A direct synchronous call, without the retry or timeout handling of SendRequest.
            return service.GetServerTime();
        }

    }
}
