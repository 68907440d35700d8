// Stand-in for the splash screen component, which the desktop creates by its ProgID on a host
// with COM. Show opens a window with no owner showing the image and the text lines.
namespace Sage.UI.CommonDialogs
{
	using System;
	using System.Drawing;
	using System.IO;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;

	[ComVisible( true ), ProgId( "Sage.UI.CommonDialogs.SplashScreen" )]
	public class SplashScreen : ITSSplashScreen3
	{
		private Form _form;

		public void Show( IntPtr owner, IGetSplashScreenData data, short style )
		{
			Label text = new Label();
			text.Dock = DockStyle.Fill;
			text.BackColor = Color.Transparent;
			text.Text = String.Join( Environment.NewLine, data.VersionTextLines ) + Environment.NewLine
				+ String.Join( Environment.NewLine, data.CopyrightTextLines );

			_form = new Form();
			_form.FormBorderStyle = FormBorderStyle.None;
			_form.StartPosition = FormStartPosition.CenterScreen;
			_form.BackgroundImage = Image.FromStream( File.OpenRead( data.SplashImagePath ) );
			_form.ClientSize = _form.BackgroundImage.Size;
			_form.Controls.Add( text );
			_form.Show();
		}
	}
}
