/*
 * Renders appointment status brushes into images for printing and caches them by status and size.
 * CreateImage handles only XtraAppointmentStatus values, converts the brush to image bytes at the
 * bounds size, builds an image and stores it. ClearCache disposes every cached image and empties
 * the map.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using DevExpress.Xpf.Utils;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
using DevExpress.XtraScheduler.Internal;
using System.Drawing;
using Size = System.Windows.Size;

namespace DevExpress.Xpf.Scheduling.Internal {
    public class WpfStatusBrushAdapter : IStatusBrushAdapter {
        /// <summary>
        /// Created lazily by the ImageCache getter.
        /// </summary>
        Dictionary<IAppointmentStatus, Dictionary<Size, Image>> imageCache;

        public Dictionary<IAppointmentStatus, Dictionary<Size, Image>> ImageCache {
            get { return imageCache ?? (imageCache = new Dictionary<IAppointmentStatus, Dictionary<Size, Image>>()); }
        }

        private Image GetImageFromCache(IAppointmentStatus status, Size imageSize) {
            Dictionary<Size, Image> imagesBySize;
            if(!ImageCache.TryGetValue(status, out imagesBySize)) {
                // The empty inner map created on a miss is what lets PutImageToCache index it
                // directly afterwards.
                ImageCache[status] = new Dictionary<Size, Image>();
                return null;
            }
            Image image;
            return !imagesBySize.TryGetValue(imageSize, out image) ? null : image;
        }
        private void PutImageToCache(IAppointmentStatus status, Image img) {
            // Keyed by the created image's width and height, while lookups use the requested
            // bounds size.
            ImageCache[status][new Size(img.Width, img.Height)] = img;
        }
        public Image CreateImage(System.Drawing.Rectangle bounds, IAppointmentStatus status) {
            var s = status as XtraItemConverter.XtraAppointmentStatus;
            if(s == null) return null;
            var size = new Size(bounds.Width, bounds.Height);
            var result = GetImageFromCache(status, size);
            if(result == null) {
                var data = BrushToImageBytesConverter.Convert(s.Brush, size);
                result = SchedulerImageHelper.CreateImageFromBytes(data);
                if(result != null) {
                    PutImageToCache(status, result);
                }
            }
            return result;
        }
        public void ClearCache() {
            // Returns early so an unused adapter doesn't allocate the map just to clear it.
            if(imageCache == null || imageCache.Count == 0) return;
            foreach(var entry in ImageCache)
                foreach(var subEntry in entry.Value)
                    subEntry.Value.Dispose();
            // Emptied only after every image has been disposed.
            ImageCache.Clear();
        }
    }
}
