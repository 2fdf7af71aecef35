using System;

namespace GooglePlayGames
{
	/// <summary>
	/// Reports the progress of the achievement with the given id.
	/// </summary>
	internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
