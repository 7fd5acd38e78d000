/*
 * SOAP client built on SoapHttpClientProtocol for a service with three operations. TestConnection
 * returns a bool, GetServerTime returns a DateTime, and ProcessRequest sends a byte array and
 * receives one back, both carried as base64 in the XML. Each operation has a blocking method that
 * calls Invoke and casts the first result. Each also has a Begin/End pair for the asynchronous
 * pattern. The constructor sets a default endpoint, which callers can replace through Url before
 * calling.
 */
namespace PelmeDor.Synchronisation.SyncServiceReference {
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="SyncServiceSoap", Namespace="http://tempuri.org/")]
    public class SyncService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public SyncService() {
            this.Url = "http://sync.service.example:5005/SyncService.asmx";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/TestConnection", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool TestConnection() {
            // Invoke finds the method's SOAP attributes by this name, so the string must match the
            // C# method name.
            object[] results = this.Invoke("TestConnection", new object[0]);
            // The results array holds the return value first.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginTestConnection(System.AsyncCallback callback, object asyncState) {
            // Returns at once. The callback runs when the reply arrives, and the result comes from
            // calling EndTestConnection with the same IAsyncResult.
            return this.BeginInvoke("TestConnection", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndTestConnection(System.IAsyncResult asyncResult) {
            // EndInvoke waits for completion and rethrows any error from the call.
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetServerTime", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.DateTime GetServerTime() {
            // The reply is deserialised as a DateTime.
            object[] results = this.Invoke("GetServerTime", new object[0]);
            return ((System.DateTime)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetServerTime(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetServerTime", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public System.DateTime EndGetServerTime(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.DateTime)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ProcessRequest", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] ProcessRequest([System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] requestData) {
            // The byte array is sent as the single wrapped parameter and encoded as base64, as the
            // XmlElement attribute specifies.
            object[] results = this.Invoke("ProcessRequest", new object[] {
                        requestData});
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginProcessRequest(byte[] requestData, System.AsyncCallback callback, object asyncState) {
            // Same asynchronous pattern as BeginTestConnection, with the request bytes as the only
            // argument.
            return this.BeginInvoke("ProcessRequest", new object[] {
                        requestData}, callback, asyncState);
        }
        
        /// <remarks/>
        public byte[] EndProcessRequest(System.IAsyncResult asyncResult) {
            // The reply's base64 content is returned as a byte array.
            object[] results = this.EndInvoke(asyncResult);
            return ((byte[])(results[0]));
        }
    }
}
