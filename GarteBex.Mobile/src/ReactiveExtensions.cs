using System;
using System.Reactive;
using System.Reactive.Linq;
using ReactiveUI;

namespace Pririrex.MobileArchitecture.Common
{
    /// <summary>
    /// Rx and ReactiveUI helpers shared by the view models and managers.
    /// </summary>
    public static class ReactiveExtensions
    {
        /// <summary>
        /// Executes the command with the parameter when it can execute, as ReactiveUI's
        /// InvokeCommand does; failures go to the command's ThrownExceptions.
        /// </summary>
        public static IDisposable InvokeCommand<TParam, TResult>(this object source, ReactiveCommandBase<TParam, TResult> command, TParam parameter)
        {
            return command.CanExecute
                .Take(1)
                .Where(canExecute => canExecute)
                .SelectMany(_ => command.Execute(parameter).Catch(Observable.Empty<TResult>()))
                .Subscribe();
        }

        public static IDisposable InvokeCommand<TResult>(this object source, ReactiveCommandBase<Unit, TResult> command)
        {
            return source.InvokeCommand(command, Unit.Default);
        }

        public static IObservable<Unit> SelectUnit<T>(this IObservable<T> source)
        {
            return source.Select(_ => Unit.Default);
        }

        /// <summary>
        /// Throttles only the values that match the predicate: such a value is passed on after
        /// the delay unless another value comes first; other values pass at once.
        /// </summary>
        public static IObservable<T> ThrottleIf<T>(this IObservable<T> source, TimeSpan delay, Func<T, bool> predicate)
        {
            return source
                .Select(value => predicate(value) ? Observable.Return(value).Delay(delay) : Observable.Return(value))
                .Switch();
        }
    }
}
