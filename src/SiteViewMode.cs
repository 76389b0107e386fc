/*
 * Represents one site in the device tree: a name, a numeric ID, references to shared site and
 * radio settings, and its repeaters. Both channel counts are derived on each read by walking
 * Repeaters and matching each channel's ServiceType. So Repeaters and each repeater's RpChannel
 * must be assigned before either count is read.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq.Expressions;

namespace PelveTro
{
    public class SiteViewMode : ViewModelBase, IXptTreeItem
    {
        static System.ComponentModel.PropertyChangedEventArgs NameChangeArgs = ObservableHelper.CreateArgs<SiteViewMode>(x => x.Name);

        /// <summary>
        /// Always reports Site; the setter discards any value, so the type cannot be changed
        /// through the interface.
        /// </summary>
        public emDeviceType DeviceType
        {
            get { return emDeviceType.Site; }
            set { }
        }
        
        private string alias = "Sitex";
        /// <summary>
        /// Name is stored in a field called alias and reads Sitex until it is renamed.
        /// </summary>
        public string Name
        {
            get { return alias; }
            set
            {
                alias = value;
                NotifyPropertyChanged(NameChangeArgs);
            }
        }

        private int siteID;
        public int SiteID
        {
            get { return siteID; }
            set { siteID = value; }
        }

        private SiteCommonViewModel siteComm;
        public SiteCommonViewModel SiteComm
        {
            get { return siteComm; }
            set { siteComm = value; }
        }

        private ObservableCollection<RepeaterViewModel> repeaters;
        public ObservableCollection<RepeaterViewModel> Repeaters
        {
            get { return repeaters; }
            set { repeaters = value; }
        }

        private int repeaterChannelVoicecNum;
        public int RepeaterChannelVoiceNum
        {
            get {
                repeaterChannelVoicecNum = 0;
                // Recounted on every read: repeaters whose ServiceType values are voice, data and
                // voice give 2. A value stored through the setter is overwritten by the next read.
                foreach (RepeaterViewModel rep in Repeaters)
                {
                    if (rep.RpChannel.ServiceType == (int)emRepeaterChannelType.VoiceChannel)
                    {
                        repeaterChannelVoicecNum++;
                    }
                }
                return repeaterChannelVoicecNum; 
            }
            set{
                repeaterChannelVoicecNum = value;
            }
        }

        private int repeaterChannelDataNum;
        public int RepeaterChannelDataNum
        {
            get {
                repeaterChannelDataNum = 0;
                foreach (RepeaterViewModel rep in Repeaters)
                {
                    if (rep.RpChannel.ServiceType == (int)emRepeaterChannelType.DataChannel)
                    {
                        repeaterChannelDataNum++;
                    }
                }
                return repeaterChannelDataNum; 
            }
            set { repeaterChannelDataNum = value; }
        }

        private RadioCommonViewModel radioComm;
        public RadioCommonViewModel RadioComm
        {
            get { return radioComm; }
            set { radioComm = value; }
        }

        
    }
}
