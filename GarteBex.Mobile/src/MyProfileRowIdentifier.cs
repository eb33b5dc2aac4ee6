/*
 * Identifiers for four extra rows on the profile screen.
 */
namespace GarteBex.Mobile
{
    public enum MyProfileRowIdentifier
    {
        KlusCV,
        SVHTraining,
        EduMe,
        Community,
    }
}
