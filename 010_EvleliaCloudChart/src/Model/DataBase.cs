/*
 * Static gateway between the viewer and the cloud service. Each Convert method asks CloudInfos for
 * one JSON array, deserialises it with JavaScriptSerializer into dictionaries and copies the known
 * keys into model objects. Nothing is cached, so every call, including each lazy tree expansion
 * and each count, goes back to the service. Failures in the Convert methods never reach the
 * caller: they are logged through log4net and the method returns the list built so far, usually
 * empty. On top of these fetches sit counting helpers, a hit test that maps a click on a scaled
 * diagram to its note region, an HTML rewrite for note content and an image cropper.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using System.IO;
using System.Threading;
using System.Diagnostics;
using System.Windows;
using ZALMETIX.Cloud.DataUtils;
using System.Web.Script.Serialization;
using System.Collections;
using System.ServiceModel;
using log4net;

namespace Evlelia.CloudChart.Model
{
    public static class DataBase
    {
        //日志
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(DataBase));

        public static bool IsDruging = false;
        private static readonly object cloudChartDetailObject = new object();

        //获取菜单类型列表
        public static List<CloudChartType> ConvertCloudChartType()
        {
            List<CloudChartType> retList = new List<CloudChartType>();

            // The inner try only logs a failed fetch. Any exception from parsing, casting or
            // int.Parse lands in the outer catch, which returns the categories added before the
            // failure, so a bad fourth item still yields the first three.
            try
            {
                string jsonString = string.Empty;
                try
                {
                    jsonString = CloudInfos.getCloudChartTypeList();
                }
                catch (Exception ex)
                {
                    Lgr.Error(ex);
                }
                JavaScriptSerializer jsonArray = new JavaScriptSerializer();
                ArrayList deserialized = jsonArray.Deserialize<ArrayList>(jsonString);

                if (deserialized.Count > 0)
                {
                    CloudChartType cloudChartType = null;
                    // Each element must be a JSON object; anything else fails the cast and ends
                    // the whole parse in the outer catch.
                    foreach (Dictionary<string, Object> attributes in deserialized)
                    {
                        cloudChartType = new CloudChartType();
                        // Unknown keys are ignored and missing keys leave 0 or null, so a row
                        // without type1_id gets id 0.
                        foreach (string key in attributes.Keys)
                        {
                            object value = attributes[key];
                            if (key.Equals("type1_id"))
                            {
                                // Parsing the value's text accepts an id sent either as a JSON
                                // number or as a numeric string.
                                cloudChartType.Type1_Id = int.Parse(value.ToString());
                            }
                            else if (key.Equals("type1_name"))
                            {
                                cloudChartType.Type1_Name = value.ToString();
                            }
                        }

                        // The switch runs after all keys are read, so key order in the JSON does
                        // not matter; a null name, or one that matches none of these labels, keeps
                        // the enum's default ChartType.
                        switch (cloudChartType.Type1_Name)
                        {
                            case "公共协议":
                                cloudChartType.ChartType = Evlelia.Common.Model.CloudChartType.Common;
                                break;
                            case "交换技术":
                                cloudChartType.ChartType = Evlelia.Common.Model.CloudChartType.Switch;
                                break;
                            case "路由技术":
                                cloudChartType.ChartType = Evlelia.Common.Model.CloudChartType.Route;
                                break;
                            case "数据更新":
                                cloudChartType.ChartType = Evlelia.Common.Model.CloudChartType.UpdaterInformation;
                                break;
                            case "路由器产品":
                                cloudChartType.ChartType = Evlelia.Common.Model.CloudChartType.RouterProject;
                                break;
                            case "交换机产品":
                                cloudChartType.ChartType = Evlelia.Common.Model.CloudChartType.SwitchProject;
                                break;
                            case "无线产品":
                                cloudChartType.ChartType = Evlelia.Common.Model.CloudChartType.WirelessProject;
                                break;
                            case "安全产品":
                                cloudChartType.ChartType = Evlelia.Common.Model.CloudChartType.SecurityProject;
                                break;
                            case "iMC管理软件":
                                cloudChartType.ChartType = Evlelia.Common.Model.CloudChartType.IMCProject;
                                break;
                            case "EPON_EoC":
                                cloudChartType.ChartType = Evlelia.Common.Model.CloudChartType.Epon_Eoc;
                                break;
                            case "云计算产品":
                                cloudChartType.ChartType = Evlelia.Common.Model.CloudChartType.VDCProject;
                                break;
                        }

                        retList.Add(cloudChartType);
                    }
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }

            return retList;
        }

        //任务栏上显示搜索结果数量
        public static int GetAllChartCount()
        {
            // Walks all three levels with one service request per node: two categories with three
            // subcategories each cost 1 + 2 + 6 = 9 requests. A failed request counts as zero
            // charts rather than an error.
            int chartCount = 0;
            //1、获取所有一级菜单的集合
            List<CloudChartType> cloudChartTypeList = ConvertCloudChartType();
            foreach (CloudChartType cloudChartType in cloudChartTypeList)
            {
                //2、获取一级菜单下所有二级菜单的集合
                List<CloudChartSubType> cloudChartSubTypeList = ConvertCloudChartSubType(cloudChartType.Type1_Id);
                foreach (CloudChartSubType cloudChartSubType in cloudChartSubTypeList)
                {
                    //3、获取二级菜单下的所有的三级菜单的集合
                    List<CloudChartDetail> cloudChartDetailList = ConvertCloudChart(cloudChartType.Type1_Id, cloudChartSubType.Type2_Id);
                    foreach (CloudChartDetail cloudChartDetail in cloudChartDetailList)
                    {
                        chartCount++;
                    }
                }
            }

            return chartCount;
        }

        //获取二级菜单的数据方法
        public static List<CloudChartSubType> ConvertCloudChartSubType(int intType)
        {
            // Same parse pattern as ConvertCloudChartType, for the subcategories of category
            // intType; no label mapping is done here.
            List<CloudChartSubType> retList = new List<CloudChartSubType>();

            try
            {
                string jsonString = string.Empty;
                try
                {
                    jsonString = CloudInfos.getCloudChartSubTypeList(intType);
                }
                catch (Exception ex)
                {
                    Lgr.Error(ex);
                }
                
                JavaScriptSerializer jsonArray = new JavaScriptSerializer();
                ArrayList deserialized = jsonArray.Deserialize<ArrayList>(jsonString);

                if (deserialized.Count > 0)
                {
                    CloudChartSubType cloudChartSubType = null;
                    foreach (Dictionary<string, Object> attributes in deserialized)
                    {
                        cloudChartSubType = new CloudChartSubType();
                        foreach (string key in attributes.Keys)
                        {
                            object value = attributes[key];
                            if (key.Equals("type2_id"))
                            {
                                cloudChartSubType.Type2_Id = int.Parse(value.ToString());
                            }
                            else if (key.Equals("type2_name"))
                            {
                                cloudChartSubType.Type2_Name = value.ToString();
                            }

                        }
                        retList.Add(cloudChartSubType);
                    }
                }
            }
            catch(Exception ex)
            {
                Lgr.Error(ex);
            }

            return retList;
        }

        //判断菜单下是否含有子菜单数据
        public static int GetSubChartCount(int type1_Id)
        {
            // Counts every diagram under one category by fetching its subcategories and then each
            // subcategory's diagram list; a result of 0 means either no diagrams or failed
            // requests, and the two cases are not told apart.
            int chartCount = 0;
            List<CloudChartSubType> cloudChartSubTypeList = ConvertCloudChartSubType(type1_Id);
            foreach (CloudChartSubType cloudChartSubType in cloudChartSubTypeList)
            {
                List<CloudChartDetail> cloudChartDetailList = ConvertCloudChart(type1_Id, cloudChartSubType.Type2_Id);
                foreach (CloudChartDetail cloudChartDetail in cloudChartDetailList)
                {
                    chartCount++;
                }
            }

            return chartCount;
        }

        //获取三级菜单的数据方法
        public static List<CloudChartDetail> ConvertCloudChart(int intType1, int intType2)
        {
            // Same parse pattern for the diagrams of one category and subcategory pair; the type
            // ids stored on each item come from the response, not from the arguments.
            List<CloudChartDetail> retList = new List<CloudChartDetail>();

            try
            {
                string jsonString = string.Empty;
                try
                {
                    jsonString = CloudInfos.getCloudChartList(intType1, intType2);
                }
                catch (Exception ex)
                {
                    Lgr.Error(ex);
                }

                JavaScriptSerializer jsonArray = new JavaScriptSerializer();
                ArrayList deserialized = jsonArray.Deserialize<ArrayList>(jsonString);

                if (deserialized.Count > 0)
                {
                    CloudChartDetail cloudChartDetail = null;
                    foreach (Dictionary<string, Object> attributes in deserialized)
                    {
                        cloudChartDetail = new CloudChartDetail();
                        foreach (string key in attributes.Keys)
                        {
                            object value = attributes[key];
                            if (key.Equals("chart_id"))
                            {
                                cloudChartDetail.Chart_Id = int.Parse(value.ToString());
                            }
                            else if (key.Equals("type1_id"))
                            {
                                cloudChartDetail.Type1_Id = int.Parse(value.ToString());
                            }
                            else if (key.Equals("type2_id"))
                            {
                                cloudChartDetail.Type2_Id = int.Parse(value.ToString());
                            }
                            else if (key.Equals("chart_name"))
                            {
                                cloudChartDetail.Chart_Name = value.ToString();
                            }
                            else if (key.Equals("chart_desc"))
                            {
                                cloudChartDetail.Chart_Desc = value.ToString();
                            }
                            else if (key.Equals("chart_file"))
                            {
                                cloudChartDetail.Chart_File = value.ToString();
                            }
                        }
                        retList.Add(cloudChartDetail);
                    }
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }

            return retList;
        }

        //判断加载一级菜单界面上第二个字是否按需加载
        public static int GetChartCount(int type1_Id, int type2_Id)
        {
            // Equals ConvertCloudChart(type1_Id, type2_Id).Count and costs one service request; a
            // failure gives 0.
            int chartCount = 0;
            List<CloudChartDetail> cloudChartDetailList = ConvertCloudChart(type1_Id, type2_Id);
            foreach (CloudChartDetail cloudChartDetail in cloudChartDetailList)
            {
                chartCount++;
            }

            return chartCount;
        }

        //获取三级菜单下端口图标坐标数据方法
        public static List<CloudDetailInfo> ConvertCloudDetailInfo(int chartID)
        {
            List<CloudDetailInfo> retList = new List<CloudDetailInfo>();

            try
            {
                string jsonString = string.Empty;
                // The fetch runs on a separate thread while this thread polls the flag.
                // abortThread is set only after a successful fetch, so if the call throws, the
                // polling keeps going until its limit.
                bool abortThread = false;
                int count = 0;
                try
                {
                    Thread thread = new Thread(() =>
                        {
                            try
                            {
                                jsonString = CloudInfos.getCloudDetailInfoList(chartID);
                                abortThread = true;
                                return;
                            }
                            catch (Exception ex)
                            {
                                Lgr.Error(ex);
                            }
                        });
                    thread.Start();
                    // Each pass sleeps at least 1 ms, and the loop gives up after 10000 passes. A
                    // stalled fetch therefore blocks the caller for at least about ten seconds,
                    // longer when the system timer rounds each sleep up. Then the thread is
                    // aborted and parsing goes on with whatever jsonString holds.
                    while (!abortThread)
                    {
                        Thread.Sleep(1);
                        count++;
                        if (count > 10000)
                        {
                            thread.Abort();
                            break ;
                        }
                    }
                }
                catch (Exception ex) 
                {
                    Lgr.Error(ex);
                }

                JavaScriptSerializer jsonArray = new JavaScriptSerializer();
                ArrayList deserialized = jsonArray.Deserialize<ArrayList>(jsonString);
                // From here the parse matches the other Convert methods, including returning the
                // notes read before any failure.
                if (deserialized.Count > 0)
                {
                    //创建一个类来装集合中对象的Json格式的值
                    CloudDetailInfo cloudDetailInfo = null;
                    foreach (Dictionary<string, Object> attributes in deserialized)
                    {
                        cloudDetailInfo = new CloudDetailInfo();
                        foreach (string key in attributes.Keys)
                        {
                            //获取集合中某一个对象的Json格式的值
                            object value = attributes[key];
                            if (key.Equals("note_id"))
                            {
                                cloudDetailInfo.Note_Id = int.Parse(value.ToString());
                            }
                            else if (key.Equals("note_left"))
                            {
                                cloudDetailInfo.Note_Left = int.Parse(value.ToString());
                            }
                            else if (key.Equals("note_top"))
                            {
                                cloudDetailInfo.Note_Top = int.Parse(value.ToString());
                            }
                            else if (key.Equals("note_width"))
                            {
                                cloudDetailInfo.Note_Width = int.Parse(value.ToString());
                            }
                            else if (key.Equals("note_height"))
                            {
                                cloudDetailInfo.Note_Height = int.Parse(value.ToString());
                            }
                            else if (key.Equals("note_desc_html"))
                            {
                                // Two specific characters in the note HTML are each replaced by
                                // three spaces before the text is stored.
                                cloudDetailInfo.Note_DescHtml = value.ToString().Replace("\uF06C", "   ").Replace("\uF0D8", "   ");
                            }

                        }
                        retList.Add(cloudDetailInfo);
                    }
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }

            return retList;
        }

        //通过点击获取对应端口图标坐标
        public static CloudDetailInfo GetCloudDetailInfo(double x, double y, CloudChartDetail cloudChartDetail, double imageWidth, double imageHeight)
        {
            CloudDetailInfo cloudDetailInfo = null;

            double leftTop_X, rightTop_X, leftTop_Y, leftButtom_Y;

            // These factors scale the stored note coordinates to the displayed size. With
            // imageWidth 768.5 and imageHeight 1024.5, both factors are 0.5, so a note at left
            // 100, top 200, width 50, height 40 covers x from 50 to 75 and y from 100 to 120.
            double mul_width = imageWidth / 1537;
            double mul_height = imageHeight / 2049;

            // A null detail skips the lookup and returns null; otherwise every call fetches the
            // notes again, including the polling wait of ConvertCloudDetailInfo.
            if (cloudChartDetail != null)
            {
                List<CloudDetailInfo> detailInfoList = ConvertCloudDetailInfo(cloudChartDetail.Chart_Id);
                foreach (CloudDetailInfo detailInfo in detailInfoList)
                {
                    //左上角X坐标
                    leftTop_X = detailInfo.Note_Left * mul_width;
                    //右上角X坐标
                    rightTop_X = (detailInfo.Note_Left + detailInfo.Note_Width) * mul_width;

                    //左上角Y坐标
                    leftTop_Y = detailInfo.Note_Top * mul_height;
                    //左下角Y坐标
                    leftButtom_Y = (detailInfo.Note_Top + detailInfo.Note_Height) * mul_height;

                    // Bounds are inclusive, so a click on an edge counts as a hit, and where
                    // regions overlap, the first in the service's order wins. In the example
                    // above, a click at (60, 110) returns that note; no hit leaves the result
                    // null.
                    if (x >= leftTop_X && x <= rightTop_X && y >= leftTop_Y && y <= leftButtom_Y)
                    {
                        cloudDetailInfo = detailInfo;

                        break;
                    }
                }
            }

            return cloudDetailInfo;
        }

        //存储html中中文字符到flash中找不到的格式化方法
        public static string ConvertExtended(string html)
        {
            string retString = "";
            string content_contents = string.Empty;
            // The placeholder prefix in image paths becomes an absolute path under a folder of the
            // same name beside the running executable.
            string path = Path.GetDirectoryName(
                    Process.GetCurrentProcess().MainModule.FileName);
            string replace_note_image_path = path + "\\" + "replace_note_image_path" + "\\";
            // A null html throws NullReferenceException here, and nothing in this method catches
            // it.
            content_contents = html.Replace("replace_note_image_path/", replace_note_image_path);
            // Each UTF-16 unit above 127 becomes a decimal numeric entity, so 'é' (233) becomes
            // &#233;. Non-ASCII characters in the executable's folder path are encoded as well.
            char[] chars = content_contents.ToCharArray();
            foreach (char c in chars)
            {
                content_contents += c.ToString();
                if (Convert.ToInt32(c) > 127)
                {
                    retString += string.Format("&#{0};", Convert.ToInt32(c));
                }
                else
                {
                    retString += string.Format("{0}", c.ToString());
                }
            }
            return retString;
        }

        //剪切图片的方法
        public static BitmapSource GetPartImage(string imageUrl, int XCoordinate, int YCoordinate, int width, int height)
        {
            // Reads imageUrl from a chart folder beside the executable and returns only the given
            // rectangle, measured in source pixels; any exception from loading or cropping reaches
            // the caller.
            string path = Path.GetDirectoryName(
                    Process.GetCurrentProcess().MainModule.FileName);
            string filePath = path + "\\chart\\" + imageUrl;

            //剪切图片
            return new CroppedBitmap(BitmapFrame.Create(new Uri(filePath, UriKind.Absolute)), new Int32Rect(XCoordinate, YCoordinate, width, height));
        }
    }
}
