/*
 * Runs the app's core against the server replacement started in-process and checks what it does:
 * logging in, listing open jobs, applying for a job and registering. ServerJobsPlatform is one
 * object that stands in for the alert, HUD, remote config, analytics and Facebook services and
 * records the alert titles and HUD errors shown. ServerJobsFixture registers it, starts the server
 * and sets GARTEBEX_API_URL before picking a country, because the REST client is built from that
 * URL. The tests share the core's singletons, so results delivered on the main looper are pumped
 * by OnLooper, and later effects are polled with Until.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using GarteBex.Mobile;
using Android.OS;
using Microsoft.AspNetCore.Builder;
using ObvaTra.NotificationBanner;
using Pririrex.Dialogs;
using ReactiveUI;
using Splat;
using Xunit;

namespace GarteBex.Tests
{
    /// <summary>
    /// What the Android app registers for the core, recording what it shows: an alert that presses its
    /// positive button when shown, the HUD, and remote config, analytics and Facebook that send nothing.
    /// </summary>
    public class ServerJobsPlatform : IAlertBuilder, IAlert, IProgressHUD, IRemoteConfigService, IAnalyticsService, IFacebookService
    {
        /// <summary>
        /// Alert titles and HUD error messages, in the order shown; tests poll it for a
        /// localization key.
        /// </summary>
        public readonly List<string> Shown = new List<string>();
        /// <summary>
        /// The action of the current alert's positive button; Create clears it so an action set for
        /// an earlier alert cannot fire on a later one.
        /// </summary>
        Dialogs.AlertButtonAction positive;

        public IAlert Create() { positive = null; return this; }
        public IAlert SetTitle(string title) { Shown.Add(title); return this; }
        public IAlert SetMessage(string message) => this;
        public IAlert SetPositiveButton(string label, Dialogs.AlertButtonAction action = null) { positive = action; return this; }
        public IAlert SetNegativeButton(string label, Dialogs.AlertButtonAction action = null) => this;
        public IAlert SetNeutralButton(string label, Dialogs.AlertButtonAction action = null) => this;
        public IAlert SetCancelable(bool cancelable) => this;
        /// <summary>
        /// The positive action runs at once, as if the user had tapped it, so code waiting on that
        /// choice carries on inside Show; an alert without a positive button does nothing.
        /// </summary>
        public void Show() => positive?.Invoke(ButtonType.Positive);
        public void Dismiss() { }
        public void Dispose() { }

        public void ShowLoading(string message = null, MaskType? maskType = null) { }
        public void ShowProgress(float progress, string message = null, MaskType? maskType = null) { }
        public void ShowInfo(string message = null, MaskType? maskType = null, TimeSpan? timeout = null) { }
        /// <summary>
        /// Only error messages are recorded; the other HUD calls leave Shown unchanged.
        /// </summary>
        public void ShowError(string message = null, MaskType? maskType = null, TimeSpan? timeout = null) => Shown.Add(message);
        public void ShowSuccess(string message = null, MaskType? maskType = null, TimeSpan? timeout = null) { }
        public void ShowToast(string message = null, MaskType? maskType = null, ToastPosition? toastPosition = null, TimeSpan? timeout = null) { }

        /// <summary>
        /// A single false, so nothing waits for a fetch to end.
        /// </summary>
        public IObservable<bool> IsFetching => Observable.Return(false);
        public int GetIntSetting(RemoteConfigKey key) => 0;
        /// <summary>
        /// True only when the app's default for the key exists and is the boxed bool true; a
        /// missing key or any other value gives false.
        /// </summary>
        public bool GetBoolSetting(RemoteConfigKey key) => App.RemoteConfigDefaults.TryGetValue(key, out var value) && value is true;
        /// <summary>
        /// The default when it is a string, otherwise null, also for a missing key.
        /// </summary>
        public string GetStringSetting(RemoteConfigKey key) => App.RemoteConfigDefaults.TryGetValue(key, out var value) ? value as string : null;

        public void SetUserId(string userId) { }
        public void SetUserProperty(string name, string value) { }
        /// <summary>
        /// Every analytics and Facebook call is accepted and ignored.
        /// </summary>
        public void TrackEvent(string eventName, string itemCategory = "", string itemName = "", int value = 0) { }
        public void TrackEvent(string eventName, string itemCategory = "", string itemName = "", int value = 0, bool isSimilarJob = false) { }
        public void TrackEvent(string eventName, int quantity = 0, string itemCategory = "", string itemName = "", string itemId = "", string location = "", int value = 0, double price = 0, string currency = "euro", bool isSimilarJob = false) { }
        public void TrackEvent(string eventName, int level) { }
        public void TrackScreen(string screenName, string screenClassOverride) { }
        public void LogEvent(string eventName) { }
        public void LogEvent(string eventName, string contentType = "", string contentId = "", string content = "", int value = 0, string currency = "euro") { }
        public void LogEvent(string eventName, int level) { }
    }

    /// <summary>
    /// Starts the server replacement in-process on a free loopback port and points the app at it
    /// (GARTEBEX_API_URL), with the platform services registered.
    /// </summary>
    public class ServerJobsFixture : IDisposable
    {
        /// <summary>
        /// One instance serves all five service interfaces and is shared by every test in the class
        /// through the fixture.
        /// </summary>
        public readonly ServerJobsPlatform Platform = new ServerJobsPlatform();
        readonly WebApplication server;

        public ServerJobsFixture()
        {
            // Each interface is registered with the same object, so whichever service the core
            // resolves, its output lands in the one Shown list.
            foreach (var service in new[] { typeof(IAlertBuilder), typeof(IProgressHUD), typeof(IRemoteConfigService), typeof(IAnalyticsService), typeof(IFacebookService) })
                Locator.CurrentMutable.RegisterConstant(Platform, service);
            // The Application listens for maintenance mode from its start.
            GlobalDataManager.MaintenanceModeEnabled += (sender, enabled) => { };
            // Port 0 lets the system choose a free port; the address actually bound is read back
            // from Urls on the next line.
            server = GarteBexServer.Program.Start("http://127.0.0.1:0");
            Environment.SetEnvironmentVariable("GARTEBEX_API_URL", server.Urls.First());
            // Picking a country builds the REST client on the API URL, as the start screen does.
            LocalizationManager.Instance.SetCountry(CountryIdentifier.Belgium);
            LocalizationManager.Instance.SetCountry(CountryIdentifier.Netherlands);
        }

        public void Dispose()
        {
            // Cleared so that code run after the fixture does not reach a server that is being
            // shut down.
            Environment.SetEnvironmentVariable("GARTEBEX_API_URL", null);
            // Dispose is synchronous, so the asynchronous shutdown is waited for here.
            server.DisposeAsync().AsTask().Wait();
        }
    }

    /// <summary>
    /// Classes in the "App" collection are run by xUnit one after another, not in parallel, which
    /// the shared singletons need.
    /// </summary>
    [Collection("App")]
    public class ServerJobsTests : IClassFixture<ServerJobsFixture>
    {
        readonly ServerJobsPlatform platform;

        public ServerJobsTests(ServerJobsFixture fixture)
        {
            platform = fixture.Platform;
        }

        /// <summary>
        /// Polls at most 200 times, 50 ms apart, so about 10 seconds; the final assert checks once
        /// more, so a condition still false then fails the test, while one already true returns at
        /// once.
        /// </summary>
        static async Task Until(Func<bool> condition)
        {
            for (var i = 0; i < 200 && !condition(); i++)
                await Task.Delay(50);
            Assert.True(condition());
        }

        // The core's singletons deliver on the scheduler of their making, which is the main looper when a host test
        // made them first: the looper's work is run here as the main thread would.
        static async Task OnLooper(Task task)
        {
            // The comparison puts RunPending inside the condition, so queued looper work runs on
            // every poll until the task has completed.
            await Until(() => Looper.MainLooper.RunPending() >= 0 && task.IsCompleted);
            // Awaiting the completed task passes on its exception, if any.
            await task;
        }

        /// <summary>
        /// Every login uses the same password; the result is the contractor returned by the login
        /// command.
        /// </summary>
        static async Task<Contractor> LogIn(string email)
            => await new LoginViewModel { Username = email, Password = "Secret123!" }.Login.Execute();

        static async Task<List<Job>> ListJobs(JobSection section)
        {
            var jobs = new JobsViewModel(section);
            // Taken before the request is made, so the first emission it causes cannot be missed.
            var loaded = JobsManager.Instance.GetJobs.FirstAsync().ToTask();
            jobs.GetJobs(true);
            await OnLooper(loaded);
            // Read from the view model's cells after the load, not from the emitted value.
            return jobs.JobTableCells.Select(c => c.Job).ToList();
        }

        [Fact]
        public async Task LogIn_SetsTheServersContractor()
        {
            await LogIn("complete@example.com");

            Assert.Equal("complete@example.com", ContractorManager.Instance.CurrentContractor.Email);
            Assert.True(ContractorManager.Instance.CurrentContractor.OnboardingCompleted);
        }

        [Fact]
        public async Task LogIn_WithAWrongPassword_ShowsTheUnauthorizedBanner()
        {
            var banners = new List<NotificationBannerEvent>();
            // Subscribed before the command runs so a banner posted at once is caught; the using
            // ends the subscription when the test finishes.
            using var listening = MessageBus.Current.Listen<NotificationBannerEvent>().Subscribe(banners.Add);
            var login = new LoginViewModel { Username = "complete@example.com", Password = "wrong" };

            await Assert.ThrowsAsync<GarteBexRestRequestException>(async () => await login.Login.Execute());

            // The banner may arrive after the exception, so it is polled for.
            await Until(() => banners.Any());
            Assert.Equal(BannerStyle.Error, banners[0].BannerStyle);
            Assert.Equal("Login_LoginCommandExceptionUnauthorized", banners[0].Message);
        }

        [Fact]
        public async Task OpenJobs_AreTheServersOpenJobs()
        {
            await LogIn("new@example.com");

            var jobs = await ListJobs(JobSection.Open);

            // Ids are sorted before comparing, so the test does not depend on the server's order.
            Assert.Equal(new[] { 101, 102, 103, 104, 105 }, jobs.Select(j => j.Id).OrderBy(id => id));
            Assert.All(jobs, j => Assert.Equal(JobSection.Open, j.Section));
            Assert.Equal("Harbour Brasserie", jobs.First(j => j.Id == 101).Client.CompanyName);
        }

        [Fact]
        public async Task ApplyForJob_MovesItToPending()
        {
            await LogIn("complete@example.com");
            // Global data is refreshed and awaited until set before the apply view model is built
            // from the listed job.
            await OnLooper(GlobalDataManager.Instance.RefreshGlobalData.Execute(true).ToTask());
            await Until(() => GlobalDataManager.Instance.GlobalData != null);
            var job = (await ListJobs(JobSection.Open)).Single(j => j.Id == 103);
            var apply = new JobApplyViewModel(job);
            // Activation comes before setting Agreed, and CanExecuteApply is then polled, because
            // the command's availability is not known right away.
            apply.Activator.Activate();
            apply.Agreed = true;
            await Until(() => apply.CanExecuteApply);

            await apply.ApplyForJob.Execute(job);

            // The pending list is fetched from the server again, while the open list is checked in
            // the manager's local state.
            Assert.Contains(103, (await ListJobs(JobSection.Pending)).Select(j => j.Id));
            Assert.DoesNotContain(103, JobsManager.Instance.OpenJobs.Items.Select(c => c.Job.Id));
        }

        [Fact]
        public async Task Register_WithAKnownEmail_ShowsThatItExists()
        {
            var register = new RegisterViewModel { Email = "new@example.com", Password = "Secret123!", Agreed = true };

            await Assert.ThrowsAsync<GarteBexRestRequestException>(async () => await register.Register.Execute());

            // The error key may be recorded either as an alert title or as a HUD error, both of
            // which go into Shown.
            await Until(() => platform.Shown.Contains("Register_RegisterCommandExceptionEmailAlreadyExists"));
        }
    }
}
