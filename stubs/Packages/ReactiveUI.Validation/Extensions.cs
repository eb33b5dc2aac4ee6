// Stand-in for ReactiveUI.Validation (not served here): ValidationRule, which adds a rule on a view model property
// to the view model's context, and BindValidation, which writes that property's rule messages (empty when valid)
// into a view property.
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Linq;
using ReactiveUI.Validation.Abstractions;
using ReactiveUI.Validation.Helpers;

namespace ReactiveUI.Validation.Extensions
{
    public static class ValidatableViewModelExtensions
    {
        public static ValidationHelper ValidationRule<TViewModel, TViewModelProp>(this TViewModel viewModel, Expression<Func<TViewModel, TViewModelProp>> viewModelProperty, Func<TViewModelProp, bool> isPropertyValid, string message)
            where TViewModel : class, IReactiveObject, IValidatableViewModel
        {
            var validation = new PropertyValidation(
                Reflection.ExpressionToPropertyNames(viewModelProperty.Body),
                viewModel.WhenAnyValue(viewModelProperty).Select(value => isPropertyValid(value) ? new ValidationState(true, string.Empty) : new ValidationState(false, message)));
            viewModel.ValidationContext.Add(validation);
            return new ValidationHelper(validation, viewModel.ValidationContext);
        }

        private class PropertyValidation : IValidationComponent
        {
            public PropertyValidation(string propertyName, IObservable<ValidationState> validationStatusChange)
            {
                PropertyName = propertyName;
                ValidationStatusChange = validationStatusChange;
            }

            public string PropertyName { get; }

            public IObservable<ValidationState> ValidationStatusChange { get; }
        }
    }

    public static class ViewForExtensions
    {
        /// <summary>
        /// Follows the view's current view model (the viewModel argument, as in ReactiveUI's Bind, only names the
        /// type) and writes the messages of the failing rules on the property, joined by ", ", or empty.
        /// </summary>
        public static IDisposable BindValidation<TView, TViewModel, TViewModelProperty, TViewProperty>(this TView view, TViewModel viewModel, Expression<Func<TViewModel, TViewModelProperty>> viewModelProperty, Expression<Func<TView, TViewProperty>> viewProperty)
            where TView : class, IViewFor<TViewModel>
            where TViewModel : class, IReactiveObject, IValidatableViewModel
        {
            var propertyName = Reflection.ExpressionToPropertyNames(viewModelProperty.Body);
            return view.WhenAnyValue(v => v.ViewModel)
                .Where(vm => vm != null)
                .Select(vm => vm.ValidationContext.Validations)
                .Switch()
                .Select(list => list.Where(v => v.PropertyName == propertyName).ToArray())
                .Select(list => list.Length == 0
                    ? Observable.Return(string.Empty)
                    : list.Select(v => v.ValidationStatusChange).CombineLatest(states => string.Join(", ", states.Where(s => !s.IsValid).Select(s => s.Text))))
                .Switch()
                .BindTo(view, viewProperty);
        }
    }
}
