/*
 * Flag options for how data is displayed. The only defined flag is Enhanced1.
 */
using System;

namespace SYVIRIO.Controllers.Settings {
    [Flags]
    public enum DataDisplayOptions {
        None = 0x000,
        Enhanced1 = 0x001
    }
}
