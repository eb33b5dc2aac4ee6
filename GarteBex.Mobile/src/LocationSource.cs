/*
 * Where a location comes from: the contractor's address or the device's current position.
 */
namespace GarteBex.Mobile
{
    public enum LocationSource
    {
        ContractorAddress,
        CurrentLocation,
    }
}
