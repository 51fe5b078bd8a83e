// Stand-in for the host of the exam web application's sync web service: serves it over net.tcp
// (security None) on 127.0.0.1 and the port given as the argument or in EXAM_SYNC_PORT.
using System;
using System.ServiceModel;
using System.Threading;
using IS.DaldeNia.UI.Exam.Sync;

namespace IS.DaldeNia.Stubs.SyncService
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (!int.TryParse(args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("EXAM_SYNC_PORT"), out port))
            {
                Console.Error.WriteLine("usage: SyncService.Stub.exe <port> (or EXAM_SYNC_PORT)");
                return 2;
            }
            var address = "net.tcp://127.0.0.1:" + port + "/ExamWebApplicationSyncService";
            var binding = new NetTcpBinding(SecurityMode.None) { MaxReceivedMessageSize = int.MaxValue };
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            var host = new ServiceHost(typeof(ExamWebApplicationSyncService));
            host.AddServiceEndpoint(typeof(IExamWebApplicationSyncService), binding, address);
            host.Open();
            Console.WriteLine("Sync service: " + address);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
