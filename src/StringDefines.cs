using System;

namespace PelveTro
{
    #region 公共数据
    /// <summary>
    /// 设备类型枚举
    /// </summary>
    public enum emDeviceType
    {
        /// <summary>
        /// Numeric values are stored as RepeaterType in the XML, so existing numbers must not
        /// change.
        /// </summary>
        Site = 0,
        RepeaterMaster = 1,
        RepeaterSlave = 2,
        RepeaterSlaveData = 3,
        /// <summary>
        /// AddDefaultSites gives this type to the first repeater of every newly added site.
        /// </summary>
        RepeaterSubMaster = 4,
        Radio = 5,
    }
    /// <summary>
    /// repeater类型
    /// </summary>
    public enum emRepeaterChannelType
    {
        /// <summary>
        /// Values start at 0 and the data channel follows as 1.
        /// </summary>
        VoiceChannel = 0,
        DataChannel,
    }


    /// <summary>
    /// treeview 通用item
    /// </summary>
    public interface IXptTreeItem
    {
        /// <summary>
        /// Display name shown for the tree item.
        /// </summary>
        string Name { get; set; }            //item名称
        /// <summary>
        /// Drives the repeater checks when writing: only master and sub-master items keep capacity
        /// and home groups.
        /// </summary>
        emDeviceType DeviceType { get; set; }//item类型
    }
    #endregion

    #region xml数据解析宏
    /// <summary>
    /// sites.xml文件中的节点字段定义
    /// </summary>
    class XDataStringDefine
    {
        /// <summary>
        /// 根节点
        /// </summary>
        public const string RootNode = "Root";
        /// <summary>
        /// Its value decides which optional common nodes are read on load; a file without it fails
        /// to load.
        /// </summary>
        public const string RootNodeFileVersion = "FileVersion";

        /// <summary>
        /// 总线
        /// </summary>
        public const string SitesNode = "Sites";
        /// <summary>
        /// 总线个数
        /// </summary>
        public const string CountOfSites = "Count";

        /// <summary>
        /// 单总线 一个总线有多个转发器
        /// </summary>
        public const string SiteNode = "Site";
        /// <summary>
        /// 总线ID
        /// </summary>
        public const string IDOfSite = "ID";
        /// <summary>
        /// 总线别名
        /// </summary>
        public const string AliasOfSite = "Alias";

        ////Common
        /// <summary>
        /// 站点通用参数配置
        /// </summary>
        public const string CommonNode = "Common";
        /// <summary>
        /// 中继工作模式
        /// </summary>
        public const string RepeaterOperationModeNode = "RepeaterOperationMode";
        /// <summary>
        /// 工作频段
        /// </summary>
        public const string FreqRangeNode = "FreqRange"; 
        /// <summary>
        /// Interfrence detection enable
        /// </summary>
        public const string InterferenceDetectionNode = "InterferenceDetection"; 
        /// <summary>
        /// RSSI Threshold
        /// </summary>
        public const string RSSIThresholdNode = "RSSIThreshold"; 
        /// <summary>
        /// Power Level
        /// </summary>
        public const string PowerLevelNode = "PowerLevel";
        
        /// <summary>
        /// Beacon
        /// </summary>
        public const string BeaconNode = "Beacon";
        /// <summary>
        /// Beacon Time Intervel
        /// </summary>
        public const string Interval = "Interval"; 
        /// <summary>
        /// Duration(0—cannot admit talker)
        /// </summary>
        public const string Duration = "Duration"; 

        /// <summary>
        /// Radio
        /// </summary>
        public const string RadioNode = "Radio";
        /// <summary>
        /// InterferenceRSSIThreshold
        /// </summary>
        public const string InterferenceRSSIThresholdNode = "InterferenceRSSIThreshold";
        /// <summary>
        /// TXAdmit
        /// </summary>
        public const string TXAdmitNode = "TXAdmit";

        /// <summary>
        /// Phone
        /// </summary>
        public const string PhoneNode = "Phone";
        /// <summary>
        /// TelephoneInterconnectionEnable
        /// </summary>
        public const string TelephoneInterconnectionEnableNode = "TelephoneInterconnectionEnable";
        /// <summary>
        /// PhoneGatewayID
        /// </summary>
        public const string PhoneGatewayIDNode = "PhoneGatewayID";
        /// <summary>
        /// ConnectCode
        /// </summary>
        public const string ConnectCodeNode = "ConnectCode";
        /// <summary>
        /// DisconnectCode
        /// </summary>
        public const string DisconnectCodeNode = "DisconnectCode";
        /// <summary>
        /// BufferDialContactName
        /// </summary>
        public const string BufferDialContactNameNode = "BufferDialContactName";

        /// <summary>
        /// Adjacent
        /// </summary>
        public const string AdjacentNode = "Adjacent";
        /// <summary>
        /// AdjacentValue1
        /// </summary>
        public const string AdjacentValue1Node = "AdjacentValue1";
        /// <summary>
        /// AdjacentValue2
        /// </summary>
        public const string AdjacentValue2Node = "AdjacentValue2";
        /// <summary>
        /// AdjacentValue3
        /// </summary>
        public const string AdjacentValue3Node = "AdjacentValue3";
        /// <summary>
        /// AdjacentValue4
        /// </summary>
        public const string AdjacentValue4Node = "AdjacentValue4";
        /// <summary>
        /// AdjacentValue5
        /// </summary>
        public const string AdjacentValue5Node = "AdjacentValue5";
        /// <summary>
        /// AdjacentValue6
        /// </summary>
        public const string AdjacentValue6Node = "AdjacentValue6";
        /// <summary>
        /// AdjacentValue7
        /// </summary>
        public const string AdjacentValue7Node = "AdjacentValue7";
        /// <summary>
        /// AdjacentValue8
        /// </summary>
        public const string AdjacentValue8Node = "AdjacentValue8";
        
        /// <summary>
        /// repeaters列表开始节点
        /// </summary>
        public const string RepeatersNode = "Repeaters";
        /// <summary>
        /// repeaters个数
        /// </summary>
        public const string RepeaterCount = "RepeaterCount";

        /// <summary>
        ///转发器配置开始节点
        /// </summary>
        public const string RepeaterNode = "Repeater";
        /// <summary>
        /// repeaters类型 
        /// </summary>
        public const string RepeaterTypeNode = "RepeaterType";
        /// <summary>
        /// 序号
        /// </summary>
        public const string IndexNode = "Index";
        /// <summary>
        /// RadioID, 唯一
        /// </summary>
        public const string RadioIDNode = "RadioID";
        /// <summary>
        /// 总线中repeater个数
        /// </summary>
        public const string CapacityInSiteNode = "CapacityInSite";

        /// <summary>
        /// Channel开始节点
        /// </summary>
        public const string ChannelNode = "Channel";
        /// <summary>
        /// 通道别名
        /// </summary>
        public const string AliasOfChannel = "Alias";
        /// <summary>
        /// 颜色码
        /// </summary>
        public const string ColorCodeNode = "ColorCode";
        /// <summary>
        /// RX频率(Hz), XPT Range Always Same
        /// </summary>
        public const string RxFreqNode = "RxFreq";
        /// <summary>
        /// TX频率(Hz),XPT Range Always Same
        /// </summary>
        public const string TxFreqNode = "TxFreq";
        /// <summary>
        ///通道服务类型
        /// </summary>
        public const string ServiceTypeNode = "ServiceType";
        /// <summary>
        /// 是否允许通道后台GPS传送
        /// </summary>
        public const string QuickGPSNode = "QuickGPS";

        //Home Group
        /// <summary>
        ///HomeGroup列表开始节点
        /// </summary>
        public const string HomeGroupListNode = "HomeGroupList";
        /// <summary>
        /// HomeGroup
        /// </summary>
        public const string HomeGroupNode = "HomeGroup";
        /// <summary>
        /// ReperterIndex
        /// </summary>
        public const string ReperterIndexNode = "ReperterIndex";        
        /// <summary>
        /// 所属转发器名称
        /// </summary>
        public const string AliasOfHomeGroup = "Alias";
        /// <summary>
        /// 组ID
        /// </summary>
        public const string GroupIDNode = "GroupID";

    }
    #endregion
}
