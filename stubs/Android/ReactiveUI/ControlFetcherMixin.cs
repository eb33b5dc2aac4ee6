// Stand-in for ReactiveUI's Android ControlFetcherMixin: WireUpControls sets each property whose type derives from
// View (private and inherited ones too) to the view whose Resource.Id field has the property's name, ignoring case.
// A name with no such field throws MissingFieldException; an id missing from the layout gives null.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Views;

namespace ReactiveUI
{
    public static partial class ControlFetcherMixin
    {
        private static readonly ConcurrentDictionary<Assembly, Dictionary<string, int>> controlIds = new ConcurrentDictionary<Assembly, Dictionary<string, int>>();

        public static void WireUpControls(this Activity activity) => WireUp(activity, activity.FindViewById);

        public static void WireUpControls(this View view) => WireUp(view, view.FindViewById);

        internal static void WireUp(object target, Func<int, View> findView)
        {
            foreach (var member in target.GetType().GetRuntimeProperties().Where(p => p.PropertyType.IsSubclassOf(typeof(View))))
            {
                try
                {
                    member.SetValue(target, findView(IdsOf(target.GetType().Assembly)[member.Name]));
                }
                catch (Exception ex)
                {
                    throw new MissingFieldException("Failed to wire up the Property " + member.Name + " to a View in your layout with a corresponding identifier", ex);
                }
            }
        }

        private static Dictionary<string, int> IdsOf(Assembly assembly) =>
            controlIds.GetOrAdd(assembly, a =>
            {
                var resource = a.GetTypes().First(t => t.Name == "Resource");
                var idType = resource.GetNestedType("Id") ?? throw new InvalidOperationException("Id is not a valid nested type in the resources.");
                return idType.GetFields().Where(f => f.FieldType == typeof(int)).ToDictionary(f => f.Name, f => (int)f.GetRawConstantValue(), StringComparer.InvariantCultureIgnoreCase);
            });
    }
}
