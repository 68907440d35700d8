namespace Sage.Applications.Desktop
{
	using System;
	using System.Configuration;
	using System.Diagnostics;
	using System.IO;
	using System.Reflection;
	using System.Runtime.InteropServices;
	using System.Security;
	using System.Threading;
	using System.Xml.XPath;
	using System.Windows.Forms;

	using Sage.Configuration;
	using Sage.Diagnostics;
	using Sage.Messaging;
	using Sage.UI.AppShell;
	using Sage.UI.CommonDialogs;

	/// <summary>
	/// Main entry point for the Sage Desktop application. This class is responsible for reading in
	/// the settings required to bootup the application.
	/// </summary>
	public class Desktop
	{
		static private ITSSplashScreen3		_splashScreen = null;
		static private System.Threading.Timer	_splashScreenTimer;
		static private TimerCallback		SplashScreenTimerCallback	= new TimerCallback( SplashScreenRelease );
		static private object			_splashScreenLock = new object();

		[STAThread]
		static void Main(string[] arguments)
		{
			try
			{  
				// Standard windows setting call is required before the
				// application runs. However this must be done before the
				// splash screen is called to get Windows XP look
				Application.EnableVisualStyles();

				// If the configuration manager is currently running (its mutex is held)
				// this application must not proceed.
				InitializeConfigurationSettings();
				
				bool bAllowToProceed = true;
				bool bCreatedNew;
				Mutex  mutexConfigurationHub;
				try
				{
					// Creating the mutex with initial ownership is used only as a probe. A false
					// out value means another process already owns this name, taken here to be the
					// configuration manager. The handle is closed straight after the check.
					mutexConfigurationHub = new System.Threading.Mutex(true, "Sage.Application.ConfigurationHub.exe", out bCreatedNew);
					if (false == bCreatedNew)
					{
						bAllowToProceed = false;
					}
					mutexConfigurationHub.Dispose();
				}
				catch (Exception)
				{
					// If the mutex cannot be created at all, the launch is treated as blocked, the
					// same as when the mutex is already held.
					bAllowToProceed = false;
				}
				// The later checks still run after this message. Only the file refresh and
				// everything from the splash screen on depend on bAllowToProceed.
				if (false == bAllowToProceed)
				{
					MessageBox.Show(@"Please wait for Sage Configuration Manager to finish before launching this application.", ProductName + " Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				//Check for master.qxm in the global folder
				Sage.Configuration.IPaths pathObj = null;
				// The path object is created through COM by ProgID. If the type is not registered
				// or creation throws, pathObj stays null, and both the master file check and the
				// task library refresh are skipped.
				try
				{
					//Check for master.qxm in the global folder
					Type t = System.Type.GetTypeFromProgID("Sage.STO.Core.Paths.9.5");
					if (t != null)
					{
						pathObj = (IPaths) Activator.CreateInstance(t);
					}
				}
				catch (System.Exception)
				{
				}
				if(pathObj != null)
				{
					// The file name is appended with a backslash, so GlobalFolder is expected to
					// have no trailing separator.
					string globalMasterQXMPath = pathObj.AccountingPaths.GlobalFolder+@"\master.qxm";
					bool bGlobalMasterQXMExists = File.Exists(globalMasterQXMPath);
										
					//file is missing
					if (!bGlobalMasterQXMExists)
					{
						bAllowToProceed = false;
						MessageBox.Show(String.Format(Strings.MasterQXMCannotBeFound, globalMasterQXMPath), ProductName+Strings.MasterQXMMissing, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}	
				}
	
				
				// The DM tasks are not always updated in the shared folder, so refresh the shared copy from the 97B file when it is newer.
				//			   Also, check if pathObj is null because the configuration hub might not exist. If it isn't installed this code is not needed.
				if(pathObj != null)
				{
					if (bAllowToProceed)
					{
						string sharedDMTaskFolderFile97b = pathObj.SharedFolder+@"\Sage.STO.DMTasks.97B.dll";
						string sharedDMTaskFolderFile = pathObj.SharedFolder+@"\Sage.STO.DMTasks.dll";
						bool sharedDMTaskFile97bExists = File.Exists(sharedDMTaskFolderFile97b);
						bool sharedDMtaskFileExists = File.Exists(sharedDMTaskFolderFile);
						if(sharedDMTaskFile97bExists == true)
						{
							// Only when both files exist is the shared file replaced
							if(sharedDMtaskFileExists == true)
							{
								try
								{
									// We need to check the file version info
									FileVersionInfo sharedDMTasks97BVI = FileVersionInfo.GetVersionInfo(
										sharedDMTaskFolderFile97b );
									FileVersionInfo sharedDMTasksVI = FileVersionInfo.GetVersionInfo(
										sharedDMTaskFolderFile );
									// If they do exist, don't assume we need to update the file. Check the version numbers. Only do the copy if we need to
									if(sharedDMTasks97BVI.FileMajorPart > sharedDMTasksVI.FileMajorPart ||
										(sharedDMTasks97BVI.FileMajorPart == sharedDMTasksVI.FileMajorPart &&
											sharedDMTasks97BVI.FileMinorPart > sharedDMTasksVI.FileMinorPart) ||
										(sharedDMTasks97BVI.FileMajorPart == sharedDMTasksVI.FileMajorPart &&
											sharedDMTasks97BVI.FileMinorPart == sharedDMTasksVI.FileMinorPart &&
											sharedDMTasks97BVI.FileBuildPart > sharedDMTasksVI.FileBuildPart) ||
										(sharedDMTasks97BVI.FileMajorPart == sharedDMTasksVI.FileMajorPart &&
											sharedDMTasks97BVI.FileMinorPart == sharedDMTasksVI.FileMinorPart &&
											sharedDMTasks97BVI.FileBuildPart == sharedDMTasksVI.FileBuildPart &&
											sharedDMTasks97BVI.FilePrivatePart > sharedDMTasksVI.FilePrivatePart) )
									{
										// Set the file to normal attributes just in case
										File.SetAttributes(sharedDMTaskFolderFile, FileAttributes.Normal);
										// The copy overwrites the target, so a copy that fails leaves
										// the old file in place. Any exception here skips the rest of
										// the refresh and is swallowed below.
										File.Copy(sharedDMTaskFolderFile97b, sharedDMTaskFolderFile, true);
									}
								}
								catch(Exception)
								{
									//Do nothing, if this fails the only consequence is that Automatic update on the DM tasks built in this location will fail.
								}
							}
						}
					}
				}
				

				// Now we can display the splash screen when we are good to proceed.
				if (bAllowToProceed)
				{
					try
					{
						Type splashScreenClass = Type.GetTypeFromProgID(@"Sage.UI.CommonDialogs.SplashScreen");
						if(splashScreenClass != null)
						{
							_splashScreen = (ITSSplashScreen3)Activator.CreateInstance(splashScreenClass);
						}
					}
					catch (Exception)
					{
						
					}
					if (_splashScreen != null)
					{
						// The splash screen is shown with no owner window.
						_splashScreen.Show(IntPtr.Zero, GetSplashScreenData(), 4); 

						// Setup an explicit splash screen timeout in the case of the splash Screen being 
						// opened but Release is not called because or ill-behaved desktop application.
						_splashScreenTimer = new System.Threading.Timer( SplashScreenTimerCallback, null, 5000, Timeout.Infinite );
					}
				
					//Add the collected configuration info to the end of the 
					//Parameters passed to the desktop.
					string[] desktopParams = new string[arguments.Length +1];
					arguments.CopyTo(desktopParams,0);
					desktopParams[desktopParams.Length-1] = ConfigurationFile();

					// The handler must be attached before Application.Run so that exceptions on
					// the UI thread reach it.
					Application.ThreadException += new ThreadExceptionEventHandler(UnhandledWinformExceptionHandler);

					// Start the messaging host used by add-ins and connectors to communicate with the engine.
                    MessagingHostProcessController.Start();
										
					Application.Run(new ShellMainFrame(desktopParams));
				}
			}
			catch (System.Security.SecurityException e)
			{
				String message = String.Format(Strings.InsufficientNETRightsToRunFormat, e.Message);
				
				MessageBox.Show(message,Strings.InsufficientAccessRights, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch (System.Exception e)
			{
				String message = String.Format(Strings.CriticalErrorHasOccuredFormat, e.Message);
				EventLogger.WriteMessage("Desktop", message, MessageType.Error);
				
				MessageBox.Show(message, ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				// This runs on every exit path: a blocked launch, an error, or the main window
				// closing. Both fields are nulled after release, so a second call does nothing.
				SplashScreenRelease( null );
			}
		}

		private static void InitializeConfigurationSettings()
		{
			// Setup the default paths for configuration hub
			ConfigLocator.BaseVersionIndependentPath = @"Common Desktop";
			// With the values here, this gives "Common Desktop\Version 2.0".
			ConfigLocator.BaseConfigPath = String.Format(@"{0}\Version {1}", ConfigLocator.BaseVersionIndependentPath, ConfigurationFileVersion );
			// Get the location of the configuration by localby determining the location of this assembly
			ConfigLocator.ApplicationFolder = Path.GetDirectoryName( Assembly.GetExecutingAssembly().Location );

			// Register our common desktop path if it does not exists
			string registeredCommonDesktopFolderPath = null;
			// If the key is not registered, the path stays null, which forces registration below.
			if ( PathRegistrar.IsRegistered( "CommonDesktopFolder" ) )
			{
				registeredCommonDesktopFolderPath = PathRegistrar.GetRegisteredPath( "CommonDesktopFolder" );
			}
			// The comparison ignores case under the current culture. Registration happens only
			// when the key is missing, empty, or points to another folder.
			if ( String.IsNullOrEmpty( registeredCommonDesktopFolderPath )  || 
					0 != String.Compare(registeredCommonDesktopFolderPath, ConfigLocator.ApplicationFolder, true, System.Threading.Thread.CurrentThread.CurrentCulture) )
			{
				// NOTE: The path is registered as the folder of this application. It will be
				// re-registered if the application is moved to another location. We must have this key otherwise
				// Configuration hub can't launch
				PathRegistrar.RegisterPath( "CommonDesktopFolder", ConfigLocator.ApplicationFolder );
			}

			// The language id read from the registry picks the resource subfolder. A value that is
			// not numeric makes Convert.ToInt32 throw, and the exception reaches the outer handler
			// in Main.
			ConfigLocator.LangId = Convert.ToInt32( DataRegistry.OpenKeyedValueSet( DataScope.LocalMachine, @"Common Desktop\Settings", "Settings").GetValue("\\General","LangID"));
			ConfigLocator.ResourceFolder = Path.Combine( ConfigLocator.ApplicationFolder, ConfigLocator.LangId.ToString() );
		}

		/// <summary>
		/// Returns the location of the application configuration file.
		/// </summary>
		static private string ConfigurationFile()
		{
			return Path.Combine(ConfigLocator.ConfigurationFolder, "ApplicationSettings.tmbs");
		}

		/// <summary>
		/// This will dispose of the COM object data for the SplashScreen
		/// </summary>
		/// <param name="state"></param>
		static private void SplashScreenRelease( object state )
		{
			// The timer thread and the main thread can both get here.
			lock ( _splashScreenLock )
			{
				if ( null != _splashScreen )
				{
					Marshal.ReleaseComObject( _splashScreen );
					_splashScreen = null;
				}
				if ( null != _splashScreenTimer ) // Make sure we will not cause a second call to this mothod
				{
					_splashScreenTimer.Dispose();
					_splashScreenTimer = null;
				}
			}
		}

		private static void UnhandledWinformExceptionHandler(object sender, ThreadExceptionEventArgs args)
		{
			// This holds the full type name of the exception and is used as the first format
			// argument.
			string exceptionTypeName = args.Exception.GetType().ToString();

			string message = String.Format(Strings.UnhandledDesktopExceptionFormat, exceptionTypeName, args.Exception.Message, args.Exception.StackTrace);

			MessageBox.Show(message,Strings.FatalErrorDesktopApplicationExiting, MessageBoxButtons.OK, MessageBoxIcon.Error);
			EventLogger.WriteMessage("Desktop", message, MessageType.Error);

			// Prevent the application from continuing to run.
			Environment.Exit(0);
		}

		/// <summary>
		/// This method uses the current Configuration Hub XML file to extract the application
		/// name so that there is minimal hard-coding of names in Common Desktop.
		/// </summary>
		static private string ProductName
		{
			get { return ConfigurationSetting("//Application/@Name"); }
		}

		/// <summary>
		/// This method uses the current Configuration Hub XML file to extract the company name
		/// so that there is minimal hard-coding of names in Common Desktop.
		/// </summary>
		static private string CompanyName
		{
			get { return ConfigurationSetting("//Application/@CompanyName"); }
		}

		/// <summary>
		/// This method uses the current Configuration Hub XML file to extract the URL to the 
		/// product for Help About information.
		/// </summary>
		static private string ProductUrl
		{
			get { return ConfigurationSetting("//Application/@ProductUrl"); }
		}

		/// <summary>
		/// The configuration file is parsed again on every call. An empty string is returned when
		/// nothing matches, and a missing or malformed file throws.
		/// </summary>
		static private string ConfigurationSetting (string xpathExpression)
		{
			string xpathResult = string.Empty;

			XPathDocument	xpathDoc = new XPathDocument(ConfigurationFile());
			XPathNavigator	xpathNav = xpathDoc.CreateNavigator();

			XPathNodeIterator xpathIterator = xpathNav.Select(xpathExpression);		
			if(xpathIterator.MoveNext())
			{
				xpathResult = xpathIterator.Current.Value;
			}

			return xpathResult;
		}

		/// <summary>
		/// Returns the location of the executing assembly.
		/// </summary>
		static private string AssemblyLocation
		{
			get { return System.Reflection.Assembly.GetExecutingAssembly().Location; }
		}

		/// <summary>
		/// Returns the name of the executing assembly.
		/// </summary>
		static private string AssemblyName
		{
			get { return System.Reflection.Assembly.GetExecutingAssembly().GetName().Name; }
			
		}

		/// <summary>
		/// Returns the year portion of the executing assembly's copyright attribute.
		/// </summary>
		static private string AssemblyCopyright
		{
			get 
			{ 
				string copyRightYear = "2004";
				object[] attributes = 
					System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes( typeof( AssemblyCopyrightAttribute ), false );
				if ( 1 == attributes.Length )
				{
					AssemblyCopyrightAttribute copyright = (AssemblyCopyrightAttribute)attributes[0];
					if ( 0 != copyright.Copyright.CompareTo( String.Empty )  )
					{
						copyRightYear = copyright.Copyright;
						// The supplied copyright string may contain pre-/post-fix text e.g. "Copyright" so extract just the year
						int firstIndex = copyRightYear.IndexOfAny( new Char[]{'0','1','2','3','4','5','6','7','8','9'} );
						int lastIndex = copyRightYear.LastIndexOfAny( new Char[]{'0','1','2','3','4','5','6','7','8','9'} );
						if ( 0 <= firstIndex )
						{
							copyRightYear = copyRightYear.Substring(firstIndex, lastIndex-firstIndex+1);
						}
					}
				}
				return copyRightYear;
			}
		}

		/// <summary>
		/// Returns the version of the configuration files used by Common Desktop.
		/// </summary>
		static private string ConfigurationFileVersion
		{
			get { return @"2.0"; }
		}

		static private string DisplayVersion
		{
			get 
			{ 
				Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
				System.Version version = executingAssembly.GetName().Version;
				return  String.Format(@"{0}.{1}.{2}", version.Major, version.Minor, version.Build);
			}
		}

		static private string RegisteredUser
		{
			get	{ return Environment.UserName; }
		}


		static private IGetSplashScreenData GetSplashScreenData()
		{
			ISetSplashScreenData result = new Sage.UI.CommonDialogs.SplashScreenData();
			// The order of the AddCopyrightTextLine calls sets the order of the lines on the
			// splash screen.
			result.SplashImage = SplashImageEnum.STIE_DESKTOP;
			result.AddVersionTextLine(String.Format(Strings.VersionFormat, DisplayVersion));
			result.AddCopyrightTextLine(String.Format(Strings.CopyrightFormat, AssemblyCopyright));
			result.AddCopyrightTextLine(CompanyName);
			result.AddCopyrightTextLine(Strings.AllRightsReserved);

			AddAdditionalCopyrights(result);

			result.SplashImagePath = Path.Combine( ConfigLocator.ConfigurationFolder, "STO_UI_SplashScreen.bmp" );

			// The two interfaces are unrelated types, so the cast relies on SplashScreenData
			// implementing both.
			return (IGetSplashScreenData)result;
		}

		static private void AddAdditionalCopyrights(ISetSplashScreenData splashInfo)
		{
			IKeyValueSet valueSet = DataRegistry.OpenKeyedValueSet(DataScope.LocalMachine,  @"Common Desktop\Settings", "Settings");
			IKeyValueSet[] copyrightKeys = valueSet.GetAllKeyValueSets("\\Copyrights");
			foreach (IKeyValueSet keyValue in copyrightKeys)
			{
				// Each registry entry is preceded by a blank line. The entry value is split on
				// ':', and each part becomes its own line. For example, "A:B" adds "", "A", "B".
				splashInfo.AddCopyrightTextLine(string.Empty);
				string[] copyrightStrings = keyValue.Value.Split(':');
				foreach (string copyrightString in copyrightStrings)
				{
					splashInfo.AddCopyrightTextLine(copyrightString);
				}
			}
		}
	}
}
