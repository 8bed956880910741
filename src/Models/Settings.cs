using System.Collections.Generic;

using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace learnmgmt.Models
{
    /// <summary>
    /// This is the Settings class that can be used in your Core solution or in any
    /// of your client applications. All settings are laid out the same exact way with getters
    /// and setters. 
    /// </summary>
    class Settings
    {
        /// <summary>
        /// The store is the cross-platform settings plugin, so values persist between app launches.
        /// </summary>
        private static ISettings AppSettings
        {
            get
            {
                return CrossSettings.Current;
            }
        }
		public static string UserName
        {
            get
            {
                // Returns an empty string, not null, when nothing is stored; Password and Id
                // behave the same way.
                return AppSettings.GetValueOrDefault("UserName", string.Empty);
            }
            set
            {
                AppSettings.AddOrUpdateValue("UserName", value);
            }
        }

        public static string Password
        {
            get
            {
                return AppSettings.GetValueOrDefault("Password", string.Empty);
            }
            set
            {
                AppSettings.AddOrUpdateValue("Password", value);
            }
        }

        public static string Id
        {
            get
            {
                return AppSettings.GetValueOrDefault("Id", string.Empty);
            }
            set
            {
                AppSettings.AddOrUpdateValue("Id", value);
            }
        }
        /// <summary>
        /// Clears the user name, password and id together, writing null to each key.
        /// </summary>
        public static void ClearSetting()
        {
            UserName = null;
            Password = null;
            Id = null;
        }
    }
}
