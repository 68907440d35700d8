/*
 * Tests Desktop in two ways: private static startup methods are called by reflection in this
 * process against a copied registry folder, and Desktop.exe is started under mono as a separate
 * process with its own registry and event-log folders. Results are checked through ConfigLocator
 * and PathRegistrar, the registry value files, the /proc command lines, the X window tree and the
 * event-log files. Checks on other processes poll with a timeout, and each such test kills Desktop
 * in a finally block.
 */
namespace Sage.Applications.Desktop.Tests
{
	using System;
	using System.Diagnostics;
	using System.IO;
	using System.Linq;
	using System.Reflection;
	using System.Threading;
	using Xunit;

	using Sage.Configuration;
	using Sage.UI.CommonDialogs;

	public class DesktopTests
	{
		static readonly string Built = AppDomain.CurrentDomain.BaseDirectory;
		/// <summary>
		/// Value files inside a copied registry folder, written and read directly by the tests.
		/// </summary>
		const string SettingsKey = @"LocalMachine/software/common desktop/settings/general/values.xml";
		const string PathsKey = @"LocalMachine/software/common desktop/paths/values.xml";

		/// <summary>
		/// Runs once before any test here, so all in-process calls share one fresh registry copy.
		/// </summary>
		static DesktopTests()
		{
			// The registry that Desktop's own code reads in this process.
			Environment.SetEnvironmentVariable( "MONO_REGISTRY_PATH", NewRegistry() );
		}

		/// <summary>A new folder holding a copy of the shipped registry settings.</summary>
		static string NewRegistry()
		{
			string folder = Path.Combine( Path.GetTempPath(), Guid.NewGuid().ToString() );
			foreach ( string file in Directory.GetFiles( Path.Combine( Built, "Registry" ), "*", SearchOption.AllDirectories ) )
			{
				string copy = folder + file.Substring( Path.Combine( Built, "Registry" ).Length );
				Directory.CreateDirectory( Path.GetDirectoryName( copy ) );
				File.Copy( file, copy );
			}
			return folder;
		}

		static object Call( string method )
		{
			// Desktop is found in the assembly that holds SplashScreenData; the method must be
			// non-public, static and parameterless, or GetMethod returns null and the call throws.
			return typeof( SplashScreenData ).Assembly.GetType( "Sage.Applications.Desktop.Desktop" )
				.GetMethod( method, BindingFlags.NonPublic | BindingFlags.Static ).Invoke( null, null );
		}

		static Process StartDesktop( string folder, string registry, string eventLog )
		{
			// Quoting keeps a folder path with spaces as one argument.
			ProcessStartInfo startInfo = new ProcessStartInfo( "mono", "\"" + Path.Combine( folder, "Desktop.exe" ) + "\"" );
			startInfo.UseShellExecute = false;
			startInfo.EnvironmentVariables["MONO_IOMAP"] = "all";
			startInfo.EnvironmentVariables["MONO_REGISTRY_PATH"] = registry;
			// Event-log entries become files under eventLog, which the error test reads.
			startInfo.EnvironmentVariables["MONO_EVENTLOG_TYPE"] = "local:" + eventLog;
			return Process.Start( startInfo );
		}

		static bool Within( int seconds, Func<bool> condition )
		{
			// Checks the condition every 200 ms until it holds or the time runs out.
			for ( DateTime end = DateTime.Now.AddSeconds( seconds ); DateTime.Now < end; Thread.Sleep( 200 ) )
			{
				if ( condition() )
				{
					return true;
				}
			}
			return false;
		}

		static bool HostRunsFrom( string folder )
		{
			string host = Path.Combine( folder, "MessagingHost.exe" );
			// A process can exit between listing /proc and reading its cmdline; that read error
			// counts as no match.
			return Directory.GetDirectories( "/proc" ).Any( process =>
			{
				try { return File.ReadAllText( Path.Combine( process, "cmdline" ) ).Contains( host ); }
				catch ( IOException ) { return false; }
				catch ( UnauthorizedAccessException ) { return false; }
			} );
		}

		static string WindowNames()
		{
			Process xwininfo = Process.Start( new ProcessStartInfo( "xwininfo", "-root -tree" ) { UseShellExecute = false, RedirectStandardOutput = true } );
			string names = xwininfo.StandardOutput.ReadToEnd();
			xwininfo.WaitForExit();
			return names;
		}

		[Fact]
		public void ConfigurationReadsTheLanguageAndRegistersTheApplicationFolder()
		{
			Call( "InitializeConfigurationSettings" );

			Assert.Equal( 1033, ConfigLocator.LangId );
			Assert.Equal( Path.Combine( ConfigLocator.ApplicationFolder, "1033" ), ConfigLocator.ResourceFolder );
			Assert.Equal( ConfigLocator.ApplicationFolder, PathRegistrar.GetRegisteredPath( "CommonDesktopFolder" ) );
		}

		[Fact]
		public void SplashScreenDataHoldsTheVersionAndCopyrightLinesInOrder()
		{
			Call( "InitializeConfigurationSettings" );
			IGetSplashScreenData data = (IGetSplashScreenData)Call( "GetSplashScreenData" );

			Assert.Equal( new[] { "Release: 1.0.0" }, data.VersionTextLines );
			Assert.Equal( new[] { "Copyright: '2026'", "Example Company", "All rights reserved",
				"", "Portions of this program are used under licence", "See the licence file for details",
				"", "Help content is provided as it stands" }, data.CopyrightTextLines );
			Assert.True( File.Exists( data.SplashImagePath ) );
		}

		[Fact]
		public void StartFromAnotherFolderRegistersItAndRunsTheHostWhileTheWindowIsOpen()
		{
			string folder = Path.Combine( Path.GetTempPath(), Guid.NewGuid().ToString() );
			Directory.CreateDirectory( folder );
			// Only these files are copied, so Desktop runs from a folder other than Built.
			foreach ( string file in new[] { "Desktop.exe", "MessagingHost.exe", @"Common Desktop/Version 2.0/ApplicationSettings.tmbs" } )
			{
				Directory.CreateDirectory( Path.GetDirectoryName( Path.Combine( folder, file ) ) );
				File.Copy( Path.Combine( Built, file ), Path.Combine( folder, file ) );
			}
			string registry = NewRegistry();
			Directory.CreateDirectory( Path.GetDirectoryName( Path.Combine( registry, PathsKey ) ) );
			File.WriteAllText( Path.Combine( registry, PathsKey ), "<values><value name=\"CommonDesktopFolder\" type=\"string\">" + Built + "</value></values>" );

			Process desktop = StartDesktop( folder, registry, Path.Combine( registry, "log" ) );
			try
			{
				// Passes only once the host runs from the new folder and a window titled Common
				// Desktop exists.
				Assert.True( Within( 30, () => HostRunsFrom( folder ) && WindowNames().Contains( "\"Common Desktop\"" ) ) );
				Assert.Contains( ">" + folder + "<", File.ReadAllText( Path.Combine( registry, PathsKey ) ) );
			}
			finally
			{
				desktop.Kill();
			}
			// After Desktop is killed the host's standard input closes, so the host must exit.
			Assert.True( Within( 10, () => !HostRunsFrom( folder ) ) );
		}

		[Fact]
		public void NonNumericLanguageEndsInTheCriticalErrorLoggedAsAnError()
		{
			string registry = NewRegistry();
			string settings = Path.Combine( registry, SettingsKey );
			// A non-numeric language replaces 1033, so reading the language fails during startup.
			File.WriteAllText( settings, File.ReadAllText( settings ).Replace( "1033", "English" ) );
			string eventLog = Path.Combine( registry, "log" );

			Process desktop = StartDesktop( Built, registry, eventLog );
			try
			{
				// EntryType 1 is Error in EventLogEntryType, matching MessageType.Error.
				Assert.True( Within( 30, () => Directory.Exists( eventLog ) && Directory.GetFiles( eventLog, "*.log", SearchOption.AllDirectories )
					.Select( File.ReadAllText ).Any( entry => entry.Contains( "EntryType: 1" ) && entry.Contains( "Source: Desktop" )
						&& entry.Contains( "A critical error has occured:" ) ) ) );
			}
			finally
			{
				desktop.Kill();
			}
		}
	}
}
