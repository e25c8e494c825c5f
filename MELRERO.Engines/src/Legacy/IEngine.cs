/*
 * Engine contract: set up from XPath-readable settings, it creates scans and cancels them all.
 */
using System.Xml.XPath;

namespace MELRERO.Engines.Legacy
{
    public interface IEngine
    {
        void Initialize(IXPathNavigable engineSettings);
        IScan CreateScan(IXPathNavigable scanSettings);
        void CancelAll();
    }
}
