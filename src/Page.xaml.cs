/*
 * Builds the same five users three times, each in a different container, and binds each copy to
 * its own grid and to a second element's DataContext. Once a second, each copy gets the same kind
 * of random edit, so the three displays can be compared. Each timer callback moves to the UI
 * thread, changes one user's grade and, on about one tick in four, removes the fifth user or adds
 * one back. Which edits the bound views pick up depends on whether the container and item type
 * raise change notifications.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Collections.ObjectModel;
using System.Threading;

namespace SLListVsObservableCollection
{
    public partial class Page : UserControl
    {
        /// <summary>
        /// The three sources differ only in container and item type: a plain List of non-notifying
        /// items, an ObservableCollection of non-notifying items, and a List of items that raise
        /// PropertyChanged.
        /// </summary>
        List<UserList> usersList;
        ObservableCollection<UserOC> usersOC;
        List<UserNPC> usersNPC;

        // Timer to simulate the work.
        Timer timerList;
        /// <summary>
        /// Held in fields so each timer stays referenced, and keeps firing, while the page holds
        /// it.
        /// </summary>
        Timer timerOC;
        Timer timerNPC;

        public Page()
        {
            InitializeComponent();

            usersList = getUserCollectionList();
            usersOC = getUserCollectionOC();
            usersNPC = getUserCollectionNPC();

            dgList.ItemsSource = usersList;
            dgOC.ItemsSource = usersOC;
            dgNPC.ItemsSource = usersNPC;

            // Each pair of elements shares one collection instance, so both sides of a pair always
            // show the same data.
            cList.DataContext = usersList;
            cOC.DataContext = usersOC;
            cNPC.DataContext = usersNPC;

            // A due time of 0 fires the first tick at once, then every 1000 ms on a thread-pool
            // thread, which is why each callback marshals its work onto the dispatcher.
            timerList = new Timer(timerFiredList, null, 0, 1000);
            timerOC = new Timer(timerFiredOC, null, 0, 1000);
            timerNPC = new Timer(timerFiredNPC, null, 0, 1000);
        }

        private void timerFiredList(object state)
        {
            // Context switch from a background thread to the UI thread
            Dispatcher.BeginInvoke(() =>
            {
                Random rnd = new Random();
                // Next excludes its upper bound, so any current index may be picked and new grades
                // run from 1 to 4; D's starting grade of 5 can be overwritten but never comes
                // back.
                usersList[rnd.Next(0, usersList.Count)].Grade = rnd.Next(1, 5);

                // Only a roll of 4 passes, so the item count changes on about one tick in four.
                if (rnd.Next(1, 5) > 3)
                {
                    // With five items the one at index 4 is removed, and with four a new E is
                    // appended, so the count toggles between 5 and 4 and index 4 always exists
                    // when removed.
                    if (usersList.Count > 4)
                    {
                        usersList.RemoveAt(4);
                    }
                    else
                    {
                        usersList.Add(new UserList() { Name = "E", Grade = 1 });
                    }
                }
            }
            );
        }

        private void timerFiredOC(object state)
        {
            // Context switch from a background thread to the UI thread
            Dispatcher.BeginInvoke(() =>
            {
                Random rnd = new Random();
                // Here Add and RemoveAt raise CollectionChanged, but Grade edits raise nothing
                // because UserOC has no notification.
                usersOC[rnd.Next(0, usersOC.Count)].Grade = rnd.Next(1, 5);

                if (rnd.Next(1, 5) > 3)
                {
                    if (usersOC.Count > 4)
                    {
                        usersOC.RemoveAt(4);
                    }
                    else
                    {
                        usersOC.Add(new UserOC() { Name = "E", Grade = 1 });
                    }
                }
            }
            );
        }

        private void timerFiredNPC(object state)
        {
            // Context switch from a background thread to the UI thread
            Dispatcher.BeginInvoke(() =>
            {
                Random rnd = new Random();
                // Here Grade edits raise PropertyChanged through UserNPC, while the plain List
                // gives no notice of the add or remove.
                usersNPC[rnd.Next(0, usersNPC.Count)].Grade = rnd.Next(1, 5);

                if (rnd.Next(1, 5) > 3)
                {
                    if (usersNPC.Count > 4)
                    {
                        usersNPC.RemoveAt(4);
                    }
                    else
                    {
                        usersNPC.Add(new UserNPC() { Name = "E", Grade = 1 });
                    }
                }
            }
            );
        }

        private List<UserList> getUserCollectionList()
        {
            return new List<UserList>
                {
                    new UserList {Name="A", Grade = 2},
                    new UserList {Name="B", Grade = 3},
                    new UserList {Name="C", Grade = 4},
                    new UserList {Name="D", Grade = 5},
                    new UserList {Name="E", Grade = 1}
                };
        }

        private ObservableCollection<UserOC> getUserCollectionOC()
        {
            ObservableCollection<UserOC> users = new ObservableCollection<UserOC>();

            users.Add(new UserOC { Name = "A", Grade = 2 });
            users.Add(new UserOC { Name = "B", Grade = 3});
            users.Add(new UserOC { Name = "C", Grade = 4});
            users.Add(new UserOC { Name = "D", Grade = 5 });
            users.Add(new UserOC { Name = "E", Grade = 1 });

            return users;
        }

        private List<UserNPC> getUserCollectionNPC()
        {
            return new List<UserNPC>    
                {
                    new UserNPC {Name="A", Grade = 2},
                    new UserNPC {Name="B", Grade = 3},
                    new UserNPC {Name="C", Grade = 4},
                    new UserNPC {Name="D", Grade = 5 },
                    new UserNPC {Name="E", Grade = 1 }
                };
        }
    }
}
