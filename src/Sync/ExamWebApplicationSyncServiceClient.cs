using System.ServiceModel;

namespace IS.DaldeNia.UI.Exam.Sync
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ExamWebApplicationSyncServiceClient : System.ServiceModel.ClientBase<IExamWebApplicationSyncService>, IExamWebApplicationSyncService
    {
        public ExamWebApplicationSyncServiceClient()
        {
        }

        public ExamWebApplicationSyncServiceClient(string endpointConfigurationName) : 
            base(endpointConfigurationName)
        {
        }

        public ExamWebApplicationSyncServiceClient(string endpointConfigurationName, string remoteAddress) : 
            base(endpointConfigurationName, remoteAddress)
        {
        }

        public ExamWebApplicationSyncServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(endpointConfigurationName, remoteAddress)
        {
        }

        public ExamWebApplicationSyncServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(binding, remoteAddress)
        {
        }

        public bool UploadPackage(string tableName)
        {
            return base.Channel.UploadPackage(tableName);
        }

        public void GetPackage(string tableName, byte[] data)
        {
            base.Channel.GetPackage(tableName, data);
        }

        public int PrepareDownloadTable(string tableName, string protocolNumber)
        {
            return base.Channel.PrepareDownloadTable(tableName, protocolNumber);
        }

        public byte[] DownloadPackage(string tableName)
        {
            return base.Channel.DownloadPackage(tableName);
        }

        public bool Ping()
        {
            return base.Channel.Ping();
        }
    }
}
