/*
 * Holds a site ID and sixteen independent on/off flags, one per numbered site slot, for a home
 * group list view to bind to. Every property follows the same pattern: a private backing field,
 * and a setter that stores the value and then passes the property's literal name to
 * NotifyPropertyChanged from ViewModelBase. The flags share no state, and no order of calls is
 * needed. Nothing here ties the flags to HomeGroupListSiteID or checks its range.
 */
using System.Linq.Expressions;

namespace PelveTro
{
    /// <summary>
    /// Derives from ViewModelBase to reach NotifyPropertyChanged; it has no constructor, so all
    /// sixteen flags start false.
    /// </summary>
    public class HomeGroupListViewModel : ViewModelBase
    {

        /// <summary>
        /// Starts at 1. The setter stores any int, zero and negative values included, without
        /// checking it against the sixteen flags below.
        /// </summary>
        private int homeGroupListSiteID = 1;
        public int HomeGroupListSiteID
        {
            get { return homeGroupListSiteID; }
            // Notifies on every write, even when the new value equals the old one.
            set
            {
                homeGroupListSiteID = value;
                // The name is passed as a literal string, so renaming the property also means
                // editing this text.
                NotifyPropertyChanged("HomeGroupListSiteID");
            }
        }

        /// <summary>
        /// Defaults to false. The flags are separate fields, so setting one never clears another.
        /// </summary>
        private bool homeGroupListSite1Enable;
        public bool HomeGroupListSite1Enable
        {
            get { return homeGroupListSite1Enable; }
            set
            {
                homeGroupListSite1Enable = value;
                // Each flag setter passes its own property name; copying a block to add a flag
                // means updating both the field and this string.
                NotifyPropertyChanged("HomeGroupListSite1Enable");
            }
        }

        private bool homeGroupListSite2Enable;
        public bool HomeGroupListSite2Enable
        {
            get { return homeGroupListSite2Enable; }
            set
            {
                homeGroupListSite2Enable = value;
                NotifyPropertyChanged("HomeGroupListSite2Enable");
            }
        }

        private bool homeGroupListSite3Enable;
        public bool HomeGroupListSite3Enable
        {
            get { return homeGroupListSite3Enable; }
            set
            {
                homeGroupListSite3Enable = value;
                NotifyPropertyChanged("HomeGroupListSite3Enable");
            }
        }

        /// <summary>
        /// Like every flag here, the getter returns the backing field as stored, with nothing
        /// derived from the other flags.
        /// </summary>
        private bool homeGroupListSite4Enable;
        public bool HomeGroupListSite4Enable
        {
            get { return homeGroupListSite4Enable; }
            set
            {
                homeGroupListSite4Enable = value;
                NotifyPropertyChanged("HomeGroupListSite4Enable");
            }
        }

        private bool homeGroupListSite5Enable;
        public bool HomeGroupListSite5Enable
        {
            get { return homeGroupListSite5Enable; }
            set
            {
                homeGroupListSite5Enable = value;
                NotifyPropertyChanged("HomeGroupListSite5Enable");
            }
        }

        private bool homeGroupListSite6Enable;
        public bool HomeGroupListSite6Enable
        {
            get { return homeGroupListSite6Enable; }
            set
            {
                homeGroupListSite6Enable = value;
                NotifyPropertyChanged("HomeGroupListSite6Enable");
            }
        }

        private bool homeGroupListSite7Enable;
        public bool HomeGroupListSite7Enable
        {
            get { return homeGroupListSite7Enable; }
            set
            {
                homeGroupListSite7Enable = value;
                NotifyPropertyChanged("HomeGroupListSite7Enable");
            }
        }

        private bool homeGroupListSite8Enable;
        public bool HomeGroupListSite8Enable
        {
            get { return homeGroupListSite8Enable; }
            set
            {
                homeGroupListSite8Enable = value;
                NotifyPropertyChanged("HomeGroupListSite8Enable");
            }
        }

        private bool homeGroupListSite9Enable;
        public bool HomeGroupListSite9Enable
        {
            get { return homeGroupListSite9Enable; }
            set
            {
                homeGroupListSite9Enable = value;
                NotifyPropertyChanged("HomeGroupListSite9Enable");
            }
        }

        /// <summary>
        /// Two-digit slots follow the same naming without zero padding, so slot 10 is
        /// HomeGroupListSite10Enable.
        /// </summary>
        private bool homeGroupListSite10Enable;
        public bool HomeGroupListSite10Enable
        {
            get { return homeGroupListSite10Enable; }
            set
            {
                homeGroupListSite10Enable = value;
                NotifyPropertyChanged("HomeGroupListSite10Enable");
            }
        }

        private bool homeGroupListSite11Enable;
        public bool HomeGroupListSite11Enable
        {
            get { return homeGroupListSite11Enable; }
            set
            {
                homeGroupListSite11Enable = value;
                NotifyPropertyChanged("HomeGroupListSite11Enable");
            }
        }

        private bool homeGroupListSite12Enable;
        public bool HomeGroupListSite12Enable
        {
            get { return homeGroupListSite12Enable; }
            set
            {
                homeGroupListSite12Enable = value;
                NotifyPropertyChanged("HomeGroupListSite12Enable");
            }
        }

        private bool homeGroupListSite13Enable;
        public bool HomeGroupListSite13Enable
        {
            get { return homeGroupListSite13Enable; }
            set
            {
                homeGroupListSite13Enable = value;
                NotifyPropertyChanged("HomeGroupListSite13Enable");
            }
        }

        private bool homeGroupListSite14Enable;
        public bool HomeGroupListSite14Enable
        {
            get { return homeGroupListSite14Enable; }
            set
            {
                homeGroupListSite14Enable = value;
                NotifyPropertyChanged("HomeGroupListSite14Enable");
            }
        }

        private bool homeGroupListSite15Enable;
        public bool HomeGroupListSite15Enable
        {
            get { return homeGroupListSite15Enable; }
            set
            {
                homeGroupListSite15Enable = value;
                NotifyPropertyChanged("HomeGroupListSite15Enable");
            }
        }

        /// <summary>
        /// This is the last of the sixteen flags; another slot needs a new field and property in
        /// this same pattern.
        /// </summary>
        private bool homeGroupListSite16Enable;
        public bool HomeGroupListSite16Enable
        {
            get { return homeGroupListSite16Enable; }
            set
            {
                homeGroupListSite16Enable = value;
                NotifyPropertyChanged("HomeGroupListSite16Enable");
            }
        }
    }
}
