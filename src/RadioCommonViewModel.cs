/*
 * Holds two integer radio settings, defaulting to 100 and 1; the setters store any value without a
 * range check and call no change notification.
 */
using System.Linq.Expressions;

namespace PelveTro
{
    public class RadioCommonViewModel : ViewModelBase
    {
        private int interferenceRSSIThreshold = 100;
        public int InterferenceRSSIThreshold
        {
            get { return interferenceRSSIThreshold; }
            set
            {
                interferenceRSSIThreshold = value;
            }
        }

        private int tXAdmit = 1;
        public int TXAdmit
        {
            get { return tXAdmit; }
            set
            {
                tXAdmit = value;
            }
        }

    }
}
