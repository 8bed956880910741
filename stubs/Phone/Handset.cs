// Stand-in for the Android phone that hosts the app: no Xamarin.Forms platform runs on Linux. It
// does the host's part and no more: the platform services with a single main-thread loop, the
// renderer's appearing events, and the Android head's own classes (ICloseApplication, IPlayer).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using learnmgmt.Models;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    public sealed class Handset : IPlatformServices, ISystemResourcesProvider, ICloseApplication, IPlayer, IUserDialogs
    {
        static readonly Handset instance = new Handset();
        readonly IUserDialogs console = UserDialogs.Instance;
        MainLoop loop;
        Page shown;

        public List<string> Toasts { get; } = new List<string>();
        public List<string> Opened { get; } = new List<string>();
        public string SavedTokenFor { get; private set; }
        public bool Closed { get; private set; }

        Handset()
        {
            Device.PlatformServices = this;
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(this);
            DependencyService.RegisterSingleton<ICloseApplication>(this);
            DependencyService.RegisterSingleton<IPlayer>(this);
        }

        /// <summary>
        /// Gives the phone a fresh loop and screen, and points the app's service URLs at the given
        /// server, when one is given. The thread that runs the loop is the main thread.
        /// </summary>
        public static Handset Start(string server = null)
        {
            if (!string.IsNullOrEmpty(server))
            {
                server = server.TrimEnd('/');
                Global.ServiceUrl = server + "/CampusVideo/service.asmx";
                Global.ClassUrl = server + "/CampusVideo/classes.asmx";
                Global.FileUrl = server + "/CampusVideo";
            }
            instance.loop = new MainLoop();
            UserDialogs.Instance = instance;
            instance.shown = null;
            instance.Toasts.Clear();
            instance.Opened.Clear();
            instance.SavedTokenFor = null;
            instance.Closed = false;
            return instance;
        }

        /// <summary>
        /// Runs the main thread's queue until nothing is queued and no handler is still awaiting.
        /// </summary>
        public void RunUntilIdle(int timeoutMilliseconds = 20000)
        {
            // Whoever runs the loop is the main thread from then on.
            SynchronizationContext.SetSynchronizationContext(loop);
            Refresh();
            var deadline = DateTime.UtcNow.AddMilliseconds(timeoutMilliseconds);
            while (!Closed)
            {
                var left = deadline - DateTime.UtcNow;
                if (left <= TimeSpan.Zero)
                    throw new TimeoutException("The app did not come to rest.");
                if (!loop.RunOne(loop.Pending > 0 ? left : TimeSpan.Zero))
                {
                    if (loop.Pending == 0)
                        return;
                    continue;
                }
                Refresh();
            }
        }

        /// <summary>The page a person would see now.</summary>
        public Page ShownPage
        {
            get
            {
                var root = Application.Current?.MainPage;
                if (root == null)
                    return null;
                var modals = root.Navigation.ModalStack;
                return Top(modals.Count > 0 ? modals[modals.Count - 1] : root);
            }
        }

        static Page Top(Page page)
        {
            switch (page)
            {
                case NavigationPage navigation:
                    return Top(navigation.CurrentPage);
                case Shell shell:
                    var section = shell.CurrentItem?.CurrentItem;
                    if (section == null)
                        return shell;
                    // The root of a section's stack stands as null for its content page.
                    return section.Navigation.NavigationStack.LastOrDefault()
                        ?? ((IShellContentController)section.CurrentItem).GetOrCreateContent();
                default:
                    return page;
            }
        }

        // The renderer's part: the page that leaves the screen disappears, the one that comes appears.
        void Refresh()
        {
            var now = ShownPage;
            if (now == shown)
                return;
            var old = shown;
            shown = now;
            old?.SendDisappearing();
            now?.SendAppearing();
        }

        public string Screen()
        {
            return Phone.Screen.Print(ShownPage, Toasts);
        }

        // IUserDialogs: the screen's toasts and loading overlays.
        public void Toast(string message)
        {
            Toasts.Add(message);
            console.Toast(message);
        }

        public IDisposable Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null)
        {
            return console.Loading(title, onCancel, cancelText, show, maskType);
        }

        // The Android head's own classes.
        public void closeApplication()
        {
            Closed = true;
        }

        public Task SaveToken(string userid)
        {
            SavedTokenFor = userid;
            Console.WriteLine("[push] token saved for user " + userid);
            return Task.CompletedTask;
        }

        public Task OpenPlayer(string youtubeid)
        {
            OpenUriAction(new Uri("https://www.youtube.com/watch?v=" + youtubeid));
            return Task.CompletedTask;
        }

        public IResourceDictionary GetSystemResources()
        {
            return new ResourceDictionary();
        }

        // IPlatformServices
        public bool IsInvokeRequired => SynchronizationContext.Current != loop;
        /// <summary>
        /// Always Light here; on a real phone this follows the system theme.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action)
        {
            loop.Post(_ => action(), null);
        }

        public Ticker CreateTicker()
        {
            return new StillTicker();
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public string GetHash(string input)
        {
            using (var sha = System.Security.Cryptography.SHA256.Create())
                return Convert.ToHexString(sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(input)));
        }

        /// <summary>
        /// Returns the SHA-256 hex from GetHash, unlike Xamarin.Forms on Android, which returns an
        /// MD5 hash.
        /// </summary>
        public string GetMD5Hash(string input)
        {
            return GetHash(input);
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small:
                case NamedSize.Caption: return 12;
                case NamedSize.Medium:
                case NamedSize.Body:
                case NamedSize.Subtitle: return 16;
                case NamedSize.Large: return 20;
                case NamedSize.Title:
                case NamedSize.Header: return 24;
                default: return 14;
            }
        }

        /// <summary>
        /// Always Color.Default here, whereas Android maps some named system colors.
        /// </summary>
        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await new HttpClient().GetAsync(uri, cancellationToken);
            return await response.Content.ReadAsStreamAsync();
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            return new AppStorage(Path.Combine(Path.GetTempPath(), "learnmgmt-phone"));
        }

        // The browser: the URI a person would see opened.
        public void OpenUriAction(Uri uri)
        {
            Opened.Add(uri.ToString());
            Console.WriteLine("[browser] " + uri);
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            var current = loop;
            current.OperationStarted();
            Task.Delay(interval).ContinueWith(_ => current.Post(__ =>
            {
                if (callback())
                    StartTimer(interval, callback);
                current.OperationCompleted();
            }, null));
        }

        public void QuitApplication()
        {
            Closed = true;
        }

        /// <summary>
        /// Always zero, whereas the Android platform measures the native view.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            return new SizeRequest(Size.Zero);
        }

        // The app's own storage, where Xamarin.Forms caches downloaded images.
        class AppStorage : IIsolatedStorageFile
        {
            readonly string root;

            public AppStorage(string root)
            {
                this.root = Directory.CreateDirectory(root).FullName;
            }

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Path.Combine(root, path)));

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Path.Combine(root, path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Path.Combine(root, path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult((DateTimeOffset)File.GetLastWriteTimeUtc(Path.Combine(root, path)));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
                Task.FromResult<Stream>(new FileStream(Path.Combine(root, path), mode, access, share));
        }

        /// <summary>
        /// Never ticks, so animations never advance, unlike the Android ticker, which fires on
        /// every display frame.
        /// </summary>
        class StillTicker : Ticker
        {
            protected override void EnableTimer()
            {
            }

            protected override void DisableTimer()
            {
            }
        }
    }

    /// <summary>
    /// The main thread's queue. Async void handlers count themselves in and out, so the loop knows
    /// when the app has nothing left to finish.
    /// </summary>
    sealed class MainLoop : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        int pending;

        public int Pending => Volatile.Read(ref pending);

        public override void Post(SendOrPostCallback d, object state)
        {
            queue.Add((d, state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Current == this)
                d(state);
            else
                Post(d, state);
        }

        public override void OperationStarted()
        {
            Interlocked.Increment(ref pending);
        }

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref pending);
            queue.Add((_ => { }, null));
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }

        public bool RunOne(TimeSpan wait)
        {
            if (!queue.TryTake(out var work, wait))
                return false;
            work.Item1(work.Item2);
            return true;
        }
    }
}
