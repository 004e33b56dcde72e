/*
 * Backs a dialog that shows a topology image with a hover magnifier. InitParams reads the image
 * stream named by imgUri, caches it once as a PNG in a temp folder under the working directory,
 * and binds ImagePath to that file. Entering the image opens a ShowImageWindow, moving over it
 * crops a region of up to 800 by 1150 pixels around the pointer from the cached file into that
 * window, and leaving closes it. Close shuts both the dialog and any open zoom window.
 */
using Evlelia.TroubleShooting.Model;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Evlelia.Common.ServicesExport.Interface;
using GalaSoft.MvvmLight.Command;
using System.Windows.Input;
using System.Windows;
using Microsoft.Windows.Shell;
using GalaSoft.MvvmLight;
using Evlelia.TroubleShooting.Model.GatherScript;
using Evlelia.TroubleShooting.View;
using System.Windows.Media.Imaging;
using System.Windows.Controls;

using System.IO;
using log4net;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.LocalResource;

namespace Evlelia.TroubleShooting.ViewModel
{
    /// <summary>
    /// 查看云图页面数据
    /// </summary>
    public class CheckCloudChartViewModel : ViewModelBase
    {
        private static readonly ILog Lgr = log4net.LogManager.GetLogger(typeof(CheckCloudChartViewModel));

        /// <summary>
        /// 方法：初始化
        /// </summary>
        /// <param name="win"></param>
        /// <param name="imgUri"></param>
        /// <param name="title"></param>
        public void InitParams(Window win, string imgUri, string title = "")
        {
            try
            {
                Win = win;
                // With an empty imgUri no image is loaded, and only Win and Title are set.
                if (!string.IsNullOrEmpty(imgUri))
                {
                    //读取云图
                    imageStream = InitScripts.instance.GetFileStream(imgUri);
                    //创建临时文件夹
                    if (!Directory.Exists(Directory.GetCurrentDirectory() + "\\tempCloudChart"))
                    {
                        // The folder sits under the process's current working directory, so its
                        // location follows whatever that directory is at call time.
                        Directory.CreateDirectory(Directory.GetCurrentDirectory() + "\\tempCloudChart");
                    }
                    // Captures the whole dotted name before the .CloundView.png ending, ignoring
                    // case, e.g. "site.R1.CloundView.png" gives "site.R1".
                    Regex regex = new Regex(@"(.+\..+?)\.CloundView\.png$", RegexOptions.IgnoreCase);
                    Match checkOsVerMatch = regex.Match(imgUri);
                    string imgSaveName="";
                    if (checkOsVerMatch.Success)
                    {
                        imgSaveName = checkOsVerMatch.Groups[1].ToString();
                    }
                    else
                    {
                        // A name without that ending raises a numbered EvleliaException, which the
                        // first catch below passes on unchanged.
                        EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.GET_CLOUNDVIEWNAME_FAILED);
                    }
                    // For example, working directory C:\work, name site.R1 and script pack module
                    // version id G give C:\work\tempCloudChart\site.R1.G.png, so each chart of each
                    // build of the script pack has its own file.
                    CloundChartPath = Directory.GetCurrentDirectory() + "\\tempCloudChart" +"\\"+ imgSaveName+"."+InitScripts.instance.scriptsDll.ManifestModule.ModuleVersionId+".png";
                    //将数据写入到临时文件中
                    if(!File.Exists(CloundChartPath)){
                        
                        // The stream is decoded and re-saved only when the file is missing, so an
                        // existing file of that name is shown as it is and the stream is not read.
                        System.Drawing.Image img = System.Drawing.Image.FromStream(imageStream);
                        img.Save(CloundChartPath, System.Drawing.Imaging.ImageFormat.Png);
                        img.Dispose();
                    }
                    
                    // The mouse-move crop reopens this same absolute path, so CloundChartPath and
                    // ImagePath always refer to one file.
                    ImagePath = new BitmapImage(new Uri(CloundChartPath, UriKind.Absolute));
                }
                Title = title;
            }
            catch (EvleliaException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                // Any other failure is logged in full and replaced by a numbered EvleliaException.
                Lgr.Error(ex.ToString());
                EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.STREAM_TO_IMAGE_FAILED);
            }
        }
        /// <summary>
        /// 图片获取文件
        /// </summary>
        /// <param name="picPath"></param>
        /// <returns></returns>
        private BitmapImage initBitmapImageFromStream(string picPath)
        {
            // Reads the whole file into memory and closes the reader before decoding, so the
            // resulting image holds no handle on the file.
            BinaryReader picBinaryReader = new BinaryReader(File.Open(picPath, FileMode.Open));
            FileInfo picFileInfo = new FileInfo(picPath);
            byte[] picByteCodes = picBinaryReader.ReadBytes((Int32)picFileInfo.Length);
            picBinaryReader.Close();
            BitmapImage picImage = new BitmapImage();
            picImage.BeginInit();
            picImage.StreamSource = new MemoryStream(picByteCodes);
            picImage.EndInit();
            return picImage;

        }

        private System.Windows.Media.ImageSource DImageToCImage(System.Drawing.Image dImage)
        {
            // Copies the GDI+ image into a Bitmap and PNG-encodes it to memory; the WPF image is
            // built from a separate copy of those bytes, so ms can be disposed right after.
            System.Drawing.Bitmap mybitmap = new System.Drawing.Bitmap(dImage);
            var ms = new System.IO.MemoryStream();
            mybitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            var bitmapimage = new System.Windows.Media.Imaging.BitmapImage();
            bitmapimage.BeginInit();
            bitmapimage.StreamSource = new System.IO.MemoryStream(ms.ToArray());
            bitmapimage.EndInit();
            ms.Dispose();
            mybitmap.Dispose();
            // Also assigns ImagePath, so calling this changes the bound image as a side effect.
            ImagePath = bitmapimage;
            return bitmapimage;
        }
        /// <summary>
        /// 属性：当前窗体
        /// </summary>
        public Window Win { get; private set; }
        private string _title = string.Empty;
        /// <summary>
        /// 属性：当前窗体标题
        /// </summary>
        public string Title
        {
            get
            {
                return _title;
            }
            internal set
            {
                // MVVM Light's Set raises PropertyChanged only when the value actually changes.
                Set(() => Title, ref _title, value);
            }
        }

        private string _cloundChartPath = string.Empty;
        /// <summary>
        /// 属性：图片路径
        /// </summary>
        public string CloundChartPath
        {
            get
            {
                return _cloundChartPath;
            }
            internal set
            {
                Set(() => CloundChartPath, ref _cloundChartPath, value);
            }
        }
        /// <summary>
        /// 属性：图片字节流
        /// </summary>
        public Stream imageStream
        {
            get
            {
                return _imageStream;
            }
            internal set
            {
                Set(() => imageStream, ref _imageStream, value);
            }
        }
        
        private BitmapImage _imagePath ;
        /// <summary>
        /// 属性：小图片路径
        /// </summary>
        public BitmapImage ImagePath
        {
            get
            {
                return _imagePath;
            }
            set
            {
                // Unlike the Set-based properties, this one raises PropertyChanged on every
                // assignment, even for the same bitmap.
                _imagePath = value;
                RaisePropertyChanged("ImagePath");
            }
        }

        /// <summary>
        /// A WPF control built in a field initializer, so this view model must be created on an STA
        /// thread.
        /// </summary>
        private Image _cloundImage = new Image();
        /// <summary>
        /// 属性：云图片
        /// </summary>
        public Image CloundImage
        {
            get
            {
                return _cloundImage;
            }
            internal set
            {
                Set(()=>CloundImage, ref _cloundImage, value);
            }
        }

        private ShowImageWindow _imageWindow;
        /// <summary>
        /// 属性：图片窗口
        /// </summary>
        public ShowImageWindow ImageWindow 
        {
            get
            {
                return _imageWindow;
            }
            set
            {
                // Each mouse-enter replaces this reference, so the leave and close commands close
                // only the latest zoom window.
                _imageWindow = value;
                RaisePropertyChanged("ImageWindow");
            }
        }
        private Stream _imageStream;

        private RelayCommand _minimizeCommand;
        /// <summary>
        /// 命令：窗口最小化
        /// </summary>
        public RelayCommand MinimizeCommand
        {
            get
            {
                return _minimizeCommand ?? (_minimizeCommand = new RelayCommand(() =>
                {
                    if (Win != null)
                    {
                        SystemCommands.MinimizeWindow(Win);
                    }
                }));
            }
        }

        private RelayCommand _closeCommand;
        /// <summary>
        /// 命令：窗口关闭
        /// </summary>
        public RelayCommand CloseCommand
        {
            get
            {
                return _closeCommand ?? (_closeCommand = new RelayCommand(() =>
                {
                    if (Win != null)
                    {
                        // DialogResult closes the modal dialog; the zoom window is a separate,
                        // non-modal window and is closed here as well.
                        Win.DialogResult = false;
                        if (ImageWindow != null)
                        {
                            ImageWindow.Close();
                        }
                    }
                }));
            }
        }
        private RelayCommand<MouseEventArgs> _imageMouseEnterCommand;
        /// <summary>
        /// 命令：鼠标进入图片触发
        /// </summary>
        public RelayCommand<MouseEventArgs> ImageMouseEnterCommand
        {
            get
            {
                return _imageMouseEnterCommand ?? (_imageMouseEnterCommand = new RelayCommand<MouseEventArgs>(
                    p =>
                    {
                    // A new zoom window is made on each entry; it is placed 420 and 20 units right
                    // of and below the dialog's top-left only when it already has an Owner, and
                    // otherwise keeps its default position.
                    ImageWindow = new ShowImageWindow();
                    System.Windows.Window imageParent = ImageWindow.Owner;
                    if (imageParent != null)
                    {
                        ImageWindow.Left = Win.Left + 420;
                        ImageWindow.Top = Win.Top + 20;
                    }
                    // Show is non-modal, so the pointer can keep moving over the source image.
                    ImageWindow.Show();


                })); ;
            }
        }
        private RelayCommand<MouseEventArgs> _imageMouseLeaveCommand;
        /// <summary>
        /// 命令：鼠标离开图片触发
        /// </summary>
        public RelayCommand<MouseEventArgs> ImageMouseLeaveCommand
        {
            get
            {
                return _imageMouseLeaveCommand ?? (_imageMouseLeaveCommand = new RelayCommand<MouseEventArgs>(
                    p =>
                    {
                        // Assumes the enter command has opened a window.
                        ImageWindow.Close();
                    }));
            }
        }
        private RelayCommand<MouseEventArgs> _imageMouseMoveCommand;
        /// <summary>
        /// 命令：鼠标移动触发图片
        /// </summary>
        public RelayCommand<MouseEventArgs> ImageMouseMoveCommand
        {
            get
            {
                return _imageMouseMoveCommand ?? (_imageMouseMoveCommand = new RelayCommand<MouseEventArgs>(
                    p =>
                    {
                        try
                        {
                            #region 生成放大图片
                            var picture = p.Source as Image;
                            var relativePoint = p.GetPosition(picture);
                            double relativeX = relativePoint.X;
                            double relativeY = relativePoint.Y;
                            // Ratios of displayed size to pixel size; dividing the pointer
                            // position by them maps it into image pixels, e.g. a 2000x3000 image
                            // shown at 500x750 gives 0.25, and pointer (100,600) maps to
                            // (400,2400).
                            double xRatio = picture.ActualWidth / ImagePath.PixelWidth;
                            double yRatio = picture.ActualHeight / ImagePath.PixelHeight;
                            string sX = (relativeX / xRatio).ToString(System.Globalization.CultureInfo.InvariantCulture);
                            string sY = (relativeY / yRatio).ToString(System.Globalization.CultureInfo.InvariantCulture);
                            // The text before the '.' is the integer part, so the pixel
                            // coordinates are truncated toward zero.
                            string[] xParts = sX.Split('.');
                            string[] yParts = sY.Split('.');
                            int x = int.Parse(xParts[0]);
                            int y = int.Parse(yParts[0]);
                            int cropWidth = Math.Min(800, ImagePath.PixelWidth);//截取的宽度
                            int cropHeight = Math.Min(1150, ImagePath.PixelHeight);//截取的高度
                            int cropXCoordinate = 0;//截取区域左上角的X轴坐标
                            int cropYCoordinate = 0;//截取区域左上角的Y轴坐标
                            //获取截取区域在图片上的位置
                            if (x < cropWidth / 2) cropXCoordinate = 0;
                            else if (x > ImagePath.PixelWidth - cropWidth / 2)
                                cropXCoordinate = ImagePath.PixelWidth - cropWidth;
                            else if (x >= cropWidth / 2 && x <= ImagePath.PixelWidth - cropWidth / 2)
                                cropXCoordinate = x - cropWidth / 2;
                            // The crop is centred on the pointer and clamped to the edges: in the
                            // 2000x3000 example, x 400 gives left 0, y 2400 (between 575 and 2425)
                            // gives top 1825, and y 2900 would give top 3000 - 1150 = 1850.
                            if (y < cropHeight / 2) cropYCoordinate = 0;
                            else if (y > ImagePath.PixelHeight - cropHeight / 2)
                                cropYCoordinate = ImagePath.PixelHeight - cropHeight;
                            else if (y >= cropHeight / 2 && y <= ImagePath.PixelHeight - cropHeight / 2)
                                cropYCoordinate = y - cropHeight / 2;
                            // Crops from the cached file at full resolution rather than from the
                            // scaled display; any exception in this handler is logged and closes
                            // the zoom window.
                            System.Windows.Media.Imaging.BitmapSource bitmap
                           = new CroppedBitmap
                           (System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(CloundChartPath, UriKind.Absolute)),
                           new System.Windows.Int32Rect(cropXCoordinate, cropYCoordinate, cropWidth, cropHeight));
                            // Requires the ImageWindow made by the enter command.
                            ImageWindow.BigImage.Source = bitmap;//把截取出来的大图赋值给弹出窗体上用于展示的image标签
                            #endregion
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex.ToString());
                            ImageWindow.Close();
                        }
                    }
                    ));
            }
        }
        /// <summary>
        /// Frees the GDI bitmap handle that GetHbitmap creates.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr intPtr);

        /// <summary>
        /// Builds a WPF bitmap from imageStream and crops the given rectangle out of it. GetHbitmap
        /// makes a GDI handle and CreateBitmapSourceFromHBitmap copies its pixels. The handle is
        /// then deleted and the GDI+ bitmap disposed, so neither outlives this call, and the crop
        /// reads only the WPF copy.
        /// </summary>
        public BitmapSource GetPartImage(int XCoordinate, int YCoordinate, int width, int height)
        {
            System.Drawing.Bitmap srcBitmap = new System.Drawing.Bitmap(imageStream);
            IntPtr hBitmap = srcBitmap.GetHbitmap();
            BitmapSource wpfBitmap = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            Int32Rect rect = new Int32Rect(XCoordinate, YCoordinate, width, height);
            DeleteObject(hBitmap);
            srcBitmap.Dispose();
            return new CroppedBitmap(wpfBitmap, rect);
        }

    }

}
