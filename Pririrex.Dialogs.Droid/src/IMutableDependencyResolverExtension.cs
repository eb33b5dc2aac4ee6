/*
 * Registers the Android HUD and alert builder with Splat as lazy singletons, each created on first
 * resolve and then shared. Preserve keeps the members from being removed by the linker.
 */
using Android.Runtime;
using Splat;

namespace Pririrex.Dialogs.Droid
{
    [Preserve(AllMembers = true)]
    public static class IMutableDependencyResolverExtension
    {
        public static void InitializeDialogs(this IMutableDependencyResolver resolver)
        {
            resolver.RegisterLazySingleton(() => new AndHUDImpl(), typeof(IProgressHUD));
            resolver.RegisterLazySingleton(() => new AppCompatAlertBuilder(), typeof(IAlertBuilder));
        }
    }
}
