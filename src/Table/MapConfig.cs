/*
 * Loads the map table from XML into Map rows, one per child of the root element, and serves them
 * by uID or by position. Integer fields use Int32.Parse, and the four display-corner fields use
 * Single.Parse. The camera move and end positions stay as raw strings. Absent attributes become 0
 * or an empty string. Rows are listed in document order, and the first row per uID is kept in a
 * dictionary for Get.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Table
{
    /// <summary>
    /// One row of the map table; MapConfig.Load fills each field from the attribute of the same
    /// name.
    /// </summary>
    public class Map
    {
        /// <summary>
        /// Declared Int32, so Get takes an Int32 and negative IDs load without error.
        /// </summary>
        public Int32 uID; 			//	地图实例ID		地图实例ID			地图实例ID
        public String sMapDesc; 			//	地图描述		地图文字描述，尽量简短			地图文字描述，尽量简短
        public String sMapScene; 			//	地图场景地址		地图图片地址			地图图片地址
        public String sMapClass; 			//	地图类型		地图类型			地图类型
        public Int32 iMapLength; 			//	地图横向长度		地图横向长度			地图横向长度
        public Int32 iMapWidth; 			//	地图纵向高度		地图纵向高度			地图纵向高度
        public Int32 iLeftXPos; 			//	地图左侧X坐标		双向卷轴左侧X坐标（长坐标）			主角初始X点坐标-X坐标为屏幕左右位置（长坐标）
        public Int32 iLeftYPos; 			//	地图左侧Y坐标		双向卷轴左侧Y坐标（高坐标）			主角初始x点坐标-Y坐标为屏幕高低位置（高坐标）
        public Int32 iRightXPos; 			//	地图右侧X坐标		双向卷轴右侧X坐标（长坐标）			地图目标移动位置-X坐标为屏幕左右位置（长坐标）
        public Int32 iRightYPos; 			//	地图右侧Y坐标		双向卷轴右侧Y坐标（高坐标）			地图目标移动位置-Y坐标为屏幕高低位置（高坐标）
        public String sMapMusic; 			//	地图音乐		地图背景音乐			地图背景音乐
        public Int32 iCardHoleAdd; 			//	卡牌槽位增加数		卡牌槽位增加数
        public Int32 icameraminPos; 			//	镜头最小值
        public Int32 icameramaxPos; 			//	镜头最大值
        public Single fMapShowLeftX; 			//	地图显示左上点X		地图显示左上点X			地图显示左上点X
        public Single fMapShowLeftY; 			//	地图显示左上点Y		地图显示左上点Y			地图显示左上点Y
        public Single fMapShowRightX; 			//	地图显示右下点X		地图显示右下点X			地图显示右下点X
        public Single fMapShowRightY; 			//	地图显示右下点Y		地图显示右下点Y			地图显示右下点Y
        /// <summary>
        /// Kept as the raw attribute text; Load does not split it on #.
        /// </summary>
        public String sCameraMovePos; 			//	镜头由始至终移动距离		镜头由始至终移动距离(只需要移动X轴,格式为X#X)			镜头由始至终移动距离(只需要移动X轴,格式为X#X)
        /// <summary>
        /// Also kept as raw text and not split by Load.
        /// </summary>
        public String sCameraEndPos; 			//	镜头完成移动到达终点位置		镜头完成移动到达终点位置(只需要移动X轴,格式为X#X)			镜头完成移动到达终点位置(只需要移动X轴,格式为X#X)
        public Int32 iParallelMove; 			//	与主角移动方向是否同向		0表示同向，1为反向			0表示同向，1为反向
        public Int32 iCorrectStyle; 			//	是否保持镜头体验		镜头对方格计算的修正参数, 0为默认值,对于底图右边边界超出屏幕拉伸的进行修正(<400修正,=修正,>跳过修正)		镜头对方格计算的修正参数, 0为默认值,对于底图右边边界超出屏幕拉伸的进行修正(<400修正,=修正,>跳过修正)
    }


    public class MapConfig
    {
        /// <summary>
        /// Every parsed row in document order, including rows whose uID repeats.
        /// </summary>
        List<Map> m_kDatas = new List<Map>();
        /// <summary>
        /// Holds the first row for each uID; a row without a uID attribute is stored under 0.
        /// </summary>
        Dictionary<Int32, Map> m_kMapDatas = new Dictionary<Int32, Map>();    

        public MapConfig()
        {
        }

        public string GetXmlName()
        {
           return "Map";
        }

        /// <summary>
        /// Appends to both collections without clearing them, and returns true whenever it returns.
        /// A malformed integer or float throws and keeps the rows read before it.
        /// </summary>
        public Boolean Load(string text)
        {            
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(text); 
            // A document element not named root makes SelectSingleNode return null and this line
            // throw.
            XmlNodeList nodeList = xmlDoc.SelectSingleNode("root").ChildNodes;
            // Each child of root is cast to XmlElement, so any non-element child, such as a
            // comment, throws InvalidCastException.
            foreach (XmlElement xe in nodeList)
            {
                Map kInfo = new Map();
                // Missing gives 0; text that is not an Int32, such as "12a", throws
                // FormatException.
                kInfo. uID = xe.Attributes["uID"] == null ? 0 :  Int32.Parse(xe.Attributes["uID"].Value);
                kInfo. sMapDesc = xe.Attributes["sMapDesc"] == null ?  string.Empty : xe.Attributes["sMapDesc"].Value;
                kInfo. sMapScene = xe.Attributes["sMapScene"] == null ?  string.Empty : xe.Attributes["sMapScene"].Value;
                kInfo. sMapClass = xe.Attributes["sMapClass"] == null ?  string.Empty : xe.Attributes["sMapClass"].Value;
                kInfo. iMapLength = xe.Attributes["iMapLength"] == null ? 0 :  Int32.Parse(xe.Attributes["iMapLength"].Value);
                kInfo. iMapWidth = xe.Attributes["iMapWidth"] == null ? 0 :  Int32.Parse(xe.Attributes["iMapWidth"].Value);
                kInfo. iLeftXPos = xe.Attributes["iLeftXPos"] == null ? 0 :  Int32.Parse(xe.Attributes["iLeftXPos"].Value);
                kInfo. iLeftYPos = xe.Attributes["iLeftYPos"] == null ? 0 :  Int32.Parse(xe.Attributes["iLeftYPos"].Value);
                kInfo. iRightXPos = xe.Attributes["iRightXPos"] == null ? 0 :  Int32.Parse(xe.Attributes["iRightXPos"].Value);
                kInfo. iRightYPos = xe.Attributes["iRightYPos"] == null ? 0 :  Int32.Parse(xe.Attributes["iRightYPos"].Value);
                kInfo. sMapMusic = xe.Attributes["sMapMusic"] == null ?  string.Empty : xe.Attributes["sMapMusic"].Value;
                kInfo. iCardHoleAdd = xe.Attributes["iCardHoleAdd"] == null ? 0 :  Int32.Parse(xe.Attributes["iCardHoleAdd"].Value);
                kInfo. icameraminPos = xe.Attributes["icameraminPos"] == null ? 0 :  Int32.Parse(xe.Attributes["icameraminPos"].Value);
                kInfo. icameramaxPos = xe.Attributes["icameramaxPos"] == null ? 0 :  Int32.Parse(xe.Attributes["icameramaxPos"].Value);
                // Parsed with the invariant culture, so a dot is always the decimal separator. A
                // missing attribute gives 0.
                kInfo. fMapShowLeftX = xe.Attributes["fMapShowLeftX"] == null ? 0 :  Single.Parse(xe.Attributes["fMapShowLeftX"].Value, System.Globalization.CultureInfo.InvariantCulture);
                kInfo. fMapShowLeftY = xe.Attributes["fMapShowLeftY"] == null ? 0 :  Single.Parse(xe.Attributes["fMapShowLeftY"].Value, System.Globalization.CultureInfo.InvariantCulture);
                kInfo. fMapShowRightX = xe.Attributes["fMapShowRightX"] == null ? 0 :  Single.Parse(xe.Attributes["fMapShowRightX"].Value, System.Globalization.CultureInfo.InvariantCulture);
                kInfo. fMapShowRightY = xe.Attributes["fMapShowRightY"] == null ? 0 :  Single.Parse(xe.Attributes["fMapShowRightY"].Value, System.Globalization.CultureInfo.InvariantCulture);
                kInfo. sCameraMovePos = xe.Attributes["sCameraMovePos"] == null ?  string.Empty : xe.Attributes["sCameraMovePos"].Value;
                kInfo. sCameraEndPos = xe.Attributes["sCameraEndPos"] == null ?  string.Empty : xe.Attributes["sCameraEndPos"].Value;
                kInfo. iParallelMove = xe.Attributes["iParallelMove"] == null ? 0 :  Int32.Parse(xe.Attributes["iParallelMove"].Value);
                kInfo. iCorrectStyle = xe.Attributes["iCorrectStyle"] == null ? 0 :  Int32.Parse(xe.Attributes["iCorrectStyle"].Value);


                m_kDatas.Add(kInfo);
                // With two rows for uID 3, Get(3) returns the first while At still reaches both.
                if (!m_kMapDatas.ContainsKey(kInfo.uID))
                {
                    m_kMapDatas[kInfo.uID] = kInfo;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns null rather than throwing for a uID that was never loaded.
        /// </summary>
        public Map Get(Int32 uID)
        { 
            Map it = null;
            if (!m_kMapDatas.TryGetValue( uID,out it))
            {
                return null;
            }
            return it;
        }

        /// <summary>
        /// Valid indexes are 0 to GetSize() - 1; other values make the list throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public Map At(int index)
        {
            return m_kDatas[index];
        }

        public int GetSize()
        {
            return m_kDatas.Count;
        }
    }
}
