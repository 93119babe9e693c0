using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Event arguments passed when an ad fails to load.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>
        /// The error message.
        /// </summary>
        public string Message { get; set; }
    }
}
