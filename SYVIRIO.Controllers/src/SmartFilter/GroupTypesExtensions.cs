/*
 * Maps a group type to its FilterUsage: package types go to Catalog and WSUS types go to
 * Published.
 */
using System;
using SYVIRIO.Controllers.Properties;

namespace SYVIRIO.Controllers.SmartFilter
{
    public static class GroupTypesExtensions
    {
        public static FilterUsage Usage(this GroupTypes filterTypes)
        {
            switch (filterTypes)
            {
                case GroupTypes.Package:
                case GroupTypes.PackageComposite:
                    return FilterUsage.Catalog;
                case GroupTypes.WsusPublication:
                case GroupTypes.WsusComposite:
                    return FilterUsage.Published;
                // Any other value, such as AllComposite or a combination of flags, throws, because
                // each case matches one exact value.
                default:
                    throw new InvalidOperationException(Resources.CouldNotDetermineFilterUsageFromGroupType);
            }
        }
    }
}
