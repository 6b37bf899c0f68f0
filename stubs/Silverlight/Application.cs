// Stand-in for Silverlight's application model, dispatcher and browser bridge: called members only.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Windows;
using System.Windows.Threading;

namespace System.Windows
{
    public class Application
    {
        public Application() { Current = this; }

        public static Application Current { get; private set; }
        public UIElement RootVisual { get; set; }
        public event EventHandler<StartupEventArgs> Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public static void LoadComponent(object component, Uri resourceLocator) => Xaml.Load(component, resourceLocator);

        internal void OnStartup() => Startup?.Invoke(this, new StartupEventArgs());
        internal void OnExit() => Exit?.Invoke(this, EventArgs.Empty);
        internal void OnUnhandledException(ApplicationUnhandledExceptionEventArgs e) => UnhandledException?.Invoke(this, e);
    }

    public class StartupEventArgs : EventArgs { }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception exception) { ExceptionObject = exception; }

        public Exception ExceptionObject { get; }
        public bool Handled { get; set; }
    }

    public class Deployment : DependencyObject
    {
        public static Deployment Current { get; } = new Deployment();
    }

    public class DependencyObject
    {
        public Dispatcher Dispatcher => Dispatcher.Main;
    }
}

namespace Silverlight
{
    /// <summary>
    /// The plug-in's part, shared by the host and the tests: on the calling thread, the UI thread while it runs,
    /// creates the app, raises Startup, writes RootVisual's rendering once a second and, after the given
    /// seconds, raises Exit. Runs take the UI thread one at a time.
    /// </summary>
    public static class Plugin
    {
        public static Application Run(Func<Application> create, int seconds, TextWriter output)
        {
            lock (Dispatcher.Main)
            {
                DateTime start = DateTime.UtcNow;
                Application app = create();
                app.OnStartup();
                for (int second = 1; second <= seconds; second++)
                {
                    Dispatcher.Main.RunUntil(start.AddSeconds(second));
                    output.WriteLine(app.RootVisual);
                    output.WriteLine();
                }
                app.OnExit();
                return app;
            }
        }
    }
}

namespace System.Windows.Threading
{
    /// <summary>Queues actions onto the one UI thread, the thread that runs the app.</summary>
    public class Dispatcher
    {
        internal static readonly Dispatcher Main = new();
        private readonly BlockingCollection<Action> queue = new();

        public void BeginInvoke(Action action) => queue.Add(action);

        internal void RunUntil(DateTime until)
        {
            for (TimeSpan left; (left = until - DateTime.UtcNow) > TimeSpan.Zero;)
            {
                if (!queue.TryTake(out Action action, left)) continue;
                try
                {
                    action();
                }
                catch (Exception exception)
                {
                    var args = new ApplicationUnhandledExceptionEventArgs(exception);
                    Application.Current.OnUnhandledException(args);
                    if (!args.Handled) throw;
                }
            }
        }
    }
}

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        public static HtmlWindow Window { get; } = new HtmlWindow();
    }

    /// <summary>The hosting page: a script is written to standard error, where a browser's script console shows it.</summary>
    public class HtmlWindow
    {
        public object Eval(string code)
        {
            Console.Error.WriteLine(code);
            return null;
        }
    }
}

// The files import these namespaces and call nothing in them.
namespace System.Windows.Documents { internal class Unused { } }
namespace System.Windows.Ink { internal class Unused { } }
namespace System.Windows.Media.Animation { internal class Unused { } }
