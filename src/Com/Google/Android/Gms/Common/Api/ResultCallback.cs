namespace Com.Google.Android.Gms.Common.Api
{
	/// <summary>
	/// Callback for asynchronous GoogleApi requests.
	/// </summary>
	/// @param <R> the expected response type. </param>
	public interface ResultCallback<R> where R : Result
	{
		/// <summary>
		/// Action to take once the result is retrieved. </summary>
		/// <param name="result"> the result for the request </param>
		void onResult(R result);
	}
}
