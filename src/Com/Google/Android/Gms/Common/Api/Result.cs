namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// A result of an API call.
    /// </summary>
    public interface Result
    {
        /// <summary>
        /// Returns the status of the call.
        /// </summary>
        /// <returns></returns>
        Status getStatus();
    }
}
