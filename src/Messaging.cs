namespace Sage.Messaging
{
	using System.Diagnostics;
	using System.IO;

	using Sage.Configuration;

	public static class MessagingHostProcessController
	{
		// Held so that the host's standard input stays open while the desktop runs.
		static private Process _host;

		/// <summary>
		/// Starts the messaging host from the application folder. The host runs until its
		/// standard input, held by this process, closes.
		/// </summary>
		public static void Start()
		{
			ProcessStartInfo startInfo = new ProcessStartInfo( Path.Combine( ConfigLocator.ApplicationFolder, "MessagingHost.exe" ) );
			startInfo.UseShellExecute = false;
			startInfo.RedirectStandardInput = true;
			startInfo.CreateNoWindow = true;
			_host = Process.Start( startInfo );
		}
	}
}
