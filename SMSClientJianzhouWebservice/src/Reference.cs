namespace SMSClient.JianzhouWebservice {
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://service.nineorange.com")]
    public class validateUserResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order = 0)]
        public int validateUserReturn;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public validateUserResponseBody() {
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public validateUserResponseBody(int validateUserReturn) {
            this.validateUserReturn = validateUserReturn;
        }
    }
    
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContract(IsWrapped = false)]
    public class sendTimelyMessage {
        
        [System.ServiceModel.MessageBodyMember(Name = "sendTimelyMessage", Namespace = "http://service.nineorange.com", Order = 0)]
        public SMSClient.JianzhouWebservice.sendTimelyMessageBody Body;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public sendTimelyMessage() {
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public sendTimelyMessage(SMSClient.JianzhouWebservice.sendTimelyMessageBody Body) {
            this.Body = Body;
        }
    }
}
