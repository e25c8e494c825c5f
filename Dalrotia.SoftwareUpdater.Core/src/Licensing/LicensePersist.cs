using System;
using System.IO;
using System.Text;
using Dalrotia.SoftwareUpdater.Core.Signature;
using Dalrotia.SoftwareUpdater.Core.Utils;
using NLog;
using ServiceStack.Text;
namespace Dalrotia.SoftwareUpdater.Core.Licensing
{
    public class LicensePersist
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        // synchronization object for SecureSaveLicenseInfo
        private readonly object lockSaveLicense = new object();
        /// <summary>
        /// Local date as yyyyMMdd, always 8 characters; the reader relies on this fixed length to
        /// strip it.
        /// </summary>
        private string TodayToken
        {
            get
            {
                DateTime t = DateTime.Now;

                return t.Year.ToString("D4") +
                       t.Month.ToString("D2") +
                       t.Day.ToString("D2");
            }
        }

        private string YesterdayToken
        {
            get
            {
                DateTime t = DateTime.Now;
                // One calendar day before now, so a file written late yesterday is still accepted
                // shortly after midnight.
                DateTime t1 = t.Subtract(new TimeSpan(1, 0, 0, 0));

                return t1.Year.ToString("D4") +
                       t1.Month.ToString("D2") +
                       t1.Day.ToString("D2");
            }
        }

        /// <summary>
        /// Saves the current license state into a persisted storage.
        /// 
        /// The method will NOT raise exceptions, regardless of the problem:  saving and verifying the license
        /// file it's a support function that the module provides, not an essential aspect     
        /// </summary>
        /// <param name="license"></param>

        internal void SecureSaveLicense(SwuLicenseStatus license)
        {
            try
            {
                if (license == null)
                {
                    Log.Warn("Save License Info invalid argument");
                    return;
                }

                string LicenseStrValue = JsonSerializer.SerializeToString(license);
                if (!string.IsNullOrWhiteSpace(LicenseStrValue))
                {
                    SecureSaveLicenseInfo(LicenseStrValue);
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        internal SwuLicenseStatus SecureReadLicense()
        {
            try
            {
                string licData = SecureReadLicenseInfo();
                if (!string.IsNullOrWhiteSpace(licData))
                {
                    return JsonSerializer.DeserializeFromString<SwuLicenseStatus>(licData);
                }
                Log.Warn("Read License Info return null or empty");

            }
            catch (Exception e)
            {
                Log.Error(e);
            }

            return null;
        }
        /// <summary>
        /// Saves license info in a 'no access' file; the data contains a prefix as well as a hash value
        /// to make sure that the file hasn't been tampered with
        /// </summary>
        /// <param name="licenseFileContent">Raw license data - user auth service reply</param>
        internal void SecureSaveLicenseInfo(string licenseFileContent)
        {
            lock (lockSaveLicense)
            {
                try
                {
                    // only valid (non empty) licence data should be saved
                    if (licenseFileContent.Length > 0)
                    {
                        // write the "version" header
                        licenseFileContent = TodayToken + licenseFileContent;

                        // add the hash - the hash should work without concern of modification of the header
                        MsgAuthCode mac = new MsgAuthCode();
                        mac.Initialize();
                        string hashb64 = Convert.ToBase64String(mac.MacDataSha256(Encoding.UTF8.GetBytes(licenseFileContent)));
                        // The Base64 of a 32-byte SHA-256 MAC is always 44 characters, which is
                        // what the reader cuts off the end.
                        licenseFileContent += hashb64;

                        // write the resulting file into the "license folder"
                        FileSecurityExtension.WriteFileAsReadOnly(ProductInfo.FullLicenseFilePath, licenseFileContent, false);
                    }
                    else
                    {
                        Log.Error("Empty licensing data - file not saved");
                    }
                }
                catch (Exception e)
                {
                    Log.Error("Failed to save the license data file: "+e.Message);
                }
            }
        }

        /// <summary>
        /// Read the secure "no access" file and verifies the integrity of the license info contained.
        /// If this succeeds then the license file is valid, otherwise it has been deleted
        /// </summary>
        /// <returns>Raw license data - user auth service reply</returns>
        internal string SecureReadLicenseInfo()
        {
            try
            {
                bool cleanFileOnExit = false;
                string licenseFileContent;

                if (File.Exists(ProductInfo.FullLicenseFilePath))
                {
                    licenseFileContent = File.ReadAllText(ProductInfo.FullLicenseFilePath);
                }
                else
                {
                    Log.Error("Licensing file not found");
                    return null;
                }

                // file empty or no data in it
                if (String.IsNullOrWhiteSpace(licenseFileContent) || licenseFileContent.Length < 44)
                {
                    Log.Error("Empty licensing file. Deleting file");
                    File.Delete(ProductInfo.FullLicenseFilePath);
                    return null;
                }

                // Check the size of file against the LM expiration flag: the last
                // file write time-stamp  is in local time
                DateTime dt = File.GetLastWriteTime(ProductInfo.FullLicenseFilePath);
                TimeSpan ts = (DateTime.Now - dt);
                // Files untouched for more than 90 days are marked for deletion but still checked
                // and returned this time.
                if (ts.TotalHours > 24 * 90)
                {
                    Log.Error("Licensing file is too old to be used as fallback. Deleting file (LM)");
                    cleanFileOnExit = true;
                }

                // Extract the hash from the data
                string hashInFile = licenseFileContent.Substring(licenseFileContent.Length - 44);
                string licenseFileContentHeaderCutOff = licenseFileContent.Substring(0, licenseFileContent.Length - 44);

                MsgAuthCode mac = new MsgAuthCode();
                mac.Initialize();
                string hashb64 = Convert.ToBase64String(mac.MacDataSha256(Encoding.UTF8.GetBytes(licenseFileContentHeaderCutOff)));

                // compare hashes
                if (string.Compare(hashb64, hashInFile, StringComparison.InvariantCulture) != 0)
                {
                    Log.Error("Lic file validation error. Deleting file");
                    File.Delete(ProductInfo.FullLicenseFilePath);
                    return null;
                }

                // at this point, the license file has been verified
                // extract the data verification token 
                // remove token from licenseFileContent
                try
                {
                    // Content shorter than 8 characters after the MAC makes Substring throw; null
                    // is returned but the file is not deleted here.
                    string availabilityAndSerTime = licenseFileContentHeaderCutOff.Substring(0, 8);

                    // Only today's or yesterday's prefix keeps the file; e.g. written 20240310,
                    // still kept on 20240311, deleted on 20240312 after that final read.
                    if (availabilityAndSerTime != TodayToken && availabilityAndSerTime != YesterdayToken)
                    {
                        Log.Error("Licensing file is (still) too old to be used as fallback. Deleting file (FT)");
                        cleanFileOnExit = true;
                    }
                    // This code snippet will remove the date part (i.e. 20150723)
                    licenseFileContentHeaderCutOff = licenseFileContentHeaderCutOff.Substring(8, licenseFileContentHeaderCutOff.Length - 8);
                }
                catch (Exception e)
                {
                    Log.Error("Lic file processing error. Deleting file: "+e.Message);
                    return null;
                }

                // delete file on out of date case - we still have to use the data since MIA launcher might contain a pendingSecure license
                if (cleanFileOnExit)
                {
                    File.Delete(ProductInfo.FullLicenseFilePath);
                }

                return licenseFileContentHeaderCutOff;
            }
            catch (IOException ioException)
            {
                Log.Error("IO Error when accessing the lic file: "+ioException.Message);
            }

            return null;
        }
    }
}
