/*
 * Models a repeater in the device tree with its channel settings and home group choices.
 * RepeaterViewModel owns one ChannelViewModel in RpChannel and a collection of HomeGroupViewModel.
 * Each home group builds its own lists of HomeItemsVisible entries for group IDs and repeater
 * indices, and FindHomeItem looks entries up by ID. ChannelViewModel builds a fixed table of
 * bounds per numeric key in its constructor. Only some setters call NotifyPropertyChanged; the
 * rest just store the value.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq.Expressions;

namespace PelveTro
{
    public class RepeaterViewModel : ViewModelBase, IXptTreeItem
    {
        /// <summary>
        /// These args are built once per class from a lambda selecting the property and are reused
        /// on every notification, so these two properties pass no name string.
        /// </summary>
        static System.ComponentModel.PropertyChangedEventArgs DeviceTypeChangeArgs = ObservableHelper.CreateArgs<RepeaterViewModel>(x => x.DeviceType);
        static System.ComponentModel.PropertyChangedEventArgs NameChangeArgs = ObservableHelper.CreateArgs<RepeaterViewModel>(x => x.Name);

        private emDeviceType deviceType = emDeviceType.RepeaterSlave;
        public emDeviceType DeviceType
        {
            get { return deviceType; }
            set
            {
                deviceType = value;
                NotifyPropertyChanged(DeviceTypeChangeArgs);
            }
        }

        private string name = "";
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                NotifyPropertyChanged(NameChangeArgs);
            }
        }

        private int repeaterType = (int)emDeviceType.RepeaterSlave;
        public int RepeaterType
        {
            get { return repeaterType; }
            set
            {
                // The int is cast to emDeviceType and assigned through DeviceType, which already
                // notifies; the DeviceType args are then sent a second time. Writing DeviceType
                // directly leaves this int unchanged.
                this.DeviceType = (emDeviceType)value;
                repeaterType = value;
                NotifyPropertyChanged(DeviceTypeChangeArgs);
            }
        }

        /// <summary>
        /// Index and RadioID are plain stores with no notification; Index starts at 0 and RadioID
        /// at 100.
        /// </summary>
        private int index;
        public int Index
        {
            get { return index; }
            set
            {
                index = value;
            }
        }

        private int radioID=100;
        public int RadioID
        {
            get { return radioID; }
            set
            {
                radioID = value;
            }
        }

        private int capacityInSite = 1;
        public int CapacityInSite
        {
            get { return capacityInSite; }
            set
            {
                // Values of zero or below are dropped silently with no notification; setting 0
                // after 4 leaves CapacityInSite at 4.
                if (value > 0)
                {
                    capacityInSite = value;
                    NotifyPropertyChanged("CapacityInSite");
                }
            }
        }

        /// <summary>
        /// This is null until assigned. SiteViewMode's channel counts read RpChannel.ServiceType on
        /// every repeater, so each repeater in a site needs a channel before those counts are read.
        /// </summary>
        private ChannelViewModel channel;
        public ChannelViewModel RpChannel
        {
            get { return channel; }
            set { channel = value; }
        }

        private ObservableCollection<HomeGroupViewModel> homeGroup = new ObservableCollection<HomeGroupViewModel>();
        public ObservableCollection<HomeGroupViewModel> HomeGroups
        {
            get { return homeGroup; }
            set
            {
                // Only replacing the whole collection notifies HomeGroups; adding or removing
                // items does not pass through this setter.
                homeGroup = value;
                NotifyPropertyChanged("HomeGroups");
            }
        }
    }

    public class ChannelViewModel : ViewModelBase
    {
        private int colorCode = 1;
        private string alias;

        public ChannelViewModel()
        {
            // Each instance builds its own table. FreqRange maps a numeric key to a one-entry
            // dictionary that pairs the smaller bound with the larger, so FreqRange[17] holds
            // 400000000 mapped to 470000000. Looking up a key that is not listed, such as 4,
            // throws KeyNotFoundException.
            FreqRange = new Dictionary<int, Dictionary<double, double>>();

            Dictionary<double, double> tempRange = new Dictionary<double, double>();
            tempRange.Add(136000000, 174000000); FreqRange.Add(1, tempRange);
             // A fresh dictionary is needed before each entry because FreqRange keeps the
             // reference; reusing one instance would make every key share the same growing set of
             // bounds.
             tempRange = new Dictionary<double, double>();
            tempRange.Add(66000000, 88000000); FreqRange.Add(2, tempRange);
             tempRange = new Dictionary<double, double>();
            tempRange.Add(210000000, 270000000); FreqRange.Add(3, tempRange);
             tempRange = new Dictionary<double, double>();
            tempRange.Add(400000000, 470000000); FreqRange.Add(17, tempRange);
             tempRange = new Dictionary<double, double>();
            tempRange.Add(450000000, 520000000); FreqRange.Add(18, tempRange);
             tempRange = new Dictionary<double, double>();
            tempRange.Add(350000000, 400000000); FreqRange.Add(19, tempRange);
             tempRange = new Dictionary<double, double>();
            tempRange.Add(340000000, 380000000); FreqRange.Add(22, tempRange);
           tempRange = new Dictionary<double, double>();
            tempRange.Add(330000000, 400000000); FreqRange.Add(23, tempRange);
             tempRange = new Dictionary<double, double>();
            tempRange.Add(400000000, 527000000); FreqRange.Add(26, tempRange);
             tempRange = new Dictionary<double, double>();
            tempRange.Add(380000000, 430000000); FreqRange.Add(27, tempRange);
             tempRange = new Dictionary<double, double>();
            tempRange.Add(446000000, 447000000); FreqRange.Add(32, tempRange);
            tempRange = new Dictionary<double, double>();
            tempRange.Add(806000000, 825000000); FreqRange.Add(501, tempRange);
            tempRange = new Dictionary<double, double>();
            tempRange.Add(896000000, 902000000); FreqRange.Add(502, tempRange);
            tempRange = new Dictionary<double, double>();
            tempRange.Add(851000000, 870000000); FreqRange.Add(503, tempRange);
            tempRange = new Dictionary<double, double>();
            // There are fifteen keys, not contiguous: 1 to 3, 17 to 19, 22, 23, 26, 27, 32, and
            // 501 to 504.
            tempRange.Add(935000000, 941000000); FreqRange.Add(504, tempRange);
        }

        public string Alias
        {
            get { return alias; }
            set
            {
                alias = value;
                NotifyPropertyChanged("Alias");
            }
        }

        public int ColorCode
        {
            get { return colorCode; }
            set
            {
                colorCode = value;
            }
        }
        private double rxFreq;
        public double RxFreq
        {
            get { return rxFreq; }
            set
            {
                rxFreq = value;
            }
        }

        private double txFreq;
        public double TxFreq
        {
            get { return txFreq; }
            set
            {
                txFreq = value;
            }
        }

        public Dictionary<int, Dictionary<double, double>> FreqRange;

        private int quickgpsEnable;
        public int QuickGPSEnable
        {
            get { return quickgpsEnable; }
            set
            {
                quickgpsEnable = value;
            }
        }

        /// <summary>
        /// SiteViewMode compares this value against emRepeaterChannelType values cast to int to
        /// count voice and data channels.
        /// </summary>
        private int serviceType;
        public int ServiceType
        {
            get { return serviceType; }
            set
            {
                serviceType = value;
            }
        }
    }

    public class HomeGroupViewModel : ViewModelBase
    {
        private int reperterIndex;
        public int ReperterIndex
        {
            get { return reperterIndex; }
            set
            {
                reperterIndex = value;
            }
        }

        private int groupID;
        public int GroupID
        {
            get { return groupID; }
            set
            {
                groupID = value;
            }
        }

        private ObservableCollection<HomeItemsVisible> reIndexItems = new ObservableCollection<HomeItemsVisible>();
        public ObservableCollection<HomeItemsVisible> ReIndexItems
        {
            get { return reIndexItems; }
            set
            {
                reIndexItems = value;
                NotifyPropertyChanged("ReIndexItems");
            }
        }

        private ObservableCollection<HomeItemsVisible> reGroupIDItems = new ObservableCollection<HomeItemsVisible>();
        public ObservableCollection<HomeItemsVisible> ReGroupIDItems
        {
            get { return reGroupIDItems; }
            set
            {
                reGroupIDItems = value;
                NotifyPropertyChanged("ReGroupIDItems");
            }
        }

        public HomeGroupViewModel()
        {
            // Every home group starts with 240 visible group ID entries numbered 1 to 240 and 8
            // visible index entries numbered 1 to 8; the IDs are one-based because each takes i +
            // 1.
            for (int i = 0; i < 240; i++)
            {
                reGroupIDItems.Add(new HomeItemsVisible(i + 1, true));
            }

            for (int i = 0; i < 8; i++)
            {
                ReIndexItems.Add(new HomeItemsVisible(i + 1, true));
            }
        }

        /// <summary>
        /// Scans whichever list is passed in, not only this object's own lists, and returns the
        /// first entry whose ElementID equals findID, or null if none does. On a fresh object,
        /// FindHomeItem(ReIndexItems, 3) gives the third entry and 9 gives null.
        /// </summary>
        public HomeItemsVisible FindHomeItem(ObservableCollection<HomeItemsVisible> listItem, int findID)
        {
            HomeItemsVisible ret = null;
            foreach (HomeItemsVisible item in listItem)
            {
                if (item.ElementID == findID)
                {
                    ret = item;
                    // Stops at the first match, so when IDs are duplicated the earlier entry wins.
                    break;
                }
            }
            return ret;
        }  
    }

    public class HomeItemsVisible : ViewModelBase
    {
        private int elementID;
        public int ElementID
        {
            get { return elementID; }
            set
            {
                elementID = value;
            }
        }

        private bool elementVisible = true;
        public bool ElementVisible
        {
            get { return elementVisible; }
            set
            {
                elementVisible = value;
                NotifyPropertyChanged("ElementVisible");
            }
        }

        /// <summary>
        /// Assigns through the properties, so ElementVisible's notification fires during
        /// construction, before any caller can attach a listener; ElementID never notifies.
        /// </summary>
        public HomeItemsVisible(int id, bool vis)
        {
            ElementID = id;
            ElementVisible = vis;
        }
    }
}
