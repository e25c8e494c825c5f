using System.IO;
using System.IO.Pipes;
using ServiceStack.Text;

namespace Dalrotia.SoftwareUpdater.Core.NamedPipe
{
    /// <summary>
    /// One request to the launcher's pipe: the command goes out as a JSON line {"c": command}, the reply line is
    /// a JSON object (its "r" field holds the result). Null when the launcher can't be reached.
    /// </summary>
    public class NamedPipeClient
    {
        private const int ConnectTimeoutMs = 2000;
        private readonly string pipeName;

        public NamedPipeClient(string pipeName)
        {
            this.pipeName = pipeName;
        }

        public JsonObject SendMessage(string command)
        {
            try
            {
                using (var pipe = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut))
                {
                    pipe.Connect(ConnectTimeoutMs);
                    var writer = new StreamWriter(pipe) { AutoFlush = true };
                    writer.WriteLine(JsonSerializer.SerializeToString(new JsonObject { { "c", command } }));
                    return JsonObject.Parse(new StreamReader(pipe).ReadLine());
                }
            }
            catch (System.Exception e) when (e is IOException || e is System.TimeoutException)
            {
                return null;
            }
        }
    }
}
