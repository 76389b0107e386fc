/*
 * Builds a settings panel for a set of sites with two tables: editable adjacent-site slots for
 * each site, and a matrix showing which sites carry each home group. The constructor copies each
 * site's eight adjacent-site IDs from SiteComm into the shared AdjMemberData list and hides grid
 * columns for sites beyond the current count. It then derives the group matrix from the first
 * repeater of each site. Eight SelectionChanged handlers, one per adjacency slot, check a newly
 * chosen value against the row's other slots through FindSameAdjacentSiteVale. They then either
 * roll the slot back to its earlier choice or write the value through to SiteComm. Row positions
 * in AdjMemberData and Sites must stay aligned, since the handlers use one index for both.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections;
using System.Linq.Expressions;
using System.Windows.Threading;

namespace PelveTro
{
    /// <summary>
    /// Interaction logic for SystemSetting.xaml
    /// </summary>
    public partial class SystemSetting : UserControl
    {

        /// <summary>
        /// Model passed in by the caller. Its AdjMemberData list is rebuilt by the constructor, and
        /// its Sites entries receive every adjacency choice the handlers accept.
        /// </summary>
        SitesViewModel SitesModels;
        /// <summary>
        /// Rows of the group matrix grid, one per distinct group ID. The constructor clears and
        /// refills it, then uses it as that grid's DataContext.
        /// </summary>
        public ObservableCollection<HomeGroupListViewModel> HomeGrouoListView { get; set; } = new ObservableCollection<HomeGroupListViewModel>();

        /// <summary>
        /// Order matters here. InitializeComponent must run first so the two grids and CapacitySite
        /// exist before their columns and DataContexts are touched. The adjacency rows are also
        /// built before the grid is bound to them.
        /// </summary>
        public SystemSetting(SitesViewModel siVMs)
        {   
            InitializeComponent();    
            SitesModels = siVMs;
            // Drops rows left from an earlier build so AdjMemberData holds exactly one row per
            // site, in Sites order. The handlers rely on row i here matching Sites[i].
            this.SitesModels.AdjMemberData.Clear();
            foreach (SiteViewMode item in SitesModels.Sites)
            {
                // Copies the eight stored adjacency IDs into an editable row. Edits land in this
                // copy first and reach SiteComm only when a handler accepts them.
                AdjacentViewModel parameter = new AdjacentViewModel();
                parameter.ValueAdjacent1 = item.SiteComm.AdjacentSite1ID;
                parameter.ValueAdjacent2 = item.SiteComm.AdjacentSite2ID;
                parameter.ValueAdjacent3 = item.SiteComm.AdjacentSite3ID;
                parameter.ValueAdjacent4 = item.SiteComm.AdjacentSite4ID;
                parameter.ValueAdjacent5 = item.SiteComm.AdjacentSite5ID;
                parameter.ValueAdjacent6 = item.SiteComm.AdjacentSite6ID;
                parameter.ValueAdjacent7 = item.SiteComm.AdjacentSite7ID;
                parameter.ValueAdjacent8 = item.SiteComm.AdjacentSite8ID;
                // The row keeps the site's ID here, but the handlers find the site by the row's
                // position in the list, not by this value.
                parameter.SiteIdIndex = item.SiteID;
                this.SitesModels.AdjMemberData.Add(parameter);
            }    

            // Columns beyond the site count are hidden. With a count of n, AdjacentSietDataGrid
            // hides columns n+1 to 8 and GrouplistDataGrid hides columns n+1 to 16. Example: 3
            // sites hide adjacency columns 4 to 8 and group columns 4 to 16, leaving columns 0 to
            // 3 visible in each grid.
            int siteCount = SitesModels.Sites.Count();
            // No case matches a count of 0 or above 16, so then nothing is hidden. Columns are
            // only ever hidden here, never shown again.
            switch (siteCount)
            {            
                // One site: only columns 0 and 1 stay visible in both grids.
                case 1:
                    {  
                        this.AdjacentSietDataGrid.Columns[2].Visibility = Visibility.Hidden;
                        this.AdjacentSietDataGrid.Columns[3].Visibility = Visibility.Hidden;
                        this.AdjacentSietDataGrid.Columns[4].Visibility = Visibility.Hidden;
                        this.AdjacentSietDataGrid.Columns[5].Visibility = Visibility.Hidden;
                        this.AdjacentSietDataGrid.Columns[6].Visibility = Visibility.Hidden;
                        this.AdjacentSietDataGrid.Columns[7].Visibility = Visibility.Hidden;
                        this.AdjacentSietDataGrid.Columns[8].Visibility = Visibility.Hidden;

                        this.GrouplistDataGrid.Columns[2].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[3].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[4].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[5].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[6].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[7].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[8].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[9].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[10].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[11].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[12].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[13].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[14].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[15].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[16].Visibility = Visibility.Hidden;
                        break;
                    }
                // Two sites: columns 0 to 2 stay visible in both grids.
                case 2:
                    {
                        this.AdjacentSietDataGrid.Columns[3].Visibility = Visibility.Hidden;
                        this.AdjacentSietDataGrid.Columns[4].Visibility = Visibility.Hidden;
                        this.AdjacentSietDataGrid.Columns[5].Visibility = Visibility.Hidden;
                        this.AdjacentSietDataGrid.Columns[6].Visibility = Visibility.Hidden;
                        this.AdjacentSietDataGrid.Columns[7].Visibility = Visibility.Hidden;
                        this.AdjacentSietDataGrid.Columns[8].Visibility = Visibility.Hidden;


                        this.GrouplistDataGrid.Columns[3].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[4].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[5].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[6].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[7].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[8].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[9].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[10].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[11].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[12].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[13].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[14].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[15].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[16].Visibility = Visibility.Hidden;
                        break;
                    }
                case 3:
                    {
                        this.AdjacentSietDataGrid.Columns[4].Visibility = Visibility.Hidden;
                        this.AdjacentSietDataGrid.Columns[5].Visibility = Visibility.Hidden;
                        this.AdjacentSietDataGrid.Columns[6].Visibility = Visibility.Hidden;
                        this.AdjacentSietDataGrid.Columns[7].Visibility = Visibility.Hidden;
                        this.AdjacentSietDataGrid.Columns[8].Visibility = Visibility.Hidden;


                        this.GrouplistDataGrid.Columns[4].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[5].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[6].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[7].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[8].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[9].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[10].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[11].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[12].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[13].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[14].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[15].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[16].Visibility = Visibility.Hidden;
                        break;
                    }
                case 4:
                    {
                        this.AdjacentSietDataGrid.Columns[5].Visibility = Visibility.Hidden;
                        this.AdjacentSietDataGrid.Columns[6].Visibility = Visibility.Hidden;
                        this.AdjacentSietDataGrid.Columns[7].Visibility = Visibility.Hidden;
                        this.AdjacentSietDataGrid.Columns[8].Visibility = Visibility.Hidden;

                        this.GrouplistDataGrid.Columns[5].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[6].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[7].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[8].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[9].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[10].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[11].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[12].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[13].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[14].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[15].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[16].Visibility = Visibility.Hidden;
                        break;
                    }
                case 5:
                    {
                        this.AdjacentSietDataGrid.Columns[6].Visibility = Visibility.Hidden;
                        this.AdjacentSietDataGrid.Columns[7].Visibility = Visibility.Hidden;
                        this.AdjacentSietDataGrid.Columns[8].Visibility = Visibility.Hidden;


                        this.GrouplistDataGrid.Columns[6].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[7].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[8].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[9].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[10].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[11].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[12].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[13].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[14].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[15].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[16].Visibility = Visibility.Hidden;
                        break;
                    }
                case 6:
                    {
                        this.AdjacentSietDataGrid.Columns[7].Visibility = Visibility.Hidden;
                        this.AdjacentSietDataGrid.Columns[8].Visibility = Visibility.Hidden;


                        this.GrouplistDataGrid.Columns[7].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[8].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[9].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[10].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[11].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[12].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[13].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[14].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[15].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[16].Visibility = Visibility.Hidden;
                        break;
                    }
                // Seven sites: only the last adjacency column is hidden, together with group
                // columns 8 to 16.
                case 7:
                    {
                        this.AdjacentSietDataGrid.Columns[8].Visibility = Visibility.Hidden;

                        this.GrouplistDataGrid.Columns[8].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[9].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[10].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[11].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[12].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[13].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[14].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[15].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[16].Visibility = Visibility.Hidden;
                        break;
                    }
                // From eight sites on, every adjacency column stays visible, because hiding in
                // that grid stops at column 8. Only group columns are trimmed.
                case 8:
                    {
                        this.GrouplistDataGrid.Columns[9].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[10].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[11].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[12].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[13].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[14].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[15].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[16].Visibility = Visibility.Hidden;
                        break;
                    }
                case 9:
                    {
                        this.GrouplistDataGrid.Columns[10].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[11].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[12].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[13].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[14].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[15].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[16].Visibility = Visibility.Hidden;
                        break;
                    }
                case 10:
                    {
                        this.GrouplistDataGrid.Columns[11].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[12].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[13].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[14].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[15].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[16].Visibility = Visibility.Hidden;
                        break;
                    }
                case 11:
                    {
                        this.GrouplistDataGrid.Columns[12].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[13].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[14].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[15].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[16].Visibility = Visibility.Hidden;
                        break;
                    }
                case 12:
                    {
                        this.GrouplistDataGrid.Columns[13].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[14].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[15].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[16].Visibility = Visibility.Hidden;
                        break;
                    }
                case 13:
                    {
                        this.GrouplistDataGrid.Columns[14].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[15].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[16].Visibility = Visibility.Hidden;
                        break;
                    }
                case 14:
                    {
                        this.GrouplistDataGrid.Columns[15].Visibility = Visibility.Hidden;
                        this.GrouplistDataGrid.Columns[16].Visibility = Visibility.Hidden;
                        break;
                    }
                case 15:
                    {
                        this.GrouplistDataGrid.Columns[16].Visibility = Visibility.Hidden;
                        break;
                    }
                // Sixteen sites fill every group column, so nothing is hidden.
                case 16:
                    {
                        break;
                    }
            }
            // CapacitySite shows the site count through its own small settings object rather than
            // through SitesModels.
            var siteCountSetting = new OnlySeeSetting();
            // Counts Sites again, which gives the same value as siteCount above.
            siteCountSetting.CurrentSiteCount = SitesModels.Sites.Count();
            CapacitySite.DataContext = siteCountSetting;
            // Bound only after the rows were built above, so the grid shows one row per site.
            AdjacentSietDataGrid.DataContext = SitesModels.AdjMemberData;



            // Maps a row number (0, 1, 2, ...) to the group ID shown on that row. Rows are
            // numbered in the order group IDs are first met while walking sites and their group
            // lists.
            Dictionary<int, int> groupIdByRow = new Dictionary<int, int>();

            // siteGroupRows[site, row] is 1 when that site carries the group on that row. The array
            // allows 16 sites and 240 distinct groups; more of either throws
            // IndexOutOfRangeException. Example: if site 0 has groups 5 and 7 and site 1 has 7 and
            // 9, the rows are 5, 7, 9, and row 1 (group 7) is marked for both sites.
            int[,] siteGroupRows = new int[16, 240];
            // Next free row number. After the loop it equals groupIdByRow.Count.
            int groupRowCount = 0;
            // siteIndex is the site's position in Sites, not its SiteID.
            int siteIndex = 0;
            // Walks sites in list order. Site position i therefore fills the flag Site(i+1)Enable
            // in every matrix row.
            foreach (SiteViewMode item in SitesModels.Sites)
            {
                // Only the first repeater of each site is read, so each site needs at least one
                // repeater. Groups held only on later repeaters do not appear in the matrix.
                foreach(var homeGroup  in item.Repeaters[0].HomeGroups)
                {

                    // ContainsValue scans all entries. A group ID already seen on an earlier site,
                    // or earlier in this list, reuses its row instead of adding a second one.
                    if (!groupIdByRow.ContainsValue(homeGroup.GroupID))
                    {
                        // A new group takes the next free row and marks the current site on it.
                        groupIdByRow.Add(groupRowCount, homeGroup.GroupID);
                        siteGroupRows[siteIndex, groupRowCount] = 1;
                        groupRowCount++;
                    }
                    else
                    {
                        // ContainsValue has just confirmed the ID is present, so the key found
                        // here is its real row and not the empty default of FirstOrDefault.
                        int nIndex=groupIdByRow.FirstOrDefault(q => q.Value == homeGroup.GroupID).Key;
                        siteGroupRows[siteIndex, nIndex] = 1;
                    }
                }
                siteIndex++;
            }

            // Clears earlier rows so each build yields exactly one view row per distinct group.
            HomeGrouoListView.Clear();
            // One view row per distinct group, in first-seen order.
            for (int t = 0; t< groupIdByRow.Count; t++)
            {
                // The initial value is always replaced: keys were added as 0 to Count-1 without
                // gaps, so TryGetValue always finds row t.
                int groupID = 1;
                groupIdByRow.TryGetValue(t, out groupID);
                HomeGroupListViewModel newitem = new HomeGroupListViewModel();
                // Receives the group ID for row t.
                newitem.HomeGroupListSiteID = groupID;
                // Each flag is true where the matrix cell was set to 1 above. Sites beyond the
                // actual count were never marked, so their flags stay false. Example: with the
                // rows 5, 7, 9 from the earlier example, row 1 gets Site1Enable and Site2Enable
                // true and all other flags false.
                newitem.HomeGroupListSite1Enable = Convert.ToBoolean(siteGroupRows[0, t]);
                newitem.HomeGroupListSite2Enable = Convert.ToBoolean(siteGroupRows[1, t]);
                newitem.HomeGroupListSite3Enable = Convert.ToBoolean(siteGroupRows[2, t]);
                newitem.HomeGroupListSite4Enable = Convert.ToBoolean(siteGroupRows[3, t]);
                newitem.HomeGroupListSite5Enable = Convert.ToBoolean(siteGroupRows[4, t]);
                newitem.HomeGroupListSite6Enable = Convert.ToBoolean(siteGroupRows[5, t]);
                newitem.HomeGroupListSite7Enable = Convert.ToBoolean(siteGroupRows[6, t]);
                newitem.HomeGroupListSite8Enable = Convert.ToBoolean(siteGroupRows[7, t]);
                newitem.HomeGroupListSite9Enable = Convert.ToBoolean(siteGroupRows[8, t]);
                newitem.HomeGroupListSite10Enable = Convert.ToBoolean(siteGroupRows[9, t]);
                newitem.HomeGroupListSite11Enable = Convert.ToBoolean(siteGroupRows[10, t]);
                newitem.HomeGroupListSite12Enable = Convert.ToBoolean(siteGroupRows[11, t]);
                newitem.HomeGroupListSite13Enable = Convert.ToBoolean(siteGroupRows[12, t]);
                newitem.HomeGroupListSite14Enable = Convert.ToBoolean(siteGroupRows[13, t]);
                newitem.HomeGroupListSite15Enable = Convert.ToBoolean(siteGroupRows[14, t]);
                newitem.HomeGroupListSite16Enable = Convert.ToBoolean(siteGroupRows[15, t]);

                HomeGrouoListView.Add(newitem);
            }

            // Bound last, once all group rows are in place.
            GrouplistDataGrid.DataContext = HomeGrouoListView;
        }



        /// <summary>
        /// Runs when the slot 1 selector changes in the adjacency grid. It reads the new value from
        /// the selected row's model. If another slot in that row already holds that value, it
        /// restores the previous choice; otherwise it stores the value in SiteComm.AdjacentSite1ID
        /// of the site at the same index. The handlers for slots 2 to 8 below follow the same
        /// steps.
        /// </summary>
        private void Adj1IndexColumn_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Acts only on a change from one item to another. A first selection, such as when a
            // selector is filled, has no removed item, so it is skipped and nothing is written to
            // SiteComm.
            if ((e.RemovedItems.Count > 0) && (e.AddedItems.Count > 0) && (sender != null))
            {
                // The removed item carries the previous choice as text, which is used to roll the
                // slot back.
                SiteTitemsVisiable item = (e.RemovedItems[0] as SiteTitemsVisiable);
                // The grid's selected row is the index into both AdjMemberData and Sites, which
                // the constructor built in the same order. A value of -1 means no row is selected.
                int tSelectRow = AdjacentSietDataGrid.SelectedIndex;
                if (tSelectRow > -1)
                {
                    // The row model's slot is treated as already holding the newly picked value.
                    int newValue = SitesModels.AdjMemberData[tSelectRow].ValueAdjacent1;
                    // Zero is exempt from the duplicate rule, so several slots may be None at
                    // once. Example: row slots 4, 2, 0, ... and slot 1 changed to 2. Slot 2
                    // already holds 2, so the check is true and slot 1 is put back.
                    if (FindSameAdjacentSiteVale(newValue, 1, tSelectRow) && newValue != 0)
                    {
                        String previousText = item.ItemText;
                        // The text None maps back to 0. Any other previous text is parsed as a
                        // numeric ID, and Convert.ToInt32 throws FormatException if the text is
                        // not a number.
                        if (previousText == "None")
                        {
                            // A rolled-back value is written only to the row model. SiteComm is
                            // never touched on this path, so it keeps the value it had before the
                            // rejected choice.
                            SitesModels.AdjMemberData[tSelectRow].ValueAdjacent1 = 0;
                        }
                        else
                        {
                            SitesModels.AdjMemberData[tSelectRow].ValueAdjacent1 = Convert.ToInt32(previousText);
                        }
                    }
                    else
                    {
                        // An accepted value is written straight through to the stored settings of
                        // the site at the same position.
                        SitesModels.Sites[tSelectRow].SiteComm.AdjacentSite1ID = newValue;
                    }
                }
            }
        }

        /// <summary>
        /// Slot 2 version of the slot 1 handler: the same guard, a duplicate check with index 2,
        /// then either a rollback to the removed item's text or a write to AdjacentSite2ID.
        /// </summary>
        private void Adj2IndexColumn_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((e.RemovedItems.Count > 0) && (e.AddedItems.Count > 0) && (sender != null))
            {
                SiteTitemsVisiable item = (e.RemovedItems[0] as SiteTitemsVisiable);
                int tSelectRow = AdjacentSietDataGrid.SelectedIndex;
                if (tSelectRow > -1)
                {
                    int newValue = SitesModels.AdjMemberData[tSelectRow].ValueAdjacent2;
                    // Passing 2 makes FindSameAdjacentSiteVale skip list position 1, which holds
                    // this slot's own freshly changed value. Without that skip, every non-zero
                    // choice would match itself and be rejected.
                    if (FindSameAdjacentSiteVale(newValue, 2, tSelectRow) && newValue != 0)
                    {
                        // The rollback again uses the previous item's text; None is the only
                        // non-numeric text handled.
                        String previousText = item.ItemText;
                        if (previousText == "None")
                        {
                            SitesModels.AdjMemberData[tSelectRow].ValueAdjacent2 = 0;
                        }
                        else
                        {
                            SitesModels.AdjMemberData[tSelectRow].ValueAdjacent2 = Convert.ToInt32(previousText);
                        }
                    }
                    else
                    {
                        SitesModels.Sites[tSelectRow].SiteComm.AdjacentSite2ID = newValue;
                    }
                }
            }
        }

        /// <summary>
        /// Slot 3 version of the same handler. Accepted values go to AdjacentSite3ID.
        /// </summary>
        private void Adj3IndexColumn_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((e.RemovedItems.Count > 0) && (e.AddedItems.Count > 0) && (sender != null))
            {
                SiteTitemsVisiable item = (e.RemovedItems[0] as SiteTitemsVisiable);
                // Assumes the edited cell lies on the grid's selected row, since this index picks
                // both the row model and the site that are checked and updated.
                int tSelectRow = AdjacentSietDataGrid.SelectedIndex;
                if (tSelectRow > -1)
                {
                    int newValue = SitesModels.AdjMemberData[tSelectRow].ValueAdjacent3;
                    if (FindSameAdjacentSiteVale(newValue, 3, tSelectRow) && newValue != 0)
                    {
                        String previousText = item.ItemText;
                        if (previousText == "None")
                        {
                            SitesModels.AdjMemberData[tSelectRow].ValueAdjacent3 = 0;
                        }
                        else
                        {
                            SitesModels.AdjMemberData[tSelectRow].ValueAdjacent3 = Convert.ToInt32(previousText);
                        }
                    }
                    else
                    {
                        SitesModels.Sites[tSelectRow].SiteComm.AdjacentSite3ID = newValue;
                    }
                }
            }
        }

        /// <summary>
        /// Slot 4 version of the same handler. Accepted values go to AdjacentSite4ID.
        /// </summary>
        private void Adj4IndexColumn_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((e.RemovedItems.Count > 0) && (e.AddedItems.Count > 0) && (sender != null))
            {
                SiteTitemsVisiable item = (e.RemovedItems[0] as SiteTitemsVisiable);
                int tSelectRow = AdjacentSietDataGrid.SelectedIndex;
                if (tSelectRow > -1)
                {
                    int newValue = SitesModels.AdjMemberData[tSelectRow].ValueAdjacent4;
                    // Example: slot 4 is changed to 6 while slot 7 holds 6. The check is true, so
                    // slot 4 returns to its previous choice.
                    if (FindSameAdjacentSiteVale(newValue, 4, tSelectRow) && newValue != 0)
                    {
                        String previousText = item.ItemText;
                        if (previousText == "None")
                        {
                            SitesModels.AdjMemberData[tSelectRow].ValueAdjacent4 = 0;
                        }
                        else
                        {
                            SitesModels.AdjMemberData[tSelectRow].ValueAdjacent4 = Convert.ToInt32(previousText);
                        }
                    }
                    else
                    {
                        SitesModels.Sites[tSelectRow].SiteComm.AdjacentSite4ID = newValue;
                    }
                }
            }
        }

        /// <summary>
        /// Slot 5 version of the same handler. Accepted values go to AdjacentSite5ID.
        /// </summary>
        private void Adj5IndexColumn_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((e.RemovedItems.Count > 0) && (e.AddedItems.Count > 0) && (sender != null))
            {
                SiteTitemsVisiable item = (e.RemovedItems[0] as SiteTitemsVisiable);
                int tSelectRow = AdjacentSietDataGrid.SelectedIndex;
                if (tSelectRow > -1)
                {
                    int newValue = SitesModels.AdjMemberData[tSelectRow].ValueAdjacent5;
                    if (FindSameAdjacentSiteVale(newValue, 5, tSelectRow) && newValue != 0)
                    {
                        String previousText = item.ItemText;
                        if (previousText == "None")
                        {
                            SitesModels.AdjMemberData[tSelectRow].ValueAdjacent5 = 0;
                        }
                        else
                        {
                            SitesModels.AdjMemberData[tSelectRow].ValueAdjacent5 = Convert.ToInt32(previousText);
                        }
                    }
                    else
                    {
                        // Only this branch changes SiteComm. A rejected choice leaves
                        // AdjacentSite5ID as it was.
                        SitesModels.Sites[tSelectRow].SiteComm.AdjacentSite5ID = newValue;
                    }
                }
            }
        }

        /// <summary>
        /// Slot 6 version of the same handler. Accepted values go to AdjacentSite6ID.
        /// </summary>
        private void Adj6IndexColumn_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((e.RemovedItems.Count > 0) && (e.AddedItems.Count > 0) && (sender != null))
            {
                SiteTitemsVisiable item = (e.RemovedItems[0] as SiteTitemsVisiable);
                int tSelectRow = AdjacentSietDataGrid.SelectedIndex;
                if (tSelectRow > -1)
                {
                    int newValue = SitesModels.AdjMemberData[tSelectRow].ValueAdjacent6;
                    if (FindSameAdjacentSiteVale(newValue, 6, tSelectRow) && newValue != 0)
                    {
                        String previousText = item.ItemText;
                        if (previousText == "None")
                        {
                            SitesModels.AdjMemberData[tSelectRow].ValueAdjacent6 = 0;
                        }
                        else
                        {
                            SitesModels.AdjMemberData[tSelectRow].ValueAdjacent6 = Convert.ToInt32(previousText);
                        }
                    }
                    else
                    {
                        SitesModels.Sites[tSelectRow].SiteComm.AdjacentSite6ID = newValue;
                    }
                }
            }
        }

        /// <summary>
        /// Slot 7 version of the same handler. Accepted values go to AdjacentSite7ID.
        /// </summary>
        private void Adj7IndexColumn_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((e.RemovedItems.Count > 0) && (e.AddedItems.Count > 0) && (sender != null))
            {
                SiteTitemsVisiable item = (e.RemovedItems[0] as SiteTitemsVisiable);
                int tSelectRow = AdjacentSietDataGrid.SelectedIndex;
                if (tSelectRow > -1)
                {
                    int newValue = SitesModels.AdjMemberData[tSelectRow].ValueAdjacent7;
                    if (FindSameAdjacentSiteVale(newValue, 7, tSelectRow) && newValue != 0)
                    {
                        String previousText = item.ItemText;
                        if (previousText == "None")
                        {
                            SitesModels.AdjMemberData[tSelectRow].ValueAdjacent7 = 0;
                        }
                        else
                        {
                            SitesModels.AdjMemberData[tSelectRow].ValueAdjacent7 = Convert.ToInt32(previousText);
                        }
                    }
                    else
                    {
                        SitesModels.Sites[tSelectRow].SiteComm.AdjacentSite7ID = newValue;
                    }
                }
            }
        }

        /// <summary>
        /// Slot 8 version of the same handler. Index 8 makes the check skip list position 7, and
        /// accepted values go to AdjacentSite8ID.
        /// </summary>
        private void Adj8IndexColumn_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((e.RemovedItems.Count > 0) && (e.AddedItems.Count > 0) && (sender != null))
            {
                SiteTitemsVisiable item = (e.RemovedItems[0] as SiteTitemsVisiable);
                int tSelectRow = AdjacentSietDataGrid.SelectedIndex;
                if (tSelectRow > -1)
                {
                    int newValue = SitesModels.AdjMemberData[tSelectRow].ValueAdjacent8;
                    if (FindSameAdjacentSiteVale(newValue, 8, tSelectRow) && newValue != 0)
                    {
                        String previousText = item.ItemText;
                        if (previousText == "None")
                        {
                            SitesModels.AdjMemberData[tSelectRow].ValueAdjacent8 = 0;
                        }
                        else
                        {
                            SitesModels.AdjMemberData[tSelectRow].ValueAdjacent8 = Convert.ToInt32(previousText);
                        }
                    }
                    else
                    {
                        SitesModels.Sites[tSelectRow].SiteComm.AdjacentSite8ID = newValue;
                    }
                }
            }
        }


        /// <summary>
        /// Returns true when any slot of row nSelectRow other than slot nIndex (numbered 1 to 8)
        /// equals Value. The eight slots are copied into a list so they can be walked by position,
        /// and position nIndex-1 is skipped because it holds the value under test. Example: slots
        /// 3, 5, 0, 3, 0, 0, 0, 0 with Value 3 and nIndex 1. Position 0 is skipped and position 3
        /// matches, so the result is true. Zero is compared like any other value, so the callers
        /// exclude it themselves.
        /// </summary>
        private bool FindSameAdjacentSiteVale(int Value, int nIndex, int nSelectRow)
        {
            bool Result = false;
            ArrayList adjacentValues = new ArrayList();
            adjacentValues.Add(SitesModels.AdjMemberData[nSelectRow].ValueAdjacent1);
            adjacentValues.Add(SitesModels.AdjMemberData[nSelectRow].ValueAdjacent2);
            adjacentValues.Add(SitesModels.AdjMemberData[nSelectRow].ValueAdjacent3);
            adjacentValues.Add(SitesModels.AdjMemberData[nSelectRow].ValueAdjacent4);
            adjacentValues.Add(SitesModels.AdjMemberData[nSelectRow].ValueAdjacent5);
            adjacentValues.Add(SitesModels.AdjMemberData[nSelectRow].ValueAdjacent6);
            adjacentValues.Add(SitesModels.AdjMemberData[nSelectRow].ValueAdjacent7);
            adjacentValues.Add(SitesModels.AdjMemberData[nSelectRow].ValueAdjacent8);
            for (int i = 0; i < adjacentValues.Count; i++)
            {
                if (i != (nIndex - 1))
                {
                    // ArrayList stores the ints as objects, so each entry is unboxed back to int
                    // before the comparison.
                    int slotValue = (int)adjacentValues[i];
                    if (slotValue == Value)
                    {
                        Result = true;
                        // One match is enough, so the remaining slots are not scanned.
                        break;
                    }
                }
            }
            return Result;
        }

    }
}
