/*
 * Holds a site's shared settings as plain integer, bool and string properties with fixed defaults.
 * These cover operating mode, interference and power, beacon timing, authentication, frequency
 * key, telephone codes and eight adjacent site IDs. No setter validates its value or calls
 * NotifyPropertyChanged, so a change is seen only by code that reads the property again.
 */
using System.Linq.Expressions;

namespace PelveTro
{
    public class SiteCommonViewModel : ViewModelBase
    {
        /// <summary>
        /// Defaults to 1; PowerLevel defaults to 2 and InterferenceDetection to 0, and all of them
        /// accept any int.
        /// </summary>
        private int repeaterOperationMode = 1;
        public int RepeaterOperationMode
        {
            get { return repeaterOperationMode; }
            set
            {
                repeaterOperationMode = value;
            }
        }

        private int interferenceDetection;
        public int InterferenceDetection
        {
            get { return interferenceDetection; }
            set
            {
                interferenceDetection = value;
            }
        }

        /// <summary>
        /// Defaults to 100, like InterferenceRSSIThreshold in RadioCommonViewModel, but the two are
        /// separate fields and never follow each other.
        /// </summary>
        private int rSSIThreshold = 100;
        public int RSSIThreshold
        {
            get { return rSSIThreshold; }
            set
            {
                rSSIThreshold = value;
            }
        }

        private int powerLevel = 2;
        public int PowerLevel
        {
            get { return powerLevel; }
            set
            {
                powerLevel = value;
            }
        }

        /// <summary>
        /// Defaults to 18; BeaconDuration below defaults to 4, and the two are stored
        /// independently.
        /// </summary>
        private int beaconInterval = 18;
        public int BeaconInterval
        {
            get { return beaconInterval; }
            set
            {
                beaconInterval = value;
            }
        }

        private int beaconDuration = 4;
        public int BeaconDuration
        {
            get { return beaconDuration; }
            set
            {
                beaconDuration = value;
            }
        }

        private bool isAuthentication;
        public bool IsAuthentication
        {
            get { return isAuthentication; }
            set
            {
                isAuthentication = value;
            }
        }

        /// <summary>
        /// The default is 32 hex characters, the length Security.GetDecryptData accepts, but the
        /// setter takes any string, including other lengths or non-hex text.
        /// </summary>
        private string authenticationKey = "0123456789ABCDEF0123456789ABCDEF";
        public string AuthenticationKey
        {
            get { return authenticationKey; }
            set
            {
                authenticationKey = value;
            }
        }

        /// <summary>
        /// Defaults to 17, which is one of the keys in ChannelViewModel.FreqRange; the setter does
        /// not check that the key exists there.
        /// </summary>
        private int freqID = 17;
        public int FreqID
        {
            get { return freqID; }
            set
            {
                freqID = value;
            }
        }

        private int telephoneInterconnection_Phone;
        public int TelephoneInterconnection_Phone
        {
            get { return telephoneInterconnection_Phone; }
            set
            {
                telephoneInterconnection_Phone = value;
            }
        }

        /// <summary>
        /// The default is 65280, and the setter accepts any int.
        /// </summary>
        private int phoneGatewayID_Phone = 65280;
        public int PhoneGatewayID_Phone
        {
            get { return phoneGatewayID_Phone; }
            set
            {
                phoneGatewayID_Phone = value;
            }
        }


        /// <summary>
        /// Stored as text, since the defaults mix digits with * and #, and the disconnect default
        /// also ends in A; no length or character check is applied.
        /// </summary>
        private string connectCode_Phone = "1234567890*#123";
        public string ConnectCode_Phone
        {
            get { return connectCode_Phone; }
            set
            {
                connectCode_Phone = value;
            }
        }

        private string disconnectCode_Phone = "1234567890*#321A";
        public string DisconnectCode_Phone
        {
            get { return disconnectCode_Phone; }
            set
            {
                disconnectCode_Phone = value;
            }
        }

        private int bufferdialContactName_Phone;
        public int BufferDialContactName_Phone
        {
            get { return bufferdialContactName_Phone; }
            set
            {
                bufferdialContactName_Phone = value;
            }
        }

        /// <summary>
        /// Only the first adjacent site defaults to 1; slots 2 to 8 start at 0.
        /// </summary>
        private int adjacentSite1ID = 1;
        public int AdjacentSite1ID
        {
            get { return adjacentSite1ID; }
            set
            {
                adjacentSite1ID = value;
            }
        }

        private int adjacentSite2ID;
        public int AdjacentSite2ID
        {
            get { return adjacentSite2ID; }
            set
            {
                adjacentSite2ID = value;
            }
        }

        private int adjacentSite3ID;
        public int AdjacentSite3ID
        {
            get { return adjacentSite3ID; }
            set
            {
                adjacentSite3ID = value;
            }
        }

        private int adjacentSite4ID;
        public int AdjacentSite4ID
        {
            get { return adjacentSite4ID; }
            set
            {
                adjacentSite4ID = value;
            }
        }
        private int adjacentSite5ID;
        public int AdjacentSite5ID
        {
            get { return adjacentSite5ID; }
            set
            {
                adjacentSite5ID = value;
            }
        }

        private int adjacentSite6ID;
        public int AdjacentSite6ID
        {
            get { return adjacentSite6ID; }
            set
            {
                adjacentSite6ID = value;
            }
        }

        private int adjacentSite7ID;
        public int AdjacentSite7ID
        {
            get { return adjacentSite7ID; }
            set
            {
                adjacentSite7ID = value;
            }
        }

        /// <summary>
        /// This is the eighth and last adjacent slot. The eight are separate properties, not a
        /// collection, so code that loops over them must name each one.
        /// </summary>
        private int adjacentSite8ID;
        public int AdjacentSite8ID
        {
            get { return adjacentSite8ID; }
            set
            {
                adjacentSite8ID = value;
            }
        }

    }
}
