using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using CloudServer;
using CommonServiceLocator;
using Prism.Events;
using Prism.Regions;
using SolnoLor.Business.Common;
using Unity;
using VOCore.Services;

namespace SolnoLor.Tests
{
    /// <summary>
    /// What the start sets up, for tests: a temp working folder, a database made from the
    /// schema script, the session values, and a container behind the ServiceLocator.
    /// </summary>
    public static class TestEnv
    {
        public static readonly string BinDir = AppDomain.CurrentDomain.BaseDirectory;

        public static IUnityContainer Container { get; private set; }

        /// <summary>
        /// A fresh database from Database/SolnoLor.sql in a new temp folder (also the working folder).
        /// </summary>
        public static string NewDatabase()
        {
            string dir = Path.Combine(Path.GetTempPath(), "solno-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Directory.SetCurrentDirectory(dir);
            // The start creates the program's folders; the temp folder is emptied by cutting its last '\'.
            Directory.CreateDirectory(Constant.TMP_PATH.TrimEnd('\\'));
            string db = Path.Combine(dir, "SolnoLor.db");
            DBService.connectionString = "Data Source = " + db;
            DBService.ExecuteSql(File.ReadAllText(Path.Combine(BinDir, "SolnoLor.sql")));
            Context.username = "tester";
            Context.companycode = "000001";
            Context.companyCodeTest = new string[0];
            if (Container == null)
            {
                Container = new UnityContainer();
                Container.RegisterInstance<IEventAggregator>(new EventAggregator());
                Container.RegisterInstance<IRegionManager>(new RegionManager());
                ServiceLocator.SetLocatorProvider(() => new UnityServiceLocator(Container));
            }
            return db;
        }

        /// <summary>
        /// The cloud stand-in on a free loopback port, answering from the data file, with the
        /// session values the start sets for it (base URLs, the sample token).
        /// </summary>
        public static Server StartCloud(string dataFile)
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Server cloud = new Server(port, dataFile);
            cloud.Start();
            Context.enterpriseUrl = "http://127.0.0.1:" + port;
            Context.cloudUrl = Context.enterpriseUrl + "/";
            Context.accessToken = "TOKEN";
            return cloud;
        }
    }
}
