/*
 * A SOAP client for a web events service. Each of its five operations has a blocking method plus a
 * Begin/End pair, built on SoapHttpClientProtocol's Invoke, BeginInvoke and EndInvoke. Arguments
 * go out as an object array in the order the service declares them. The reply is an object array
 * whose first element is the return value, followed by the out or ref parameters in declaration
 * order.
 */
namespace ObviRex.MobileBridge.DotNet20.WebEventsServer {
	using System.Diagnostics;
	using System.Web.Services;
	using System.ComponentModel;
	using System.Web.Services.Protocols;
	using System;


	/// <remarks/>
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Web.Services.WebServiceBindingAttribute(Name="ClientServiceSoap", Namespace="urn://obvirex.com/wes")]
	public class ClientService : System.Web.Services.Protocols.SoapHttpClientProtocol {
    
		public ClientService() {
			// This is only a default address; WesClient replaces Url right after construction.
			this.Url = "http://localhost/cake/cs.asmx";
		}

        /// <remarks/>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn://obvirex.com/wes/GetClientId", RequestNamespace="urn://obvirex.com/wes", ResponseNamespace="urn://obvirex.com/wes", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public string GetClientId(string identity, string evidence, string previousClientId, out string initialRevision) {
			// The element order must match the service's parameter order, because the array is
			// serialized positionally.
			object[] results = this.Invoke("GetClientId", new object[] {
				identity,
				evidence,
				previousClientId});
			// The out value follows the return value in the reply, so it is at index 1, not 0.
			initialRevision = ((string)(results[1]));
			return ((string)(results[0]));
		}
    
		/// <remarks/>
		public System.IAsyncResult BeginGetClientId(string identity, string evidence, string previousClientId, System.AsyncCallback callback, object asyncState) {
			// Returns at once. The callback runs when the reply arrives, and asyncState is handed
			// back through the IAsyncResult. EndGetClientId must then be called with that result
			// to read the values.
			return this.BeginInvoke("GetClientId", new object[] {
				identity,
				evidence,
				previousClientId}, callback, asyncState);
		}
    
		/// <remarks/>
		public string EndGetClientId(System.IAsyncResult asyncResult, out string initialRevision) {
			// EndInvoke waits for the call if it has not finished and rethrows any failure of the
			// call here.
			object[] results = this.EndInvoke(asyncResult);
			initialRevision = ((string)(results[1]));
			return ((string)(results[0]));
		}
    
		/// <remarks/>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn://obvirex.com/wes/InvokeFunction", RequestNamespace="urn://obvirex.com/wes", ResponseNamespace="urn://obvirex.com/wes", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public string InvokeFunction(string clientId, string evidence, string name, string data) {
			// No out or ref parameters exist, so the reply holds only the return string.
			object[] results = this.Invoke("InvokeFunction", new object[] {
				clientId,
				evidence,
				name,
				data});
			return ((string)(results[0]));
		}
    
		/// <remarks/>
		public System.IAsyncResult BeginInvokeFunction(string clientId, string evidence, string name, string data, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("InvokeFunction", new object[] {
				clientId,
				evidence,
				name,
				data}, callback, asyncState);
		}
    
		/// <remarks/>
		public string EndInvokeFunction(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((string)(results[0]));
		}
    
		/// <remarks/>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn://obvirex.com/wes/Listen", RequestNamespace="urn://obvirex.com/wes", ResponseNamespace="urn://obvirex.com/wes", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public string[] Listen(string clientId, string evidence, ref string[] eventIds, ref string[] revisions) {
			// Ref arrays travel both ways: the caller's arrays are sent, and the server's arrays
			// replace them.
			object[] results = this.Invoke("Listen", new object[] {
				clientId,
				evidence,
				eventIds,
				revisions});
			// The returned arrays replace the caller's arrays. WesClient pairs results[i] with
			// eventIds[i] and revisions[i], so the three are read as parallel arrays.
			eventIds = ((string[])(results[1]));
			revisions = ((string[])(results[2]));
			return ((string[])(results[0]));
		}
    
		/// <remarks/>
		public System.IAsyncResult BeginListen(string clientId, string evidence, string[] eventIds, string[] revisions, System.AsyncCallback callback, object asyncState) {
			// The arrays are passed by value here because the server's replacements only arrive
			// through EndListen's out parameters.
			return this.BeginInvoke("Listen", new object[] {clientId, evidence, eventIds, revisions}, callback, asyncState);
		}
    
		/// <remarks/>
		public string[] EndListen(System.IAsyncResult asyncResult, out string[] eventIds, out string[] revisions) {
			// The result indexes match Listen: 0 holds the results, 1 the event ids, and 2 the
			// revisions.
			object[] results = this.EndInvoke(asyncResult);
			eventIds = ((string[])(results[1]));
			revisions = ((string[])(results[2]));
			return ((string[])(results[0]));
		}

		/// <remarks/>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn://obvirex.com/wes/Fetch", RequestNamespace="urn://obvirex.com/wes", ResponseNamespace="urn://obvirex.com/wes", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public string[] Fetch(string clientId, string evidence, ref string[] eventIds, ref string[] revisions) {
			// Fetch has the same shape as Listen; only the operation name and SOAP action differ.
			object[] results = this.Invoke("Fetch", new object[] {clientId, evidence, eventIds, revisions});
			eventIds = ((string[])(results[1]));
			revisions = ((string[])(results[2]));
			return ((string[])(results[0]));
		}
    
		/// <remarks/>
		public System.IAsyncResult BeginFetch(string clientId, string evidence, string[] eventIds, string[] revisions, System.AsyncCallback callback, object asyncState) {
			// Fetch's replacement arrays come back through EndFetch, as with BeginListen.
			return this.BeginInvoke("Fetch", new object[] {clientId, evidence, eventIds, revisions}, callback, asyncState);
		}
    
		/// <remarks/>
		public string[] EndFetch(System.IAsyncResult asyncResult, out string[] eventIds, out string[] revisions) {
			object[] results = this.EndInvoke(asyncResult);
			eventIds = ((string[])(results[1]));
			revisions = ((string[])(results[2]));
			return ((string[])(results[0]));
		}
    
		/// <remarks/>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn://obvirex.com/wes/DebugListen", RequestNamespace="urn://obvirex.com/wes", ResponseNamespace="urn://obvirex.com/wes", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public string DebugListen(string clientId, string evidence, string eventId, string revision) {
			// A single event id and revision are sent, and one string comes back instead of
			// arrays.
			object[] results = this.Invoke("DebugListen", new object[] {
				clientId,
				evidence,
				eventId,
				revision});
			return ((string)(results[0]));
		}
    
		/// <remarks/>
		public System.IAsyncResult BeginDebugListen(string clientId, string evidence, string eventId, string revision, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("DebugListen", new object[] {
				clientId,
				evidence,
				eventId,
				revision}, callback, asyncState);
		}
    
		/// <remarks/>
		public string EndDebugListen(System.IAsyncResult asyncResult) {
			// Only the return value is read, because DebugListen has no out parameters.
			object[] results = this.EndInvoke(asyncResult);
			return ((string)(results[0]));
		}
	}
}
