namespace Dalrotia.SoftwareUpdater.Core.Interfaces
{
    /// <summary>
    /// The window that hosts the web UI, as the UI controller drives it.
    /// </summary>
    public interface IMainForm
    {
        void SetTitle(string title);

        void CloseMe();

        void MoveMe();

        void ResizeMe();

        void UpdateWidth(bool isPro);

        void UpdateWidthAd();

        void MinimizeMe();

        void ChildFrameLoaded();
    }
}
