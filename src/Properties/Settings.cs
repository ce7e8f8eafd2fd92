/*
 * Holds the user-scoped QuickNote options in an ApplicationSettingsBase store. Every caller goes
 * through the one shared instance exposed by Default. Each property reads and writes its value by
 * a string key, and the declared default applies until a value is set.
 */
using System.Configuration;

namespace QuickNote.Properties
{
    /// <summary>
    /// The user's QuickNote settings; Save() keeps them for the next run.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that calls from several threads are serialized on it.
        /// </summary>
        private static readonly Settings DefaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return DefaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool Beeps
        {
            // The key must equal the property name, because the attributes register the setting
            // under that name. The indexer returns object, so the cast must match the property's
            // type.
            get { return (bool)this["Beeps"]; }
            set { this["Beeps"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ConfirmationOnSuccess
        {
            get { return (bool)this["ConfirmationOnSuccess"]; }
            set { this["ConfirmationOnSuccess"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool TargetSectionIsUnfiledNotes
        {
            get { return (bool)this["TargetSectionIsUnfiledNotes"]; }
            set { this["TargetSectionIsUnfiledNotes"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Notebook
        {
            get { return (string)this["Notebook"]; }
            set { this["Notebook"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Section
        {
            get { return (string)this["Section"]; }
            set { this["Section"] = value; }
        }
    }
}
