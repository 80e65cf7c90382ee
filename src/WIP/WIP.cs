/*
 * A SOAP client over SoapHttpClientProtocol for six operations: Register, Expire, GetScript,
 * Publish, Deliver and CheckAccount. Each synchronous method passes its operation name and
 * arguments in declared order to Invoke, then casts element 0 of the result. Each Begin/End pair
 * starts the same call without blocking and casts the result when it is collected. Warning 1591,
 * about missing XML doc comments on public members, is disabled for this file and restored at its
 * end.
 */
#pragma warning disable 1591

namespace MI.WIP {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    
    
    /// <summary>
    /// The binding attribute sets the SOAP binding name and the XML namespace the messages use;
    /// DebuggerStepThrough makes the debugger step over these methods.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="WIPSoap", Namespace="http://WIP.dalreza.cc")]
    public class WIP : System.Web.Services.Protocols.SoapHttpClientProtocol {
        public WIP() {
            // Url can be reassigned after construction to target another server; each call uses
            // the value current when it is made.
            this.Url = "http://localhost/service_dalreza_cc/wip.asmx";
        }
        
        /// <summary>
        /// In literal wrapped document style, each parameter becomes a child element named after it
        /// inside a wrapper element named after the operation. Renaming id, pwd or alias therefore
        /// changes the message the service receives.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://WIP.dalreza.cc/Register", RequestNamespace="http://WIP.dalreza.cc", ResponseNamespace="http://WIP.dalreza.cc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string Register(string id, string pwd, string alias) {
            // Invoke locates the attributed method by this name, so the string must equal the
            // method's name. The array order must equal the parameter order. A SOAP fault is
            // thrown as an exception, and a non-string result fails the cast.
            object[] results = this.Invoke("Register", new object[] {
                        id,
                        pwd,
                        alias});
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// This returns at once. The callback runs when the response arrives, with asyncState
        /// carried through to it. The result or error is only obtained by passing the returned
        /// IAsyncResult to EndRegister.
        /// </summary>
        public System.IAsyncResult BeginRegister(string id, string pwd, string alias, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Register", new object[] {
                        id,
                        pwd,
                        alias}, callback, asyncState);
        }
        
        public string EndRegister(System.IAsyncResult asyncResult) {
            // EndInvoke blocks until the call finishes and rethrows any error from it.
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://WIP.dalreza.cc/Expire", RequestNamespace="http://WIP.dalreza.cc", ResponseNamespace="http://WIP.dalreza.cc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string Expire(string user) {
            // The same pattern as Register, with the single user argument.
            object[] results = this.Invoke("Expire", new object[] {
                        user});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginExpire(string user, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Expire", new object[] {
                        user}, callback, asyncState);
        }
        
        public string EndExpire(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://WIP.dalreza.cc/GetScript", RequestNamespace="http://WIP.dalreza.cc", ResponseNamespace="http://WIP.dalreza.cc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetScript(string user) {
            // The same pattern, sending only the user element and returning the string result.
            object[] results = this.Invoke("GetScript", new object[] {
                        user});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetScript(string user, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetScript", new object[] {
                        user}, callback, asyncState);
        }
        
        public string EndGetScript(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://WIP.dalreza.cc/Publish", RequestNamespace="http://WIP.dalreza.cc", ResponseNamespace="http://WIP.dalreza.cc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string Publish(string user, string alias, int maxCount, int minCount) {
            // The two integers are sent as integer elements after user and alias, so maxCount must
            // stay before minCount.
            object[] results = this.Invoke("Publish", new object[] {
                        user,
                        alias,
                        maxCount,
                        minCount});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginPublish(string user, string alias, int maxCount, int minCount, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Publish", new object[] {
                        user,
                        alias,
                        maxCount,
                        minCount}, callback, asyncState);
        }
        
        public string EndPublish(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://WIP.dalreza.cc/Deliver", RequestNamespace="http://WIP.dalreza.cc", ResponseNamespace="http://WIP.dalreza.cc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool Deliver(string user) {
            object[] results = this.Invoke("Deliver", new object[] {
                        user});
            // Deliver's response carries a boolean, so element 0 is unboxed to bool; any other
            // type throws InvalidCastException.
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginDeliver(string user, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Deliver", new object[] {
                        user}, callback, asyncState);
        }
        
        public bool EndDeliver(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://WIP.dalreza.cc/CheckAccount", RequestNamespace="http://WIP.dalreza.cc", ResponseNamespace="http://WIP.dalreza.cc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool CheckAccount(string id, string pwd) {
            // The same boolean pattern as Deliver, sending id and pwd in that order.
            object[] results = this.Invoke("CheckAccount", new object[] {
                        id,
                        pwd});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginCheckAccount(string id, string pwd, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CheckAccount", new object[] {
                        id,
                        pwd}, callback, asyncState);
        }
        
        public bool EndCheckAccount(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
    }
}

#pragma warning restore 1591
