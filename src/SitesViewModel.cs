/*
 * Loads a site configuration XML file into observable site, repeater, channel and home-group view
 * models, and writes them back out. GetSites first maps the root's FileVersion onto
 * CurrentVersion. It then builds each site through GetSiteComm, GetRepeaters, GetChannel and
 * GetHomeGroups, whose small readers turn a missing element or attribute into null or zero.
 * InitDefaultData and AddDefaultSites both load through GetSites; AddDefaultSites uses a freshly
 * loaded copy of the file's first site as the template for a new site. WriteSites walks the Sites
 * collection the other way and always stamps ExportVersion on the output.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;

namespace PelveTro
{
    /// <summary>
    /// The numeric values are ordered by format age, because GetSiteComm compares CurrentVersion
    /// with a greater-than test to decide whether the Phone and Adjacent nodes exist.
    /// </summary>
    public enum FileVersionEnum
    {
        Ver1_00_01_00 = 1, //与Xcmp系统兼容性版本属同一类型
        Ver1_05_01_00 = 2, //增加Phone界面参数，Adjacent参数
    }

    public class SitesViewModel : ViewModelBase
    {

        /// <summary>
        /// This is the same string that GetSites maps to Ver1_05_01_00, so a file written by
        /// WriteSites reads back as the newer format.
        /// </summary>
        const string ExportVersion = "V1.05.01.000"; //最新版本号
        /// <summary>
        /// Holds the Count attribute of the last loaded Sites element; the site list itself is
        /// built from the Site child elements, not from this number.
        /// </summary>
        private int count;
        /// <summary>
        /// Written by GetSites and read by GetSiteComm, so it must be set before any site is built.
        /// An unrecognised version string leaves the value from the previous load in place.
        /// </summary>
        public int CurrentVersion = (int)FileVersionEnum.Ver1_00_01_00;
        /// <summary>
        /// Raw version text of the last file read; GetSites stops with null when it is null or
        /// empty.
        /// </summary>
        private string fileVersion = string.Empty;

        //安全认证
        private Security SecurityFunction = new Security();

        /// <summary>
        /// InitDefaultData assigns this field directly, so loading there raises no Sites change
        /// notification, while assigning through the property does.
        /// </summary>
        public ObservableCollection<SiteViewMode> sites;
        public ObservableCollection<SiteViewMode> Sites
        {
            get { return sites; }
            set { sites = value; NotifyPropertyChanged("Sites"); }
        }
        public SitesViewModel()
        {
        }

        private ObservableCollection<AdjacentViewModel> adjMemberData = new ObservableCollection<AdjacentViewModel>();
        public ObservableCollection<AdjacentViewModel> AdjMemberData
        {
            get { return adjMemberData; }
            set { adjMemberData = value; NotifyPropertyChanged("AdjMemberData"); }
        }
        private int currentsite;
        public int CurrentSite
        {
            get { return currentsite; }
            set { currentsite = value; }
        }

        //当前站点数目
        private int numberOfSites = 1;
        public int NumberOfSites
        {
            get { return numberOfSites; }
            set { numberOfSites = value; NotifyPropertyChanged("NumberOfSites"); }
        }

        /// <summary>
        /// 程序初始化时，加载默认数据
        /// </summary>
        /// <returns>true: 初始化成功, false: 初始化失败</returns>
        public bool InitDefaultData(string xmlPath)
        {
            // GetSites is called with the default argument, so an existing Sites collection is
            // cleared before the file is read.
            sites = GetSites(xmlPath);
            if (sites == null)
            {
                return false;
            }
            // Only the first site's repeaters are adjusted here; each gets that site's repeater
            // count (three repeaters give CapacityInSite 3 on each), and the other sites keep the
            // values read from the file.
            foreach (RepeaterViewModel re in sites[0].Repeaters)
            {
                re.CapacityInSite = sites[0].Repeaters.Count;
            }
            return true;
        }

        /// <summary>
        /// 添加总线条
        /// </summary>
        /// <returns></returns>
        public bool AddDefaultSites(string xmlPath)
        {
            // The value 17 makes GetSites skip clearing Sites, so the existing sites survive; the
            // returned collection is a new copy whose first site serves as the template.
            ObservableCollection<SiteViewMode> defaultsite = GetSites(xmlPath, 17);
            if (defaultsite == null)
            {
                return false;
            }
            int siteId = 1;
            SiteViewMode siteMode = new SiteViewMode();

            // Searches IDs 1 to 99 for the lowest one no existing site uses; with sites 1, 2 and 4
            // present, the new site gets ID 3.
            for (siteId = 1; siteId < 100; siteId++)
            {
                bool bfind = false;
                foreach (SiteViewMode sitetemp in Sites)
                {
                    if (sitetemp.SiteID == siteId)
                    {
                        bfind = true;
                    }
                }
                if (bfind == false)
                {
                    // The template object itself is changed and later added, which is safe only
                    // because defaultsite was freshly loaded for this call.
                    siteMode = defaultsite[0];
                    siteMode.SiteID = siteId;
                    // Appends the ID to the template's alias, so a template named "Site" becomes
                    // "Site3" for ID 3.
                    siteMode.Name = siteMode.Name + siteId;
                    siteMode.Repeaters[0].RepeaterType = (int)emDeviceType.RepeaterSubMaster;
                    //设定默认Radio的ID
                    int offset = 1;
                    foreach (RepeaterViewModel repeater in siteMode.Repeaters)
                    {
                        // Radio IDs are the site ID times 100 plus the repeater's position from 1,
                        // so site 3 with four repeaters gets 301, 302, 303 and 304.
                        repeater.RadioID = siteId * 100 + offset++;
                    }
                    break;
                }
            }
            //通道取值小于100内为前四个中继设置未被占用的名字
            int offsetR = 0;
            // Tries "CH X1" to "CH X99" in order and gives the first four names not used by any
            // repeater of any existing site to repeaters 0 to 3. With CH X1 to CH X4 taken, the
            // new repeaters get CH X5 to CH X8; if fewer names are free, the remaining repeaters
            // keep the template's alias.
            for (int i = 1; i < 100; i++)
            {
                string value = "CH X" + i;
                bool isFind = false;
                foreach (SiteViewMode siteTemp in Sites)
                {
                    foreach (RepeaterViewModel repeater in siteTemp.Repeaters)
                    {
                        if (repeater.RpChannel.Alias == value)
                        {
                            isFind = true;
                        }
                    }
                }
                if (isFind == false)
                {
                    siteMode.Repeaters[offsetR].RpChannel.Alias = value;
                    offsetR++;
                    if (offsetR > 3)
                    {
                        break;
                    }
                }
            }
            // The new site is added before the capacity pass below, so its repeaters are counted
            // too.
            Sites.Add(siteMode);

            //重新设置CapacityInSite
            foreach (SiteViewMode site in Sites)
            {
                // Every repeater in every site gets its own site's repeater count, overwriting the
                // template and file values.
                foreach (RepeaterViewModel re in site.Repeaters)
                {
                    re.CapacityInSite = site.Repeaters.Count;
                }
            }

            return true;
        }

        /// <summary>
        /// 获取所有站点数据
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<SiteViewMode> GetSites(string xmlPath, byte bclear = 0)
        {
            try
            {
                // Clearing empties the live collection bound to the view, so a load that then
                // fails leaves Sites empty; passing 17 skips this step.
                if ((null != Sites) && (17 != bclear))
                {
                    Sites.Clear();
                }
                // A missing file or malformed XML throws here and reaches the catch, which makes
                // the method return null.
                XElement root = XElement.Load(xmlPath);
                //获取文件格式的版本
                fileVersion = GetStringValue(root, XDataStringDefine.RootNodeFileVersion);
                // GetStringValue returns null when the attribute is absent, so both an absent and
                // an empty FileVersion stop the load.
                if ((null == fileVersion) || fileVersion == string.Empty)
                {
                    return null;
                }
                //设置文件格式的版本号
                if( fileVersion == "V1.00.01.000" )
                {
                    CurrentVersion = (int)FileVersionEnum.Ver1_00_01_00;
                }
                else if (fileVersion == "V1.05.01.000")
                {
                    CurrentVersion = (int)FileVersionEnum.Ver1_05_01_00;
                }

                XElement sitesElement = root.Element(XDataStringDefine.SitesNode);
                if (sitesElement == null)
                {
                    return null;
                }
                count = GetIntValue(sitesElement, XDataStringDefine.CountOfSites);

                // The query is lazy; GetSiteComm and the other readers run only when ToList
                // executes below, after CurrentVersion has been set.
                var sitesList = from siteElement in sitesElement.Elements(XDataStringDefine.SiteNode)
                                 select new SiteViewMode()
                                 {
                                     SiteID = GetIntValue(siteElement, XDataStringDefine.IDOfSite),
                                     Name = GetStringValue(siteElement, XDataStringDefine.AliasOfSite),
                                     SiteComm = GetSiteComm(siteElement),
                                     Repeaters = GetRepeaters(siteElement)
                                 };

                return new ObservableCollection<SiteViewMode>(sitesList.ToList());
            }
            catch (Exception ex)
            {
                // Every failure, including one inside the nested readers during ToList, is reduced
                // to a traced message and a null result.
                Trace.Write(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 获取Common设置
        /// </summary>
        /// <returns></returns>
        private SiteCommonViewModel GetSiteComm(XElement xElement)
        {
            // A null here means the site's SiteComm property ends up null rather than holding a
            // default model.
            if (xElement == null )
            {
                return null;
            }

            XElement commonEle = xElement.Element(XDataStringDefine.CommonNode);
            if (commonEle == null)
            {
                return null;
            }

            SiteCommonViewModel siteComm = new SiteCommonViewModel();
            siteComm.RepeaterOperationMode = GetIntValue(commonEle, XDataStringDefine.RepeaterOperationModeNode);
            siteComm.FreqID = GetIntValue(commonEle, XDataStringDefine.FreqRangeNode);
            //常规设置
            siteComm.InterferenceDetection = GetIntValue(commonEle, XDataStringDefine.InterferenceDetectionNode);
            siteComm.RSSIThreshold = GetIntValue(commonEle, XDataStringDefine.RSSIThresholdNode);
            siteComm.PowerLevel = GetIntValue(commonEle, XDataStringDefine.PowerLevelNode);
            //Beacon
            XElement beaconElement = commonEle.Element(XDataStringDefine.BeaconNode);
            // A missing Beacon element is passed on as null, and GetIntValue then yields 0 for
            // both interval and duration.
            siteComm.BeaconInterval = GetIntValue(beaconElement, XDataStringDefine.Interval);
            siteComm.BeaconDuration = GetIntValue(beaconElement, XDataStringDefine.Duration);

            //文件格式1.05以上
            if (CurrentVersion > (int)FileVersionEnum.Ver1_00_01_00)
            {
                //Phone
                XElement phoneElement = commonEle.Element(XDataStringDefine.PhoneNode);
                // Only files newer than 1.00 carry Phone and Adjacent nodes; missing ones again
                // give 0 or null through the readers.
                siteComm.TelephoneInterconnection_Phone = GetIntValue(phoneElement, XDataStringDefine.TelephoneInterconnectionEnableNode);
                siteComm.PhoneGatewayID_Phone = GetIntValue(phoneElement, XDataStringDefine.PhoneGatewayIDNode);
                siteComm.ConnectCode_Phone = GetStringValue(phoneElement, XDataStringDefine.ConnectCodeNode);
                siteComm.DisconnectCode_Phone = GetStringValue(phoneElement, XDataStringDefine.DisconnectCodeNode);
                siteComm.BufferDialContactName_Phone = GetIntValue(phoneElement, XDataStringDefine.BufferDialContactNameNode);

                XElement adjacentElement = commonEle.Element(XDataStringDefine.AdjacentNode);
                siteComm.AdjacentSite1ID = GetIntValue(adjacentElement, XDataStringDefine.AdjacentValue1Node);
                siteComm.AdjacentSite2ID = GetIntValue(adjacentElement, XDataStringDefine.AdjacentValue2Node);
                siteComm.AdjacentSite3ID = GetIntValue(adjacentElement, XDataStringDefine.AdjacentValue3Node);
                siteComm.AdjacentSite4ID = GetIntValue(adjacentElement, XDataStringDefine.AdjacentValue4Node);
                siteComm.AdjacentSite5ID = GetIntValue(adjacentElement, XDataStringDefine.AdjacentValue5Node);
                siteComm.AdjacentSite6ID = GetIntValue(adjacentElement, XDataStringDefine.AdjacentValue6Node);
                siteComm.AdjacentSite7ID = GetIntValue(adjacentElement, XDataStringDefine.AdjacentValue7Node);
                siteComm.AdjacentSite8ID = GetIntValue(adjacentElement, XDataStringDefine.AdjacentValue8Node);
            }
            else
            {
                // A 1.00 file has no Phone node: the enable flag and contact name come out as 0
                // through GetIntValue(null, …), and the gateway ID and codes are fixed literals.
                // The adjacent site IDs are not set on this path and keep whatever the new model
                // starts with.
                siteComm.TelephoneInterconnection_Phone = GetIntValue(null, XDataStringDefine.TelephoneInterconnectionEnableNode);
                siteComm.PhoneGatewayID_Phone = 65280;
                siteComm.ConnectCode_Phone = "1234567890*#123";
                siteComm.DisconnectCode_Phone = "1234567890*#321A";
                siteComm.BufferDialContactName_Phone = GetIntValue(null, XDataStringDefine.BufferDialContactNameNode);
            }
            return siteComm;
        }

        /// <summary>
        /// Reads the Radio element inside Common into a separate model with the same null-or-zero
        /// rules as GetSiteComm.
        /// </summary>
        private RadioCommonViewModel GetSiteRadioComm(XElement xElement)
        {
            if (xElement == null)
            {
                return null;
            }

            XElement commonEle = xElement.Element(XDataStringDefine.CommonNode);
            if (commonEle == null)
            {
                return null;
            }

            XElement radioElement = commonEle.Element(XDataStringDefine.RadioNode);
            RadioCommonViewModel siteComm = new RadioCommonViewModel();
            siteComm.InterferenceRSSIThreshold = GetIntValue(radioElement, XDataStringDefine.InterferenceRSSIThresholdNode);
            siteComm.TXAdmit = GetIntValue(radioElement, XDataStringDefine.TXAdmitNode);

            return siteComm;
        }

        /// <summary>
        /// 获取Repeater
        /// </summary>
        /// <returns></returns>
        private ObservableCollection<RepeaterViewModel> GetRepeaters(XElement xElement)
        {
            // A missing Repeaters element yields null rather than an empty collection, so callers
            // that index Repeaters need the element present.
            if (xElement == null)
            {
                return null;
            }
            XElement repeatersElement = xElement.Element(XDataStringDefine.RepeatersNode);
            if (repeatersElement == null)
            {
                return null;
            }
            // Each repeater's channel and home groups are read by nested lazy calls that run
            // during the ToList below.
            var repeatersList = from repeaterElement in repeatersElement.Elements(XDataStringDefine.RepeaterNode)
                                select new RepeaterViewModel()
                                {
                                    RepeaterType = GetIntValue(repeaterElement, XDataStringDefine.RepeaterTypeNode),
                                    Index = GetIntValue(repeaterElement, XDataStringDefine.IndexNode),
                                    RadioID = GetIntValue(repeaterElement, XDataStringDefine.RadioIDNode),
                                    CapacityInSite = GetIntValue(repeaterElement, XDataStringDefine.CapacityInSiteNode),
                                    RpChannel = GetChannel(repeaterElement),
                                    HomeGroups = GetHomeGroups(repeaterElement)
                                };
            return new ObservableCollection<RepeaterViewModel>(repeatersList.ToList<RepeaterViewModel>());
        }

        /// <summary>
        /// 获取Channel
        /// </summary>
        /// <returns></returns>
        private ChannelViewModel GetChannel(XElement xElement)
        {
            if (xElement == null)
            {
                return null;
            }
            XElement channel = xElement.Element(XDataStringDefine.ChannelNode);
            if (channel == null)
            {
                return null;
            }
            ChannelViewModel rpChannel = new ChannelViewModel()
            {
                Alias = GetStringValue(channel, XDataStringDefine.AliasOfChannel),
                ColorCode = GetIntValue(channel, XDataStringDefine.ColorCodeNode),
                RxFreq = GetDoubleValue(channel, XDataStringDefine.RxFreqNode),
                TxFreq = GetDoubleValue(channel, XDataStringDefine.TxFreqNode),
                ServiceType = GetIntValue(channel, XDataStringDefine.ServiceTypeNode),
                QuickGPSEnable = GetIntValue(channel, XDataStringDefine.QuickGPSNode)
            };
            return rpChannel;
        }

        /// <summary>
        /// 获取HomeGroup
        /// </summary>
        /// <returns></returns>
        private ObservableCollection<HomeGroupViewModel> GetHomeGroups(XElement xElement)
        {
            if (xElement == null)
            {
                return null;
            }
            // WriteHomeGroup writes no list for repeaters without groups, so such repeaters read
            // back with HomeGroups null.
            XElement groupElements = xElement.Element(XDataStringDefine.HomeGroupListNode);
            if (groupElements == null)
            {
                return null;
            }
            // Only the repeater index and group ID are read; the Alias attribute that writing adds
            // to each HomeGroup is not loaded.
            var homeGroupList = from groupElement in groupElements.Elements(XDataStringDefine.HomeGroupNode)
                                select new HomeGroupViewModel()
                                {
                                    ReperterIndex = GetIntValue(groupElement, XDataStringDefine.ReperterIndexNode),
                                    GroupID = GetIntValue(groupElement, XDataStringDefine.GroupIDNode)
                                };
            return new ObservableCollection<HomeGroupViewModel>(homeGroupList.ToList());
        }

        #region 读取字段值函数

        private string GetStringValue(XElement xel, string sAttr)
        {
            // Returns null for a missing element or attribute but an empty string for an attribute
            // that is present and empty.
            if (xel == null || xel.Attribute(sAttr) == null)
            {
                return null;
            }
            return xel.Attribute(sAttr).Value;
        }
        /// <summary>
        /// Returns 0 for a missing element or attribute and also for unparsable text, because
        /// TryParse sets the out value to 0 on failure; "12" gives 12, "abc" gives 0.
        /// </summary>
        private int GetIntValue(XElement xel, string sAttr)
        {
            int iValue = 0;
            if (xel == null || xel.Attribute(sAttr) == null)
            {
                return iValue;
            }
            int.TryParse(xel.Attribute(sAttr).Value, out iValue);
            return iValue;
        }
        /// <summary>
        /// Any integer other than 0 counts as true, so "2" gives true, while "x", "0" or a missing
        /// attribute give false.
        /// </summary>
        private bool GetBoolValue(XElement xel, string sAttr)
        {
            int iValue = 0;
            if (xel != null)
            {
                if (xel.Attribute(sAttr) != null)
                {
                    int.TryParse(xel.Attribute(sAttr).Value, out iValue);
                }
            }
            if (iValue == 0)
            {
                return false;
            }
            return true;
        }
        private double GetDoubleValue(XElement xel, string sAttr)
        {
            // Missing input or unparsable text leaves the result at 0.0.
            double fValue = 0.0;
            if (xel != null)
            {
                if (xel.Attribute(sAttr) != null)
                {
                    // Parses with the invariant culture, the format that writing uses, whatever the
                    // system's decimal separator.
                    double.TryParse(xel.Attribute(sAttr).Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fValue);
                }
            }
            return fValue;
        }
        #endregion

        /// <summary>
        /// 导出到Sites.xml
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public bool WriteSites(string filePath)
        {

            // Only the empty string is rejected here; any other bad path fails in Save and is
            // caught below.
            if (filePath == String.Empty)
            {
                return false;
            }

            try
            {
                //写入Sites节点
                XElement sitesElement = new XElement(XDataStringDefine.SitesNode);
                // The Count attribute is taken from the collection size at write time, not from
                // the count read at load time.
                sitesElement.SetAttributeValue(XDataStringDefine.CountOfSites, Sites.Count);
                XElement siteElement = null;
                foreach (SiteViewMode site in Sites)
                {
                    siteElement = new XElement(XDataStringDefine.SiteNode);
                    siteElement.SetAttributeValue(XDataStringDefine.IDOfSite, site.SiteID);
                    siteElement.SetAttributeValue(XDataStringDefine.AliasOfSite, site.Name);
                    WriteCommon(siteElement, site.SiteComm,site.RadioComm);
                    WriteRepeaters(siteElement, site.Repeaters);
                    sitesElement.Add(siteElement);
                }
                XElement root = new XElement(XDataStringDefine.RootNode);
                // The newest version string is written whatever version was read, and WriteCommon
                // always emits Phone and Adjacent, so a 1.00 file is saved in 1.05 form.
                root.SetAttributeValue(XDataStringDefine.RootNodeFileVersion, ExportVersion);
                root.Add(sitesElement);
                root.Save(filePath);
                return true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes all Phone and Adjacent values unconditionally, matching the layout GetSiteComm
        /// expects when CurrentVersion is above Ver1_00_01_00; the radio settings argument is not
        /// written.
        /// </summary>
        private void WriteCommon(XElement xElement, SiteCommonViewModel siteCommon, RadioCommonViewModel radioCommon)
        {
            XElement commonNode = new XElement(XDataStringDefine.CommonNode);

            commonNode.SetAttributeValue(XDataStringDefine.RepeaterOperationModeNode, siteCommon.RepeaterOperationMode);
            commonNode.SetAttributeValue(XDataStringDefine.InterferenceDetectionNode, siteCommon.InterferenceDetection);
            commonNode.SetAttributeValue(XDataStringDefine.RSSIThresholdNode, siteCommon.RSSIThreshold);
            commonNode.SetAttributeValue(XDataStringDefine.PowerLevelNode, siteCommon.PowerLevel);
            commonNode.SetAttributeValue(XDataStringDefine.FreqRangeNode, siteCommon.FreqID);

            XElement beaconNode = new XElement(XDataStringDefine.BeaconNode);
            beaconNode.SetAttributeValue(XDataStringDefine.Interval, siteCommon.BeaconInterval);
            beaconNode.SetAttributeValue(XDataStringDefine.Duration, siteCommon.BeaconDuration);
            commonNode.Add(beaconNode);

            XElement phoneNode = new XElement(XDataStringDefine.PhoneNode);
            phoneNode.SetAttributeValue(XDataStringDefine.TelephoneInterconnectionEnableNode, siteCommon.TelephoneInterconnection_Phone);
            phoneNode.SetAttributeValue(XDataStringDefine.PhoneGatewayIDNode, siteCommon.PhoneGatewayID_Phone);
            phoneNode.SetAttributeValue(XDataStringDefine.ConnectCodeNode, siteCommon.ConnectCode_Phone);
            phoneNode.SetAttributeValue(XDataStringDefine.DisconnectCodeNode, siteCommon.DisconnectCode_Phone);
            phoneNode.SetAttributeValue(XDataStringDefine.BufferDialContactNameNode, siteCommon.BufferDialContactName_Phone);
            commonNode.Add(phoneNode);

            XElement adjacentNode = new XElement(XDataStringDefine.AdjacentNode);
            adjacentNode.SetAttributeValue(XDataStringDefine.AdjacentValue1Node, siteCommon.AdjacentSite1ID);
            adjacentNode.SetAttributeValue(XDataStringDefine.AdjacentValue2Node, siteCommon.AdjacentSite2ID);
            adjacentNode.SetAttributeValue(XDataStringDefine.AdjacentValue3Node, siteCommon.AdjacentSite3ID);
            adjacentNode.SetAttributeValue(XDataStringDefine.AdjacentValue4Node, siteCommon.AdjacentSite4ID);
            adjacentNode.SetAttributeValue(XDataStringDefine.AdjacentValue5Node, siteCommon.AdjacentSite5ID);
            adjacentNode.SetAttributeValue(XDataStringDefine.AdjacentValue6Node, siteCommon.AdjacentSite6ID);
            adjacentNode.SetAttributeValue(XDataStringDefine.AdjacentValue7Node, siteCommon.AdjacentSite7ID);
            adjacentNode.SetAttributeValue(XDataStringDefine.AdjacentValue8Node, siteCommon.AdjacentSite8ID);
            commonNode.Add(adjacentNode);

            xElement.Add(commonNode);
        }

        /// <summary>
        /// 导出Repeaters
        /// </summary>
        private void WriteRepeaters(XElement xElement, ObservableCollection<RepeaterViewModel> repeaterList)
        {
            // RepeaterCount is written for the Repeaters element but is not read back by
            // GetRepeaters.
            XElement repeaterListElement = new XElement(XDataStringDefine.RepeatersNode);
            repeaterListElement.SetAttributeValue(XDataStringDefine.RepeaterCount, repeaterList.Count);
            XElement repeaterElement = null;
            foreach (RepeaterViewModel repeater in repeaterList)
            {
                repeaterElement = new XElement(XDataStringDefine.RepeaterNode);
                repeaterElement.SetAttributeValue(XDataStringDefine.RepeaterTypeNode, repeater.RepeaterType);
                repeaterElement.SetAttributeValue(XDataStringDefine.IndexNode, repeater.Index);
                repeaterElement.SetAttributeValue(XDataStringDefine.RadioIDNode, repeater.RadioID);
                // CapacityInSite and, through WriteHomeGroup, the home group list are written only
                // for master and sub-master devices.
                if (repeater.DeviceType == emDeviceType.RepeaterMaster || repeater.DeviceType == emDeviceType.RepeaterSubMaster)
                {
                    repeaterElement.SetAttributeValue(XDataStringDefine.CapacityInSiteNode, repeater.CapacityInSite);
                }
                WriteChannel(repeaterElement, repeater);
                WriteHomeGroup(repeaterElement, repeater);
                repeaterListElement.Add(repeaterElement);
            }
            // This second pass runs after all repeaters are written, so a home group can take the
            // channel alias of any repeater in the same site. The alias WriteHomeGroup set from
            // the owning repeater is replaced.
            var homeGroupLists = from re in repeaterListElement.Elements(XDataStringDefine.RepeaterNode)
                          where (null != re.Element(XDataStringDefine.HomeGroupListNode))
                          select re.Element(XDataStringDefine.HomeGroupListNode);
            string sAlias = string.Empty;
            foreach (XElement homeGroupList in homeGroupLists)
            {
                foreach (XElement homeGroup in homeGroupList.Elements(XDataStringDefine.HomeGroupNode))
                {
                    // The ReperterIndex attribute is always present here because WriteHomeGroup
                    // sets it from an integer on every HomeGroup element it creates.
                    sAlias = GetChannelName(homeGroup.Attribute(XDataStringDefine.ReperterIndexNode).Value, repeaterList);
                    // When no repeater has a matching Index, GetChannelName returns an empty
                    // string and the Alias attribute is written empty.
                    homeGroup.SetAttributeValue(XDataStringDefine.AliasOfHomeGroup, sAlias);
                }
            }

            xElement.Add(repeaterListElement);
        }
        /// <summary>
        /// 根据RepeaterIndex获取channelName
        /// </summary>
        /// <param name="index"></param>
        /// <param name="repeaterList"></param>
        /// <returns></returns>
        private string GetChannelName(string index, ObservableCollection<RepeaterViewModel> repeaterList)
        {
            // Index values are compared as text, so an attribute value "3" matches a repeater
            // whose Index is 3, and the first match in list order wins.
            var channels = from re in repeaterList
                            where re.Index.ToString().Equals(index)
                            select re.RpChannel;
            foreach (ChannelViewModel channel in channels)
            {
                return channel.Alias;
            }
            return string.Empty;
        }
        private void WriteChannel(XElement xElement, RepeaterViewModel re)
        {
            XElement channelNode = new XElement(XDataStringDefine.ChannelNode);
            // RpChannel must be non-null for every repeater being written.
            channelNode.SetAttributeValue(XDataStringDefine.AliasOfChannel, re.RpChannel.Alias);
            channelNode.SetAttributeValue(XDataStringDefine.ColorCodeNode, re.RpChannel.ColorCode);
            channelNode.SetAttributeValue(XDataStringDefine.RxFreqNode, re.RpChannel.RxFreq);
            channelNode.SetAttributeValue(XDataStringDefine.TxFreqNode, re.RpChannel.TxFreq);
            channelNode.SetAttributeValue(XDataStringDefine.ServiceTypeNode, re.RpChannel.ServiceType);
            channelNode.SetAttributeValue(XDataStringDefine.QuickGPSNode, re.RpChannel.QuickGPSEnable);
            xElement.Add(channelNode);
        }
        private void WriteHomeGroup(XElement xElement, RepeaterViewModel re)
        {
            // Skips non-master repeaters and those with a null or empty group list, so no empty
            // HomeGroupList element is ever written.
            if ((re.DeviceType != emDeviceType.RepeaterMaster && re.DeviceType != emDeviceType.RepeaterSubMaster) || (re.HomeGroups == null || re.HomeGroups.Count <= 0))
            {
                return;
            }
            XElement homeGroupListNode = new XElement(XDataStringDefine.HomeGroupListNode);
            XElement homeGroupNode = null;
            foreach (HomeGroupViewModel homeGroup in re.HomeGroups)
            {
                homeGroupNode = new XElement(XDataStringDefine.HomeGroupNode);
                homeGroupNode.SetAttributeValue(XDataStringDefine.ReperterIndexNode, homeGroup.ReperterIndex);
                // This alias is provisional; WriteRepeaters overwrites it with the alias of the
                // repeater named by ReperterIndex.
                homeGroupNode.SetAttributeValue(XDataStringDefine.AliasOfHomeGroup, re.RpChannel.Alias);
                homeGroupNode.SetAttributeValue(XDataStringDefine.GroupIDNode, homeGroup.GroupID);
                homeGroupListNode.Add(homeGroupNode);
            }
            xElement.Add(homeGroupListNode);
        }
    }
}
