namespace SCUPTestApp
{
    /// <summary>
    /// The installer of the configuration checker's test update: it installs nothing and ends with success.
    /// </summary>
    internal static class Program
    {
        private static int Main()
        {
            return 0;
        }
    }
}
