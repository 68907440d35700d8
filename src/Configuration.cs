namespace Sage.Configuration
{
	using System;
	using System.IO;
	using Microsoft.Win32;

	/// <summary>
	/// Where the desktop finds its configuration, its resources and its language.
	/// </summary>
	public static class ConfigLocator
	{
		public static string BaseVersionIndependentPath { get; set; }
		public static string BaseConfigPath { get; set; }
		public static string ApplicationFolder { get; set; }
		public static int LangId { get; set; }
		public static string ResourceFolder { get; set; }

		/// <summary>
		/// The configuration folder: BaseConfigPath below the application folder.
		/// </summary>
		public static string ConfigurationFolder
		{
			get { return Path.Combine( ApplicationFolder, BaseConfigPath ); }
		}
	}

	/// <summary>
	/// Named paths kept in the registry under the local machine.
	/// </summary>
	public static class PathRegistrar
	{
		private const string PathsKey = @"SOFTWARE\Common Desktop\Paths";

		public static bool IsRegistered( string name )
		{
			return null != GetRegisteredPath( name );
		}

		public static string GetRegisteredPath( string name )
		{
			using ( RegistryKey key = Registry.LocalMachine.OpenSubKey( PathsKey ) )
			{
				return null == key ? null : key.GetValue( name ) as string;
			}
		}

		public static void RegisterPath( string name, string path )
		{
			using ( RegistryKey key = Registry.LocalMachine.CreateSubKey( PathsKey ) )
			{
				key.SetValue( name, path );
			}
		}
	}

	public enum DataScope
	{
		LocalMachine = RegistryHive.LocalMachine
	}

	/// <summary>
	/// A named value at a registry key, and the keys below it.
	/// </summary>
	public interface IKeyValueSet
	{
		string Value { get; }
		object GetValue( string key, string valueName );
		IKeyValueSet[] GetAllKeyValueSets( string key );
	}

	public static class DataRegistry
	{
		/// <summary>
		/// Opens the value <paramref name="name"/> of the key SOFTWARE\<paramref name="path"/> in the given scope.
		/// </summary>
		public static IKeyValueSet OpenKeyedValueSet( DataScope scope, string path, string name )
		{
			return new RegistryKeyValueSet( RegistryKey.OpenBaseKey( (RegistryHive)scope, RegistryView.Default ), @"SOFTWARE\" + path, name );
		}

		private class RegistryKeyValueSet : IKeyValueSet
		{
			private readonly RegistryKey _root;
			private readonly string _path;
			private readonly string _name;

			public RegistryKeyValueSet( RegistryKey root, string path, string name )
			{
				_root = root;
				_path = path;
				_name = name;
			}

			public string Value
			{
				get { return Convert.ToString( GetValue( String.Empty, _name ) ); }
			}

			/// <summary>
			/// Returns the value of a key below this one (key starts with a backslash), or null.
			/// </summary>
			public object GetValue( string key, string valueName )
			{
				using ( RegistryKey subKey = _root.OpenSubKey( _path + key ) )
				{
					return null == subKey ? null : subKey.GetValue( valueName );
				}
			}

			/// <summary>
			/// Returns one set for each value of a key below this one, ordered by value name.
			/// </summary>
			public IKeyValueSet[] GetAllKeyValueSets( string key )
			{
				using ( RegistryKey subKey = _root.OpenSubKey( _path + key ) )
				{
					string[] names = null == subKey ? new string[0] : subKey.GetValueNames();
					Array.Sort( names, StringComparer.Ordinal );
					return Array.ConvertAll( names, valueName => new RegistryKeyValueSet( _root, _path + key, valueName ) );
				}
			}
		}
	}

	/// <summary>
	/// The accounting system's paths object, created by its ProgID.
	/// </summary>
	public interface IPaths
	{
		IAccountingPaths AccountingPaths { get; }
		string SharedFolder { get; }
	}

	public interface IAccountingPaths
	{
		string GlobalFolder { get; }
	}
}
