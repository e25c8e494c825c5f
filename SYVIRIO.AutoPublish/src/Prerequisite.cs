using System;

namespace SYVIRIO.AutoPublish
{
    /// <summary>
    /// An update that a package to publish needs first: a detectoid or a package of a bundle, its depth below the
    /// package (deeper ones are published first) and whether the update server has it.
    /// </summary>
    internal sealed class Prerequisite
    {
        public Prerequisite(Guid id, int level, PrerequisiteType type, bool isPublished, Guid bundleId = default)
        {
            Id = id;
            Level = level;
            Type = type;
            IsPublished = isPublished;
            BundleId = bundleId;
        }

        public Guid Id { get; }

        public int Level { get; set; }

        public PrerequisiteType Type { get; }

        public bool IsPublished { get; }

        public Guid BundleId { get; }
    }
}
