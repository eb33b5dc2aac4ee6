/*
 * Row kinds for a grouped notification preferences list: a header, or a row placed at the top,
 * centre or bottom of its group, or alone.
 */
namespace GarteBex.Mobile
{
    public enum NotificationPreferenceRowType
    {
        SectionHeader,
        NotificationPreferenceTop,
        NotificationPreferenceCenter,
        NotificationPreferenceBottom,
        NotificationPreferenceSingle,
    }
}
