/*
 * Keeps the process-wide state of the sync side in static members. The settings, the GraphQL data
 * access and the client access object are each created on first read and reused; Core, Logger,
 * SyncSettings and ClientId are set by DataSynchronizer.Setup. DataAccess reads Settings.ApiUrl
 * only when it is first created, so a later change to the URL does not reach it.
 */
using System;
using CORE;
using CORE.Interfaces;
using CORE.Support;
using CORE.Synchronizing;
using PnP.SyncSide;
using System.IO;

namespace Ralrorel.SyncSide
{
    public class Common
    {
        static AppSettings _settings;
        const string SettingsFileName = "Ralrorel.Settings.Json"; 
        static GraphQLDataAccess _dataAccess;
        static IClientAccess _clientAccess;


        internal static GraphQLDataAccess DataAccess
        {
            get
            {
                if (_dataAccess == null) _dataAccess = new GraphQLDataAccess(Settings.ApiUrl);
                return _dataAccess;
            }
        }

        public static IClientAccess ClientAccess
        {
            get
            {
                if (_clientAccess == null) _clientAccess = new ClientAccess();
                return _clientAccess;
            }
        }
        public static CoreConnectionV8 Core { get; set; }
        public static ILogger Logger { get; set; }
        public static SynchronizerSettings SyncSettings { get; set; }
        public static string ClientId { get; set; }

        public static AppSettings Settings
        {
            get
            {
                // The first read loads or creates the settings file; later reads return the same
                // object, so edits made through it are what SaveSettings writes.
                if (_settings == null) _settings = LoadSettings();
                return _settings;
            }
        }

        /// <summary>
        /// CodeBase is a URI; stripping the "file:\" prefix leaves a plain directory path, e.g.
        /// "file:\C:\app" becomes "C:\app", and "file:/app" (Linux) becomes "/app".
        /// </summary>
        public static string AppPath
        {
            get
            {
                var p = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
                if (p.StartsWith("file:\\")) p = p.Substring(6);
                else if (p.StartsWith("file:")) p = p.Substring(5);
                return p;
            }
        }

        private static AppSettings LoadSettings()
        {
            // Resolved against the application base directory, e.g. base C:\app\ gives
            // C:\app\Ralrorel.Settings.Json.
            var settingsFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, SettingsFileName);
            var settings = new AppSettings();
            if (File.Exists(settingsFile))
            {
                settings = FileStorage.LoadFromFile<AppSettings>(settingsFile);
            }
            else
            {
                // A missing file is created from a fresh AppSettings whose properties are all
                // null, so every URL and credential stays null until the file is filled in.
                FileStorage.DumpToFile(settingsFile, settings );
            }

            return settings;
        }

        public static void SaveSettings()
        {
            // Writes to the file LoadSettings reads.
            var settingsFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, SettingsFileName);
            // Reading Settings here loads or creates the file first if it was never read, so a
            // save before any load writes back what was just loaded.
            FileStorage.DumpToFile(settingsFile, Settings);
        }

    }
}
