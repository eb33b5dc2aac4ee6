// Stand-in for ReactiveUI's Android command binder: BindCommand on a view runs the command on Click, and the view's
// Enabled follows the command's CanExecute.
using System;
using System.Reactive.Disposables;
using System.Windows.Input;
using Android.Views;

namespace ReactiveUI
{
    public partial class AndroidCommandBinders : ICreatesCommandBinding
    {
        public int GetAffinityForObject(Type type, bool hasEventTarget) => !hasEventTarget && typeof(View).IsAssignableFrom(type) ? 9 : 0;

        public IDisposable BindCommandToObject(ICommand command, object target, IObservable<object> commandParameter)
        {
            var view = (View)target;
            object latestParameter = null;
            void OnClick(object sender, EventArgs e)
            {
                if (command.CanExecute(latestParameter))
                    command.Execute(latestParameter);
            }
            void OnCanExecuteChanged(object sender, EventArgs e) => view.Enabled = command.CanExecute(latestParameter);

            var parameter = (commandParameter ?? System.Reactive.Linq.Observable.Return(target)).Subscribe(x => latestParameter = x);
            view.Click += OnClick;
            command.CanExecuteChanged += OnCanExecuteChanged;
            view.Enabled = command.CanExecute(latestParameter);
            return new CompositeDisposable(parameter, Disposable.Create(() =>
            {
                view.Click -= OnClick;
                command.CanExecuteChanged -= OnCanExecuteChanged;
            }));
        }

        public IDisposable BindCommandToObject<TEventArgs>(ICommand command, object target, IObservable<object> commandParameter, string eventName) => Disposable.Empty;
    }
}
