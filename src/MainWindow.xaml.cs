/*
 * Shows a tree of sites and their repeaters, and fills a detail panel for the selected item. The
 * window loads default data into one SitesViewModel, binds the tree to it, and on each selection
 * change builds a site or repeater control in InfosGrid. Menu handlers add and remove sites and
 * voice or data repeaters, and keep site limits, repeater numbering, capacity counts,
 * adjacent-site IDs and home-group references in step. CurrentSite, set by the selection handler,
 * picks the site that the add-repeater handlers change. Import and export go through the view
 * model's GetSites and WriteSites. The language buttons swap the merged resource dictionaries that
 * getResString reads its messages from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using System.Windows.Interop;
using System.Collections.ObjectModel;
using System.IO;
using Microsoft.Win32;
using PelveTro.Properties;

namespace PelveTro
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The last item reported by SelectedItemChanged. Both mouse handlers read its DeviceType
        /// with no null check, so they depend on a selection having happened; MainWindow_Loaded
        /// makes the first one.
        /// </summary>
        private IXptTreeItem selectedTreeItem;
        /// <summary>
        /// Path formed by joining the application base directory with the data file name. Startup
        /// reads default data from it, and so does AddSiteMenu_Click for each new site.
        /// </summary>
        private string DefaultDataFile = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "ApsData.dll";
        /// <summary>
        /// The single view model shared by the tree binding, every detail control built here and
        /// every menu handler.
        /// </summary>
        SitesViewModel siVMs = new SitesViewModel();

        public MainWindow()
        {
            // Default data is loaded before InitializeComponent. On failure the constructor asks
            // the application to shut down and returns before any control is built, so nothing
            // below runs.
            if (!siVMs.InitDefaultData(DefaultDataFile))
            {
                MessageBox.Show(getResString("FileError", "There are some files error, you cannot use this service! If you want to use it, please reinstall the software."), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                Application.Current.Shutdown();
                return;
            }

            
            InitializeComponent();

            this.DataContext = siVMs;
            // Every selection change, including the one made on load, goes through this handler,
            // which keeps CurrentSite and the detail panel in step.
            treeView.SelectedItemChanged += new RoutedPropertyChangedEventHandler<Object>(treeView_SelectedItemChanged);

            btnzhCN.Visibility = Visibility.Visible;
            btnenUS.Visibility = Visibility.Visible;


            // Selecting the first item waits for Loaded, because containers for tree items exist
            // only after layout and ContainerFromItem would give null in the constructor.
            Loaded+=new RoutedEventHandler(MainWindow_Loaded);
        }

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (treeView.Items.Count > 0)
            {
                // Setting IsSelected raises SelectedItemChanged, which builds the first detail
                // panel and sets CurrentSite.
                TreeViewItem firstItem = (TreeViewItem)(treeView.ItemContainerGenerator.ContainerFromItem(treeView.Items[0]));
                firstItem.IsSelected = true;
            }
        }

        /// <summary>
        /// Keeps siVMs.CurrentSite in step with the selection, because the add-repeater menus
        /// always add to CurrentSite. A repeater maps to the index of the site that holds it, and a
        /// site maps to its own index by reference. selectedTreeItem records the item so the mouse
        /// handlers can rebuild the same panel.
        /// </summary>
        private void treeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<Object> e)
        {
            // The panel is cleared before the null check, so a null selection leaves InfosGrid
            // empty rather than showing the previous item's control.
            InfosGrid.Children.Clear();
            if (e.NewValue == null || treeView.Items.Count <= 0)
            {
                return;
            }
            RepeaterViewModel rvm = treeView.SelectedItem as RepeaterViewModel;
            int selectIndex = 0;
            if (rvm != null)
            {
                selectIndex = GetSelectedSites(rvm);
                siVMs.CurrentSite = selectIndex;
            }else{
               
                SiteViewMode svm = (SiteViewMode)treeView.SelectedItem;
                if (svm != null)
                {
                    int i = 0;
                    foreach (SiteViewMode s in siVMs.Sites)
                    {
                        if(s == svm)
                        {
                            siVMs.CurrentSite = i;
                        }
                        i++;
                    }
                }
            }
            // InfosGrid's DataContext becomes the selected item itself, so bindings in the grid
            // that set no source of their own resolve against it; each control also gets siVMs
            // through its constructor.
            InfosGrid.DataContext = e.NewValue;
            IXptTreeItem treeItem = (IXptTreeItem)e.NewValue;
            selectedTreeItem = treeItem;

            // Sites get SiteCommControl with IEEBorder shown. Every other device type, masters and
            // data repeaters included, gets RepeaterControl with IEEBorder hidden.
            if (treeItem.DeviceType == emDeviceType.Site)
            {
                SiteCommControl siteComm = new SiteCommControl(siVMs);
                InfosGrid.Children.Add(siteComm);

                IEEBorder.Visibility = Visibility.Visible;
                return;
            }
            
            RepeaterControl repeaterComm = new RepeaterControl(siVMs);
            InfosGrid.Children.Add(repeaterComm);
            IEEBorder.Visibility = Visibility.Hidden;

        }

        /// <summary>
        /// The panel is chosen from selectedTreeItem, the item recorded by the last selection change,
        /// not from the clicked item. Setting Handled stops the click from routing further up the
        /// tree.
        /// </summary>
        private void TreeViewItem_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The click can land on any element inside an item's template, so the search climbs to
            // the enclosing TreeViewItem. A click outside every item finds none and routes on
            // unchanged.
            TreeViewItem treeViewItem = VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject) as TreeViewItem;

            if (treeViewItem != null)
            {
                InfosGrid.Children.Clear();
                if (selectedTreeItem.DeviceType == emDeviceType.Site)
                {
                    SiteCommControl siteComm = new SiteCommControl(siVMs);
                    InfosGrid.Children.Add(siteComm);
                    IEEBorder.Visibility = Visibility.Visible;
                }
                else
                {
                    RepeaterControl repeaterControl = new RepeaterControl(siVMs);
                    InfosGrid.Children.Add(repeaterControl);
                    IEEBorder.Visibility = Visibility.Hidden;
                }
                treeViewItem.Focus();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Works like the right-button handler: the panel is rebuilt from selectedTreeItem, the
        /// clicked item is focused and the click is marked handled.
        /// </summary>
        private void TreeViewItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TreeViewItem treeViewItem = VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject) as TreeViewItem;

            if (treeViewItem != null)
            {
                InfosGrid.Children.Clear();
                if (selectedTreeItem.DeviceType == emDeviceType.Site)
                {
                    SiteCommControl siteComm = new SiteCommControl(siVMs);
                    InfosGrid.Children.Add(siteComm);
                    IEEBorder.Visibility = Visibility.Visible;
                }
                else
                {
                    RepeaterControl repeaterControl = new RepeaterControl(siVMs);
                    InfosGrid.Children.Add(repeaterControl);
                    IEEBorder.Visibility = Visibility.Hidden;
                }
                treeViewItem.Focus();
                e.Handled = true;
            }
        }

        
        /// <summary>
        /// Walks up visual parents until one's runtime type equals T exactly, so a subclass of T
        /// does not match. Returns null when it reaches the top without a match; the result is
        /// typed as DependencyObject, so callers cast it.
        /// </summary>
        private static DependencyObject VisualUpwardSearch<T>(DependencyObject source)
        {

            while (source != null && source.GetType() != typeof(T))
                source = System.Windows.Media.VisualTreeHelper.GetParent(source);

            return source;
        }

        private void btnzhCN_Click(object sender, RoutedEventArgs e)
        {
            ResourceDictionary targetResource = null;
            foreach (ResourceDictionary aResource in Application.Current.Resources.MergedDictionaries)
            {
                // A dictionary already loaded from this source is removed and a fresh one
                // appended. Among merged dictionaries the one added last wins for duplicate keys,
                // so this puts the Chinese strings ahead of any other language.
                if (aResource.Source.OriginalString.Equals("Resources/zh-CN.xaml", StringComparison.CurrentCultureIgnoreCase))
                {
                    targetResource = aResource;
                }
            }
            if (targetResource != null)
                Application.Current.Resources.MergedDictionaries.Remove(targetResource);

            Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("Resources/zh-CN.xaml", UriKind.RelativeOrAbsolute) });
        }

        private void btnenUS_Click(object sender, RoutedEventArgs e)
        {
            ResourceDictionary targetResource = null;
            foreach (ResourceDictionary aResource in Application.Current.Resources.MergedDictionaries)
            {
                // Same removal and re-append as the Chinese button, so the English strings become
                // the last merged dictionary and take precedence.
                if (aResource.Source.OriginalString.Equals("Resources/en-US.xaml", StringComparison.CurrentCultureIgnoreCase))
                {
                    targetResource = aResource;
                }
            }
            if (targetResource != null)
                Application.Current.Resources.MergedDictionaries.Remove(targetResource);

            Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("Resources/en-US.xaml", UriKind.RelativeOrAbsolute) });


        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A left click on the window body focuses the window and starts a drag, so the window
            // can be moved from any area that lets the click through.
            this.MainWin.Focus();
            this.DragMove();
        }

        private void btnMinWin_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void btnCloseWin_Click(object sender, RoutedEventArgs e)
        {
            // Closing shuts down the whole application, not just this window.
            Application.Current.Shutdown();
        }

        private void AddSiteMenu_Click(object sender, RoutedEventArgs e)
        {
            // A system holds at most 16 sites; the new site's data is read from DefaultDataFile.
            if (siVMs.Sites.Count >= 16)
            {
                MessageBox.Show(getResString("ReachMaximum", "Have been reach the Maximum!"));
                return;
            }
            siVMs.AddDefaultSites(DefaultDataFile);

        }

        private void DelSiteMenu_Click(object sender, RoutedEventArgs e)
        {
            // Deletion is refused unless another site would remain. The site at index 0 is treated
            // as the master and is never removed.
            if (siVMs.Sites.Count < 2)
            {
                MessageBox.Show(getResString("SiteReserved", "Must reserve one sites!"));
                return;
            }
            SiteViewMode svm = (SiteViewMode)treeView.SelectedItem;
            if (svm == null)
            {
                return;
            }

            int index = siVMs.Sites.IndexOf(svm);
            if (index == 0)
            {
                MessageBox.Show(getResString("SiteMasterReserved", "Master can not be deleted!"));
                return;
            }

            // After a site is removed, each remaining site clears every AdjacentSiteNID whose N is
            // greater than the number of sites left. For example, with 3 sites left,
            // AdjacentSite4ID to AdjacentSite8ID are set to 0; with 8 or more left, none is. The
            // count here is never 0 because at least two sites existed before the removal.
            siVMs.Sites.Remove(svm);
            int count = siVMs.Sites.Count;
            switch (count)
            {
                case 1:
                    foreach (SiteViewMode s in siVMs.Sites)
                    {
                        s.SiteComm.AdjacentSite2ID = 0;
                        s.SiteComm.AdjacentSite3ID = 0;
                        s.SiteComm.AdjacentSite4ID = 0;
                        s.SiteComm.AdjacentSite5ID = 0;
                        s.SiteComm.AdjacentSite6ID = 0;
                        s.SiteComm.AdjacentSite7ID = 0;
                        s.SiteComm.AdjacentSite8ID = 0;
                    }
                    break;
                case 2:
                    foreach (SiteViewMode s in siVMs.Sites)
                    {
                        s.SiteComm.AdjacentSite3ID = 0;
                        s.SiteComm.AdjacentSite4ID = 0;
                        s.SiteComm.AdjacentSite5ID = 0;
                        s.SiteComm.AdjacentSite6ID = 0;
                        s.SiteComm.AdjacentSite7ID = 0;
                        s.SiteComm.AdjacentSite8ID = 0;
                    }
                    break;
                case 3:
                    foreach (SiteViewMode s in siVMs.Sites)
                    {
                        s.SiteComm.AdjacentSite4ID = 0;
                        s.SiteComm.AdjacentSite5ID = 0;
                        s.SiteComm.AdjacentSite6ID = 0;
                        s.SiteComm.AdjacentSite7ID = 0;
                        s.SiteComm.AdjacentSite8ID = 0;
                    }
                    break;
                case 4:
                    foreach (SiteViewMode s in siVMs.Sites)
                    {
                        s.SiteComm.AdjacentSite5ID = 0;
                        s.SiteComm.AdjacentSite6ID = 0;
                        s.SiteComm.AdjacentSite7ID = 0;
                        s.SiteComm.AdjacentSite8ID = 0;
                    }
                    break;
                case 5:
                    foreach (SiteViewMode s in siVMs.Sites)
                    {
                        s.SiteComm.AdjacentSite6ID = 0;
                        s.SiteComm.AdjacentSite7ID = 0;
                        s.SiteComm.AdjacentSite8ID = 0;
                    }
                    break;
                case 6:
                    foreach (SiteViewMode s in siVMs.Sites)
                    {
                        s.SiteComm.AdjacentSite7ID = 0;
                        s.SiteComm.AdjacentSite8ID = 0;
                    }
                    break;
                case 7:
                    foreach (SiteViewMode s in siVMs.Sites)
                    {
                        s.SiteComm.AdjacentSite8ID = 0;
                    }
                    break;
                default:
                    break;
            }
        }

        private void AddVoiceRepeaterMenu_Click(object sender, RoutedEventArgs e)
        {
            // A null or empty Sites list is repaired by adding one blank site, so index 0 exists
            // before CurrentSite is read.
            if (siVMs == null)
            {
                return;
            }
            if (siVMs.Sites == null)
            {
                siVMs.Sites = new ObservableCollection<SiteViewMode>();
            }
            if (siVMs.Sites.Count <= 0)
            {
                SiteViewMode s1 = new SiteViewMode();
                siVMs.Sites.Add(s1);
            }
            // CurrentSite, kept by the selection handler, picks the site, so the repeater goes to
            // the site that is selected or that holds the selected repeater.
            int currentSite = siVMs.CurrentSite;
            SiteViewMode svm = siVMs.Sites[currentSite];
            if (svm == null)
            {
                return;
            }
            int rptCount = svm.RepeaterChannelVoiceNum;
            // Each site holds at most 8 voice repeaters, counted apart from data repeaters.
            if (rptCount >= 8)
            {
                MessageBox.Show(getResString("ReachMaximum", "Have been reach the Maximum!"));
                return;
            }

            RepeaterViewModel rvm = new RepeaterViewModel();
            // Voice repeaters are numbered from 1. With 3 voice repeaters present, the new one
            // gets Index 4.
            rvm.Index = rptCount + 1;
            rvm.RadioID = GetNewRadioID(svm.Repeaters);
            rvm.RpChannel = new ChannelViewModel();
            rvm.RpChannel.Alias = GetNewChannelAlias(svm.Repeaters);
            // The alias kept is the lowest free "CH X"+n across every site, so it is unique in the
            // whole system and not only in this site.
            rvm.RpChannel.Alias = GetMultiStationNewChannelAlias();
            rvm.RpChannel.ServiceType = (int)emRepeaterChannelType.VoiceChannel;
            // Site FreqID 21 takes its receive base from range 501 and its transmit base from
            // range 503; any other ID uses its own range for both. RX is the range's first key +
            // 75000 and TX is the first key + 10000000. If a range is missing, the frequencies
            // stay as ChannelViewModel set them.
            if (svm.SiteComm.FreqID == 21)
            {
                Dictionary<double, double> dicRange501;
                Dictionary<double, double> dicRange503;
                if (rvm.RpChannel.FreqRange.TryGetValue(501, out dicRange501) && rvm.RpChannel.FreqRange.TryGetValue(503, out dicRange503))
                {
                    rvm.RpChannel.RxFreq = dicRange501.Keys.ElementAt(0) + 75000.00;
                    rvm.RpChannel.TxFreq = dicRange503.Keys.ElementAt(0) + 10000000.00;
                }

            }
            else
            {
                Dictionary<double, double> dicRange;
                if (rvm.RpChannel.FreqRange.TryGetValue(svm.SiteComm.FreqID, out dicRange))
                {
                    rvm.RpChannel.RxFreq = dicRange.Keys.ElementAt(0) + 75000.00;
                    rvm.RpChannel.TxFreq = dicRange.Keys.ElementAt(0) + 10000000.00;
                }
            }
            

            // After the add, CapacityInSite is rewritten on every repeater, the new one included,
            // so each holds the site's new repeater total.
            svm.Repeaters.Add(rvm);


            foreach (RepeaterViewModel r in svm.Repeaters)
            {
                r.CapacityInSite = svm.Repeaters.Count;
            }

        }

        private void AddDataRepeaterMenu_Click(object sender, RoutedEventArgs e)
        {
            if (siVMs == null)
            {
                return;
            }
            if (siVMs.Sites == null)
            {
                siVMs.Sites = new ObservableCollection<SiteViewMode>();
            }
            if (siVMs.Sites.Count <= 0)
            {
                SiteViewMode s1 = new SiteViewMode();
                siVMs.Sites.Add(s1);
            }
            int currentSite = siVMs.CurrentSite;
            SiteViewMode svm = siVMs.Sites[currentSite];
            if (svm == null)
            {
                return;
            }
            // Each site also holds at most 8 data repeaters, counted apart from voice repeaters.
            int rptCount = svm.RepeaterChannelDataNum;
            if (rptCount >= 8)
            {
                MessageBox.Show(getResString("ReachMaximum", "Have been reach the Maximum!"));
                return;
            }

            RepeaterViewModel rvm = new RepeaterViewModel();
            // Data repeaters are numbered from 16, clear of the voice range. With 2 data repeaters
            // present, the new one gets 2 + 15 + 1 = 18.
            rvm.Index = rptCount + 15 + 1;
            rvm.RadioID = GetNewRadioID(svm.Repeaters);
            rvm.RpChannel = new ChannelViewModel();
            rvm.RpChannel.Alias = GetNewChannelAlias(svm.Repeaters);
            rvm.RpChannel.Alias = GetMultiStationNewChannelAlias();
            rvm.RpChannel.ServiceType = (int)emRepeaterChannelType.DataChannel;
            rvm.DeviceType = emDeviceType.RepeaterSlaveData;
            if (svm.SiteComm.FreqID == 21)
            {
                Dictionary<double, double> dicRange501;
                Dictionary<double, double> dicRange503;
                if (rvm.RpChannel.FreqRange.TryGetValue(501, out dicRange501) && rvm.RpChannel.FreqRange.TryGetValue(503, out dicRange503))
                {
                    rvm.RpChannel.RxFreq = dicRange501.Keys.ElementAt(0) + 75000.00;
                    rvm.RpChannel.TxFreq = dicRange503.Keys.ElementAt(0) + 10000000.00;
                }

            }
            else
            {
                Dictionary<double, double> dicRange;
                if (rvm.RpChannel.FreqRange.TryGetValue(svm.SiteComm.FreqID, out dicRange))
                {
                    rvm.RpChannel.RxFreq = dicRange.Keys.ElementAt(0) + 75000.00;
                    rvm.RpChannel.TxFreq = dicRange.Keys.ElementAt(0) + 10000000.00;
                }
            }

            svm.Repeaters.Add(rvm);


            foreach (RepeaterViewModel r in svm.Repeaters)
            {
                r.CapacityInSite = svm.Repeaters.Count;
            }
            
        }

        private void DelRepeaterMenu_Click(object sender, RoutedEventArgs e)
        {
            
            // Only a selected repeater can be deleted; with a site selected, nothing happens.
            RepeaterViewModel rvm = treeView.SelectedItem as RepeaterViewModel;
            if (rvm == null)
            {
                return;
            }

            int indexOfSites = GetSelectedSites(rvm);
            if (indexOfSites == -1)
            {
                return;
            }

            if (siVMs == null || siVMs.Sites.Count <= 0)
            {
                return;
            }
            // Deletion is refused while the site holds 2 or fewer repeaters, so at least 2 remain
            // afterwards. The message is one resource template whose $$ and $*$ markers are filled
            // with the count and the item word.
            if (siVMs.Sites[indexOfSites].Repeaters.Count <= 2)
            {
                string info = getResString("MustReserved", "Must reserve 2 items!");
                info = info.Replace("$$", "2");
                info = info.Replace("$*$", getResString("Repeater", "Repeaters"));
                MessageBox.Show(info);
                return;
            }
            // Master and sub-master repeaters are never removed; the same template is filled with
            // 1 and Master.
            if (rvm.DeviceType == emDeviceType.RepeaterMaster || rvm.DeviceType == emDeviceType.RepeaterSubMaster)
            {
                string info = getResString("MustReserved", "Must reserve 1 Master!");
                info = info.Replace("$$", "1");
                info = info.Replace("$*$", getResString("Master", "Master"));
                MessageBox.Show(info);
                return;
            }

            siVMs.Sites[indexOfSites].Repeaters.Remove(rvm);
            int reCount = siVMs.Sites[indexOfSites].Repeaters.Count;
            // This count is read after the removal, so home groups that point past the last
            // remaining voice repeater are dropped below. Home groups follow the renumbering: those
            // of the removed repeater are dropped, and those after it move down by one.
            int rptVCount = siVMs.Sites[indexOfSites].RepeaterChannelVoiceNum;
            // Home groups to drop are gathered here and removed after the inner loop, because
            // removing from HomeGroups while enumerating it would throw.
            ObservableCollection<HomeGroupViewModel> hgDelList = new ObservableCollection<HomeGroupViewModel>();
            int voiceIndex = 0;
            int dataIndex = 0;
            // The remaining repeaters are renumbered in collection order, voice as 1, 2, 3… and
            // data as 16, 17…, so each numbering stays gapless after the removal.
            foreach (RepeaterViewModel r in siVMs.Sites[indexOfSites].Repeaters)
            {
                r.CapacityInSite = reCount;
                if (r.RpChannel.ServiceType == (int)emRepeaterChannelType.VoiceChannel)
                {
                    voiceIndex++;
                    r.Index = voiceIndex;
                }
                else if(r.RpChannel.ServiceType == (int)emRepeaterChannelType.DataChannel)
                {
                    dataIndex++;
                    r.Index = dataIndex + 15;
                }

                if (r.HomeGroups != null)
                {
                    hgDelList.Clear();
                    foreach (HomeGroupViewModel h in r.HomeGroups)
                    {
                        // rvm was removed before this loop, so its Index still holds its old
                        // number. Example: of five voice repeaters, number 3 is removed and
                        // rptVCount is 4. Groups on 3 are dropped, 4 becomes 3, 5 becomes 4, 1 and
                        // 2 stay, and none exceed 4.
                        if (h.ReperterIndex > rvm.Index)
                        {
                            h.ReperterIndex--;
                        }
                        else if (h.ReperterIndex == rvm.Index)
                        {
                            hgDelList.Add(h);
                            continue;
                        }
                        if (h.ReperterIndex > rptVCount)
                        {
                            hgDelList.Add(h);
                        }
                    }
                    foreach(HomeGroupViewModel h in hgDelList)
                    {
                        r.HomeGroups.Remove(h);
                    }
                }
            }

        }

        /// <summary>
        /// Returns one more than the highest RadioID in the list. With IDs {5, 9} it returns 10,
        /// and with an empty list it returns 1.
        /// </summary>
        private int GetNewRadioID(ObservableCollection<RepeaterViewModel> repeaterList)
        {
            int radioId = 0;
            List<int> radioIdList = new List<int>();
            foreach (RepeaterViewModel rm in repeaterList)
            {
                radioIdList.Add(rm.RadioID);
                if (rm.RadioID > radioId)
                {
                    radioId = rm.RadioID;
                }
            }
            // At or above 16776415 the result is instead the lowest unused ID from 1 upward. With
            // IDs {1, 2, 16776415} the loop stops at 3.
            if (radioId >= 16776415)
            {
                int i = 1;
                for (; i < 16776415; i++)
                {
                    if (!radioIdList.Contains(i))
                        break;
                }
                radioId = i;
            }
            else
            {
                radioId++;
            }
            return radioId;
        }

        /// <summary>
        /// Starts from "CH X" + (count + 1) and appends "_i" while the name is taken. Suffixes pile
        /// up: with "CH X3" and "CH X3_1" both taken, the result is "CH X3_1_2".
        /// </summary>
        private string GetNewChannelAlias(ObservableCollection<RepeaterViewModel> repeaterList)
        {
            List<string> nameList = new List<string>();
            foreach (RepeaterViewModel rm in repeaterList)
            {
                nameList.Add(rm.RpChannel.Alias);
            }
            string name = "CH X" + (repeaterList.Count + 1).ToString();
            int i = 1;
            while (nameList.Contains(name))
            {
                name = name + "_" + i.ToString();
                i++;
            }
            return name;
        }

        /// <summary>
        /// Gathers every alias from all sites and returns "CH X"+n for the lowest n from 1 that is
        /// unused. With CH X1 and CH X3 taken, it returns CH X2.
        /// </summary>
        private string GetMultiStationNewChannelAlias()
        {
            List<string> nameList = new List<string>();
            foreach (SiteViewMode sVM in siVMs.Sites)
            {
                foreach (RepeaterViewModel rm in sVM.Repeaters)
                {
                    nameList.Add(rm.RpChannel.Alias);
                }
            }
            int i = 1;
            string name = "CH X" + i;
            while (nameList.Contains(name))
            {
                i++;
                name = "CH X" + i;
            }
            return name;
        }

        private void btnImportFile_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openDialog = new OpenFileDialog();
            openDialog.Title = "Open the XML file";
            openDialog.Filter = "XML File|*.xml|All File|*.*||";
            // ShowDialog returns a nullable bool, and only an explicit false (cancel) ends the
            // import here.
            if (openDialog.ShowDialog() == false)
            {
                return;
            }
            if (!openDialog.CheckPathExists)
            {
                return;
            }
            // A file that isn't a sites file gives null, which fails the import and leaves Sites
            // as the emptied list. In a loaded file, data repeaters are identified by ServiceType 1
            // and given the same device type that AddDataRepeaterMenu_Click sets.
            ObservableCollection<SiteViewMode> loadedSites = siVMs.GetSites(openDialog.FileName, 0);
            if (loadedSites == null)
            {
                MessageBox.Show(getResString("ImportFail", "Import Fail!"));
                return;
            }
            siVMs.Sites = loadedSites;
            foreach (SiteViewMode s in siVMs.Sites)
            {
                foreach (RepeaterViewModel r in s.Repeaters)
                {
                    if (r.RpChannel.ServiceType == (int)emRepeaterChannelType.DataChannel)
                    {
                        r.DeviceType = emDeviceType.RepeaterSlaveData;
                    }
                }
            }

            // Selecting the first item raises SelectedItemChanged, which rebuilds the detail
            // panel for the newly loaded sites. The new items get their containers only in a
            // layout pass, so one is run first.
            if (treeView.Items.Count > 0)
            {
                treeView.UpdateLayout();
                TreeViewItem firstItem = (TreeViewItem)(treeView.ItemContainerGenerator.ContainerFromItem(treeView.Items[0]));
                firstItem.IsSelected = true;
            }
            MessageBox.Show(getResString("ImportSuss", "Import Successful!"));
        }

        private void btnExportFile_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.Title = "Save the XML file";
            saveDialog.Filter = "XML File|*.xml|All File|*.*||";
            // The dialog's own overwrite prompt is off because an existing file is handled below.
            // After a Yes, the file is copied to a ".temp" backup and deleted, so WriteSites
            // writes a new file.
            saveDialog.OverwritePrompt = false;
            if (saveDialog.ShowDialog() == false)
            {
                return;
            }

            if (!saveDialog.CheckPathExists)
            {
                return;
            }
            if (File.Exists(saveDialog.FileName))
            {
                string overWriteInfo = getResString("FileExist", "already exists. $$ Do you want to replace it?");
                overWriteInfo = overWriteInfo.Replace("$$", "\r\n");
                if (System.Windows.MessageBox.Show("'" + saveDialog.FileName + "'" + overWriteInfo, saveDialog.Title, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
                {
                    return;
                }
                File.Copy(saveDialog.FileName, saveDialog.FileName + ".temp");
                File.Delete(saveDialog.FileName);
            }

            // If writing fails, the backup is copied back over whatever was written. The backup is
            // deleted whether the export succeeded or failed, and File.Delete doesn't throw when
            // no backup was made.
            if (!siVMs.WriteSites(saveDialog.FileName))
            {
                if (File.Exists(saveDialog.FileName + ".temp"))
                {
                    File.Copy(saveDialog.FileName + ".temp", saveDialog.FileName, true);
                }
                MessageBox.Show(getResString("ExportFail", "Export Fail!"));
            }
            else
            {
                MessageBox.Show(getResString("ExportSuss", "Export Successful!"));
            }
            File.Delete(saveDialog.FileName + ".temp");

        }

        /// <summary>
        /// FindResource searches the application resources, including the language dictionary added
        /// last. A missing key throws and is caught, as does a resource that isn't a string, so the
        /// given default is returned.
        /// </summary>
        private string getResString(string Key, string defaultMsg)
        {
            string resMsg = defaultMsg;
            try
            {
                resMsg = (string)Application.Current.FindResource(Key);
            }
            catch
            {
                resMsg = defaultMsg;
            }
            return resMsg;
        }

        private void InfosGrid_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Clicking the detail panel moves keyboard focus back to the window.
            this.MainWin.Focus();
        }

        /// <summary>
        /// Compares each site's repeaters by reference and returns the index of the site holding
        /// this exact instance, or -1 when no site holds it. If more than one site held it, the
        /// last match would win.
        /// </summary>
        private int GetSelectedSites(RepeaterViewModel Repeater)
        {
            int index = 0;
            int selectIndex = -1;
            foreach (SiteViewMode s in siVMs.Sites)
            {
                foreach (RepeaterViewModel r in s.Repeaters)
                {
                    if (r == Repeater)
                    {
                        selectIndex = index;
                    }
                }
                index++;
            }
            if (selectIndex > siVMs.Sites.Count || index > siVMs.Sites.Count)
            {
                return -1;
            }
            return selectIndex;
        }

        private void btnSystemSetting_Click(object sender, RoutedEventArgs e)
        {
            // The system settings control replaces the detail panel, with IEEBorder hidden as for
            // repeaters. The next tree selection rebuilds the site or repeater panel.
            InfosGrid.Children.Clear();

            SystemSetting ssControl = new SystemSetting(siVMs);

            InfosGrid.Children.Add(ssControl);

            IEEBorder.Visibility = Visibility.Hidden;
        }

        private void btnHelpWin_Click(object sender, RoutedEventArgs e)
        {
            // Opens the help popup declared in the window's markup.
            popHelp.IsOpen = true;
        }
    }
}
