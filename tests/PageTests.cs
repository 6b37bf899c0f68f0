/*
 * Runs the app once, as the host does, for three seconds and keeps its Page, which every test
 * reads after the run has returned. The tests then change the panels' live collections straight
 * from the test thread, so each change reaches the grids and charts at once through their
 * handlers. Because the tests share the page and its collections, each assertion is written
 * against rows that the other tests' changes do not touch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using Silverlight;
using SLListVsObservableCollection;
using Xunit;

// Runs App as the host does; the tests of this one class share the UI thread one at a time.
public class PageTests
{
    private static readonly StringWriter output = new();
    /// <summary>
    /// Whichever test touches the page first runs the app to completion, so output then holds its
    /// three one-second renderings.
    /// </summary>
    private static readonly Lazy<Page> page = new(() => (Page)Plugin.Run(() => new App(), 3, output).RootVisual);

    private static string Shown(string control) =>
        Regex.Replace(page.Value.FindName(control).ToString(), @" \(\d+%\)", "").Substring(control.Length + 2);

    private static IEnumerable ItemsOf(string grid) => ((DataGrid)page.Value.FindName(grid)).ItemsSource;

    [Fact]
    public void StartShowsTheThreeGridAndChartPairsOnceASecond()
    {
        _ = page.Value;
        // Each rendering is followed by an empty line, and each holds the page's six children
        // joined by single newlines.
        string[] renderings = output.ToString().Split("\n\n", StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(3, renderings.Length);
        Assert.All(renderings, rendering => Assert.Equal(
            new[] { "dgList", "cList", "dgOC", "cOC", "dgNPC", "cNPC" }, rendering.Split('\n').Select(line => line.Split(':')[0])));
    }

    // Each panel test also changes its live collection as the timers do, so that every kind of change is seen.
    [Fact]
    public void ListPanelKeepsTheFirstRows()
    {
        var users = (List<UserList>)ItemsOf("dgList");
        users[0].Grade = 9;
        users.RemoveAt(1);
        users.Add(new UserList { Name = "F", Grade = 1 });
        // Neither the list nor its items notify, so both controls keep the rows as first read. The
        // total is 15, so A's share is 2/15, about 13%, and D's is 5/15, about 33%.
        Assert.Equal("dgList: A 2 | B 3 | C 4 | D 5 | E 1", page.Value.FindName("dgList").ToString());
        Assert.Equal("cList: A 2 (13%) | B 3 (20%) | C 4 (27%) | D 5 (33%) | E 1 (7%)", page.Value.FindName("cList").ToString());
    }

    [Fact]
    public void ObservableCollectionPanelFollowsAddsAndRemovesButNotGrades()
    {
        var users = (ObservableCollection<UserOC>)ItemsOf("dgOC");
        UserOC first = users[0];
        // A is read again when it is re-added, before its grade becomes 9, so its shown grade
        // stays the one it had then.
        var shownGrades = new Dictionary<string, int> { ["A"] = first.Grade, ["B"] = 3, ["C"] = 4, ["D"] = 5, ["E"] = 1 };
        users.RemoveAt(0);
        users.Add(first);
        first.Grade = 9;
        string expected = string.Join(" | ", users.Select(user => user.Name + " " + shownGrades[user.Name]));
        Assert.Equal(expected, Shown("dgOC"));
        Assert.Equal(expected, Shown("cOC"));
    }

    [Fact]
    public void NpcPanelFollowsGradesButNotAddsAndRemoves()
    {
        var users = (List<UserNPC>)ItemsOf("dgNPC");
        List<UserNPC> firstFour = users.Take(4).ToList();
        users.RemoveAt(1);
        users.Add(new UserNPC { Name = "F", Grade = 1 });
        firstFour[1].Grade = 9;
        // B is still shown with its new grade, because its row is still subscribed to it, while F
        // never appears. E's grade is left open.
        string expected = string.Join(" | ", firstFour.Select(user => user.Name + " " + user.Grade)) + " | E ";
        Assert.StartsWith(expected, Shown("dgNPC"));
        Assert.StartsWith(expected, Shown("cNPC"));
        Assert.Equal(5, Shown("cNPC").Split(" | ").Length);
    }

    [Fact]
    public void UnhandledErrorIsHandledAndReportedToThePage()
    {
        var error = new StringWriter();
        TextWriter console = Console.Error;
        Console.SetError(error);
        try
        {
            // This action is queued before Run starts, so it throws within the first second.
            // RunUntil rethrows it unless the app's handler marks it handled.
            Deployment.Current.Dispatcher.BeginInvoke(() => throw new InvalidOperationException("a \"quoted\" fault"));
            Plugin.Run(() => new App(), 1, TextWriter.Null);
        }
        finally
        {
            Console.SetError(console);
        }
        // In this host the page's script goes to standard error, and the fault's double quotes
        // reach the script as single quotes.
        Assert.Contains("throw new Error(\"Unhandled Error in Silverlight Application a 'quoted' fault", error.ToString());
    }
}
