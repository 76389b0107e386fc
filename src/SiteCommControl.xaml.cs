/*
 * Code-behind for a WPF control that edits a site's communication settings against a shared
 * SitesViewModel, whose CurrentSite index picks the site that most handlers act on. When the
 * frequency band changes, it reads receive and transmit ranges from the first repeater's channel
 * and moves any repeater frequency that falls outside them back into range. Lost-focus handlers
 * check the site name and site ID against the other sites and put back earlier values when input
 * is empty or clashes. Other handlers upper-case the authentication key, block spaces and clamp
 * the gateway ID to its limits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.ObjectModel;

namespace PelveTro
{
    /// <summary>
    /// SiteCommControl.xaml 的交互逻辑
    /// </summary>
    public partial class SiteCommControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Set once by the constructor; the band, name and ID handlers read CurrentSite and Sites
        /// from it.
        /// </summary>
        private SitesViewModel SitesModel;

        /// <summary>
        /// InitializeComponent runs first so the named elements, such as AuthenticationKey and
        /// SiteIDCmb, exist before any handler touches them.
        /// </summary>
        public SiteCommControl(SitesViewModel siVMs)
        {
            InitializeComponent();

            this.SitesModel = siVMs;            
        }

        private void AuthenticationChk_Checked_1(object sender, RoutedEventArgs e)
        {
        }

        private void AuthenticationKey_LostFocus(object sender, RoutedEventArgs e)
        {
            // ToUpper uses the current culture, so the stored key always ends up upper-case
            // whatever the user typed.
            AuthenticationKey.Text = AuthenticationKey.Text.ToUpper();  
        }

        /// <summary>
        /// 频段选择更改时，信道中的接收和发射范围会更新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FreqID_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Needs at least one site and at least one repeater on the current site, because the
            // ranges are read from repeaters[0].
            if (this.SitesModel != null && this.SitesModel.Sites.Count > 0 && this.SitesModel.Sites[this.SitesModel.CurrentSite].Repeaters.Count > 0)//第一个信道，获取范围
            {
                if (e.AddedItems.Count > 0)
                {
                    int currentSite = this.SitesModel.CurrentSite;
                    if (currentSite >= 0 && currentSite <= this.SitesModel.Sites.Count)
                    {
                        ObservableCollection<RepeaterViewModel> repeaters = this.SitesModel.Sites[currentSite].Repeaters;
                        UserComboBoxItem item = e.AddedItems[0] as UserComboBoxItem;//新添加的频段对象， UserComboBoxItem类型

                        // Band 21 uses two separate tables, key 501 for receive and key 503 for
                        // transmit; any other band uses the single table stored under its own
                        // ItemData for both directions.
                        if (item.ItemData == 21)
                        {
                            Dictionary<double, double> rangRx = null, rangTx = null;
                            // If either table is missing, the handler returns before changing any
                            // repeater.
                            if (!repeaters[0].RpChannel.FreqRange.TryGetValue(501, out rangRx))
                            {
                                return;
                            }
                            if (!repeaters[0].RpChannel.FreqRange.TryGetValue(503, out rangTx))
                            {
                                return;
                            }

                            // Ranges come from the first repeater only but are applied to every
                            // repeater of the site.
                            foreach (RepeaterViewModel r in repeaters)
                            {
                                if (IsOutOfRange(r.RpChannel.RxFreq, rangRx)) //超出范围，对接收频率进行修正
                                {
                                    // The new value is the first key the dictionary enumerates
                                    // plus 75000; for a first key of 400000000 it becomes
                                    // 400075000. The result is not checked against the range
                                    // again.
                                    r.RpChannel.RxFreq = rangRx.Keys.ElementAt(0) + 75000d; //超出范围，默认最小值
                                }
                                if (IsOutOfRange(r.RpChannel.TxFreq, rangTx)) //超出范围，对发射频率进行修正
                                {
                                    // Transmit gets the first key plus 10000000, so a first key of
                                    // 400000000 gives 410000000.
                                    r.RpChannel.TxFreq = rangTx.Keys.ElementAt(0) + 10000000d; //超出范围，默认最小值
                                }
                            }
                        }
                        else
                        {
                            Dictionary<double, double> range = null;
                            // The band's ItemData is cast to int to look up its table.
                            if (!repeaters[0].RpChannel.FreqRange.TryGetValue((int)item.ItemData, out range))
                            {
                                return;
                            }

                            foreach (RepeaterViewModel r in repeaters)
                            {
                                if (IsOutOfRange(r.RpChannel.RxFreq, range)) //超出范围，对接收频率进行修正
                                {
                                    r.RpChannel.RxFreq = range.Keys.ElementAt(0) + 75000d; //超出范围，默认最小值
                                }
                                if (IsOutOfRange(r.RpChannel.TxFreq, range)) //超出范围，对发射频率进行修正
                                {
                                    r.RpChannel.TxFreq = range.Keys.ElementAt(0) + 10000000d; //超出范围，默认最小值
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 是否超范围
        /// </summary>
        /// <param name="newValue"></param>
        /// <param name="range"></param>
        /// <returns></returns>
        private bool IsOutOfRange(double newValue, Dictionary<double, double> range)
        {
            // With no table there is nothing to test against, so the value counts as in range and
            // is left alone.
            if (range == null || range.Count <= 0)
            {
                return false;
            }

            var enumerator = range.GetEnumerator();
            bool within = false;

            // Each entry is a closed interval from Key to Value, and the value only has to fit one
            // of them. For entries {100:200, 300:400}, 250 is out of range while 200 and 300 are
            // in range.
            while (enumerator.MoveNext())
            {
                if (newValue >= enumerator.Current.Key && newValue <= enumerator.Current.Value)
                {
                    within = true;
                    break;
                }
            }
            enumerator.Dispose();

            return !within;
        }

        /// <summary>
        /// 名字
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            UserTextBox t = e.Source as UserTextBox;
            // An emptied name is replaced by the box's TextValue before the message is shown.
            if (t.Text == string.Empty) //为空
            {
                t.Text = t.TextValue;
                MessageBox.Show(getResString("NotEmpty", "Cannot be empty!"));
            }
            else
            {
                bool nameExists = false;
                int currentSite = SitesModel.CurrentSite;
                // CurrentSite must lie between 0 and 30 for the duplicate check to run; outside
                // that band the name is accepted without any check.
                if (currentSite > -1 && currentSite < 31)
                {
                    SiteViewMode mode = SitesModel.Sites[currentSite];
                    // Compares against every site except the current site object, so keeping the
                    // site's own name is not a clash.
                    foreach (var site in SitesModel.Sites)//判断是否重名
                    {
                        if (site != mode)
                        {
                            if (site.Name == t.Text)
                            {
                                MessageBox.Show(getResString("ExistTheSameName", "Exist The Same Name!"));
                                // Text is set twice, and the value that stays is preStringOld, the
                                // last accepted name.
                                t.Text = t.preString;
                                t.Text = t.preStringOld;
                                nameExists = true;
                                break;
                            }
                        }
                    }
                }
                if (!nameExists)
                {
                    // preStringOld only moves forward when a name is accepted, so it always holds
                    // the value to fall back on after a clash.
                    t.preStringOld = t.Text;
                }
            }
        }

        /// <summary>
        /// FindResource throws when the key is missing, and a non-string resource fails the cast;
        /// the catch falls back to defaultMsg in both cases.
        /// </summary>
        private string getResString(string Key, string defaultMsg)
        {
            string resString = defaultMsg;
            try
            {
                resString = (string)System.Windows.Application.Current.FindResource(Key);
            }
            catch
            {
                resString = defaultMsg;
            }
            return resString;
        }

        private void SiteIDCmb_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }

        ///
        /// ID
        /// 1、非重复性
        /// 2、给予一个不重复的
        /// 3、给与一个能占当前个的
        ///
        private void SiteIDCmb_LostFocus(object sender, RoutedEventArgs e)
        {
            // NumericValue is the ID just entered and OldValue the one shown before the edit; both
            // are truncated to int.
            NumericControl t = sender as NumericControl;
            int index = (int)t.NumericValue;
            int oldIndex = (int)t.OldValue;
            int currentSite = SitesModel.CurrentSite;
            bool idTaken = false, oldIdTaken = false;
            if (currentSite > -1 && currentSite < SitesModel.Sites.Count)
            {
                SiteViewMode mode = SitesModel.Sites[currentSite];

                // idTaken marks a clash with the typed ID, and oldIdTaken a clash with the previous
                // ID.
                // The current site itself is skipped, so keeping its own ID is never a clash.
                foreach (var site in SitesModel.Sites)//判断是否存在
                {
                    if (site != mode)
                    {
                        if (site.SiteID == index)
                        {
                            idTaken = true;
                        }
                        if (site.SiteID == oldIndex)
                        {
                            oldIdTaken = true;
                        }
                    }

                }
                // On a clash the site takes the smallest ID from 1 to 30 that no other site uses.
                // If IDs 1 to 3 are taken, it gets 4. If the typed ID is free, this handler
                // changes nothing.
                if (idTaken)//存在同ID
                {
                    for (int j = 1; j < 31; j++)
                    {
                        bool taken = false;
                        foreach (var site in SitesModel.Sites)//判断是否存在为J的ID
                        {
                            if ((site != mode) && (site.SiteID == j))
                            {
                                taken = true;
                            }
                        }
                        if (taken == false)//不存在
                        {
                            mode.SiteID = j;
                            // The text box is updated along with the model so the shown ID matches
                            // the ID that was assigned.
                            SiteIDCmb.ValueText.Text = j.ToString();
                            return;

                        }

                    }
                    // Reached only when all IDs from 1 to 30 belong to other sites; the old ID is
                    // restored, and the next block may move it again.
                    mode.SiteID = oldIndex;
                    SiteIDCmb.ValueText.Text = oldIndex.ToString();
                }
                if (oldIdTaken)
                {
                    if (idTaken)
                    {
                        // Searches upward from the old ID and wraps past 31 back to 1. With
                        // oldIndex 29, it tries 30, 31, then 1, 2 and so on, so unlike the first
                        // search it can choose 31.
                        for (int j = 1; j < 31; j++)
                        {
                            bool taken = false;
                            int i = oldIndex + j;
                            if (i > 31)
                            {
                                i = i - 31;
                            }
                            foreach (var site in SitesModel.Sites)//判断是否存在为J的ID
                            {
                                if ((site != mode) && (site.SiteID == i))
                                {
                                    taken = true;
                                }
                            }
                            if (taken == false)//不存在
                            {
                                mode.SiteID = i;
                                SiteIDCmb.ValueText.Text = i.ToString();
                                return;

                            }

                        }
                    }
                }
            }
        }


        private void CommandBing_Executed(object sender, ExecutedRoutedEventArgs e)
        {

        }

        private void CommandBing_CanExecuted(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
        }

        private void UserTextBox_KeyUp(object sender, KeyEventArgs e)
        {
        }

        private void connectcode_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            // Marking PreviewKeyDown as handled stops the space key before it reaches the text
            // box, so typing cannot add a space.
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }

        private void UserTextBox_LostFocus_PhoneGatewayID(object sender, RoutedEventArgs e)
        {
            UserTextBox t = e.Source as UserTextBox;
            if (t.Text == string.Empty) //为空
            {
                // An emptied box takes back its TextValue.
                t.Text = t.TextValue;
            }
            else
            {
                if (Convert.ToDouble(t.Text) > t.MaxValue)
                {
                    t.TextValue = t.MaxValue.ToString();
                    t.Text = t.TextValue;
                }
                // Values below MinValue are raised to it the same way; values in range leave
                // TextValue unchanged.
                if (Convert.ToDouble(t.Text) < t.MinValue)
                {
                    t.TextValue = t.MinValue.ToString();
                    t.Text = t.TextValue;
                }
                
            }
        }

        private void connectcode_LostFocus(object sender, RoutedEventArgs e)
        {
            UserTextBox t = e.Source as UserTextBox;
            if (t.Text == string.Empty) //为空
            {
                // Only an empty box is restored from TextValue; any other text is kept as typed.
                t.Text = t.TextValue;
            }
        }

        private void disconnectcode_LostFocus(object sender, RoutedEventArgs e)
        {
            UserTextBox t = e.Source as UserTextBox;
            if (t.Text == string.Empty) //为空
            {
                // Same rule as the connect code: an empty box takes back TextValue and non-empty
                // text is not checked.
                t.Text = t.TextValue;
            }
        }


    }
}
