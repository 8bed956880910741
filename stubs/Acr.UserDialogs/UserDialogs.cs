// Stand-in for the Acr.UserDialogs package, which is not served here: only the members the app
// calls. The phone stand-in's screen is the console, so toasts and loading titles are written there.
using System;

namespace Acr.UserDialogs
{
    public enum MaskType
    {
        Black,
        None
    }

    public interface IUserDialogs
    {
        void Toast(string message);
        IDisposable Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null);
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; set; } = new ConsoleDialogs();
    }

    class ConsoleDialogs : IUserDialogs
    {
        public void Toast(string message)
        {
            Console.WriteLine("[toast] " + message);
        }

        public IDisposable Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null)
        {
            if (show)
                Console.WriteLine("[loading] " + title);
            return new Closed();
        }

        class Closed : IDisposable
        {
            public void Dispose()
            {
            }
        }
    }
}
