// Written by hand in place of what Silverlight's build generates from Page.xaml.
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Windows.Controls.DataVisualization.Charting;

namespace SLListVsObservableCollection
{
    public partial class Page : UserControl
    {
        internal Grid LayoutRoot;
        internal DataGrid dgList;
        internal Chart cList;
        internal DataGrid dgOC;
        internal Chart cOC;
        internal DataGrid dgNPC;
        internal Chart cNPC;

        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/SLListVsObservableCollection;component/Page.xaml", UriKind.Relative));
            LayoutRoot = (Grid)FindName("LayoutRoot");
            dgList = (DataGrid)FindName("dgList");
            cList = (Chart)FindName("cList");
            dgOC = (DataGrid)FindName("dgOC");
            cOC = (Chart)FindName("cOC");
            dgNPC = (DataGrid)FindName("dgNPC");
            cNPC = (Chart)FindName("cNPC");
        }
    }
}
