namespace Sage.UI.AppShell
{
	using System.Windows.Forms;
	using System.Xml.XPath;

	/// <summary>
	/// The desktop's main window. The last argument is the application configuration file.
	/// </summary>
	public class ShellMainFrame : Form
	{
		public ShellMainFrame( string[] arguments )
		{
			XPathNavigator navigator = new XPathDocument( arguments[arguments.Length - 1] ).CreateNavigator();
			Text = (string)navigator.Evaluate( "string(//Application/@Name)" );
		}
	}
}
