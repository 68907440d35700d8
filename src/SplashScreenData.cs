namespace Sage.UI.CommonDialogs
{
	using System;
	using System.Collections.Generic;

	public enum SplashImageEnum
	{
		STIE_DESKTOP
	}

	/// <summary>
	/// The splash screen component, created by its ProgID.
	/// </summary>
	public interface ITSSplashScreen3
	{
		void Show( IntPtr owner, IGetSplashScreenData data, short style );
	}

	/// <summary>
	/// What the splash screen reads.
	/// </summary>
	public interface IGetSplashScreenData
	{
		SplashImageEnum SplashImage { get; }
		string SplashImagePath { get; }
		string[] VersionTextLines { get; }
		string[] CopyrightTextLines { get; }
	}

	public interface ISetSplashScreenData
	{
		SplashImageEnum SplashImage { set; }
		string SplashImagePath { set; }
		void AddVersionTextLine( string line );
		void AddCopyrightTextLine( string line );
	}

	/// <summary>
	/// The image and text lines for the splash screen, the lines in the order they were added.
	/// </summary>
	public class SplashScreenData : ISetSplashScreenData, IGetSplashScreenData
	{
		private readonly List<string> _versionTextLines = new List<string>();
		private readonly List<string> _copyrightTextLines = new List<string>();

		public SplashImageEnum SplashImage { get; set; }
		public string SplashImagePath { get; set; }

		public string[] VersionTextLines
		{
			get { return _versionTextLines.ToArray(); }
		}

		public string[] CopyrightTextLines
		{
			get { return _copyrightTextLines.ToArray(); }
		}

		public void AddVersionTextLine( string line )
		{
			_versionTextLines.Add( line );
		}

		public void AddCopyrightTextLine( string line )
		{
			_copyrightTextLines.Add( line );
		}
	}
}
