/*
 * Exposes one command that takes an image stream and yields the updated contractor.
 */
using System.IO;

using ReactiveUI;

namespace GarteBex.Mobile
{
    public interface IPhotoUploadViewModel
    {
        ReactiveCommand<Stream, Contractor> UpdateProfileImage { get; }
    }
}
