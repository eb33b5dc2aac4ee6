/*
 * Holds text keys as constants whose value is exactly their own name through nameof, so renaming a
 * constant also renames the key it looks up.
 */
namespace GarteBex.Droid
{
    /// <summary>
    /// Keys of the app's texts (AppResources) that the profile screen translates with Translate().
    /// </summary>
    public static class Strings
    {
        /// <summary>
        /// The review label comes in two keys, one singular and one plural; which one applies is
        /// decided by the code that translates them.
        /// </summary>
        public const string MyProfile_ReviewSingular = nameof(MyProfile_ReviewSingular);
        public const string MyProfile_ReviewPlural = nameof(MyProfile_ReviewPlural);
        public const string MyProfile_DarkMode = nameof(MyProfile_DarkMode);
        public const string MyProfile_SelectLanguage = nameof(MyProfile_SelectLanguage);
        public const string NotificationsDeniedAlertTitle = nameof(NotificationsDeniedAlertTitle);
        public const string NotificationsDeniedAlertMessage = nameof(NotificationsDeniedAlertMessage);
        public const string NotificationsDeniedAlertButton = nameof(NotificationsDeniedAlertButton);
        public const string Global_Cancel = nameof(Global_Cancel);
        public const string Global_Automatic = nameof(Global_Automatic);
        public const string Global_Off = nameof(Global_Off);
        public const string Global_On = nameof(Global_On);
    }
}
