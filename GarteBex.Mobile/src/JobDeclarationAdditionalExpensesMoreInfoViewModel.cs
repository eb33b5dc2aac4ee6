/*
 * Gives a more-info screen about additional expenses the job and a command to phone the job's
 * contact, with a button label that names that contact. The command reads Job when it runs, so it
 * uses whichever job is set at that time.
 */
using System.Reactive;
using ReactiveUI;

namespace GarteBex.Mobile
{
    public class JobDeclarationAdditionalExpensesMoreInfoViewModel : ReactiveObject
    {
        protected Job _job;
        protected string _callClientButtonText = default!;

        public readonly ReactiveCommand<Unit, Unit> CallClient;

        public Job Job
        {
            get => _job;
            set => this.RaiseAndSetIfChanged(ref _job, value);
        }
        
        public string CallClientButtonText
        {
            get => _callClientButtonText;
            set => this.RaiseAndSetIfChanged(ref _callClientButtonText, value);
        }

        public JobDeclarationAdditionalExpensesMoreInfoViewModel(Job job)
        {
            Job = job;
            
            CallClient = ReactiveCommand.Create(() => PhoneHelper.CallClient(Job.Contact.PhoneNumber));
            
            CallClientButtonText = "JobCallClient_CallClientButtonText".Translate(Job.Contact.Name);
        }
    }
}
