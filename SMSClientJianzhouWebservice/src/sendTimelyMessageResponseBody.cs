namespace SMSClient.JianzhouWebservice {
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://service.nineorange.com")]
    public class sendTimelyMessageResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order = 0)]
        public int sendTimelyMessageReturn;
        
        public sendTimelyMessageResponseBody() {
        }
        
        public sendTimelyMessageResponseBody(int sendTimelyMessageReturn) {
            this.sendTimelyMessageReturn = sendTimelyMessageReturn;
        }
    }
}
