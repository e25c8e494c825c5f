/*
 * Declares what a UI controller offers the web front end: moving, resizing, minimizing and closing
 * the window, choosing and initializing views, switching culture and pro mode, reading and setting
 * auto-update mode, and installing products. It also exposes a layer, a diary writer and the
 * RegisterForAction event, which carries UiActionEventArgs.
 */
namespace Dalrotia.SoftwareUpdater.WebUI
{
    using Core;
    using Core.Interfaces;
    using Core.Products;
    using System;

    public interface IApplicationController
    {
        event EventHandler<UiActionEventArgs> RegisterForAction;

        void UpdateWidthAd();

        bool IsChromBrowser { get; set; }

        bool IsPro { get; set; }

        string[] AutoUpdateProgramIds { get; }

        ProductSettingsEntity.ProductAutoUpdateMode AutoUpdateMode { get; }

        /// <summary>
        /// The program ids come in here as one string, while AutoUpdateProgramIds returns them as
        /// an array.
        /// </summary>
        bool SetAutoUpdateSetting(ProductSettingsEntity.ProductAutoUpdateMode mode, string ids);

        ILayer Layer { get; }

        IDiaryWriter DiaryWriter { get; }

        void HandleNotificationMoveOrResizeStarted();
        
        void TempDisableAdView(bool hide);

        void ResizeMe();

        void MoveMe();

        void CloseMe();

        void DocumentLoaded();

        void MinimizeMe();

        void ChildFrameLoaded();

        void InitializeViews(bool useChromium, bool isPro);

        bool ShowView(string viewName);

        bool ShowDefaultView();

        void ShowAdInApp();

        void SetProVersion(bool isPro);

        void SetCulture(string cultureName);

        /// <summary>
        /// Callers that leave out the timeout pass -1.
        /// </summary>
        bool InstallProductAsync(bool delegateToService, Product product, bool silent, int timeout = -1);

        void StartResizing(int x, int y);

        void StopResizing(int x, int y);

        void MoveControl(int x, int y);

        void SetGlobalError(int error);
    }
}
