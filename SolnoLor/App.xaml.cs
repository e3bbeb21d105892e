using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using CommonServiceLocator;
using log4net;
using log4net.Config;
using Prism.Events;
using Prism.Regions;
using SolnoLor.Business;
using SolnoLor.Business.Common;
using SolnoLor.Business.Common.Services;
using Unity;
using VOCore.Services;

namespace SolnoLor
{
    /// <summary>
    /// Start of the program: session values from the start parameters, log4net, the database,
    /// the container, the Shell window and the business module.
    /// </summary>
    public partial class App : Application
    {
        private static readonly ILog m_Logger = LogManager.GetLogger(typeof(App));

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            Context.startParam = e.Args;
            SetSessionValues(e.Args);

            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            XmlConfigurator.ConfigureAndWatch(new FileInfo(baseDir + "log4net.config"));
            m_Logger.Info("程序启动");

            PrepareDatabase(baseDir);

            // The Word template is compiled once; the .dfw is kept beside the source.
            string dfw = Constant.TEMPLATE_PATH + "exportWordMeetingResultTemplate.dfw";
            if (!File.Exists(dfw))
            {
                DocxFactory.WordProcessingCompiler.Compile(Constant.TEMPLATE_PATH + "exportWordMeetingResultTemplate.xml", dfw);
            }

            IUnityContainer container = new UnityContainer();
            RegionManager regionManager = new RegionManager();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance<IRegionManager>(regionManager);
            container.RegisterInstance(regionManager);
            container.RegisterInstance(container);
            container.RegisterType<NetworkService, HTTPRequestService>();
            container.RegisterType<ImportService, DBFImportService>();
            container.RegisterType<IDialogService, DialogService>();
            ServiceLocator.SetLocatorProvider(() => new UnityServiceLocator(container));

            Shell shell = new Shell(container.Resolve<IEventAggregator>());
            MainWindow = shell;
            shell.Show();
            container.Resolve<BusinessModule>().Initialize();
        }

        /// <summary>
        /// Reads the start parameters as key=value pairs into the session values nothing else sets.
        /// </summary>
        private static void SetSessionValues(string[] args)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            foreach (string arg in args)
            {
                int i = arg.IndexOf('=');
                if (i > 0)
                {
                    param[arg.Substring(0, i)] = arg.Substring(i + 1);
                }
            }
            string value;
            if (param.TryGetValue("companyCode", out value)) Context.companycode = value;
            if (param.TryGetValue("userName", out value)) Context.username = value;
            if (param.TryGetValue("companyName", out value)) Context.companyfullname = value;
            if (param.TryGetValue("companySimpleName", out value)) Context.companySimpleName = value;
            if (param.TryGetValue("userRealName", out value)) Context.userRealName = value;
            if (param.TryGetValue("contactUrl", out value)) Context.contactUrl = value;
            if (param.TryGetValue("accessToken", out value)) Context.accessToken = value;
            if (param.TryGetValue("enterpriseUrl", out value)) Context.enterpriseUrl = value.TrimEnd('/');
            // Constant's static fields may be set up (JIT of OnStartup reads Constant.TEMPLATE_PATH)
            // before this, leaving the login link without its host.
            Constant.YD_HOME_PAGE = Context.enterpriseUrl + "/login";
            if (param.TryGetValue("cloudUrl", out value)) Context.cloudUrl = value.TrimEnd('/') + "/";
            if (param.TryGetValue("version", out value)) Context.curVerNo = value;
            // Used with Contains, so never null.
            Context.companyCodeTest = param.TryGetValue("companyCodeTest", out value)
                ? value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                : new string[0];
            // Context.comABFlgTest stays null: it comes from a test JSON file that is not part of the program.
        }

        /// <summary>
        /// Builds the template database from SolnoLor.sql when missing, then creates/updates the working one.
        /// </summary>
        private static void PrepareDatabase(string baseDir)
        {
            foreach (string dir in new[] { Constant.DB_PATH, Constant.DOC_PATH, Constant.LOG_PATH, Constant.UPDATE_PATH, Constant.TMP_PATH, Constant.LIVE_EXP_DIR })
            {
                Directory.CreateDirectory(dir);
            }
            string template = baseDir + "SolnoLor.db";
            if (!File.Exists(template))
            {
                DBService.connectionString = "Data Source = " + template;
                DBService.ExecuteSql(File.ReadAllText(baseDir + "SolnoLor.sql"));
            }
            DBService.connectionString = "Data Source = " + Constant.DB_PATH + "SolnoLor.db";
            new UpdateDatabaseService().UpdateDatabase();
        }
    }
}
