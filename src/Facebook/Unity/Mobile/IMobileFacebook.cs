namespace Facebook.Unity.Mobile
{
    using System;

    /// <summary>
    /// Describes Mobile specific methods that differ from desktop.
    /// </summary>
    internal interface IMobileFacebook : IFacebook
    {
        ShareDialogMode ShareDialogMode { get; set; }

        /// <summary>
        /// Void method, so the outcome arrives only through the callback.
        /// </summary>
        void AppInvite(
            Uri appLinkUrl,
            Uri previewImageUrl,
            FacebookDelegate<IAppInviteResult> callback);

        /// <summary>
        /// Like AppInvite, this returns nothing and reports through the callback.
        /// </summary>
        void FetchDeferredAppLink(FacebookDelegate<IAppLinkResult> callback);
    }
}
