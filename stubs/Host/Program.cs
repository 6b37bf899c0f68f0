// Stand-in for the browser page that hosts the plug-in: runs the app for the seconds given (10 without one).
Silverlight.Plugin.Run(() => new SLListVsObservableCollection.App(), args.Length > 0 ? int.Parse(args[0]) : 10, System.Console.Out);
