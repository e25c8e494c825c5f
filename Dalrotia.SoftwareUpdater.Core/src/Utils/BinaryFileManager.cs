/*
 * Reads facts from executable files on disk: the PE machine type, the product name, company and
 * version from the version resource, and icons. An icon is resolved from a plain path or a
 * registry-style "path,index" string. The embedded icon is tried first, then the shell-associated
 * icon, then loading the path as an .ico file. If all fail, an icon embedded in this assembly is
 * used. The result is encoded as a base64 PNG and cached per input string for the life of the
 * process, and GetApplicationIconString wraps it as a data URI.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Dalrotia.SoftwareUpdater.Core.Utils
{
    public static class BinaryFileManager
    {
        /// <summary>
        /// Keyed by the exact string passed in, so differently quoted or cased spellings of one
        /// file get separate entries. Entries are never removed, so an icon that changes on disk is
        /// not picked up again, and a path that fell back to the general icon stays cached that
        /// way.
        /// </summary>
        static readonly ConcurrentDictionary<string, string> CachedApplicationIcon =
            new ConcurrentDictionary<string, string>();

        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Guards the lazy load of FallbackApplicationImage so that concurrent callers read the
        /// resource only once.
        /// </summary>
        private static readonly object LockFallBackImage = new object();

        private static Image FallbackApplicationImage { get; set; }

        /// <summary>
        /// IA64 and AMD64 give true, I386 gives false, and every other value, including Error,
        /// gives null. File errors from GetDllMachineType are not caught here and reach the caller.
        /// </summary>
        public static bool? BinaryIs64Bit(string fullPath)
        {
            MachineType machineType = BinaryFileManager.GetDllMachineType(fullPath);

            switch (machineType)
            {
                case MachineType.IMAGE_FILE_MACHINE_IA64:
                case MachineType.IMAGE_FILE_MACHINE_AMD64:
                    return true;
                case MachineType.IMAGE_FILE_MACHINE_I386:
                    return false;
            }

            return null;
        }

        // http://stackoverflow.com/questions/113827/what-is-the-best-way-to-get-an-applications-icon-as-an-image
        public static Image ExtractIconFromFile(string fullFileName, bool needLarge)
        {
            // Single-slot arrays receive the native handles. Starting them at IntPtr.Zero lets the
            // finally block tell which slots were filled.
            IntPtr[] largeIcons = new IntPtr[1] { IntPtr.Zero };
            IntPtr[] smallIcons = new IntPtr[1] { IntPtr.Zero };

            try
            {
                EmbeddedIconInfo embeddedIconInfo = GetEmbeddedIconInfo(fullFileName);
                // The two arrays swap places between the branches. Under the Win32 parameter order
                // (large handles, then small), smallIcons[0] therefore receives the requested size
                // in both cases. Icon index 0 is always requested; the IconIndex parsed by
                // GetEmbeddedIconInfo is not passed on.
                var count = needLarge
                    ? NativeMethods.ExtractIconEx(embeddedIconInfo.FileName, 0, smallIcons, largeIcons, 1)
                    : NativeMethods.ExtractIconEx(embeddedIconInfo.FileName, 0, largeIcons, smallIcons, 1);

                if (count > 0 && smallIcons[0] != IntPtr.Zero)
                {
                    // The bitmap is built from a clone of the handle-based icon, and the native
                    // handles are destroyed in the finally block right after.
                    return ((Icon) Icon.FromHandle(smallIcons[0]).Clone()).ToBitmap();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                // Cleanup unmanaged icon resources
                foreach (IntPtr smallIcon in smallIcons.Where(ptr => ptr != IntPtr.Zero))
                {
                    NativeMethods.DestroyIcon(smallIcon);
                }

                foreach (IntPtr largeIcon in largeIcons.Where(ptr => ptr != IntPtr.Zero))
                {
                    NativeMethods.DestroyIcon(largeIcon);
                }
            }
            // Reached when the count is zero, the handle is empty, or an exception was logged.
            return null;
        }

        public static string GetApplicationIconString(string applicationPath)
        {
            try
            {
                // On an exception the raw path is returned instead of a data URI, so callers may
                // receive either form.
                return "data:image/png;base64," + BinaryFileManager.GetImageSourceFromPathAsBase64ByteArray(applicationPath);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return applicationPath;
        }

        public static MachineType GetDllMachineType(string dllPath)
        {
            // see http://www.microsoft.com/whdc/system/platform/firmware/PECOFF.mspx
            // Offset to PE header is always at 0x3C.
            // The PE header starts with "PE\0\0" =  0x50 0x45 0x00 0x00,
            // followed by a 2-byte machine type field (see the document above for the enum).
            //

            FileStream fs = new FileStream(dllPath, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(fs);
            // A file too short to hold the offset, or one whose offset points past its end, makes
            // the reads below throw EndOfStreamException to the caller.
            fs.Seek(0x3c, SeekOrigin.Begin);
            Int32 peOffset = br.ReadInt32();
            fs.Seek(peOffset, SeekOrigin.Begin);
            UInt32 peHead = br.ReadUInt32();

            if (peHead != 0x00004550) // "PE\0\0", little-endian
            {
                br.Close();
                return MachineType.Error;
            }

            // Reads the 2-byte Machine field that directly follows the signature. A value that
            // matches no MachineType member still casts without error.
            MachineType machineType = (MachineType)br.ReadUInt16();
            br.Close();

            return machineType;
        }

        public static EmbeddedIconInfo GetEmbeddedIconInfo(string fileAndParam)
        {
            EmbeddedIconInfo embeddedIconInfo = new EmbeddedIconInfo();

            string filename;
            string param = string.Empty;

            // For example, "shell32.dll, -176" splits into FileName "shell32.dll" and param "
            // -176". int.Parse accepts the leading space, and the negative result is then clamped
            // to 0.
            int commaIndex = fileAndParam.IndexOf(",", StringComparison.Ordinal);  // shell32.dll, -176
            // A comma at position 0 is not treated as a separator, so the whole string becomes the
            // file name.
            if (commaIndex > 0)
            {
                filename = fileAndParam.Substring(0, commaIndex);
                param = fileAndParam.Substring(commaIndex + 1);
            }
            else
            {
                filename = fileAndParam;
            }
            int iconIndex = 0;

            if (!string.IsNullOrEmpty(param))
            {
                // Non-numeric text after the comma throws FormatException to the caller.
                iconIndex = int.Parse(param);

                if (iconIndex < 0)
                {
                    iconIndex = 0;
                }
            }

            embeddedIconInfo.FileName = filename;
            embeddedIconInfo.IconIndex = iconIndex;

            return embeddedIconInfo;
        }

        private static Image GetFallbackImage()
        {
            lock (LockFallBackImage)
            {
                // The image is loaded once. If the resource is missing, the property stays null
                // and the load is retried on the next call.
                if (FallbackApplicationImage == null)
                {
                    Stream imageStreamSource = Assembly.GetExecutingAssembly().GetManifestResourceStream("Dalrotia.SoftwareUpdater.Core.Images.general.ico");
                    if (imageStreamSource != null)
                        FallbackApplicationImage = new Bitmap(imageStreamSource);
                }
            }

            return FallbackApplicationImage;
        }

        private static Image GetImageSourceFromPath(string filepath)
        {
            // A null or whitespace path returns null, so GetImageSourceFromPathAsBase64ByteArray
            // uses the fallback image.
            if (string.IsNullOrWhiteSpace(filepath))
            {
                return null;
            }

            Image icon = null;
            try
            {
                ImageConverter imageConverter = new ImageConverter();
                // Strips surrounding quotes and any ",index" suffix, so the lookups below see a
                // bare file path.
                var fullPath = ExtractFullPath(filepath);

                if (!string.IsNullOrEmpty(fullPath))
                {
                    try
                    {
                        // This is likely to work for "embedded icons", that is file paths that point to an EXE / DLL etc which have an "icon" resource.
                        icon = ExtractIconFromFile(fullPath, true);
                    }
                    catch (Exception)
                    {
                        // Pass through to other means of getting the icon.
                    }
                }
                try
                {
                    if (icon == null && !string.IsNullOrEmpty(fullPath))
                    {
                        // Try to get the icon associated with this file. File needs to physically exist.
                        icon = (Image)imageConverter.ConvertFrom(Icon.ExtractAssociatedIcon(fullPath));
                    }
                }
                catch (Exception)
                {
                    // Pass through to other means of getting the icon.
                }
                try
                {
                    // Only reached when both earlier attempts returned null. The ".ico" test is a
                    // case-sensitive substring match anywhere in the path.
                    if (icon == null && !string.IsNullOrEmpty(fullPath) && fullPath.Contains(".ico"))
                    {
                        icon = (Image)imageConverter.ConvertFrom(fullPath);
                    }
                }
                catch (Exception)
                {
                    // Pass through to other means of getting the icon.
                }
            }
            catch (Exception)
            {
                // Pass through to other means of getting the icon.
            }

            return icon;
        }

        public static string GetImageSourceFromPathAsBase64ByteArray(string imagepath)
        {
            // Only non-empty keys are looked up, so an empty path skips the cache and is
            // recomputed on every call.
            if (!string.IsNullOrEmpty(imagepath) && CachedApplicationIcon.ContainsKey(imagepath))
            {
                return CachedApplicationIcon[imagepath];
            }

            // Falls back to the embedded general icon whenever the path yields no image.
            Image imageSource = GetImageSourceFromPath(imagepath) ?? GetFallbackImage();

            var base64String = string.Empty;
            if (imageSource != null)
            {
                using (var ms = new MemoryStream())
                {
                    imageSource.Save(ms, ImageFormat.Png);
                    // This string is what GetApplicationIconString places after the
                    // "data:image/png;base64," prefix.
                    base64String = Convert.ToBase64String(ms.ToArray());
                }
            }

            // A null path cannot be a dictionary key, so it is not cached. TryAdd leaves the
            // existing entry in place when another thread stored one first.
            if (imagepath != null)
                CachedApplicationIcon.TryAdd(imagepath, base64String);

            return base64String;
        }

        /// <summary>
        /// Gets the product name for the file located at the supplied fullFilePath.
        /// </summary>
        /// <param name="fullFilePath"></param>
        /// <returns></returns>
        public static string GetProductNameInformation(string fullFilePath)
        {
            // Only SecurityException is caught; other failures, such as a missing file, reach the
            // caller.
            FileVersionInfo fileVersionInfo = null;
            var productName = string.Empty;

            try
            {
                fileVersionInfo = FileVersionInfo.GetVersionInfo(fullFilePath);
            }
            catch (System.Security.SecurityException ex)
            {
                Logger.Warn(ex);
            }

            if (fileVersionInfo != null)
            {
                productName = fileVersionInfo.ProductName;
            }

            return productName;
        }

        /// <summary>
        /// Follows the same pattern as GetProductNameInformation but returns CompanyName.
        /// </summary>
        public static string GetPublisher(string fullPath)
        {
            FileVersionInfo fileVersionInfo = null;
            var publisher = string.Empty;

            try
            {
                fileVersionInfo = FileVersionInfo.GetVersionInfo(fullPath);
            }
            catch (System.Security.SecurityException ex)
            {
                Logger.Warn(ex);
            }

            if (fileVersionInfo != null)
            {
                publisher = fileVersionInfo.CompanyName;
            }

            return publisher;
        }

        /// <summary>
        /// Gets the version information for the file located at the supplied fullFilePath.
        /// </summary>
        /// <param name="fullFilePath"></param>
        /// <returns></returns>
        public static string GetVersionInformation(string fullFilePath)
        {
            FileVersionInfo fileVersionInfo = null;
            var productVersion = string.Empty;

            try
            {
                fileVersionInfo = FileVersionInfo.GetVersionInfo(fullFilePath);
            }
            catch (System.Security.SecurityException ex)
            {
                Logger.Warn(ex);
            }

            if (fileVersionInfo != null)
            {
                productVersion = fileVersionInfo.ProductVersion;
            }

            return productVersion;
        }

        /// <summary>
        /// Stretches the image to exactly width by height without keeping the aspect ratio, using
        /// the fastest quality settings. The caller owns the new bitmap.
        /// </summary>
        public static Image ResizeImage(Image image, int width, int height)
        {
            var destImage = new Bitmap(width, height);

            using (var graphics = Graphics.FromImage(destImage))
            {
                graphics.CompositingQuality = CompositingQuality.HighSpeed;
                graphics.InterpolationMode = InterpolationMode.Low;
                graphics.SmoothingMode = SmoothingMode.HighSpeed;
                graphics.DrawImage(image, 0, 0, destImage.Width, destImage.Height);
            }

            return destImage;
        }

        public static Image ShrinkIcon(object icon)
        {
            // ImageConverter turns the object, such as a byte array, into an Image before it is
            // scaled to 16×16.
            return ResizeImage((Image)new ImageConverter().ConvertFrom(icon), 16, 16);
        }

        private static string ExtractFullPath(string displayIcon)
        {
            if (string.IsNullOrEmpty(displayIcon))
                return string.Empty;

            // Quotes are removed first, so "\"C:\test\test.exe\",1" splits cleanly at the comma.
            displayIcon = Helper.RemoveSurroundingQuotes(displayIcon);
            // The typical (registry) DisplayIcon is in the format of PathToFile, IconIndex. e.g. C:\test\test.exe,1.
            // So strip off the leading path and just take the essential bits.

            int index = displayIcon.IndexOf(",", StringComparison.Ordinal);
            // With no comma, or a comma at position 0, the whole string is returned unchanged.
            if (index <= 0)
                return displayIcon;

            return displayIcon.Substring(0, index);
        }
    }
}
