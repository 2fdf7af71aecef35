namespace Com.Google.Android.Gms.Common.Api
{
	/// <summary>
	/// A result of a request.  Some requests are able to return data.  To access the data
	/// returned by the server, invoke <see cref="getStatus()" />
	/// to obtain a <see cref="Status" /> object that reports the status
	/// for the request, then invoke type-safe <code>get</code> methods to obtain
	/// any requested data.
	/// </summary>
	public interface Result
	{
		/// <summary>
		/// Returns the <see cref="Status" /> for this result.  All results
		/// are able to return a <see cref="Status" />.
		/// </summary>
		/// <returns> The <see cref="Status" /> for this result object. </returns>
		Status getStatus();
	}
}
