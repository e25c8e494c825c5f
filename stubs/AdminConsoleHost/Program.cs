// Stand-in for the management console as a host program (it can't be had here): it does the console's part for the
// views of SYVIRIO.Views and no more. It connects to a site server, makes each view as the console does (TryInitialize,
// TryConfigure), makes the view's page (TypeOfView) and its controller (TypeOfViewController) with the page and the
// connection, and runs one command of the automation schedules' view. The pages are not shown: they hold WPF controls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using Microsoft.ConfigurationManagement.AdminConsole;
using Microsoft.ConfigurationManagement.AdminConsole.Schema;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using SYVIRIO.Views;

namespace AdminConsoleHost
{
    internal static class Program
    {
        /// <summary>
        /// AdminConsoleHost [custom|cve|products] [site server]: the scheduler to open (none: the views are made and listed).
        /// </summary>
        [STAThread]
        private static int Main(string[] args)
        {
            string command = args.Length > 0 ? args[0] : string.Empty;
            var connection = new WqlConnectionManager();
            connection.Connect(args.Length > 1 ? args[1] : Environment.MachineName);

            var controllers = new List<object>();
            foreach (IConsoleView2 view in new IConsoleView2[] { new WsusView(), new AutomationSchedulerView() })
            {
                Type viewType = view.GetType();
                var description = new ViewAssemblyDescription { AssemblyName = viewType.Assembly.GetName().Name, TypeName = viewType.FullName };
                XmlElement persisted = null;
                if (!view.TryInitialize(new ScopeNode { Name = viewType.Name }, description, description))
                {
                    continue;
                }

                bool configured = view.TryConfigure(ref persisted);
                object page = Activator.CreateInstance(view.TypeOfView);
                controllers.Add(Activator.CreateInstance(view.TypeOfViewController, page, connection));
                Console.WriteLine("{0}: configured {1}, page {2}, controller {3}", viewType.Name, configured, view.TypeOfView.Name, view.TypeOfViewController.Name);
            }

            var scheduler = controllers.OfType<AutomationSchedulerViewController>().Single();
            Func<Task> run;
            switch (command)
            {
                case "":
                    return 0;
                case "custom":
                    run = scheduler.PatchByCustomFilterAsync;
                    break;
                case "cve":
                    run = scheduler.PatchByCveAsync;
                    break;
                case "products":
                    run = scheduler.PatchInstalledProductsAsync;
                    break;
                default:
                    Console.Error.WriteLine("AdminConsoleHost [custom|cve|products] [site server]");
                    return 1;
            }

            // The console's commands run on its UI thread, whose message loop ends with the command.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            Task task = run();
            task.ContinueWith(_ => Application.ExitThread(), TaskScheduler.FromCurrentSynchronizationContext());
            Application.Run();
            task.GetAwaiter().GetResult();
            return 0;
        }
    }
}
