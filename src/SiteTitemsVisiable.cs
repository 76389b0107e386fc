/*
 * Represents one selectable entry with a number, optional text and a visibility flag. Only the
 * visibility flag raises PropertyChanged when set.
 */
using System;

namespace PelveTro
{
    public class SiteTitemsVisiable : ViewModelBase
    {
        public SiteTitemsVisiable(int id, bool vis)
        {
            this.ItemID = id;
            this.ItemVisiable = vis;
        }
        /// <summary>
        /// Sets the display text; the two-argument constructor leaves it null.
        /// </summary>
        public SiteTitemsVisiable(string strid,int id, bool vis)
        {
            this.ItemID = id;
            this.ItemText = strid;
            this.ItemVisiable = vis;
        }
        private int itemID;
        public Int32 ItemID
        {
            get
            {
                return itemID;
            }
            set
            {
                this.itemID = value;
            }
        }

        private bool itemVisiable = true;
        public Boolean ItemVisiable
        {
            get
            {
                return itemVisiable;
            }
            set
            {
                this.itemVisiable = value;
                // Raised so that a change made after construction is announced, letting bound
                // views show or hide the entry.
                this.NotifyPropertyChanged("ItemVisiable");
            }
        }

        private string itemText;
        public String ItemText
        {
            get
            {
                return itemText;
            }
            set
            {
                this.itemText = value;
            }
        }
    }
}
