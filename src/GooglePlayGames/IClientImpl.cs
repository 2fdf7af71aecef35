/*
 * Declares the platform-specific hooks the Play Games client relies on: creating a token client
 * for a player id, creating platform configuration, and fetching player stats asynchronously
 * through a native client pointer with a status-and-stats callback.
 */
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.OurUtils;

namespace GooglePlayGames
{
	using UnityEngine;

	using GooglePlayGames.Native.Cwrapper;
	using GooglePlayGames.Native.PInvoke;

	/// <summary>
	/// Interface for client functions that need a specific implementation
	/// (implementations for testing or for the different platforms) </summary>
	internal interface IClientImpl
	{
		TokenClient CreateTokenClient(string playerId, bool reset);

		PlatformConfiguration CreatePlatformConfiguration();

		void GetPlayerStats(
			IntPtr apiClientPtr,
			Action<CommonStatusCodes, PlayerStats> callback);
	}
}
