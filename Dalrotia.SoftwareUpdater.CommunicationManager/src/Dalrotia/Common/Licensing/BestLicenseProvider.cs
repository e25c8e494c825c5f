using System;
using System.Threading.Tasks;
using Dalrotia.Acp;
using ServiceStack.Text;

namespace Dalrotia.Common.Licensing
{
    /// <summary>
    /// Asks the launcher, through the broker, for the best licence of a product. A licence it answers is cached;
    /// when it can't be reached the last cached licence is returned (null when none was ever answered).
    /// </summary>
    public class BestLicenseProvider
    {
        private readonly string prototype;
        private readonly IAcpMessageBroker broker;
        private readonly JsonLicenseCache cache;

        public BestLicenseProvider(string prototype, IAcpMessageBroker broker, JsonLicenseCache cache)
        {
            this.prototype = prototype;
            this.broker = broker;
            this.cache = cache;
        }

        public event EventHandler<LicenseChangedEventArgs> OnLicenseUpdated;

        public License GetLastKnownLicense() => cache.Read();

        public Task<License> GetLicenseAsync()
        {
            var result = new TaskCompletionSource<License>();
            broker.DispatchRequest(Request.Create("GET", "launcher", "/best-licenses/" + prototype, null), response =>
            {
                if (!response.IsSuccess)
                {
                    result.TrySetResult(GetLastKnownLicense());
                    return;
                }
                License license = response.Body as License ?? JsonSerializer.DeserializeFromString<License>(response.Body?.ToString());
                cache.Write(license);
                OnLicenseUpdated?.Invoke(this, new LicenseChangedEventArgs(license));
                result.TrySetResult(license);
            });
            return result.Task;
        }
    }
}
