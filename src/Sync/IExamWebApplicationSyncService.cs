namespace IS.DaldeNia.UI.Exam.Sync {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://Microsoft.ServiceModel.Samples", ConfigurationName="ExamWebApplicationSyncServiceReference.IExamWebApplicationSyncService", SessionMode=System.ServiceModel.SessionMode.Required)]
    public interface IExamWebApplicationSyncService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Microsoft.ServiceModel.Samples/IExamWebApplicationSyncService/UploadPackage", ReplyAction="http://Microsoft.ServiceModel.Samples/IExamWebApplicationSyncService/UploadPackage" +
            "Response")]
        [System.ServiceModel.FaultContractAttribute(typeof(WCFSQLException), Action="http://Microsoft.ServiceModel.Samples/IExamWebApplicationSyncService/UploadPackage" +
            "WCFSQLExceptionFault", Name="WCFSQLException")]
        bool UploadPackage(string tableName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Microsoft.ServiceModel.Samples/IExamWebApplicationSyncService/GetPackage", ReplyAction="http://Microsoft.ServiceModel.Samples/IExamWebApplicationSyncService/GetPackageRe" +
            "sponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(WCFSQLException), Action="http://Microsoft.ServiceModel.Samples/IExamWebApplicationSyncService/GetPackageWCF" +
            "SQLExceptionFault", Name="WCFSQLException")]
        void GetPackage(string tableName, byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Microsoft.ServiceModel.Samples/IExamWebApplicationSyncService/PrepareDownloadTa" +
            "ble", ReplyAction="http://Microsoft.ServiceModel.Samples/IExamWebApplicationSyncService/PrepareDownloadTa" +
            "bleResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(WCFSQLException), Action="http://Microsoft.ServiceModel.Samples/IExamWebApplicationSyncService/PrepareDownl" +
            "oadTableWCFSQLExceptionFault", Name="WCFSQLException")]
        int PrepareDownloadTable(string tableName, string protocolNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Microsoft.ServiceModel.Samples/IExamWebApplicationSyncService/DownloadPackage", ReplyAction="http://Microsoft.ServiceModel.Samples/IExamWebApplicationSyncService/DownloadPac" +
            "kageResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(WCFSQLException), Action="http://Microsoft.ServiceModel.Samples/IExamWebApplicationSyncService/DownloadPac" +
            "kageWCFSQLExceptionFault", Name="WCFSQLException")]
        byte[] DownloadPackage(string tableName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Microsoft.ServiceModel.Samples/IExamWebApplicationSyncService/Ping", ReplyAction="http://Microsoft.ServiceModel.Samples/IExamWebApplicationSyncService/PingRespons" +
            "e")]
        [System.ServiceModel.FaultContractAttribute(typeof(WCFSQLException), Action="http://Microsoft.ServiceModel.Samples/IExamWebApplicationSyncService/PingWCFSQLEx" +
            "ceptionFault", Name="WCFSQLException")]
        bool Ping();
    }
}
