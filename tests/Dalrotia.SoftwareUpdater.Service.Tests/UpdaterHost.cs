using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Dalrotia.SoftwareUpdater.BusinessLayer;
using Dalrotia.SoftwareUpdater.Core;
using Dalrotia.SoftwareUpdater.Core.JobFunctionality;
using Xunit;

namespace Dalrotia.SoftwareUpdater.Service.Tests
{
    /// <summary>
    /// What the service host holds, in this process: 010's service (its start begins the install queue and the
    /// 4-hour scheduler) and a <see cref="Layer"/> over the same executer; the manifest, installer and update
    /// servers are one HTTP server on this machine, at the address of the settings ManifestUrl and UpdateBridgeUri (App.config).
    /// </summary>
    public sealed class UpdaterHost : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly List<string> requests = new List<string>();
        public readonly string Address;
        public readonly byte[] Installer;
        public readonly string InstallerPath = Path.Combine(Path.GetTempPath(), "swu-setup-" + Guid.NewGuid().ToString("N") + ".exe");
        public readonly ServiceLibrary.SoftwareUpdater Service;
        public readonly Layer Layer;

        public UpdaterHost()
        {
            Address = new Uri(System.Configuration.ConfigurationManager.AppSettings["ManifestUrl"]).GetLeftPart(UriPartial.Authority) + "/";
            listener.Prefixes.Add(Address);
            listener.Start();
            Task.Run(Serve);
            Installer = EmitInstaller();
            File.WriteAllBytes(InstallerPath, Installer);
            // The service's log folder, where the patch engine writes its trace (the service's NLog setup makes it).
            Directory.CreateDirectory(ProductInfo.FullLogfilePath);
            Service = new ServiceLibrary.SoftwareUpdater();
            Layer = new Layer();
        }

        /// <summary>
        /// A managed installer that leaves an empty file "&lt;its path&gt;.ran" behind and exits with 0 (Mono runs an .exe
        /// assembly through itself).
        /// </summary>
        private static byte[] EmitInstaller()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("setup"), AssemblyBuilderAccess.Save, folder);
            var type = assembly.DefineDynamicModule("setup", "setup.exe").DefineType("Setup", TypeAttributes.Public);
            var main = type.DefineMethod("Main", MethodAttributes.Public | MethodAttributes.Static, typeof(int), Type.EmptyTypes);
            var il = main.GetILGenerator();
            il.Emit(OpCodes.Call, typeof(Assembly).GetMethod("GetEntryAssembly"));
            il.Emit(OpCodes.Callvirt, typeof(Assembly).GetProperty("Location").GetGetMethod());
            il.Emit(OpCodes.Ldstr, ".ran");
            il.Emit(OpCodes.Call, typeof(string).GetMethod("Concat", new[] { typeof(string), typeof(string) }));
            il.Emit(OpCodes.Ldstr, "");
            il.Emit(OpCodes.Call, typeof(File).GetMethod("WriteAllText", new[] { typeof(string), typeof(string) }));
            il.Emit(OpCodes.Ldc_I4_0);
            il.Emit(OpCodes.Ret);
            type.CreateType();
            assembly.SetEntryPoint(main, PEFileKinds.ConsoleApplication);
            assembly.Save("setup.exe");
            return File.ReadAllBytes(Path.Combine(folder, "setup.exe"));
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                var path = context.Request.Url.AbsolutePath;
                string body;
                using (var reader = new StreamReader(context.Request.InputStream)) body = reader.ReadToEnd();
                lock (requests) requests.Add(path + " " + body);
                var answer = path == "/setup.exe" ? Installer
                    : path == "/manifest.xml" ? Encoding.UTF8.GetBytes("<manifest/>")
                    : path == "/update" ? Encoding.UTF8.GetBytes("{\"jsonrpc\":\"2.0\",\"id\":1,\"result\":{\"server\":\"" + Address + "\",\"filename\":\"DalrotiaSoftwareUpdater.msi\"}}")
                    : null;
                context.Response.StatusCode = answer == null ? 404 : 200;
                if (answer != null) context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
        }

        /// <summary>Forgets the requests so far whose path and body start with the text.</summary>
        public void Forget(string start)
        {
            lock (requests) requests.RemoveAll(r => r.StartsWith(start));
        }

        /// <summary>Waits up to 30 s (or the tenths of a second given) for a request whose path and body start with the text.</summary>
        public bool Requested(string start, int tenths = 300)
        {
            for (var i = 0; i < tenths; i++)
            {
                lock (requests) if (requests.Exists(r => r.StartsWith(start))) return true;
                Thread.Sleep(100);
            }
            return false;
        }

        /// <summary>Waits for the job's end, starting it first when it was made to wait.</summary>
        public static CompletedEventArgs<object> End(VoidJobContext job)
        {
            Assert.NotNull(job);
            CompletedEventArgs<object> end = null;
            var ended = new ManualResetEventSlim();
            job.Completed += (s, e) => { end = e; ended.Set(); };
            job.StartJob();
            Assert.True(ended.Wait(60000), "the job did not end");
            return end;
        }

        public void Dispose()
        {
            Layer.Dispose();
            Service.Dispose();
            listener.Close();
            File.Delete(InstallerPath);
            File.Delete(InstallerPath + ".ran");
        }
    }

    [CollectionDefinition("updater")]
    public class UpdaterCollection : ICollectionFixture<UpdaterHost>
    {
    }
}
