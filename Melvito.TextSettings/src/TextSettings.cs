/*
 * Keeps string settings for the entry assembly in three static hashtables: application, per-user
 * and defaults. Each setting is filed under a type, a section and a name, and the three tables are
 * shared by every caller through a single instance. Load must run before the indexers are used; it
 * reads each table once from its own text file. A lookup checks the application or user table
 * first, then the defaults. Save writes each non-empty table back to its file, and also writes an
 * emptied table over an existing file.
 */
using System ;
using System.Reflection ;
using System.Collections ;
using System.IO ;
using System.Collections.Specialized ;

namespace Melvito.TextSettings
{
	public class Constants 
	{
		/// <summary>
		/// Separator placed between type, section and name when a lookup key is built.
		/// </summary>
		internal const string KeyDelimiter						= "|";
		internal const char TextSettingFieldDelimiter			= 'º';
		internal const string TextSettingsExtension				= ".text.setting";
		internal const int TextSettingFields					= 4;
		/// <summary>
		/// Zero-based positions of the fields in one split file line.
		/// </summary>
		internal const int TextSettingFieldType					= 0;
		internal const int TextSettingFieldSection				= 1;
		internal const int TextSettingFieldName					= 2;
		internal const int TextSettingFieldValue				= 3;

		internal const string DefaultSectionName				= "General";
	}

	public class TextSettings : IDisposable
	{
		#region Private Attributes 

		/// <summary>
		/// Static, so every holder of the instance sees the same tables, and Dispose clears them
		/// for all of them.
		/// </summary>
		private static Hashtable				_app		= null;
		private static Hashtable				_user		= null;
		private static Hashtable				_default	= null;
		private static bool						_init		= false;
		private static TextSettings				_instance	= null;

		private string AppSettingPath					= string.Empty;
		private string DefaultSettingPath				= string.Empty;
		private string UserSettingPath					= string.Empty;

		#endregion 

		/// <summary>
		/// Starts with empty tables so the collection methods work before Load, which replaces
		/// these tables with the ones read from disk.
		/// </summary>
		private TextSettings()
		{
			_app		= new Hashtable() ;
			_user		= new Hashtable() ;
			_default	= new Hashtable();
		}

		public static TextSettings GetInstance()
		{
			if( _instance == null )
				_instance = new TextSettings();

			return _instance;
		}

		/// <summary>
		/// Saves first, because clearing the tables before saving would erase the file contents.
		/// </summary>
		public void Dispose()
		{
			Save();
			_app.Clear();
			_user.Clear();
			_default.Clear();
		}

		public void Save()
		{
			TextSettingsFile TmpFile = null;

			// An empty table is written only over a file it emptied.
			if( _app != null && ( _app.Count > 0 || File.Exists( AppSettingPath ) ) )
			{
				TmpFile = new TextSettingsFile( AppSettingPath );
				TmpFile.Save( _app );
			}

			if( _default != null && ( _default.Count > 0 || File.Exists( DefaultSettingPath ) ) )
			{
				TmpFile = new TextSettingsFile( DefaultSettingPath );
				TmpFile.Save( _default );
			}

			if( _user != null && ( _user.Count > 0 || File.Exists( UserSettingPath ) ) )
			{
				// The user file sits in a per-assembly folder under LocalApplicationData, which
				// may not exist on the first save.
				if( !Directory.Exists( Path.GetDirectoryName( UserSettingPath ) ) )
					Directory.CreateDirectory( Path.GetDirectoryName( UserSettingPath ) );
				
				TmpFile = new TextSettingsFile( UserSettingPath );
				TmpFile.Save( _user );
			}
		}

		public void Load()
		{
			// Runs only once per process because _init is static. A second call keeps the tables
			// already in memory and any unsaved edits in them.
			if( !_init )
			{
                string CodeBase					= Assembly.GetEntryAssembly().GetName().CodeBase.Remove(0,8);
				string AssemblyName				= Assembly.GetEntryAssembly().GetName().Name;
				CodeBase						= CodeBase.Replace("/","\\");
				CodeBase						= PathSlash( Path.GetDirectoryName( CodeBase ) );

				AppSettingPath					= CodeBase + AssemblyName + Constants.TextSettingsExtension;
				DefaultSettingPath				= CodeBase + AssemblyName + ".default" + Constants.TextSettingsExtension;
				UserSettingPath					= PathSlash(Environment.GetFolderPath( Environment.SpecialFolder.LocalApplicationData )) + PathSlash( AssemblyName ) + AssemblyName + Constants.TextSettingsExtension;

				TextSettingsFile TmpFile = null;

				// Application
				TmpFile		= new TextSettingsFile( AppSettingPath );
				_app		= TmpFile.Load();
				// User
				TmpFile		= new TextSettingsFile( UserSettingPath );
				_user		= TmpFile.Load();
				// Default
				TmpFile		= new TextSettingsFile( DefaultSettingPath );
				_default	= TmpFile.Load();

				_init		= true;
			}
		}

		#region Documented Commands in Help Files
		public string this[ SettingTypes SettingType, string Section, string Name ]                                                               
		{
			get { return GetSettingValue( SettingType, Section, Name); }
			set { SetSettingValue( SettingType, Section, Name, value ); }
		}

		public string this[ SettingTypes SettingType, string Name ] 
		{
			get { return GetSettingValue( SettingType, Constants.DefaultSectionName, Name); }
			set { SetSettingValue( SettingType, Constants.DefaultSectionName, Name, value ); }
		}

		/// <summary>
		/// Combines the sections of the chosen table with default sections of the same type,
		/// listing each section once. This method does not check that Load has run.
		/// </summary>
		public StringCollection GetSectionNames( SettingTypes SettingType )
		{
			Hashtable TmpSettings						= null ;
			StringCollection Names						= new StringCollection();

			if( SettingType == SettingTypes.Application ) 
				TmpSettings								= _app ;
			else
				TmpSettings								= _user ;

			foreach( TextSetting Setting in TmpSettings.Values )
				if ( ! Names.Contains( Setting.Section ) )
					Names.Add( Setting.Section );     

			foreach( TextSetting Setting in _default.Values )
				if ( Setting.SettingType == SettingType && !Names.Contains( Setting.Section ) ) 
					Names.Add( Setting.Section );          

			return Names;
		}

		public NameValueCollection GetSettings( SettingTypes SettingType, string Section )
		{
			Hashtable TmpHashtable			= null ;
			NameValueCollection Settings	= new NameValueCollection();

			if( SettingType == SettingTypes.Application ) 
				TmpHashtable				= _app ;
			else
				TmpHashtable				= _user ;

			foreach( TextSetting Setting in TmpHashtable.Values )
				if( Setting.Section.Equals( Section ) )
					Settings.Add( Setting.Name, Setting.Value );

			// A default is added only when the table has no entry with the same name, compared
			// case-insensitively, so stored values hide their defaults.
			foreach( TextSetting Setting in _default.Values )
			{
				if( Setting.SettingType == SettingType && Setting.Section.Equals( Section ) )
				{
					bool Found						= false ;
					for( int i = 0 ; i < Settings.Count ; i++ )
					{
						if( Setting.Name.Equals( Settings.Keys[ i ], StringComparison.InvariantCultureIgnoreCase ) )
						{
							Found = true ;
							break;
						}
					}
					if( !Found )
						Settings.Add( Setting.Name, Setting.Value );
				}
			}
			return Settings;
		}

		/// <summary>
		/// Removes only from the application or user table. A matching default stays, so the
		/// indexer will then return the default value.
		/// </summary>
		public void Remove( SettingTypes SettingType, string Section, string Name )
		{
			Hashtable TmpSettings	= null ;
			TextSetting Setting		= new TextSetting( SettingType, Section, Name, string.Empty );

			if( Setting.SettingType == SettingTypes.Application ) 
				TmpSettings			= _app ;
			else
				TmpSettings			= _user ;

			TmpSettings.Remove( Setting.Key ); 
		}

		public void Remove(SettingTypes SettingType, string Name)
		{
			Remove(SettingType, Constants.DefaultSectionName, Name);
		}

		/// <summary>
		/// Overwrites any default already stored under the same key. Defaults live only in memory
		/// until Save writes them to the .default file.
		/// </summary>
		public void AddDefaultValue( SettingTypes SettingType, string Section, string Name, string DefaultValue)
		{
			TextSetting Setting							= new TextSetting( SettingType, Section, Name, DefaultValue );
			_default[ Setting.Key ]						= Setting ;
		}

		public void RemoveDefaultValue( SettingTypes SettingType, string Section, string Name)
		{
			TextSetting Setting							= new TextSetting( SettingType, Section , Name , string.Empty );
			_default.Remove( Setting.Key );
		}

		public StringCollection GetDefaultValueSectionNames( SettingTypes SettingType )
		{
			StringCollection Names						= new StringCollection();

			foreach( TextSetting Setting in _default.Values )
				if ( Setting.SettingType == SettingType && !Names.Contains( Setting.Section ) ) 
					Names.Add( Setting.Section );          

			return Names;
		}

		public NameValueCollection GetDefaultValues( SettingTypes SettingType , string Section )
		{
			NameValueCollection Settings			= new NameValueCollection();

			foreach( TextSetting Setting in _default.Values )
				if( Setting.SettingType == SettingType && Setting.Section.Equals( Section ) )
				Settings.Add( Setting.Name, Setting.Value );

			return Settings;
		}
		#endregion

		#region Access methods
		private string GetSettingValue( SettingTypes Type, string Section, string Name )
		{
			Hashtable HashTable				= null ;
			string Key						= string.Empty ;
			// Reading before Load throws, while the collection methods above return whatever the
			// tables hold.
			if( !_init )
				throw new InvalidOperationException("Please Load TextSettings before using them");

			if( Type == SettingTypes.Application ) 
				HashTable					= _app ;
			else
				HashTable					= _user ;

			// For example, Application, "General" and "Width" give the key
			// "Application|General|Width".
			Key								= Type + Constants.KeyDelimiter + Section + Constants.KeyDelimiter + Name ;

			// The result falls back from the typed table to the defaults, and then to an empty
			// string, so a missing setting never returns null.
			if( HashTable.ContainsKey( Key ) )
				return ( ( TextSetting )HashTable[ Key ] ).Value ;
			else if( _default.ContainsKey( Key ) )
				return ( ( TextSetting )_default[ Key ] ).Value ;
			else
				return string.Empty ;
		}

		/// <summary>
		/// Static because it writes only to the shared tables. An existing entry with the same key
		/// is replaced.
		/// </summary>
		private static void SetSettingValue( SettingTypes Type, string Section, string Name, string Value )
		{
			if( !_init )
				throw new InvalidOperationException("Please Load TextSettings before using them");

			TextSetting TmpSetting			= new TextSetting( Type, Section, Name, Value );

			if( Type == SettingTypes.Application )  
				_app[ TmpSetting.Key ]		= TmpSetting ;
			else
				_user[ TmpSetting.Key ]		= TmpSetting ;
		}
		#endregion

		#region Private Methods 

		/// <summary>
		/// Adds a trailing backslash unless one is already there, so "C:\Tools" becomes "C:\Tools\"
		/// and the file name can simply be appended.
		/// </summary>
		private static string PathSlash( string Path )
		{
			if( Path.EndsWith( "\\" ) )
				return Path ;

			return Path + "\\" ;
		}

		#endregion

	}

	internal class TextSettingsFile
	{
		private string _path = string.Empty;

		#region Constructors & Destructors
		internal TextSettingsFile( string FilePath )
		{
			_path = FilePath;
		}
		#endregion

		#region Methods 
		/// <summary>
		/// A missing file yields an empty table rather than an error. Blank lines are skipped.
		/// </summary>
		internal Hashtable Load()
		{
			Hashtable Settings				= new Hashtable() ;
			if( System.IO.File.Exists( _path ) )
			{
				using( StreamReader FileStream	= new StreamReader(_path) )
				{
					string TmpText				= string.Empty ;
					string[] TmpArray			= null;
					TextSetting Setting			= null;

					while( FileStream.Peek() >= 0 )
					{
						TmpText					= FileStream.ReadLine();
						if( TmpText != string.Empty )
						{
							// Separa por Campos
							TmpArray			= TmpText.Split( Constants.TextSettingFieldDelimiter ) ;
							// A first field that is not a SettingTypes name makes Enum.Parse
							// throw. A line with fewer than four fields throws when its fields are
							// indexed.
							SettingTypes TmpType				= ( SettingTypes )Enum.Parse( typeof( SettingTypes ), TmpArray[ Constants.TextSettingFieldType ] );

							// Crear Nuevo TextSetting
							Setting			= new TextSetting( TmpType, TmpArray[ Constants.TextSettingFieldSection ] , TmpArray[ Constants.TextSettingFieldName ] , TmpArray[ Constants.TextSettingFieldValue ] );

							// Agregar
							Settings.Add( Setting.Key , Setting );
						}

					}
					FileStream.Close();
				}
			}
			return Settings;
		}

		internal void Save( Hashtable TextSettings )
		{
			// Passing false truncates the file, so the table fully replaces its previous contents.
			StreamWriter FileStream		= new StreamWriter( _path , false );
			string Line					= string.Empty;
			foreach( TextSetting Setting in TextSettings.Values )
			{
				Line = string.Empty; 
				// Each field is followed by the delimiter, as in "UserºGeneralºWidthº800º". Load's
				// split then yields an empty fifth field, which it ignores.
				Line  += Setting.SettingType.ToString() + Constants.TextSettingFieldDelimiter ;
				Line  += Setting.Section + Constants.TextSettingFieldDelimiter;
				Line  += Setting.Name +  Constants.TextSettingFieldDelimiter;
				Line  += Setting.Value +  Constants.TextSettingFieldDelimiter;
				FileStream.WriteLine(Line);
			}
			FileStream.Flush();
			FileStream.Close();
		}

		#endregion
	}

	/// <summary>
	/// The names are written to the files and parsed back, so renaming a member makes existing
	/// lines unreadable.
	/// </summary>
	public enum SettingTypes
	{
		Application,
		User
	}

}
