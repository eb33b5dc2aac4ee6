// Stand-in for ReactiveUI.Validation (not served here): the validation context of a view model, which holds its
// rules and says whether all of them pass.
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using ReactiveUI.Validation.Abstractions;
using ReactiveUI.Validation.Contexts;

namespace ReactiveUI.Validation.Abstractions
{
    public interface IValidatableViewModel
    {
        ValidationContext ValidationContext { get; }
    }

    public class ValidationState
    {
        public ValidationState(bool isValid, string text)
        {
            IsValid = isValid;
            Text = text;
        }

        public bool IsValid { get; }

        /// <summary>The rule's message when invalid, else empty.</summary>
        public string Text { get; }
    }

    /// <summary>
    /// One rule on one property of a view model.
    /// </summary>
    public interface IValidationComponent
    {
        string PropertyName { get; }

        IObservable<ValidationState> ValidationStatusChange { get; }
    }
}

namespace ReactiveUI.Validation.Contexts
{
    public class ValidationContext
    {
        private readonly BehaviorSubject<IValidationComponent[]> validations = new BehaviorSubject<IValidationComponent[]>(new IValidationComponent[0]);

        public ValidationContext()
        {
            // Valid while every rule passes; with no rules it is valid.
            Valid = validations
                .Select(list => list.Length == 0
                    ? Observable.Return(true)
                    : list.Select(v => v.ValidationStatusChange.Select(s => s.IsValid)).CombineLatest(states => states.All(valid => valid)))
                .Switch()
                .DistinctUntilChanged()
                .Replay(1)
                .RefCount();
        }

        public IObservable<bool> Valid { get; }

        /// <summary>
        /// The rules held now, and again after each change.
        /// </summary>
        public IObservable<IValidationComponent[]> Validations => validations;

        public void Add(IValidationComponent validation) => validations.OnNext(validations.Value.Append(validation).ToArray());

        public void Remove(IValidationComponent validation) => validations.OnNext(validations.Value.Where(v => v != validation).ToArray());
    }
}

namespace ReactiveUI.Validation.Helpers
{
    /// <summary>
    /// A rule added to a context; disposing it takes the rule out again.
    /// </summary>
    public class ValidationHelper : IDisposable
    {
        private readonly IValidationComponent validation;
        private readonly ValidationContext context;

        public ValidationHelper(IValidationComponent validation, ValidationContext context)
        {
            this.validation = validation;
            this.context = context;
        }

        public void Dispose() => context.Remove(validation);
    }
}
