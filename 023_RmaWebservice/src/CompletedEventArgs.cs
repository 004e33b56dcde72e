// The *CompletedEventArgs classes that the delegates in Reference.cs and the On*OperationCompleted
// callbacks of RmaQuereyServiceService name (missing from the checkout): each carries the typed result
// of one asynchronous call, raising the call's error when Result is read.
namespace RmaWebservice {
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("TestRMAData", "1.0.0.0")]
    public abstract class RmaCompletedEventArgs<T> : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal RmaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public T Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((T)(this.results[0]));
            }
        }
    }
    
    public partial class queryCountCompletedEventArgs : RmaCompletedEventArgs<int> {
        internal queryCountCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public partial class getUserNameCompletedEventArgs : RmaCompletedEventArgs<string> {
        internal getUserNameCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public partial class loginCompletedEventArgs : RmaCompletedEventArgs<string> {
        internal loginCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public partial class queryRmaListWithTransportInfoCompletedEventArgs : RmaCompletedEventArgs<string> {
        internal queryRmaListWithTransportInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public partial class queryRmaListWithOutTransportInfoCompletedEventArgs : RmaCompletedEventArgs<string> {
        internal queryRmaListWithOutTransportInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public partial class queryRmaDetailByLineIdCompletedEventArgs : RmaCompletedEventArgs<string> {
        internal queryRmaDetailByLineIdCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public partial class queryRmaDetailByReqCodeCompletedEventArgs : RmaCompletedEventArgs<string> {
        internal queryRmaDetailByReqCodeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public partial class queryRmaDetailByReqCodeWithTransportInfoCompletedEventArgs : RmaCompletedEventArgs<string> {
        internal queryRmaDetailByReqCodeWithTransportInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public partial class queryRmaDetailByLineIdWithTransportInfoCompletedEventArgs : RmaCompletedEventArgs<string> {
        internal queryRmaDetailByLineIdWithTransportInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public partial class getTransportInfoCompletedEventArgs : RmaCompletedEventArgs<string> {
        internal getTransportInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public partial class getWarehouseByUserNameCompletedEventArgs : RmaCompletedEventArgs<string> {
        internal getWarehouseByUserNameCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public partial class getInventorypreCompletedEventArgs : RmaCompletedEventArgs<string> {
        internal getInventorypreCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public partial class getInventorypreCountCompletedEventArgs : RmaCompletedEventArgs<int> {
        internal getInventorypreCountCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public partial class getLocalAgreementCompletedEventArgs : RmaCompletedEventArgs<string> {
        internal getLocalAgreementCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public partial class getLocalAgreementCountCompletedEventArgs : RmaCompletedEventArgs<int> {
        internal getLocalAgreementCountCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
}
