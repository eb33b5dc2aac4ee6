/*
 * Holds one read-write flag that tells whether the substitution notification has been read.
 */
namespace GarteBex.Mobile
{
    public interface IStorageManager
    {
        bool SubstitutionNotificationRead { get; set; }
    }
}
