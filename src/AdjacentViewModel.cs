/*
 * Builds and holds eight numbered site entries and, for each of eight slots, a list of choices
 * numbered 0 to 30 plus an int property beside it. The constructor fills SiteIndexItems with eight
 * entries (IDs 1 to 8) and fills each of AdjacentItems1 through AdjacentItems8 with its own 31
 * entries, all visible. ValueAdjacent1 through ValueAdjacent8, the eight lists and SiteIndexItems
 * raise PropertyChanged through ViewModelBase when assigned; SiteIdIndex does not. Nothing in the
 * class links an int value to its list, so keeping them consistent is left to whoever sets or
 * binds them.
 */
using System;
using System.Collections.ObjectModel;

namespace PelveTro
{
    public class AdjacentViewModel : ViewModelBase
    {
        public AdjacentViewModel(){
            // i runs 1 through 8, giving eight entries whose ItemID is the site number; the
            // two-argument constructor used here leaves ItemText null.
            for (int i = 1; i < 9; i++)
            {
                this.SiteIndexItems.Add(new SiteTitemsVisiable(i,true));
            }
            // i runs 0 through 30, so each list holds 31 entries and every entry's ItemID equals
            // its position in the list.
            for (int i = 0; i < 31; i++)
            {
                String strI;
                // Entry 0 gets the text "None" and every other entry its own number, for example i
                // = 7 gives text "7" with ItemID 7.
                if (i == 0)
                {
                    strI = "None";
                }
                else
                {
                    strI = i.ToString();
                }
                // A separate object is created for each list, so changing ItemVisiable on an entry
                // in one list leaves the same-numbered entry in the other seven lists unchanged.
                this.AdjacentItems1.Add(new SiteTitemsVisiable(strI,i,true));
                this.AdjacentItems2.Add(new SiteTitemsVisiable(strI, i, true));
                this.AdjacentItems3.Add(new SiteTitemsVisiable(strI, i, true));
                this.AdjacentItems4.Add(new SiteTitemsVisiable(strI, i, true));
                this.AdjacentItems5.Add(new SiteTitemsVisiable(strI, i, true));
                this.AdjacentItems6.Add(new SiteTitemsVisiable(strI, i, true));
                this.AdjacentItems7.Add(new SiteTitemsVisiable(strI, i, true));
                this.AdjacentItems8.Add(new SiteTitemsVisiable(strI, i, true));
            }

        }

        /// <summary>
        /// Its setter only stores the value; unlike the properties below it raises no
        /// PropertyChanged, so a change made from code is not announced to listeners.
        /// </summary>
        private int siteIdIndex;
        public Int32 SiteIdIndex
        {
            get
            {
                return siteIdIndex;
            }
            set
            {
                this.siteIdIndex = value;
            }
        }

        /// <summary>
        /// The collection is created by the field initializer, which runs before the constructor
        /// body, so the Add calls in the constructor always find a non-null collection.
        /// </summary>
        private ObservableCollection<SiteTitemsVisiable> siteIndexItems = new ObservableCollection<SiteTitemsVisiable>();
        public ObservableCollection<SiteTitemsVisiable> SiteIndexItems
        {
            get
            {
                return this.siteIndexItems;
            }
            set
            {
                // Assigning a new collection raises PropertyChanged so listeners switch to the new
                // instance; the replacement is not refilled, so it holds only what the caller put
                // in it.
                this.siteIndexItems = value;                
                this.NotifyPropertyChanged("SiteIndexItems");
            }
        }

        /// <summary>
        /// Starts at 0, the same number as the ItemID of the "None" entry in AdjacentItems1.
        /// </summary>
        private int valueAdjacent1;
        public Int32 ValueAdjacent1
        {
            get
            {
                return valueAdjacent1;
            }
            set
            {
                this.valueAdjacent1 = value;
                // The string must match the property name exactly; a different string still raises
                // the event, but listeners watching ValueAdjacent1 will not react to it.
                this.NotifyPropertyChanged("ValueAdjacent1");
            }
        }

        private int valueAdjacent2;
        public Int32 ValueAdjacent2
        {
            get
            {
                return valueAdjacent2;
            }
            set
            {
                this.valueAdjacent2 = value;
                this.NotifyPropertyChanged("ValueAdjacent2");
            }
        }

        private int valueAdjacent3;
        public Int32 ValueAdjacent3
        {
            get
            {
                return valueAdjacent3;
            }
            set
            {
                this.valueAdjacent3 = value;
                this.NotifyPropertyChanged("ValueAdjacent3");
            }
        }

        private int valueAdjacent4;
        public Int32 ValueAdjacent4
        {
            get
            {
                return valueAdjacent4;
            }
            set
            {
                this.valueAdjacent4 = value;
                this.NotifyPropertyChanged("ValueAdjacent4");
            }
        }

        private int valueAdjacent5;
        public Int32 ValueAdjacent5
        {
            get
            {
                return valueAdjacent5;
            }
            set
            {
                this.valueAdjacent5 = value;
                this.NotifyPropertyChanged("ValueAdjacent5");
            }
        }

        private int valueAdjacent6;
        public Int32 ValueAdjacent6
        {
            get
            {
                return valueAdjacent6;
            }
            set
            {
                this.valueAdjacent6 = value;
                this.NotifyPropertyChanged("ValueAdjacent6");
            }
        }

        private int valueAdjacent7;
        public Int32 ValueAdjacent7
        {
            get
            {
                return valueAdjacent7;
            }
            set
            {
                this.valueAdjacent7 = value;
                this.NotifyPropertyChanged("ValueAdjacent7");
            }
        }

        private int valueAdjacent8;
        public Int32 ValueAdjacent8
        {
            get
            {
                return valueAdjacent8;
            }
            set
            {
                this.valueAdjacent8 = value;
                this.NotifyPropertyChanged("ValueAdjacent8");
            }
        }

        /// <summary>
        /// Adding to or removing from this list raises CollectionChanged through
        /// ObservableCollection itself; only assigning a whole new list goes through the setter and
        /// its PropertyChanged.
        /// </summary>
        private ObservableCollection<SiteTitemsVisiable> adjacentItems1 = new ObservableCollection<SiteTitemsVisiable>();
        public ObservableCollection<SiteTitemsVisiable> AdjacentItems1
        {
            get
            {
                return adjacentItems1;
            }
            set
            {
                this.adjacentItems1 = value;
                this.NotifyPropertyChanged("AdjacentItems1");
            }
        }

        private ObservableCollection<SiteTitemsVisiable> adjacentItems2 = new ObservableCollection<SiteTitemsVisiable>();
        public ObservableCollection<SiteTitemsVisiable> AdjacentItems2
        {
            get
            {
                return adjacentItems2;
            }
            set
            {
                this.adjacentItems2 = value;
                this.NotifyPropertyChanged("AdjacentItems2");
            }
        }

        private ObservableCollection<SiteTitemsVisiable> adjacentItems3 = new ObservableCollection<SiteTitemsVisiable>();
        public ObservableCollection<SiteTitemsVisiable> AdjacentItems3
        {
            get
            {
                return adjacentItems3;
            }
            set
            {
                this.adjacentItems3 = value;
                this.NotifyPropertyChanged("AdjacentItems3");
            }
        }

        private ObservableCollection<SiteTitemsVisiable> adjacentItems4 = new ObservableCollection<SiteTitemsVisiable>();
        public ObservableCollection<SiteTitemsVisiable> AdjacentItems4
        {
            get
            {
                return adjacentItems4;
            }
            set
            {
                this.adjacentItems4 = value;
                this.NotifyPropertyChanged("AdjacentItems4");
            }
        }

        private ObservableCollection<SiteTitemsVisiable> adjacentItems5 = new ObservableCollection<SiteTitemsVisiable>();
        public ObservableCollection<SiteTitemsVisiable> AdjacentItems5
        {
            get
            {
                return adjacentItems5;
            }
            set
            {
                this.adjacentItems5 = value;
                this.NotifyPropertyChanged("AdjacentItems5");
            }
        }

        private ObservableCollection<SiteTitemsVisiable> adjacentItems6 = new ObservableCollection<SiteTitemsVisiable>();
        public ObservableCollection<SiteTitemsVisiable> AdjacentItems6
        {
            get
            {
                return adjacentItems6;
            }
            set
            {
                this.adjacentItems6 = value;
                this.NotifyPropertyChanged("AdjacentItems6");
            }
        }

        private ObservableCollection<SiteTitemsVisiable> adjacentItems7 = new ObservableCollection<SiteTitemsVisiable>();
        public ObservableCollection<SiteTitemsVisiable> AdjacentItems7
        {
            get
            {
                return adjacentItems7;
            }
            set
            {
                this.adjacentItems7 = value;
                this.NotifyPropertyChanged("AdjacentItems7");
            }
        }

        private ObservableCollection<SiteTitemsVisiable> adjacentItems8 = new ObservableCollection<SiteTitemsVisiable>();
        public ObservableCollection<SiteTitemsVisiable> AdjacentItems8
        {
            get
            {
                return adjacentItems8;
            }
            set
            {
                // As with the other seven lists, the setter swaps the instance and notifies,
                // without copying or keeping the old contents.
                this.adjacentItems8 = value;
                this.NotifyPropertyChanged("AdjacentItems8");
            }
        }
    }
}
