namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// The callback is executed on the main application thread when the wrapping <see cref="PendingResult"/>
    /// is complete.
    /// </summary>
    public interface ResultCallback<R> where R : Result
    {
        /// <summary>
        /// Invoked on the main thread to deliver a <see cref="Result"/> when the wrapping <see cref="PendingResult"/> is complete.
        /// </summary>
        /// <param name="result">Status result from wrapping <see cref="PendingResult"/>.</param>
        void onResult(R result);
    }
}
