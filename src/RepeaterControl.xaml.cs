/*
 * Code-behind for a WPF control that edits one repeater, taken from its DataContext as a
 * RepeaterViewModel, against the shared SitesViewModel passed to the constructor. The constructor
 * loads frequency limits into the Rx and Tx boxes. The home-group grid handlers add, insert and
 * delete rows, and each new row gets the smallest free group ID and repeater index worked out from
 * the repeater's HomeGroups. Before the row dropdowns open, the code hides values that are taken
 * or full, and SetSelectChange moves a selection that lands on a hidden value to the nearest
 * visible one. Lost-focus handlers check radio ID, channel alias and the Rx/Tx frequencies; on
 * rejection they restore the last accepted TextValue and show a localized message through
 * getResString.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.ObjectModel;

namespace PelveTro
{
    /// <summary>
    /// RepeaterControl.xaml 的交互逻辑
    /// </summary>
    public partial class RepeaterControl : UserControl,INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when at least one handler is subscribed.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Also sizes the per-index usage arrays: repeater index n (1..8) is counted in slot n-1.
        /// </summary>
        private const int MaxRepeaterIndex = 8; //固定只能放8个转发的最大repeater数量
        /// <summary>
        /// Upper bound for group IDs (1..240), and the usage count at which a repeater index counts
        /// as full.
        /// </summary>
        private const int MaxHomeGroups = 240;

        /// <summary>
        /// Every uniqueness check reads Sites and CurrentSite from here. When it is null, the
        /// constructor skips frequency setup and most handlers return at once.
        /// </summary>
        private SitesViewModel SitesModel;

        public RepeaterControl(SitesViewModel siVMs)
        {
            InitializeComponent();

            SitesModel = siVMs;

            // LoadingRow numbers each row as it is generated, and UnloadingRow renumbers the rows
            // that are still realized.
            HomeGroupGrid.LoadingRow += new EventHandler<DataGridRowEventArgs>(HomeGroupGrid_LoadingRow);
            HomeGroupGrid.UnloadingRow += new EventHandler<DataGridRowEventArgs>(HomeGroupGrid_OnUnloadingRow);


            if (SitesModel != null)
            {
                // The limits come from the first repeater of the current site, not from this
                // control's DataContext, so that site must have at least one repeater.
                RepeaterViewModel defaultItem = SitesModel.Sites[SitesModel.CurrentSite].Repeaters[0];

                // For this FreqID each box gets two ranges: Set replaces the box's range and Add
                // appends a second one. Rx uses keys 501/502 and Tx uses 503/504.
                if (SitesModel.Sites[SitesModel.CurrentSite].SiteComm.FreqID == 21)
                {
                    Dictionary<double, double> rxFreqRange = null;
                    Dictionary<double, double> rxFreqRange2 = null;
                    Dictionary<double, double> txFreqRange = null;
                    Dictionary<double, double> txFreqRange2 = null;

                    // All four keys must be present. If any one is missing, neither box is changed
                    // and both keep whatever range they already had.
                    if (defaultItem.RpChannel.FreqRange.TryGetValue(501, out rxFreqRange)
                        && defaultItem.RpChannel.FreqRange.TryGetValue(502, out rxFreqRange2)
                        && defaultItem.RpChannel.FreqRange.TryGetValue(503, out txFreqRange)
                        && defaultItem.RpChannel.FreqRange.TryGetValue(504, out txFreqRange2))
                    {
                        RxFreqBox.SetFreqRange(rxFreqRange);
                        RxFreqBox.AddFreqRange(rxFreqRange2);
                        TxFreqBox.SetFreqRange(txFreqRange);
                        TxFreqBox.AddFreqRange(txFreqRange2);
                    }
                }
                else
                {
                    Dictionary<double, double> freqRange = null;
                    // For every other FreqID, that value is the lookup key and Rx and Tx share one
                    // range.
                    if (defaultItem.RpChannel.FreqRange.TryGetValue(SitesModel.Sites[SitesModel.CurrentSite].SiteComm.FreqID, out freqRange))
                    {
                        RxFreqBox.SetFreqRange(freqRange);
                        TxFreqBox.SetFreqRange(freqRange);
                    }
                }

            }

        }

        /// <summary>
        /// 加序号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HomeGroupGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Headers are one-based, so the row at index 0 shows 1.
            e.Row.Header = e.Row.GetIndex() + 1; 

        }

        /// <summary>
        /// Removing or recycling a row leaves the headers set at load time out of date, so every
        /// realized row is renumbered from its current position.
        /// </summary>
        private void HomeGroupGrid_OnUnloadingRow(object sender, DataGridRowEventArgs e)
        {
            if (HomeGroupGrid.Items == null)
            {
                return;
            }

            for (int i = 0; i < HomeGroupGrid.Items.Count; i++)
            {
                // A failure on one row is ignored so that the remaining rows still get renumbered.
                try
                {
                    // Rows that have not been generated return null and are skipped. They get
                    // their number from LoadingRow when they appear.
                    DataGridRow row = HomeGroupGrid.ItemContainerGenerator.ContainerFromIndex(i) as DataGridRow;
                    if (row != null)
                    {
                        row.Header = (i + 1).ToString();
                    }
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// 增加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            // A value of -1 from either call means no free group ID is left in 1..240, or no
            // repeater index within CapacityInSite has room, so nothing is added.
            int groupID = GetHomeGroupID();
            int repIndex = GetRepeaterIndex();
            if (repIndex == -1 || groupID == -1)
            {
                MessageBox.Show(getResString("CannotAddHomeGroup", "Cannot Add!"));
                return;
            }

            HomeGroupViewModel groupViewModel = new HomeGroupViewModel();
            groupViewModel.GroupID = groupID;
            groupViewModel.ReperterIndex = repIndex;

            
            // Assumes the DataContext is a RepeaterViewModel; the cast throws otherwise.
            RepeaterViewModel thisRepeater = (RepeaterViewModel)this.DataContext;
            
            // HomeGroups can start null. Both Get methods return 1 in that case, so the first row
            // created here gets group 1 and index 1.
            if (thisRepeater.HomeGroups == null)
            {
                thisRepeater.HomeGroups = new ObservableCollection<HomeGroupViewModel>();
            }

            thisRepeater.HomeGroups.Add(groupViewModel);

            // Scrolls the appended row into view, since it goes at the end of the list.
            HomeGroupGrid.ScrollIntoView(groupViewModel);
        }

        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InsButton_Click(object sender, RoutedEventArgs e)
        {
            int groupID = GetHomeGroupID();
            int repIndex = GetRepeaterIndex();
            if (repIndex == -1 || groupID == -1)
            {
                MessageBox.Show(getResString("CannotAddHomeGroup", "Cannot Add!"));
                return;
            }

            HomeGroupViewModel groupViewModel = new HomeGroupViewModel();
            groupViewModel.GroupID = groupID;
            groupViewModel.ReperterIndex = repIndex;

            RepeaterViewModel thisRepeater = (RepeaterViewModel)this.DataContext;

            if (thisRepeater.HomeGroups == null)
            {
                thisRepeater.HomeGroups = new ObservableCollection<HomeGroupViewModel>();
            }


            // Inserts before the selected row and pushes it down. For example, with row 2 selected
            // the new item takes position 2 and the old one moves to 3. With no selection (-1) it
            // goes to the top.
            int index = HomeGroupGrid.SelectedIndex < 0 ? 0 : HomeGroupGrid.SelectedIndex;
            thisRepeater.HomeGroups.Insert(index, groupViewModel);

            HomeGroupGrid.ScrollIntoView(groupViewModel);
        }


        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DelButton_Click(object sender, RoutedEventArgs e)
        {
            if (HomeGroupGrid.SelectedIndex < 0)
            {
                return;
            }

            // At least one row must remain. In the message template, "$$" is replaced by the count
            // and "$*$" by the localized noun.
            if (HomeGroupGrid.Items.Count <= 1)
            {
                string tipMsg = getResString("MustReserved", "Must reserve 1 items!");
                tipMsg = tipMsg.Replace("$$", "1");
                tipMsg = tipMsg.Replace("$*$", getResString("Member", "Member"));
                MessageBox.Show(tipMsg);
                return;
            }

            // Removal changes the selection, so the position is saved first. The same position is
            // then reselected, or the new last row if the removed row was last. For example, with
            // 3 rows and index 2 deleted, Count becomes 2, which is ≤ 2, so index 1 is selected.
            int saveIndex = HomeGroupGrid.SelectedIndex;
            RepeaterViewModel thisRepeater = (RepeaterViewModel)this.DataContext;

            thisRepeater.HomeGroups.RemoveAt(HomeGroupGrid.SelectedIndex);

            if (HomeGroupGrid.Items.Count <= saveIndex)
            {
                HomeGroupGrid.SelectedIndex = (HomeGroupGrid.Items.Count - 1);
            }
            else
            {
                HomeGroupGrid.SelectedIndex = saveIndex;
            }
        }



        /// <summary>
        /// 类型变化响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RepeaterType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Both an added and a removed item are required, so the first selection, which removes
            // nothing, is not checked.
            if (SitesModel == null || this.DataContext == null || e.AddedItems.Count <= 0 || e.RemovedItems.Count <= 0)
            {
               return;
            }

            UserComboBoxItem newitem = e.AddedItems[0] as UserComboBoxItem;
            RepeaterViewModel thisRepeater = (RepeaterViewModel)this.DataContext;

            bool existMaster = false;
            // Looks for another repeater of the current site, excluded from the comparison through
            // Equals, that already has the master or sub-master device type.
            foreach (var repItem in SitesModel.Sites[SitesModel.CurrentSite].Repeaters)
            {
                if (!repItem.Equals(thisRepeater))
                {
                    if (repItem.DeviceType == emDeviceType.RepeaterMaster || repItem.DeviceType == emDeviceType.RepeaterSubMaster)
                    {
                        existMaster = true;
                        break;
                    }
                }
            }

            // ItemData 1 and 4 are the choices treated as master types. Together with the check
            // above, these branches keep exactly one master or sub-master among the repeaters of
            // the current site. If another repeater holds the role, choosing 1 or 4 is refused.
            // If none holds it, choosing anything else is refused.
            if ((existMaster && (newitem.ItemData == (uint)emDeviceType.RepeaterMaster)) || (existMaster && (newitem.ItemData == (uint)emDeviceType.RepeaterSubMaster)))
            {
                // Before returning, the added entry in the event arguments is overwritten with the
                // previously selected item.
                e.AddedItems[0] = e.RemovedItems[0];
                MessageBox.Show(getResString("OnlyOneMaster","Only one Master!"));
                return;
            }
            else if (!existMaster && (newitem.ItemData != (uint)emDeviceType.RepeaterMaster) && (!existMaster && newitem.ItemData != (uint)emDeviceType.RepeaterSubMaster))
            {
                e.AddedItems[0] = e.RemovedItems[0];
                string tipMsg = getResString("MustReserved","Must reserve 1 Master!");
                tipMsg = tipMsg.Replace("$$", "1");
                tipMsg = tipMsg.Replace("$*$", getResString("Master", "Master"));
                MessageBox.Show(tipMsg);
                return;
            }
            else
            {
                // Once a type change is accepted, the repeater is given at least one home group,
                // seeded with the smallest free group ID and repeater index.
                if (thisRepeater.HomeGroups == null)
                {
                    thisRepeater.HomeGroups = new ObservableCollection<HomeGroupViewModel>();
                }
                if (thisRepeater.HomeGroups.Count <= 0)
                {
                    int groupID = GetHomeGroupID();
                    int repIndex = GetRepeaterIndex();

                    HomeGroupViewModel groupViewModel = new HomeGroupViewModel();
                    groupViewModel.GroupID = groupID;
                    groupViewModel.ReperterIndex = repIndex;

                    thisRepeater.HomeGroups.Add(groupViewModel);
                }
            }

        }

        

        /// <summary>
        /// 无线电ID变化响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadioID_LostFocus(object sender, RoutedEventArgs e)
        {
            if (SitesModel == null || this.DataContext == null)
            {
                return;
            }

            // TextValue holds the last accepted value and is used to restore the text whenever the
            // edit is rejected.
            UserTextBox txtBox = e.Source as UserTextBox;

            if(txtBox.Text == string.Empty)
            {
                txtBox.Text = txtBox.TextValue;
                MessageBox.Show(getResString("NotEmpty","Cannot be empty!"));
                return;
            }

            RepeaterViewModel thisRepeater = (RepeaterViewModel)this.DataContext;
            // Accepted range is 1..65535. Because the value is unsigned, "<= 0" only catches 0.
            // For example, "70000" is rejected.
            uint newValue = uint.Parse(txtBox.Text);
            if (newValue <= 0 || newValue > 65535)
            {
                txtBox.Text = txtBox.TextValue;
                MessageBox.Show(getResString("OutOfRange","Out of range!"));
                return;
            }

            bool existID = false;

            // Radio IDs are compared only against the repeaters of the current site.
            foreach (var item in SitesModel.Sites[SitesModel.CurrentSite].Repeaters)
            {
                if (!item.Equals(thisRepeater))
                {
                    // The match is made on the string form of each RadioID against the raw text.
                    if (item.RadioID.ToString() == txtBox.Text)
                    {
                        existID = true;
                        break;
                    }
                }
            }
            if (existID)
            {
                txtBox.Text = txtBox.TextValue;
                MessageBox.Show(getResString("ValueExist","This value has been exist!"));
                return;
            }
        }


        /// <summary>
        /// 信道名查重
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChannelAlias_LostFocus(object sender, RoutedEventArgs e)
        {
            if (SitesModel == null || this.DataContext == null)
            {
                return;
            }

            UserTextBox txtBox = e.Source as UserTextBox;

            if (txtBox.Text == string.Empty)
            {
                txtBox.Text = txtBox.TextValue;
                MessageBox.Show(getResString("NotEmpty","Cannot be empty!"));
                return;
            }

            RepeaterViewModel thisRepeater = (RepeaterViewModel)this.DataContext;
            
            bool existAlias = false;
            // Unlike radio IDs, aliases must be unique across the repeaters of every site.
            foreach (var site in SitesModel.Sites)
            {
                foreach (var item in site.Repeaters)
                {
                    if (!item.Equals(thisRepeater))
                    {
                        if (item.RpChannel.Alias == txtBox.Text)
                        {
                            existAlias = true;
                            // This break leaves only the inner loop. The flag stays set, so the
                            // outer loop's remaining sites do not change the result.
                            break;
                        }
                    }
                }
            }
            if (existAlias)
            {
                txtBox.Text = txtBox.TextValue;
                MessageBox.Show(getResString("ValueExist","This value has been exist!"));
                return;
            }
        }

        /// <summary>
        /// Returns true as soon as a repeater other than curRepeater, in any site, has the given
        /// alias. Here the exclusion is by reference (!=), not Equals.
        /// </summary>
        private bool CheckCurrentSiteChannelNameIsSanme(RepeaterViewModel curRepeater, string channelName, SitesViewModel SitesViews)
        {
            foreach (var site in SitesViews.Sites)
            {
                foreach (var repeater in site.Repeaters)
                {
                    if (repeater != curRepeater)
                    {
                        if (repeater.RpChannel.Alias == channelName)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 多站复制时，信道名冲突，提供一个新的信道名称
        /// </summary>
        /// <param name="SitesViews"></param>
        /// <returns></returns>
        private string GetMultiNewChannelAlias(SitesViewModel SitesViews)
        {
            // Collects every alias from all sites, then tries "CH X1", "CH X2" and so on,
            // returning the first one not taken. For example, if CH X1 and CH X2 exist, it returns
            // "CH X3".
            List<string> aliaseList = new List<string>();
            foreach (var site in SitesViews.Sites)
            {
                foreach (var repeater in site.Repeaters)
                {
                    aliaseList.Add(repeater.RpChannel.Alias);
                }
            }

            int i = 1;
            string alias = "CH X" + i;
            while (aliaseList.Contains(alias))
            {
                i++;
                alias = "CH X" + i;
            }
            return alias;
        }

        /// <summary>
        /// 初始化本机转发组的序号编辑框下拉列表
        /// </summary>
        /// <param name="thisRepeater"></param>
        private void InitRepeaterIndex(RepeaterViewModel thisRepeater)
        {
            if (thisRepeater == null || HomeGroupGrid.SelectedItem == null)
            {
                return;
            }

            HomeGroupViewModel selectedHG = HomeGroupGrid.SelectedItem as HomeGroupViewModel;

            // Counts how many of this repeater's home groups use each index. The selected row is
            // left out so that its own current index stays selectable.
            int [] indexUseCounts = new int[MaxRepeaterIndex];

            foreach (var hg in thisRepeater.HomeGroups)
            {
                if (selectedHG == null || !hg.Equals(selectedHG))
                {
                    // Each ReperterIndex must be in 1..MaxRepeaterIndex to fall inside the array.
                    indexUseCounts[hg.ReperterIndex - 1]++; //转发序号已经被组选中的统计次数++
                }
            }

            int siteIndex = SitesModel.CurrentSite;
            SiteViewMode currenSite =  SitesModel.Sites[siteIndex]; 

            // Visibility is first set by position: items below the site's RepeaterChannelVoiceNum
            // are shown and the rest hidden. For example, with a count of 2 only the first two are
            // visible. This also undoes hiding left over from an earlier call.
            for (int j = 0; j < selectedHG.ReIndexItems.Count; j++)
            {
                if (j < currenSite.RepeaterChannelVoiceNum)
                {
                    selectedHG.ReIndexItems[j].ElementVisible = true;
                }
                else
                {
                    selectedHG.ReIndexItems[j].ElementVisible = false;
                }
            }

            //处理下拉隐藏问题
            HomeItemsVisible homeItem = null;
            // Indexes already used by MaxHomeGroups other rows are then hidden as well.
            // FindHomeItem looks up the item by its value, i + 1.
            for (int i = 0; i < indexUseCounts.Length; i++)
            {
                if (indexUseCounts[i] >= MaxHomeGroups)//满了
                {
                    homeItem = selectedHG.FindHomeItem(selectedHG.ReIndexItems, i + 1);
                    if (homeItem != null)
                    {
                        homeItem.ElementVisible = false;
                    }
                }
            }
        }


        /// <summary>
        /// 初始化本机转发组的组号编辑框下拉列表
        /// </summary>
        /// <param name="thisRepeater"></param>
        private void InitGroupID(RepeaterViewModel thisRepeater)
        {
            if (thisRepeater == null || HomeGroupGrid.SelectedItem == null)
            {
                return;
            }

            HomeGroupViewModel selectedHG = HomeGroupGrid.SelectedItem as HomeGroupViewModel;

            // Starts by showing every group ID, then hides each ID held by another row, so a group
            // ID can appear at most once per repeater.
            foreach (var childItem in selectedHG.ReGroupIDItems)
            {
                childItem.ElementVisible = true;
            }

            HomeItemsVisible homeItem = null;

            foreach (var hg in thisRepeater.HomeGroups)
            {
                if (!hg.Equals(selectedHG))
                {
                    homeItem = selectedHG.FindHomeItem(selectedHG.ReGroupIDItems, hg.GroupID);

                    if (homeItem != null)
                    {
                        homeItem.ElementVisible = false;//搜索选择
                    }
                }
            }

        }

 /// <summary>
        /// 改变DataGrid中当前组
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HomeGroupGrid_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            if (SitesModel == null || this.DataContext == null)
            {
                return;
            }

            RepeaterViewModel thisRepeater = (RepeaterViewModel)this.DataContext;

            // Refreshes both dropdowns for the newly selected row. The index list is built before
            // the group-ID list.
            InitRepeaterIndex(thisRepeater);
            InitGroupID(thisRepeater);
        }

        /// <summary>
        /// 获取当前最小未占用有效的转发序号
        /// </summary>
        /// <returns></returns>
        private int GetRepeaterIndex()
        {
            if (this.DataContext == null)
            {
                return -1;
            }

            RepeaterViewModel thisRepeater = (RepeaterViewModel)this.DataContext;
            if (thisRepeater.HomeGroups == null)
            {
                return 1;
            }

            // Returns the lowest index whose use count is below MaxHomeGroups and that does not
            // exceed CapacityInSite. For example, with CapacityInSite 2 and index 1 used 240
            // times, it returns 2; if index 2 is also full, it returns -1.
            int[] indexUseCounts = new int[MaxRepeaterIndex];

            foreach (var hg in thisRepeater.HomeGroups)
            {
                indexUseCounts[hg.ReperterIndex - 1]++; //转发序号的统计次数++
            }

            for (int i = 0; i < indexUseCounts.Length; i++)
            {
                if ((indexUseCounts[i] < MaxHomeGroups) && (i + 1 <= thisRepeater.CapacityInSite))//最大值不能小于 本机子数量
                {
                    return i + 1;
                }
            }

            return -1;

         }

        /// <summary>
        /// 获取当前最小未占用的组号
        /// </summary>
        /// <returns></returns>
        private int GetHomeGroupID()
        {
            if (this.DataContext == null)
            {
                return -1;
            }

            RepeaterViewModel thisRepeater = (RepeaterViewModel)this.DataContext;
            if (thisRepeater.HomeGroups == null)
            {
                return 1;
            }

            bool existItem = false;
            int i = 1;
            // Linear search from 1 for the first ID no row uses. For example, rows holding 1, 2
            // and 4 give 3. If all 240 are used, the loop ends with i = 241 and the method returns
            // -1.
            for (; i <= MaxHomeGroups; i++)
            {
                existItem = false;

                foreach (var hg in thisRepeater.HomeGroups)
                {
                    if (hg.GroupID == i)
                    {
                        existItem = true;
                        break;
                    }
                }

                if (!existItem)
                {
                    break;
                }
            }

            if (i <= MaxHomeGroups)
            {
                return i;
            }
            else
            {
                return -1;
            }
        }



        /// <summary>
        /// 本机子容量设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CapacitySite_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 转发序号下拉框展开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IndexColumn_DropDownOpened(object sender, EventArgs e)
        {
            // Rebuilds visibility right before the list is shown, so it reflects edits made since
            // the row was selected.
            if (HomeGroupGrid.SelectedItem == null || this.DataContext == null)
            {
                return;
            }

            RepeaterViewModel thisRepeater = (RepeaterViewModel)this.DataContext;

            if (thisRepeater.HomeGroups == null)
            {
                return;
            }

            InitRepeaterIndex(thisRepeater);
        }

        /// <summary>
        /// 组号下拉框展开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GroupIDColumn_DropDownOpened(object sender, EventArgs e)
        {
            if (HomeGroupGrid.SelectedItem == null)
            {
                return;
            }

            // Unlike the index handler, this one does not check for a null DataContext before
            // casting.
            RepeaterViewModel thisRepeater = (RepeaterViewModel)this.DataContext;

            if (thisRepeater.HomeGroups == null)
            {
                return;
            }

            InitGroupID(thisRepeater);

        }

        private string getResString(string Key, string defaultMsg)
        {
            string resMsg = defaultMsg;
            try
            {
                // FindResource throws when the key is missing; a non-string resource fails the
                // cast. In both cases the caller's default text is returned.
                resMsg = (string)Application.Current.FindResource(Key);
            }
            catch
            {
                resMsg = defaultMsg;
            }

            return resMsg;
        }

        private void IndexColumn_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetSelectChange(sender, e);
        }

        private void GroupIDColumn_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetSelectChange(sender, e);
        }

        /// <summary>
        /// 转发序号和组号的变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetSelectChange(object sender, SelectionChangedEventArgs e)
        {
            // Acts only when the new selection is a hidden item. Setting SelectedItem below raises
            // this event again with a visible item, and that call returns at the visibility check.
            if (e.RemovedItems.Count <= 0  || e.AddedItems.Count <= 0 || sender == null)
            {
                return;
            }

            HomeItemsVisible addedItem = e.AddedItems[0] as HomeItemsVisible;
            if (addedItem.ElementVisible)
            {
                return;
            }

            HomeItemsVisible removedItem = e.RemovedItems[0] as HomeItemsVisible;

            ComboBox comboBox = sender as ComboBox;

            // Both neighbours start as the removed item, so if no visible item exists on that
            // side, the selection goes back to the previous value.
            HomeItemsVisible preItem = removedItem;
            HomeItemsVisible nextItem = removedItem; 
            HomeItemsVisible curItem = null;
            bool find = false;
            // One pass over the items in order. preItem ends as the last visible item before the
            // removed one, and nextItem as the first visible item after it.
            for (int i = 0; i < comboBox.Items.Count; i++ )
            {
                curItem = comboBox.Items[i] as HomeItemsVisible;
                if (curItem.ElementVisible)
                {
                    if (find)//处理下一个选项
                    {
                        nextItem = comboBox.Items[i] as HomeItemsVisible;
                        break;
                    }

                    if (curItem.Equals(removedItem))//被除去的选项查找
                    {
                        find = true;//找到
                    }
                    else
                    {
                        preItem = comboBox.Items[i] as HomeItemsVisible;//刚余过的正常选项
                    }
                    
                }
            }

            // Moves in the direction the user went. For example, with 1, 3 and 5 visible and 3
            // selected, landing on hidden 4 selects 5, and landing on hidden 2 selects 1.
            if (addedItem.ElementID > removedItem.ElementID)
            {
                comboBox.SelectedItem = nextItem;
                return;
            }
            if (addedItem.ElementID < removedItem.ElementID)
            {
                comboBox.SelectedItem = preItem;
                return;
            }


        }

        /// <summary>
        /// 接收频率失去焦点，与发射频率比较
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RxFreqBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (e.Source == null)
            {
                return;
            }

            // GetMemValue converts the typed text to the stored value, which is compared exactly
            // with Tx's committed TextValue. On a match, the Rx text is redrawn from its own last
            // accepted value.
            double recvFreq = RxFreqBox.GetMemValue((e.Source as TextBox).Text);
            if (recvFreq == TxFreqBox.TextValue)
            {
                (e.Source as TextBox).Text = RxFreqBox.GetDisplay((e.Source as FreqTextBox).TextValue);
                MessageBox.Show(getResString("FreqCannotSame","The Rx freq and the Tx freq cannot be the same!"));
                return;
            }
 
        }

        private void TxFreqBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (e.Source == null)
            {
                return;
            }

            // Mirrors the Rx check: the typed Tx value is compared with Rx's committed value, and
            // on a match the Tx box reverts to its own previous value.
            double tFreq = TxFreqBox.GetMemValue((e.Source as TextBox).Text);
            if (tFreq == RxFreqBox.TextValue)
            {
                (e.Source as TextBox).Text = TxFreqBox.GetDisplay((e.Source as FreqTextBox).TextValue);
                MessageBox.Show(getResString("FreqCannotSame","The Rx freq and the Tx freq cannot be the same!"));
                return;
            }
        }



    }

}
