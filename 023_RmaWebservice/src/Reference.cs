namespace RmaWebservice {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("TestRMAData", "1.0.0.0")]
    public delegate void getInventorypreCompletedEventHandler(object sender, getInventorypreCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("TestRMAData", "1.0.0.0")]
    public delegate void getInventorypreCountCompletedEventHandler(object sender, getInventorypreCountCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("TestRMAData", "1.0.0.0")]
    public delegate void getLocalAgreementCompletedEventHandler(object sender, getLocalAgreementCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("TestRMAData", "1.0.0.0")]
    public delegate void getLocalAgreementCountCompletedEventHandler(object sender, getLocalAgreementCountCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("TestRMAData", "1.0.0.0")]
    public delegate void getTransportInfoCompletedEventHandler(object sender, getTransportInfoCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("TestRMAData", "1.0.0.0")]
    public delegate void getUserNameCompletedEventHandler(object sender, getUserNameCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("TestRMAData", "1.0.0.0")]
    public delegate void getWarehouseByUserNameCompletedEventHandler(object sender, getWarehouseByUserNameCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("TestRMAData", "1.0.0.0")]
    public delegate void loginCompletedEventHandler(object sender, loginCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("TestRMAData", "1.0.0.0")]
    public delegate void queryCountCompletedEventHandler(object sender, queryCountCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("TestRMAData", "1.0.0.0")]
    public delegate void queryRmaDetailByLineIdCompletedEventHandler(object sender, queryRmaDetailByLineIdCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("TestRMAData", "1.0.0.0")]
    public delegate void queryRmaDetailByLineIdWithTransportInfoCompletedEventHandler(object sender, queryRmaDetailByLineIdWithTransportInfoCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("TestRMAData", "1.0.0.0")]
    public delegate void queryRmaDetailByReqCodeCompletedEventHandler(object sender, queryRmaDetailByReqCodeCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("TestRMAData", "1.0.0.0")]
    public delegate void queryRmaDetailByReqCodeWithTransportInfoCompletedEventHandler(object sender, queryRmaDetailByReqCodeWithTransportInfoCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("TestRMAData", "1.0.0.0")]
    public delegate void queryRmaListWithOutTransportInfoCompletedEventHandler(object sender, queryRmaListWithOutTransportInfoCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("TestRMAData", "1.0.0.0")]
    public delegate void queryRmaListWithTransportInfoCompletedEventHandler(object sender, queryRmaListWithTransportInfoCompletedEventArgs e);
}
