/*
 * Turns an address, a prefix length and a wanted row count into a text table of consecutive
 * subnets, then opens it. TransferParameter stores the inputs and calls InitTableValue. That
 * method gets the dotted mask, runs GetResultList for the input's own network, closes the output
 * stream and starts Explorer on the file. CalculationList writes the heading and that first row,
 * then hands on to one of BitMaskOne to BitMaskFour, chosen by the octet in which the prefix ends.
 * Each of these steps the network address upward, recomputes the row with CommonMethod and appends
 * it through WriteContentToText. All intermediate values live in instance fields that every
 * CommonMethod call overwrites, so WriteContentToText prints whatever the last call left.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Evlelia.CommonTools.IpAddressDivided
{
    public class NextOneGroupSubNet
    {
        #region 变量定义

        #region 基本属性

        /// <summary>
        /// The path is relative, so the table lands under the process's current directory;
        /// CalculationList creates the folder part, everything before the last backslash, if it is
        /// missing.
        /// </summary>
        private string _filePath = @"_CommonTools\_IpAddressDivided\subNet.txt";
        private string _ip;
        private int _bitMask;
        /// <summary>
        /// Requested row count. 0 means the first row plus up to 99 more, and 1 to 100 means that
        /// many rows in total. Values above 100 mean up to 99 more rows, except in BitMaskOne,
        /// where they give only the first row. Negative values always give only the first row.
        /// Every loop also stops early when the address space runs out.
        /// </summary>
        private int _maxSubNetNum;

        /// <summary>
        /// Dotted mask for _bitMask. It is fixed for the whole run and printed in every row.
        /// </summary>
        private string _mask;
        /// <summary>
        /// Mask octets in base 2. After MakeUpEight each is exactly eight characters for octets 0
        /// to 255.
        /// </summary>
        private string _subnetBinary1;
        private string _subnetBinary2;
        private string _subnetBinary3;
        private string _subnetBinary4;

        /// <summary>
        /// Base-2 octets of the address ANDed with the mask, so they hold the network's bits rather
        /// than the raw input address.
        /// </summary>
        private string _binary1;
        private string _binary2;
        private string _binary3;
        private string _binary4;

        /// <summary>
        /// Both are built by CommonMethod by joining the four padded octets. Because _ipBinary
        /// holds network bits, its first _bitMask characters are the network prefix.
        /// </summary>
        private string _subnetBinary;
        private string _ipBinary;
        private int _subnetOposition;
        private int _subnetOcount;
        /// <summary>
        /// These four describe the row most recently computed by CommonMethod, and they are what
        /// WriteContentToText prints.
        /// </summary>
        private string _subnet;
        private string _broadCast;
        private string _startIp;
        private string _endIp;

        /// <summary>
        /// Reused buffers: GetIpIntArray and GetSubNetMaskIntArray fill these same arrays in place
        /// on every CommonMethod call.
        /// </summary>
        private int[] _ipArray = new int[4];
        private int[] _maskArray = new int[4];

        /// <summary>
        /// Opened by CalculationList and closed by InitTableValue once GetResultList returns.
        /// WriteContentToText writes to it, so rows can only be written between those two points.
        /// </summary>
        private FileStream _ipStream;

        #endregion

        #endregion

        #region 方法

        #region 参数与数据表值初始化

        /// <summary>
        /// Entry point. The three inputs must be stored before InitTableValue, which reads them
        /// from the fields; ip must be four dot-separated integers.
        /// </summary>
        public void TransferParameter(string ip, int bitMask, int maxSubNetNum)
        {
            try
            {
                _ip = ip;
                _bitMask = bitMask;
                _maxSubNetNum = maxSubNetNum;

                InitTableValue(); //初始化数据表
            }
            catch (Exception excp)
            {
                // Rewrapping drops the original exception type. The new message carries the full
                // text of the original, including its stack trace, and the other methods repeat
                // this pattern.
                throw new Exception(excp.ToString());
            }
        }

        /// <summary>
        ///     初始化数据表
        /// </summary>
        public void InitTableValue()
        {
            try
            {
                // _mask must be set before GetResultList, because CommonMethod parses it and
                // WriteContentToText prints it in every row.
                _mask = GetSubNetMask(_bitMask);
                GetResultList(_ip, _mask);

                // Closing flushes the written rows to disk before Explorer opens the file; the
                // stream was opened in CalculationList.
                _ipStream.Close();
                // Explorer is handed the same relative file path, which opens the table with the
                // viewer associated with its type.
                Process.Start("explorer.exe", _filePath);
            }
            catch (Exception excp)
            {
                throw new Exception(excp.ToString());
            }
        }

        #endregion

        #region 根据初始化ip地址以及子网掩码相关信息产生相应的列表数据

        /// <summary>
        ///     根据初始化ip地址以及子网掩码相关信息产生相应的列表数据
        /// </summary>
        /// <param name="ip">传入的ip地址</param>
        /// <param name="mask">传入的子网掩码</param>
        public void GetResultList(string ip, string mask)
        {
            try
            {
                // Fills the fields with the input's network, broadcast, first host and last host.
                CommonMethod(ip, mask);

                // Replace changes every "-1" in the text to "0". It applies only to this first
                // row; rows from the BitMask methods keep _endIp exactly as CommonMethod sets it.
                if (_endIp.Contains("-1")) //掩码为31时
                {
                    _endIp = _endIp.Replace("-1", "0");
                }

                // The ChildNet carries the network into CalculationList, which prints it and also
                // parses it as the starting point for the following subnets.
                var net = new ChildNet
                {
                    ChildrenNet = _subnet,
                    BroadCastAddress = _broadCast
                };
                CalculationList(net);
            }
            catch (Exception excp)
            {
                throw new Exception(excp.ToString());
            }
        }

        /// <summary>
        ///     一些共用的方法
        /// </summary>
        /// <param name="ip">字符型ip</param>
        /// <param name="mask">字符型子网掩码</param>
        public void CommonMethod(string ip, string mask)
        {
            // The order matters. The int arrays feed the binary conversions, and MakeUpEight must
            // pad those strings before they are joined and sliced into fixed 8-bit pieces.
            _ipArray = GetIpIntArray(_ipArray, ip);
            _maskArray = GetSubNetMaskIntArray(_maskArray, mask);
            TransferSubNetMaskToBinary(_maskArray); //将子网掩码转为二进制
            CalculateIpAndSubNetMask(_ipArray, _maskArray); //计算ip地址与子网掩码“与”之后的数值 得到二进制

            // MakeUpEight receives the unpadded field values and writes the padded ones back into
            // the same fields.
            MakeUpEight(_subnetBinary1, _subnetBinary2, _subnetBinary3, _subnetBinary4, _binary1, _binary2, _binary3,
                _binary4); //将二进制补为八位

            _subnetBinary = _subnetBinary1 + _subnetBinary2 + _subnetBinary3 + _subnetBinary4;
            _ipBinary = _binary1 + _binary2 + _binary3 + _binary4;

            _subnet = (_ipArray[0] & _maskArray[0]) + "." + (_ipArray[1] & _maskArray[1]) + "." + (_ipArray[2] & _maskArray[2]) + "." + (_ipArray[3] & _maskArray[3]);

            //子网掩码二进制中最右端第一个'1'的位置
            _subnetOposition = _subnetBinary.LastIndexOf('1') + 1;
            // When the mask has no 1 at all, LastIndexOf returns -1, so the position becomes 0 and
            // the host-bit count 32.
            _subnetOcount = _subnetBinary.Length - _subnetOposition; //子网掩码二进制从最后一位"1"开始到最后一位的字符数

            var hostBits = new StringBuilder();
            // Builds one "1" per host bit; for /26 this is "111111".
            for (var i = 0; i < _subnetOcount; i++)
            {
                hostBits.Append("1");
            }

            var broadCast = _ipBinary.Substring(0, _bitMask) + hostBits;//子网掩码二进制前面与IP地址二进制相同的字长段加上“1”的字符
            // Each fixed 8-character slice is read back as a decimal octet.
            _broadCast = Convert.ToInt32(broadCast.Substring(0, 8), 2) + "." + Convert.ToInt32(broadCast.Substring(8, 8), 2) + "." + Convert.ToInt32(broadCast.Substring(16, 8), 2) + "." + Convert.ToInt32(broadCast.Substring(24, 8), 2);

            //起始ip为子网号+1、结束ip为广播地址-1
            switch (_bitMask)
            {
                case 31:
                    _startIp = Convert.ToInt32(_binary1, 2) + "." + Convert.ToInt32(_binary2, 2) + "." + Convert.ToInt32(_binary3, 2) + "." + Convert.ToInt32(_binary4, 2);

                    _endIp = _broadCast;
                    break;

                // With /32 there are no host bits and _subnetOcount is 0, so the broadcast equals
                // the address and the range is that single address.
                case 32:
                    _startIp = _broadCast;

                    _endIp = _broadCast;
                    break;

                default:
                    _startIp = Convert.ToInt32(_binary1, 2) + "." + Convert.ToInt32(_binary2, 2) + "." + Convert.ToInt32(_binary3, 2) + "." + (Convert.ToInt32(_binary4, 2) + 1);
                    _endIp = Convert.ToInt32(broadCast.Substring(0, 8), 2) + "." + Convert.ToInt32(broadCast.Substring(8, 8), 2) + "." + Convert.ToInt32(broadCast.Substring(16, 8), 2) + "." + (Convert.ToInt32(broadCast.Substring(24, 8), 2) - 1);
                    break;
            }

            //子网的最后ip地址 = 广播地址 - 1
        }

        public void TransferSubNetMaskToBinary(int[] maskArray)
        {
            // Base-2 conversion drops leading zeros, so 192 gives "11000000" but 0 gives "0";
            // MakeUpEight restores the width.
            _subnetBinary1 = Convert.ToString(maskArray[0], 2);
            _subnetBinary2 = Convert.ToString(maskArray[1], 2);
            _subnetBinary3 = Convert.ToString(maskArray[2], 2);
            _subnetBinary4 = Convert.ToString(maskArray[3], 2);
        }

        public void CalculateIpAndSubNetMask(int[] ipArray, int[] maskArray)
        {
            // Each address octet is ANDed with its mask octet. For example, 70 & 192 = 64, which
            // is "1000000" before padding.
            _binary1 = Convert.ToString(ipArray[0] & maskArray[0], 2);
            _binary2 = Convert.ToString(ipArray[1] & maskArray[1], 2);
            _binary3 = Convert.ToString(ipArray[2] & maskArray[2], 2);
            _binary4 = Convert.ToString(ipArray[3] & maskArray[3], 2);
        }

        /// <summary>
        ///     掩码的IP值
        /// </summary>
        /// <param name="ipArray">初始化后的一个int型ip地址数组</param>
        /// <param name="ip">初始化的字符型ip地址</param>
        /// <returns>转换后得到的一个int型ip地址数组</returns>
        public int[] GetIpIntArray(int[] ipArray, string ip)
        {
            // Fills and returns the array passed in. Fewer than four parts throws
            // IndexOutOfRangeException and non-numeric text throws FormatException. Parts after
            // the fourth are ignored, and no 0 to 255 range check is made.
            var ipArrayTemp = ip.Split('.');

            ipArray[0] = int.Parse(ipArrayTemp[0]);
            ipArray[1] = int.Parse(ipArrayTemp[1]);
            ipArray[2] = int.Parse(ipArrayTemp[2]);
            ipArray[3] = int.Parse(ipArrayTemp[3]);

            return ipArray;
        }

        /// <summary>
        ///     子网掩码的IP值
        /// </summary>
        /// <param name="maskArray">初始化后的一个int型子网掩码数组</param>
        /// <param name="mask">初始化的字符型子网掩码</param>
        /// <returns>转换后得到的一个int型子网掩码数组</returns>
        public int[] GetSubNetMaskIntArray(int[] maskArray, string mask)
        {
            // Uses the same parsing rules as GetIpIntArray, applied to the dotted mask.
            var maskArrayTemp = mask.Split('.');

            maskArray[0] = int.Parse(maskArrayTemp[0]);
            maskArray[1] = int.Parse(maskArrayTemp[1]);
            maskArray[2] = int.Parse(maskArrayTemp[2]);
            maskArray[3] = int.Parse(maskArrayTemp[3]);

            return maskArray;
        }

        /// <summary>
        ///     将字符串二进制变为八位
        /// </summary>
        /// <param name="subnetBinary1">子网掩码二进制第一段</param>
        /// <param name="subnetBinary2">子网掩码二进制第二段</param>
        /// <param name="subnetBinary3">子网掩码二进制第三段</param>
        /// <param name="subnetBinary4">子网掩码二进制第四段</param>
        /// <param name="binary1">IP地址二进制第一段</param>
        /// <param name="binary2">IP地址二进制第二段</param>
        /// <param name="binary3">IP地址二进制第三段</param>
        /// <param name="binary4">IP地址二进制第四段</param>
        public void MakeUpEight(string subnetBinary1, string subnetBinary2, string subnetBinary3, string subnetBinary4, string binary1, string binary2, string binary3, string binary4)
        {
            // Any value shorter than eight characters is left-padded with zeros, so "1000000"
            // becomes "01000000". A value already eight long leaves its field untouched. A longer
            // one, from an octet above 255, is kept as is and shifts the fixed slices CommonMethod
            // takes from the joined string.
            if (subnetBinary1.Length < 8) //子网掩码二进制第一段
            {
                var subnetZero1 = new StringBuilder();
                for (var i = 0; i < 8 - subnetBinary1.Length; i++)
                {
                    subnetZero1.Append("0");
                }

                _subnetBinary1 = subnetZero1 + subnetBinary1;
            }
            if (subnetBinary2.Length < 8) //子网掩码二进制第二段
            {
                var subnetZero2 = new StringBuilder();
                for (var i = 0; i < 8 - subnetBinary2.Length; i++)
                {
                    subnetZero2.Append("0");
                }

                _subnetBinary2 = subnetZero2 + subnetBinary2;
            }
            if (subnetBinary3.Length < 8) //子网掩码二进制第三段
            {
                var subnetZero3 = new StringBuilder();
                for (var i = 0; i < 8 - subnetBinary3.Length; i++)
                {
                    subnetZero3.Append("0");
                }

                _subnetBinary3 = subnetZero3 + subnetBinary3;
            }
            if (subnetBinary4.Length < 8) //子网掩码二进制第四段
            {
                var subnetZero4 = new StringBuilder();
                for (var i = 0; i < 8 - subnetBinary4.Length; i++)
                {
                    subnetZero4.Append("0");
                }

                _subnetBinary4 = subnetZero4 + subnetBinary4;
            }

            // The network octets get the same padding, so _ipBinary lines up bit for bit with
            // _subnetBinary.
            if (binary1.Length < 8) //IP地址二进制第一段
            {
                var binaryZero1 = new StringBuilder();
                for (var i = 0; i < 8 - binary1.Length; i++)
                {
                    binaryZero1.Append("0");
                }

                _binary1 = binaryZero1 + binary1;
            }
            if (binary2.Length < 8) //IP地址二进制第二段
            {
                var binaryZero2 = new StringBuilder();
                for (var i = 0; i < 8 - binary2.Length; i++)
                {
                    binaryZero2.Append("0");
                }

                _binary2 = binaryZero2 + binary2;
            }
            if (binary3.Length < 8) //IP地址二进制第三段
            {
                var binaryZero3 = new StringBuilder();
                for (var i = 0; i < 8 - binary3.Length; i++)
                {
                    binaryZero3.Append("0");
                }

                _binary3 = binaryZero3 + binary3;
            }
            if (binary4.Length < 8) //IP地址二进制第四段
            {
                var binaryZero4 = new StringBuilder();
                for (var i = 0; i < 8 - binary4.Length; i++)
                {
                    binaryZero4.Append("0");
                }

                _binary4 = binaryZero4 + binary4;
            }
        }

        #endregion

        /// <summary>
        ///     计算所得的子网掩码的第一段为255，剩余段为0
        /// </summary>
        /// <param name="bitMask">要获取的掩码位数</param>
        /// <param name="subArray">子网掩码数组</param>
        public void BitMaskOne(int bitMask, int[] subArray)
        {
            // Block size in the first octet, 2 to the power of (8 - prefix): /4 gives 16 and /8
            // gives 1. The bitMask parameter is not read; _bitMask is. C# uses only the low five
            // bits of a shift count, so a prefix of 0 gives 128 >> 31 = 0 and the address never
            // advances.
            var maxAdd = 128 >> (_bitMask - 1); //例如4位掩码 需要用128 >> （4 - 1） = 128 >> 3

            if (_maxSubNetNum == 0)
            {
                for (var i = 0; i < 99; i++)
                {
                    if (subArray[0] + maxAdd > 255) //255位是固定的 后面三位为0 当前这位要大于255时 应该结束循环 得到最终结果
                    {
                        return;
                    }

                    subArray[0] = subArray[0] + maxAdd;

                    _subnet = subArray[0] + ".0.0.0";
                    // Refreshes _broadCast, _startIp and _endIp for the new network before the row
                    // is written.
                    CommonMethod(_subnet, _mask);

                    var net = new ChildNet();
                    net.ChildrenNet = _subnet;
                    net.BroadCastAddress = _broadCast;
                    WriteContentToText(net);
                }
            }
            else if ((_maxSubNetNum >= 1) && (_maxSubNetNum <= 100))
            {
                // Starts at 1 because CalculationList has already written the first row, so
                // _maxSubNetNum rows come out in total. This method has no branch for values above
                // 100, so those give only the first row.
                for (var i = 1; i < _maxSubNetNum; i++)
                {
                    if (subArray[0] + maxAdd > 255) //255位是固定的 后面三位为0 当前这位要大于255时 应该结束循环 得到最终结果
                    {
                        return;
                    }

                    subArray[0] = subArray[0] + maxAdd;

                    _subnet = subArray[0] + ".0.0.0";
                    CommonMethod(_subnet, _mask);

                    var net = new ChildNet();
                    net.ChildrenNet = _subnet;
                    net.BroadCastAddress = _broadCast;
                    WriteContentToText(net);
                }
            }
        }

        /// <summary>
        ///     计算所得的子网掩码的第二段为最接近255的值，剩余段为0
        /// </summary>
        /// <param name="bitMask">要获取的掩码位数</param>
        /// <param name="subArray">子网掩码数组</param>
        public void BitMaskTwo(int bitMask, int[] subArray)
        {
            // Block size in the second octet, 2 to the power of (16 - prefix): /12 gives 16 and /9
            // gives 128.
            var maxAdd = 128 >> (_bitMask - 9); //例如12位掩码 需要用128 >> （12 - 9） = 128 >> 3

            if (_maxSubNetNum == 0)
            {
                for (var i = 0; i < 99; i++)
                {
                    // Stops once the first octet is 255 and the second can no longer advance,
                    // which is the top of the address space.
                    if (subArray[0] >= 255 && subArray[1] + maxAdd > 255) //当subArray[0]为255时 后面的数据应该加在subArray[1]的位置上
                    {
                        return;
                    }

                    if (subArray[1] + maxAdd > 255) //subArray[0]没有达到255时 后面的数据要加在subArray[0]的位置上
                    {
                        subArray[0] = subArray[0] + 1;
                        subArray[1] = 0;
                    }
                    else
                    {
                        subArray[1] = subArray[1] + maxAdd;
                    }

                    _subnet = subArray[0] + "." + subArray[1] + ".0.0";
                    CommonMethod(_subnet, _mask);

                    var net = new ChildNet();
                    net.ChildrenNet = _subnet;
                    net.BroadCastAddress = _broadCast;
                    WriteContentToText(net);
                }
            }
            else if ((_maxSubNetNum >= 1) && (_maxSubNetNum <= 100))
            {
                for (var i = 1; i < _maxSubNetNum; i++)
                {
                    if (subArray[0] >= 255 && subArray[1] + maxAdd > 255) //当subArray[0]为255时 后面的数据应该加在subArray[1]的位置上
                    {
                        return;
                    }

                    if (subArray[1] + maxAdd > 255) //subArray[0]没有达到255时 后面的数据要加在subArray[0]的位置上
                    {
                        subArray[0] = subArray[0] + 1;
                        subArray[1] = 0;
                    }
                    else
                    {
                        subArray[1] = subArray[1] + maxAdd;
                    }

                    _subnet = subArray[0] + "." + subArray[1] + ".0.0";
                    CommonMethod(_subnet, _mask);

                    var net = new ChildNet();
                    net.ChildrenNet = _subnet;
                    net.BroadCastAddress = _broadCast;
                    WriteContentToText(net);
                }
            }
            else if (_maxSubNetNum > 100)
            {
                // Above 100 this behaves like 0: up to 99 rows after the first.
                for (var i = 0; i < 99; i++)
                {
                    if (subArray[0] >= 255 && subArray[1] + maxAdd > 255) //当subArray[0]为255时 后面的数据应该加在subArray[1]的位置上
                    {
                        return;
                    }

                    if (subArray[1] + maxAdd > 255) //subArray[0]没有达到255时 后面的数据要加在subArray[0]的位置上
                    {
                        subArray[0] = subArray[0] + 1;
                        subArray[1] = 0;
                    }
                    else
                    {
                        subArray[1] = subArray[1] + maxAdd;
                    }

                    _subnet = subArray[0] + "." + subArray[1] + ".0.0";
                    CommonMethod(_subnet, _mask);

                    var net = new ChildNet();
                    net.ChildrenNet = _subnet;
                    net.BroadCastAddress = _broadCast;
                    WriteContentToText(net);
                }
            }
        }

        /// <summary>
        ///     计算所得的子网掩码的第三段为最接近255的值，剩余段为0
        /// </summary>
        /// <param name="bitMask">要获取的掩码位数</param>
        /// <param name="subArray">子网掩码数组</param>
        public void BitMaskThree(int bitMask, int[] subArray)
        {
            // Block size in the third octet, 2 to the power of (24 - prefix): /20 gives 16 and /24
            // gives 1.
            var maxAdd = 128 >> (_bitMask - 17); //例如20位掩码 需要用128 >> （20 - 17） = 128 >> 3

            if (_maxSubNetNum == 0)
            {
                for (var i = 0; i < 99; i++)
                {
                    if (subArray[0] >= 255 && subArray[1] >= 255 && subArray[2] + maxAdd > 255)
                    {
                        // break leaves only this loop. The if chain below cannot match 0, so the
                        // effect is the same as returning.
                        break;
                    }
                    else if (subArray[1] >= 255 && subArray[2] + maxAdd > 255) //3位数时
                    {
                        subArray[0] = subArray[0] + 1;
                        subArray[1] = 0;
                        subArray[2] = 0;
                    }
                    else if (subArray[2] + maxAdd > 255)
                    {
                        subArray[1] = subArray[1] + 1;
                        subArray[2] = 0;
                    }
                    else
                    {
                        subArray[2] = subArray[2] + maxAdd;
                    }

                    _subnet = subArray[0] + "." + subArray[1] + "." + subArray[2] + ".0";
                    CommonMethod(_subnet, _mask);

                    var net = new ChildNet();
                    net.ChildrenNet = _subnet;
                    net.BroadCastAddress = _broadCast;
                    WriteContentToText(net);
                }
            }

            // This is a separate if rather than an else if. With _maxSubNetNum at 0, none of its
            // branches matches.
            if (_maxSubNetNum >= 1 && _maxSubNetNum <= 100)
            {
                for (var i = 1; i < _maxSubNetNum; i++)
                {
                    if (subArray[0] >= 255 && subArray[1] >= 255 && subArray[2] + maxAdd > 255)
                    {
                        return;
                    }
                    else if (subArray[1] >= 255 && subArray[2] + maxAdd > 255) //3位数时
                    {
                        subArray[0] = subArray[0] + 1;
                        subArray[1] = 0;
                        subArray[2] = 0;
                    }
                    else if (subArray[2] + maxAdd > 255)
                    {
                        subArray[1] = subArray[1] + 1;
                        subArray[2] = 0;
                    }
                    else
                    {
                        subArray[2] = subArray[2] + maxAdd;
                    }

                    _subnet = subArray[0] + "." + subArray[1] + "." + subArray[2] + ".0";
                    CommonMethod(_subnet, _mask);

                    var net = new ChildNet();
                    net.ChildrenNet = _subnet;
                    net.BroadCastAddress = _broadCast;
                    WriteContentToText(net);
                }
            }
            else if (_maxSubNetNum > 100)
            {
                for (var i = 0; i < 99; i++)
                {
                    if (subArray[0] >= 255 && subArray[1] >= 255 && subArray[2] + maxAdd > 255)
                    {
                        return;
                    }
                    else if (subArray[1] >= 255 && subArray[2] + maxAdd > 255) //3位数时
                    {
                        subArray[0] = subArray[0] + 1;
                        subArray[1] = 0;
                        subArray[2] = 0;
                    }
                    else if (subArray[2] + maxAdd > 255)
                    {
                        subArray[1] = subArray[1] + 1;
                        subArray[2] = 0;
                    }
                    else
                    {
                        subArray[2] = subArray[2] + maxAdd;
                    }

                    _subnet = subArray[0] + "." + subArray[1] + "." + subArray[2] + ".0";
                    CommonMethod(_subnet, _mask);

                    var net = new ChildNet();
                    net.ChildrenNet = _subnet;
                    net.BroadCastAddress = _broadCast;
                    WriteContentToText(net);
                }
            }
        }

        /// <summary>
        ///     计算所得的子网掩码的第四段为最接近255的值，剩余段为0
        /// </summary>
        /// <param name="bitMask">要获取的掩码位数</param>
        /// <param name="subArray">子网掩码数组</param>
        public void BitMaskFour(int bitMask, int[] subArray)
        {
            // Block size in the fourth octet, 2 to the power of (32 - prefix): /26 gives 64, /31
            // gives 2 and /32 gives 1.
            var maxAdd = 128 >> (_bitMask - 25); //例如26位掩码 需要用128 >> （26 - 25） = 128 >> 1

            if (_maxSubNetNum == 0)
            {
                for (var i = 0; i < 99; i++)
                {
                    // For /32 the step is 1, so each pass moves on to the next single address.
                    if (_bitMask <= 32) //32位掩码时步长为1
                    {
                        if (subArray[0] >= 255 && subArray[1] >= 255 && subArray[2] >= 255 &&
                            subArray[3] + maxAdd > 255)
                        {
                            break;
                        }
                        else if (subArray[1] >= 255 && subArray[2] >= 255 && subArray[3] + maxAdd > 255) //4位数时
                        {
                            subArray[0] = subArray[0] + 1;
                            subArray[1] = 0;
                            subArray[2] = 0;
                            subArray[3] = 0;
                        }
                        else if (subArray[2] >= 255 && subArray[3] + maxAdd > 255)
                        {
                            subArray[1] = subArray[1] + 1;
                            subArray[2] = 0;
                            subArray[3] = 0;
                        }
                        else if (subArray[3] + maxAdd > 255)
                        {
                            subArray[2] = subArray[2] + 1;
                            subArray[3] = 0;
                        }
                        else
                        {
                            subArray[3] = subArray[3] + maxAdd;
                        }

                        _subnet = subArray[0] + "." + subArray[1] + "." + subArray[2] + "." + subArray[3];
                        CommonMethod(_subnet, _mask);
                    }

                    var net = new ChildNet();
                    net.ChildrenNet = _subnet;
                    net.BroadCastAddress = _broadCast;
                    WriteContentToText(net);
                }
            }

            if (_maxSubNetNum >= 1 && _maxSubNetNum <= 100)
            {
                for (var i = 1; i < _maxSubNetNum; i++)
                {
                    // Same /32 handling as in the 0 branch: each of the remaining passes steps to
                    // the next single address.
                    if (_bitMask <= 32) //32位掩码时步长为1
                    {
                        if (subArray[0] >= 255 && subArray[1] >= 255 && subArray[2] >= 255 &&
                            subArray[3] + maxAdd > 255)
                        {
                            return;
                        }
                        else if (subArray[1] >= 255 && subArray[2] >= 255 && subArray[3] + maxAdd > 255) //4位数时
                        {
                            subArray[0] = subArray[0] + 1;
                            subArray[1] = 0;
                            subArray[2] = 0;
                            subArray[3] = 0;
                        }
                        else if (subArray[2] >= 255 && subArray[3] + maxAdd > 255)
                        {
                            subArray[1] = subArray[1] + 1;
                            subArray[2] = 0;
                            subArray[3] = 0;
                        }
                        else if (subArray[3] + maxAdd > 255)
                        {
                            subArray[2] = subArray[2] + 1;
                            subArray[3] = 0;
                        }
                        else
                        {
                            subArray[3] = subArray[3] + maxAdd;
                        }

                        _subnet = subArray[0] + "." + subArray[1] + "." + subArray[2] + "." + subArray[3];
                        CommonMethod(_subnet, _mask);
                    }

                    var net = new ChildNet();
                    net.ChildrenNet = _subnet;
                    net.BroadCastAddress = _broadCast;
                    WriteContentToText(net);
                }
            }
            else if (_maxSubNetNum > 100)
            {
                for (var i = 0; i < 99; i++)
                {
                    // As in the branches above, /32 steps by 1 and lists consecutive single
                    // addresses, up to 99 after the first.
                    if (subArray[0] >= 255 && subArray[1] >= 255 && subArray[2] >= 255 && subArray[3] + maxAdd > 255)
                    {
                        return;
                    }
                    else if (subArray[1] >= 255 && subArray[2] >= 255 && subArray[3] + maxAdd > 255) //4位数时
                    {
                        subArray[0] = subArray[0] + 1;
                        subArray[1] = 0;
                        subArray[2] = 0;
                        subArray[3] = 0;
                    }
                    else if (subArray[2] >= 255 && subArray[3] + maxAdd > 255)
                    {
                        subArray[1] = subArray[1] + 1;
                        subArray[2] = 0;
                        subArray[3] = 0;
                    }
                    else if (subArray[3] + maxAdd > 255)
                    {
                        subArray[2] = subArray[2] + 1;
                        subArray[3] = 0;
                    }
                    else
                    {
                        subArray[3] = subArray[3] + maxAdd;
                    }

                    _subnet = subArray[0] + "." + subArray[1] + "." + subArray[2] + "." + subArray[3];
                    CommonMethod(_subnet, _mask);

                    var net = new ChildNet();
                    net.ChildrenNet = _subnet;
                    net.BroadCastAddress = _broadCast;
                    WriteContentToText(net);
                }
            }
        }

        /// <summary>
        /// Get the network by mask
        /// </summary>
        /// <param name="bitMask"></param>
        /// <returns></returns>
        public static string GetSubNetMask(int bitMask)
        {
            // Builds the mask text octet by octet. Full octets are 255, later octets are 0, and
            // the partial octet starts at 128 for its first bit, adding 64, 32, 16 and so on for
            // each further bit.
            int powOfTwoNum = 128;
            if (bitMask <= 8)
            {
                int partialOctet = 128;
                for (int i = 2; i <= bitMask; i++)
                {
                    powOfTwoNum = powOfTwoNum / 2;
                    partialOctet = partialOctet + powOfTwoNum;
                }
                return (partialOctet.ToString() + ".0.0.0");
            }
            else if (bitMask > 8 && bitMask <= 16)
            {
                int partialOctet = 128;
                powOfTwoNum = 128;
                for (int i = 10; i <= bitMask; i++)
                {
                    powOfTwoNum = powOfTwoNum / 2;
                    partialOctet = partialOctet + powOfTwoNum;
                }
                return "255." + (partialOctet.ToString() + ".0.0");
            }
            else if (bitMask > 16 && bitMask <= 24)
            {
                int partialOctet = 128;
                powOfTwoNum = 128;
                for (int i = 18; i <= bitMask; i++)
                {
                    powOfTwoNum = powOfTwoNum / 2;
                    partialOctet = partialOctet + powOfTwoNum;
                }
                return "255.255." + (partialOctet.ToString() + ".0");
            }
            else if (bitMask > 24 && bitMask <= 32)
            {
                int partialOctet = 128;
                powOfTwoNum = 128;
                for (int i = 26; i <= bitMask; i++)
                {
                    powOfTwoNum = powOfTwoNum / 2;
                    partialOctet = partialOctet + powOfTwoNum;
                }
                return "255.255.255." + partialOctet.ToString();
            }
            // Only a bitMask above 32 reaches this. Smaller values, even 0 or below, take the
            // first branch.
            return null;
        }

        #region 计算子网

        /// <summary>
        ///     计算子网
        /// </summary>
        /// <param name="net">子网结构体</param>
        public void CalculationList(ChildNet net)
        {
            try
            {
                // Folder part of the path, everything before the last backslash. CreateDirectory
                // also creates any missing parent folders.
                var folderPath = _filePath.Substring(0, _filePath.LastIndexOf('\\'));
                if (!Directory.Exists(folderPath))
                {
                    Directory.CreateDirectory(folderPath);
                }

                // Both branches leave the file existing and empty before the stream opens.
                // File.Create truncates an existing file, and its stream is closed at once so that
                // the FileStream below can open the file.
                if (File.Exists(_filePath))
                {
                    var file = new FileInfo(_filePath);
                    if (file.Length > 0)
                    {
                        file.Delete(); //如果文件内容不为空 将文件删除
                    }

                    var originalTextStream = File.Create(_filePath);
                    originalTextStream.Close();
                }
                else
                {
                    var newTextStream = File.Create(_filePath);
                    newTextStream.Close();
                }

                // FileShare.Read lets other processes read the file while rows are written. The
                // stream stays open after this method returns.
                _ipStream = new FileStream(_filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);
                // On .NET Framework, Encoding.Default is the system's ANSI code page, so the
                // Chinese headings depend on it. The column order matches the one
                // WriteContentToText writes.
                var heading = Encoding.Default.GetBytes("子网号               掩码                 起始地址             终止地址                 广播地址                    \r\n");
                _ipStream.Write(heading, 0, heading.Length);
                // Writes the first row, for the input's own network, from the fields set by
                // CommonMethod in GetResultList.
                WriteContentToText(net);

                // The printed network becomes the starting point the BitMask method steps upward
                // from; subArray is changed in place as it steps.
                var subArray = new int[4];
                var subNetArray = net.ChildrenNet.Split('.');
                subArray[0] = int.Parse(subNetArray[0]);
                subArray[1] = int.Parse(subNetArray[1]);
                subArray[2] = int.Parse(subNetArray[2]);
                subArray[3] = int.Parse(subNetArray[3]);

                // The method is chosen by the octet in which the prefix ends. Prefixes above 32
                // get only the first row.
                if (_bitMask <= 8)
                {
                    BitMaskOne(_bitMask, subArray);
                }
                else if ((_bitMask >= 9) && (_bitMask <= 16))
                {
                    BitMaskTwo(_bitMask, subArray);
                }
                else if ((_bitMask >= 17) && (_bitMask <= 24))
                {
                    BitMaskThree(_bitMask, subArray);
                }
                else if ((_bitMask >= 25) && (_bitMask <= 32))
                {
                    BitMaskFour(_bitMask, subArray);
                }
            }

            catch (Exception excp)
            {
                throw new Exception(excp.ToString());
            }
        }

        private void WriteContentToText(ChildNet childNet)
        {
            var subNetSpace = " ";
            for (var i = 0; i < 20 - childNet.ChildrenNet.Length; i++)
            {
                subNetSpace += " ";
            }

            var subNetMaskSpace = " ";
            for (var i = 0; i < 20 - _mask.Length; i++)
            {
                subNetMaskSpace += " ";
            }

            var startIpSpace = " ";
            for (var i = 0; i < 20 - _startIp.Length; i++)
            {
                startIpSpace += " ";
            }

            var endIpSpace = " ";
            for (var i = 0; i < 24 - _endIp.Length; i++)
            {
                endIpSpace += " ";
            }

            // Only the network comes from childNet; mask, start, end and broadcast come from the
            // fields. CommonMethod must therefore have run for that same network just before. Each
            // row ends with CRLF.
            var contents = Encoding.Default.GetBytes(childNet.ChildrenNet + subNetSpace + _mask + subNetMaskSpace + _startIp + startIpSpace + _endIp + endIpSpace + _broadCast + "\r\n");
            _ipStream.Write(contents, 0, contents.Length);
        }

        #endregion

        #endregion
    }
}
