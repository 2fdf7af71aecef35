using GooglePlayGames.Native.PInvoke;

namespace GooglePlayGames
{
	using System;
	using UnityEngine;

	using GooglePlayGames.BasicApi;

	using CommonStatusCodes = GooglePlayGames.BasicApi.CommonStatusCodes;

	/// <summary>
	/// Client to retrieve authentication tokens.
	/// </summary>
	internal interface TokenClient
	{
		/// <summary>
		/// Gets the email address of the signed-in user.
		/// <para> On Android, the user must have consented to the REQUEST_EMAIL permission,
		/// which can be set on the PlayGamesClientConfiguration via the
		///  <c>RequestEmail</c> method.</para>
		/// <para> Only available on Android. You must request the email scope when configuring 
		/// PlayGamesClientConfiguration </para>
		/// </summary>
		/// <returns>The email address of the signed-in user or null.
		/// If the user has not consented to offer their email, this
		/// will be null.</returns>
		string GetEmail();


		/// <summary>
		/// Get the email address. May prompt the user for permission. 
		/// The callback will be invoked with the return status and the email or null. 
		/// Prompting the user is used to ask for the permission if needed. 
		/// <para>Prompting the user is encouraged as failure may lead to player confusion, but
		/// there are problems with rapid frequency prompts so this should be tracking to not
		/// spam the user. Caching the result to avoid this should be used.<para>
		/// <para>If the permission was not granted, the status will indicate this and the email will be null.</para></summary>
		/// <param name="callback"> Callback to invoke when the response is available.</param>
		void GetEmail(Action<CommonStatusCodes, string> callback);

		/// <summary>
		/// Gets the access token.
		/// <para> The signed-in user must have consented
		/// to the email profile, which can be set on the
		/// PlayGamesClientConfiguration class via the RequestEmail method.<para>
		/// <para>This method may be called from a background thread.<para>
		/// </summary>
		/// <returns>The AccessToken or null if it was not available.
		/// This will be null if the signed in user has not
		/// consented to this scope or the client is not authn.
		/// </returns>
		string GetAccessToken();

		/// <summary>
		/// Gets the id token. If the user has not consented
		/// to email during authentication, an empty
		/// string will be provided in the callback.
		/// <para>This method may be called from a background thread.<para>
		/// </summary>
		/// <param name="serverClientId">Server client identifier.</param>
		/// <param name="idTokenCallback">Id token callback.</param>
		void GetIdToken(string serverClientId, Action<string> idTokenCallback);

		/// <summary>
		/// Sets a string to the user that will let them know if they should
		/// consent to the required scopes for authentication. This is used
		/// internally on Android and is based off of "AuthUtils" from GmsCore.
		/// You can find out more about this here:
		/// https://code.google.com/p/gmscore/
		///
		/// The resource string are designed to be consistent with the rest of
		/// GmsCore.
		/// </summary>
		void SetRationale(string rationale);
	}
}
