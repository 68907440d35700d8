// Stand-in for the accounting system's paths object, which the desktop creates by its ProgID on a
// host with COM. It reads its two folders from the application settings GlobalFolder and SharedFolder.
namespace Sage.Configuration
{
	using System.Configuration;
	using System.Runtime.InteropServices;

	[ComVisible( true ), ProgId( "Sage.STO.Core.Paths.9.5" )]
	public class Paths : IPaths, IAccountingPaths
	{
		public IAccountingPaths AccountingPaths
		{
			get { return this; }
		}

		public string GlobalFolder
		{
			get { return ConfigurationManager.AppSettings["GlobalFolder"]; }
		}

		public string SharedFolder
		{
			get { return ConfigurationManager.AppSettings["SharedFolder"]; }
		}
	}
}
