/*
 * Turns clicks on three copies of the product tree into certificate queries and keeps the
 * chromeless window's own caption buttons and collapsible tree columns working. Each tree's
 * TextBlock MouseDown starts a 500 ms one-shot timer that a second click cancels, so only a lone
 * single click reaches the matching click method. That method reads the tree's selected node and
 * walks up its parents to get the group, line and series names. It then runs the query on a new
 * thread between ShowBusy(true) and ShowBusy(false). All query state goes through the
 * MainViewModel held in DataContext.
 */
using Evlelia.CommonTools.CertificateQuery.Util;
using log4net;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using Evlelia.CommonTools.CertificateQuery.ViewModel;
using Evlelia.Common.ServicesExport.Interface;
using System.ComponentModel.Composition;
using System.Windows.Controls.Primitives;
using System.Threading;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using Evlelia.CommonTools.CertificateQuery.Model;
using Evlelia.CommonTools.CertificateQuery.Model.ProductTree;

namespace Evlelia.CommonTools.CertificateQuery
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Win32 style index and system-menu bit. Window_Loaded clears this bit from the native
        /// window style.
        /// </summary>
        private const Int32 GWL_STYLE = -16;
        private const Int32 WS_SYSMENU = 0x00080000;

        private static readonly GridLength ExpanderMinGridLength = new GridLength(250);
        private static readonly GridLength ExpanderMaxGridLength = new GridLength(350);
        private const double ExpanderMinWidth = 250;
        private const double ExpanderMaxWidth = 350;

        /// <summary>
        /// Width of column 0 in the third tab, saved when its tree expander collapses and written
        /// back when it expands.
        /// </summary>
        private GridLength _col0GridLength = ExpanderMinGridLength;

        private static readonly GridLength ZeroGridLength = new GridLength(0);
        private const double GridSpliterZeroLength = 0;
        private const double GridSpliterNormalLength = 3;

        /// <summary>
        /// One saved width per tab, so collapsing one tab's tree never overwrites another tab's
        /// stored width.
        /// </summary>
        private GridLength _col0GridLengthObtainedCerts = ExpanderMinGridLength;
        private GridLength _col0GridLengthLearningCerts = ExpanderMinGridLength;

        /// <summary>
        /// Receives the exceptions that the expander handlers and the catalogue query catch and swallow.
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(MainWindow));

        [Import(typeof(INotifyService))]
        public INotifyService _notifyService { get; set; }

        /// <summary>
        /// Reads a 32-bit window attribute. Window_Loaded calls it with GWL_STYLE to get the
        /// current style bits before changing them.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetWindowLong", SetLastError = true)]
        private static extern Int32 GetWindowLong(IntPtr hWnd, Int32 nIndex);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern Int32 SetWindowLong(IntPtr hWnd, Int32 nIndex, Int32 dwNewLong);

        /// <summary>
        /// Sets IsExpanded on all four expanders to true after InitializeComponent. This raises
        /// their Expanded events, so the Expanded handlers below already run during construction.
        /// </summary>
        public MainWindow()
        {
            // Runs before InitializeComponent, so whatever it sets is in place before the XAML is
            // loaded.
            Helper.SetResources();
            this.InitializeComponent();

            // ViewModelLocator.Cleanup runs on every close, including the one started by the
            // custom close button.
            this.Closing += (s, e) => { ViewModelLocator.Cleanup(); };
            this.AccountInfoExpander.IsExpanded = true;
            this.NodeTreeExpander.IsExpanded = true;
            this.NodeTreeExpanderObtained.IsExpanded = true;
            this.NodeTreeExpanderLearnning.IsExpanded = true;

            // Each grid numbers its rows in the row header through its own LoadingRow handler.
            this.passCerts.LoadingRow += PassCerts_LoadingRow;
            this.learningCerts.LoadingRow += LearningCerts_LoadingRow;
            this.allCerts.LoadingRow += AllCerts_LoadingRow;
        }

        /// <summary>
        /// LoadingRow also fires when a recycled row is reused, so the header is recomputed from
        /// the row's current index. Index 0 shows 1, and index 9 shows 10.
        /// </summary>
        private void PassCerts_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.Header = e.Row.GetIndex() + 1;
        }

        private void LearningCerts_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.Header = e.Row.GetIndex() + 1;
        }

        private void AllCerts_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.Header = e.Row.GetIndex() + 1;
        }

        /// <summary>
        /// Handler of the custom close button. Close raises Closing, which runs the cleanup hooked
        /// up in the constructor.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void miniMize_Click_2(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// The maximize and restore buttons each set the state and then swap which of the two is
        /// shown.
        /// </summary>
        private void MaxMize_OnClick(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Maximized;
            this.UpdateOptionButtonVisibility();
        }

        private void NormalMize_OnClick(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Normal;
            this.UpdateOptionButtonVisibility();
        }

        /// <summary>
        /// Shows maximize only when the window is normal and restore only when it is maximized. For
        /// Minimized neither branch runs, so the buttons stay as they were.
        /// </summary>
        private void UpdateOptionButtonVisibility()
        {
            if (this.WindowState == WindowState.Maximized)
            {
                this.maxMize.Visibility = Visibility.Collapsed;
                this.normalMize.Visibility = Visibility.Visible;
            }
            else if (this.WindowState == WindowState.Normal)
            {
                this.maxMize.Visibility = Visibility.Visible;
                this.normalMize.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The hard cast throws if DataContext is not a MainViewModel. The view model's notify
        /// service then resizes its adorner to the window's new size.
        /// </summary>
        private void MainWindow_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            ((MainViewModel)this.DataContext)._notifyService.ChangeAdornerSize(this);
        }

        /// <summary>
        /// The native handle exists by the time Loaded fires. Clearing WS_SYSMENU removes the
        /// caption's system menu and its buttons, which leaves the custom buttons in the top panel.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            var hWnd = new WindowInteropHelper(this).Handle;
            // Reads the current style, masks out only the system-menu bit and writes the result
            // back, so every other style bit is kept.
            SetWindowLong(hWnd, GWL_STYLE, GetWindowLong(hWnd, GWL_STYLE) & ~WS_SYSMENU);
        }

        private void AccountInfoExpander_Collapsed(object sender, RoutedEventArgs e)
        {
            this.AccountInfoExpander.IsExpanded = false;
        }

        private void AccountInfoExpander_Expanded(object sender, RoutedEventArgs e)
        {
            this.AccountInfoExpander.IsExpanded = true;
        }

        /// <summary>
        /// Collapsing hides the tree by shrinking column 0 to zero width. The right grid's left
        /// margin grows from 10 to 30 while the tree is hidden.
        /// </summary>
        private void NodeTreeExpander_Collapsed(object sender, RoutedEventArgs e)
        {
            try
            {
                // The width must be saved before it is zeroed, or the expand handler would restore
                // zero. For example, a column at 250 is stored as 250 and later restored to 250.
                _col0GridLength = this.RootGrid.ColumnDefinitions[0].Width;
                this.RootGrid.ColumnDefinitions[0].Width = ZeroGridLength;
                this.RightDeviceGrid.Margin = new Thickness(30, 0, 0, 0);
            }
            catch (Exception ex)
            {
                Lgr.Debug(ex);
            }
        }

        /// <summary>
        /// Restores the saved width and the 10-unit margin. The first call happens in the
        /// constructor, before any collapse, so it writes the field's initial value, the designed
        /// width of 250.
        /// </summary>
        private void NodeTreeExpander_Expanded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.RootGrid.ColumnDefinitions[0].Width = _col0GridLength;
                this.RightDeviceGrid.Margin = new Thickness(10, 0, 0, 0);
            }
            catch (Exception ex)
            {
                Lgr.Debug(ex);
            }
        }

        /// <summary>
        /// Same collapse logic as the third tab, applied to the obtained-certificates grid and its
        /// own saved width.
        /// </summary>
        private void NodeTreeExpanderObtainedCerts_Collapsed(object sender, RoutedEventArgs e)
        {
            try
            {
                _col0GridLengthObtainedCerts = this.RootGridObtainedCerts.ColumnDefinitions[0].Width;
                this.RootGridObtainedCerts.ColumnDefinitions[0].Width = ZeroGridLength;
                this.RightGridObtainedCerts.Margin = new Thickness(30, 0, 0, 0);
            }
            catch (Exception ex)
            {
                Lgr.Debug(ex);
            }
        }

        /// <summary>
        /// Restores the obtained tab's saved width. Like the third tab, its first call comes from
        /// the constructor and writes the default value.
        /// </summary>
        private void NodeTreeExpanderObtainedCerts_Expanded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.RootGridObtainedCerts.ColumnDefinitions[0].Width = _col0GridLengthObtainedCerts;
                this.RightGridObtainedCerts.Margin = new Thickness(10, 0, 0, 0);
            }
            catch (Exception ex)
            {
                Lgr.Debug(ex);
            }
        }

        /// <summary>
        /// Same collapse logic, applied to the learning-certificates grid and its own saved width.
        /// </summary>
        private void NodeTreeExpanderLearningCerts_Collapsed(object sender, RoutedEventArgs e)
        {
            try
            {
                _col0GridLengthLearningCerts = this.RootGridLearningCerts.ColumnDefinitions[0].Width;
                this.RootGridLearningCerts.ColumnDefinitions[0].Width = ZeroGridLength;
                this.RightGridLearningCerts.Margin = new Thickness(30, 0, 0, 0);
            }
            catch (Exception ex)
            {
                Lgr.Debug(ex);
            }
        }

        /// <summary>
        /// Restores the learning tab's saved width and the normal 10-unit margin.
        /// </summary>
        private void NodeTreeExpanderLearningCerts_Expanded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.RootGridLearningCerts.ColumnDefinitions[0].Width = _col0GridLengthLearningCerts;
                this.RightGridLearningCerts.Margin = new Thickness(10, 0, 0, 0);
            }
            catch (Exception ex)
            {
                Lgr.Debug(ex);
            }
        }

        /// <summary>
        /// Tells a single click from a double click. The first click schedules the query and a
        /// second click within 500 ms cancels it, so a double click never runs a query.
        /// </summary>
        private void TextBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement element = (FrameworkElement)sender;
            if (e.ClickCount == 1)
            {
                // AutoReset false makes the timer fire at most once, 500 ms after the first click.
                System.Timers.Timer timer = new System.Timers.Timer(500);
                timer.AutoReset = false;
                timer.Elapsed += delegate(object o, System.Timers.ElapsedEventArgs ex)
                {
                    // Elapsed is raised on a thread-pool thread, so the work is marshalled back to
                    // the element's UI thread before it touches the view model or the tree.
                    element.Dispatcher.Invoke(new Action(() =>
                    {
                        // Takes the timer back from Tag, where it was stored just after Start, and
                        // disposes it.
                        System.Timers.Timer time = (System.Timers.Timer)element.Tag;
                        time.Stop();
                        time.Dispose();
                        MainViewModel vm = this.DataContext as MainViewModel;
                        // If the view model reports that the tree selection has just changed, the
                        // click does nothing. Either way the flag is reset, so each pending click
                        // uses it up exactly once.
                        if (!vm.isTreeViewSelectedChanged)
                        {
                            // The MouseButtonEventArgs captured from the first click is passed on
                            // 500 ms later.
                            UIElement_Click(element, e);
                        }
                        vm.isTreeViewSelectedChanged = false;
                    }));
                };
                timer.Start();
                // The timer is stored in Tag so that a second click on the same TextBlock can find
                // it and stop it.
                element.Tag = timer;
            }
            // On ClickCount 2 or more, the pending timer is stopped and disposed before it fires,
            // so the single-click query is dropped.
            if (e.ClickCount >= 2)
            {
                System.Timers.Timer timer = element.Tag as System.Timers.Timer;
                if (timer != null)
                {
                    timer.Stop();
                    timer.Dispose();
                }
            }
        }

        /// <summary>
        /// Runs the catalogue query for the selected node of the third tab's tree. The node's
        /// ProductTreeType picks how many levels of names are sent. Each branch acts only when the
        /// selected node's name equals the clicked TextBlock's text.
        /// </summary>
        private void UIElement_Click(FrameworkElement sender, MouseButtonEventArgs e)
        {
            MainViewModel vm = this.DataContext as MainViewModel;
            // The query uses the tree's SelectedItem, not the clicked element's data. The name
            // check in each branch ties the two together.
            object o = ProductTreeView.SelectedItem;
            Thread t;
            // RootNode, SubNode, ThirNode and TerminalNode map to ProductAllModel,
            // ProductGroupModel, ProductLineModel and ProductSeriesModel, and each branch casts to
            // its own one of these.
            if ((o as TreeViewItemModel).ProductTreeType == ProductTreeType.RootNode)
            {
                if ((o as ProductAllModel).Name == (sender as TextBlock).Text)
                {
                    // The busy indicator goes up on the UI thread before the worker starts and
                    // comes down only after the worker has finished.
                    vm._notifyService.ShowBusy(this, true, "请稍等...");
                    t = new Thread(delegate()
                    {
                        try
                        {
                            // For the root node, all three filters are empty strings, so no group,
                            // line or series is given.
                            string str = WebApiHelper.GetCertLib("", "", "");
                            // Replaces the whole collection with the deserialized JSON. The allCerts
                            // grid binds its ItemsSource to CertificateItems.
                            vm.CertificateItems = JsonConvert.DeserializeObject<ObservableCollection<CertificateInfo>>(str);
                            // Called after the new items are assigned, so it works on the freshly
                            // loaded certificates.
                            vm.GetCertificateStatus();
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex);
                        }
                        finally
                        {
                            // The worker is not the UI thread, so hiding the busy indicator goes
                            // through the application dispatcher.
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                vm._notifyService.ShowBusy(this, false, "请稍等...");
                            }));
                        }
                    });
                    t.Start();
                }
            }
            else if ((o as TreeViewItemModel).ProductTreeType == ProductTreeType.SubNode)
            {
                if ((o as ProductGroupModel).Name == (sender as TextBlock).Text)
                {
                    vm._notifyService.ShowBusy(this, true, "请稍等...");
                    t = new Thread(delegate()
                    {
                        try
                        {
                            string groupName = (o as ProductGroupModel).Name;
                            // For a group node, only the group filter is set, and the line and series
                            // are empty.
                            string str = WebApiHelper.GetCertLib(groupName, "", "");
                            vm.CertificateItems = JsonConvert.DeserializeObject<ObservableCollection<CertificateInfo>>(str);
                            vm.GetCertificateStatus();
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex);
                        }
                        finally
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                vm._notifyService.ShowBusy(this, false, "请稍等...");
                            }));
                        }
                    });
                    t.Start();
                }
            }
            else if ((o as TreeViewItemModel).ProductTreeType == ProductTreeType.ThirNode)
            {
                if ((o as ProductLineModel).Name == (sender as TextBlock).Text) 
                {
                    vm._notifyService.ShowBusy(this, true, "请稍等...");
                    t = new Thread(delegate()
                    {
                        try
                        {
                            // A line's parent is its group. Walking up one level gives the group name
                            // sent together with the line name.
                            string groupName = ((o as ProductLineModel).GetParent() as ProductGroupModel).Name;
                            string prdLine = (o as ProductLineModel).Name;
                            string str = WebApiHelper.GetCertLib(groupName, prdLine, "");
                            vm.CertificateItems = JsonConvert.DeserializeObject<ObservableCollection<CertificateInfo>>(str);
                            vm.GetCertificateStatus();
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex);
                        }
                        finally
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                vm._notifyService.ShowBusy(this, false, "请稍等...");
                            }));
                        }
                    });
                    t.Start();
                }
            }
            else if ((o as TreeViewItemModel).ProductTreeType == ProductTreeType.TerminalNode)
            {
                if ((o as ProductSeriesModel).Name == (sender as TextBlock).Text)
                {
                    vm._notifyService.ShowBusy(this, true, "请稍等...");
                    t = new Thread(delegate()
                    {
                        try
                        {
                            // A series sits two levels below its group. For series S1 under line L1 in
                            // group G1, the call is GetCertLib("G1", "L1", "S1").
                            string groupName = (((o as ProductSeriesModel).GetParent() as ProductLineModel).GetParent() as ProductGroupModel).Name;
                            string prdLine = ((o as ProductSeriesModel).GetParent() as ProductLineModel).Name;
                            string series = (o as ProductSeriesModel).Name;
                            string str = WebApiHelper.GetCertLib(groupName, prdLine, series);
                            vm.CertificateItems = JsonConvert.DeserializeObject<ObservableCollection<CertificateInfo>>(str);
                            vm.GetCertificateStatus();
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex);
                        }
                        finally
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                vm._notifyService.ShowBusy(this, false, "请稍等...");
                            }));
                        }
                    });
                    t.Start();
                }
            }
        }

        /// <summary>
        /// Same single- and double-click timer logic as the third tab, but it leads to the
        /// obtained-certificates query.
        /// </summary>
        private void TextBlockObtainedCerts_MouseDown(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement element = (FrameworkElement)sender;
            if (e.ClickCount == 1)
            {
                System.Timers.Timer timer = new System.Timers.Timer(500);
                timer.AutoReset = false;
                timer.Elapsed += delegate(object o, System.Timers.ElapsedEventArgs ex)
                {
                    element.Dispatcher.Invoke(new Action(() =>
                    {
                        System.Timers.Timer time = (System.Timers.Timer)element.Tag;
                        time.Stop();
                        time.Dispose();
                        MainViewModel vm = this.DataContext as MainViewModel;
                        if (!vm.isTreeViewSelectedChanged)
                        {
                            UIElementObtain_Click(element, e);
                        }
                        vm.isTreeViewSelectedChanged = false;
                    }));
                };
                timer.Start();
                element.Tag = timer;
            }
            if (e.ClickCount >= 2)
            {
                System.Timers.Timer timer = element.Tag as System.Timers.Timer;
                if (timer != null)
                {
                    timer.Stop();
                    timer.Dispose();
                }
            }
        }

        /// <summary>
        /// Same node dispatch as UIElement_Click, using the obtained tree's selection. Each branch
        /// calls SearchPersonalGot on the view model in place of GetCertLib.
        /// </summary>
        private void UIElementObtain_Click(FrameworkElement sender, MouseButtonEventArgs e)
        {
            MainViewModel vm = this.DataContext as MainViewModel;
            object o = ProductTreeViewObtained.SelectedItem;
            Thread t;
            if ((o as TreeViewItemModel).ProductTreeType == ProductTreeType.RootNode)
            {
                if ((o as ProductAllModel).Name == (sender as TextBlock).Text)
                {
                    vm._notifyService.ShowBusy(this, true, "请稍等...");
                    t = new Thread(delegate()
                    {
                        // The first argument of SearchPersonalGot is an empty string in every
                        // branch. Group, line and series follow in that order.
                        vm.SearchPersonalGot("", "", "", "");
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            vm._notifyService.ShowBusy(this, false, "请稍等...");
                        }));
                    });
                    t.Start();
                }
            }
            else if ((o as TreeViewItemModel).ProductTreeType == ProductTreeType.SubNode)
            {
                if ((o as ProductGroupModel).Name == (sender as TextBlock).Text)
                {
                    vm._notifyService.ShowBusy(this, true, "请稍等...");
                    t = new Thread(delegate()
                    {
                        string groupName = (o as ProductGroupModel).Name;
                        // A group node passes only the group name, so the line and series are
                        // empty.
                        vm.SearchPersonalGot("", groupName, "", "");
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            vm._notifyService.ShowBusy(this, false, "请稍等...");
                        }));
                    });
                    t.Start();
                }
            }
            else if ((o as TreeViewItemModel).ProductTreeType == ProductTreeType.ThirNode)
            {
                if ((o as ProductLineModel).Name == (sender as TextBlock).Text)
                {
                    vm._notifyService.ShowBusy(this, true, "请稍等...");
                    t = new Thread(delegate()
                    {
                        string groupName = ((o as ProductLineModel).GetParent() as ProductGroupModel).Name;
                        string prdLine = (o as ProductLineModel).Name;
                        vm.SearchPersonalGot("", groupName, prdLine, "");
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            vm._notifyService.ShowBusy(this, false, "请稍等...");
                        }));
                    });
                    t.Start();
                }
            }
            else if ((o as TreeViewItemModel).ProductTreeType == ProductTreeType.TerminalNode)
            {
                if ((o as ProductSeriesModel).Name == (sender as TextBlock).Text)
                {
                    vm._notifyService.ShowBusy(this, true, "请稍等...");
                    t = new Thread(delegate()
                    {
                        // For series S1 under line L1 in group G1, this becomes
                        // SearchPersonalGot("", "G1", "L1", "S1").
                        string groupName = (((o as ProductSeriesModel).GetParent() as ProductLineModel).GetParent() as ProductGroupModel).Name;
                        string prdLine = ((o as ProductSeriesModel).GetParent() as ProductLineModel).Name;
                        string series = (o as ProductSeriesModel).Name;
                        vm.SearchPersonalGot("", groupName, prdLine, series);
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            vm._notifyService.ShowBusy(this, false, "请稍等...");
                        }));
                    });
                    t.Start();
                }
            }
        }

        /// <summary>
        /// Same single- and double-click timer logic again, leading to the learning-certificates
        /// query.
        /// </summary>
        private void TextBlockLearningCerts_MouseDown(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement element = (FrameworkElement)sender;
            if (e.ClickCount == 1)
            {
                System.Timers.Timer timer = new System.Timers.Timer(500);
                timer.AutoReset = false;
                timer.Elapsed += delegate(object o, System.Timers.ElapsedEventArgs ex)
                {
                    element.Dispatcher.Invoke(new Action(() =>
                    {
                        System.Timers.Timer time = (System.Timers.Timer)element.Tag;
                        time.Stop();
                        time.Dispose();
                        MainViewModel vm = this.DataContext as MainViewModel;
                        if (!vm.isTreeViewSelectedChanged)
                        {
                            UIElementLearning_Click(element, e);
                        }
                        vm.isTreeViewSelectedChanged = false;
                    }));
                };
                timer.Start();
                element.Tag = timer;
            }
            if (e.ClickCount >= 2)
            {
                System.Timers.Timer timer = element.Tag as System.Timers.Timer;
                if (timer != null)
                {
                    timer.Stop();
                    timer.Dispose();
                }
            }
        }

        /// <summary>
        /// Same node dispatch, using the learning tree's selection and SearchPersonalLearning with
        /// the same argument order as SearchPersonalGot.
        /// </summary>
        private void UIElementLearning_Click(FrameworkElement sender, MouseButtonEventArgs e)
        {
            MainViewModel vm = this.DataContext as MainViewModel;
            object o = ProductTreeViewLearning.SelectedItem;
            Thread t;
            if ((o as TreeViewItemModel).ProductTreeType == ProductTreeType.RootNode)
            {
                if ((o as ProductAllModel).Name == (sender as TextBlock).Text)
                {
                    vm._notifyService.ShowBusy(this, true, "请稍等...");
                    t = new Thread(delegate()
                    {
                        // For the root node, all four arguments are empty.
                        vm.SearchPersonalLearning("", "", "", "");
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            vm._notifyService.ShowBusy(this, false, "请稍等...");
                        }));
                    });
                    t.Start();
                }
            }
            else if ((o as TreeViewItemModel).ProductTreeType == ProductTreeType.SubNode)
            {
                if ((o as ProductGroupModel).Name == (sender as TextBlock).Text)
                {
                    vm._notifyService.ShowBusy(this, true, "请稍等...");
                    t = new Thread(delegate()
                    {
                        string groupName = (o as ProductGroupModel).Name;
                        vm.SearchPersonalLearning("", groupName, "", "");
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            vm._notifyService.ShowBusy(this, false, "请稍等...");
                        }));
                    });
                    t.Start();
                }
            }
            else if ((o as TreeViewItemModel).ProductTreeType == ProductTreeType.ThirNode)
            {
                if ((o as ProductLineModel).Name == (sender as TextBlock).Text)
                {
                    vm._notifyService.ShowBusy(this, true, "请稍等...");
                    t = new Thread(delegate()
                    {
                        string groupName = ((o as ProductLineModel).GetParent() as ProductGroupModel).Name;
                        // A line node passes its parent group's name and its own name, and leaves
                        // the series empty.
                        string prdLine = (o as ProductLineModel).Name;
                        vm.SearchPersonalLearning("", groupName, prdLine, "");
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            vm._notifyService.ShowBusy(this, false, "请稍等...");
                        }));
                    });
                    t.Start();
                }
            }
            else if ((o as TreeViewItemModel).ProductTreeType == ProductTreeType.TerminalNode)
            {
                if ((o as ProductSeriesModel).Name == (sender as TextBlock).Text)
                {
                    vm._notifyService.ShowBusy(this, true, "请稍等...");
                    t = new Thread(delegate()
                    {
                        // The parent chain is walked as in the other tabs. The first argument
                        // stays empty here too.
                        string groupName = (((o as ProductSeriesModel).GetParent() as ProductLineModel).GetParent() as ProductGroupModel).Name;
                        string prdLine = ((o as ProductSeriesModel).GetParent() as ProductLineModel).Name;
                        string series = (o as ProductSeriesModel).Name;
                        vm.SearchPersonalLearning("", groupName, prdLine, series);
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            vm._notifyService.ShowBusy(this, false, "请稍等...");
                        }));
                    });
                    t.Start();
                }
            }
        }
    }
}
