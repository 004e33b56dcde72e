/*
 * Holds space figures in MB for one database, split into data and log parts. Only the totals and
 * used amounts are stored. Free space, usage percentage and tooltip text are worked out from them
 * each time they are read.
 */
using GalaSoft.MvvmLight;
using System;

namespace Evlelia.Maintenance.Model
{
    public class DatabaseSpaceUse : ObservableObject
    {
        private string _dbName;
        public string DbName
        {
            get
            {
                return _dbName;
            }
            set
            {
                Set(() => DbName, ref _dbName, value);
            }
        }

        private double _dbTotalSpace;
        /// <summary>
        /// 数据库总大小MB
        /// </summary>
        public double DbTotalSpace
        {
            get
            {
                return _dbTotalSpace;
            }
            set
            {
                Set(() => DbTotalSpace, ref _dbTotalSpace, value);
            }
        }

        private double _dbUsedSpace;
        /// <summary>
        /// 数据库已使用大小
        /// </summary>
        public double DbUsedSpace
        {
            get
            {
                return _dbUsedSpace;
            }
            set
            {
                Set(() => DbUsedSpace, ref _dbUsedSpace, value);
            }
        }

        /// <summary>
        /// 数据库未使用大小
        /// </summary>
        public double DbNotUsedSpace
        {
            get
            {
                // Computed from the two stored values on each read; a used value above the total
                // gives a negative result.
                return DbTotalSpace - DbUsedSpace;
            }
        }

        /// <summary>
        /// 数据库使用百分比
        /// </summary>
        public double DbUsePercent
        {
            // Used space divided by total, rounded to three decimals, then scaled to a percent:
            // 300 of 800 MB gives 0.375, shown as 37.5. A zero total makes the double division
            // give Infinity, or NaN when used is also zero, rather than throwing.
            get { return Math.Round(DbUsedSpace / DbTotalSpace, 3) * 100; }
        }

        /// <summary>
        /// 数据库提示
        /// </summary>
        public string DbToolTip
        {
            get
            {
                // Joins the computed percentage with both sizes; for 300 of 800 MB it reads
                // 使用率：37.5%，已使用：300MB，总大小：800MB.
                return "使用率：" + DbUsePercent + "%，已使用：" + DbUsedSpace + "MB，" + "总大小：" + DbTotalSpace + "MB";
            }
        }

        private double _logTotalSpace;
        /// <summary>
        /// 日志总大小MB
        /// </summary>
        public double LogtotalSpace
        {
            get
            {
                return _logTotalSpace;
            }
            set
            {
                // The property name keeps its lowercase t, LogtotalSpace, so bindings and the
                // other members must use that exact spelling.
                Set(() => LogtotalSpace, ref _logTotalSpace, value);
            }
        }

        private double _logUsedSpace;
        /// <summary>
        /// 日志已使用大小
        /// </summary>
        public double LogUsedSpace
        {
            get
            {
                return _logUsedSpace;
            }
            set
            {
                Set(() => LogUsedSpace, ref _logUsedSpace, value);
            }

        }

        /// <summary>
        /// 日志未使用大小
        /// </summary>
        public double LogNotUsedSpace
        {
            get
            {
                return LogtotalSpace - LogUsedSpace;
            }
        }

        /// <summary>
        /// 日志使用百分比
        /// </summary>
        public double LogUsePercent
        {
            // Same formula as DbUsePercent, applied to the log sizes, with the same result on a
            // zero total.
            get { return Math.Round(LogUsedSpace / LogtotalSpace, 3) * 100; }
        }

        /// <summary>
        /// 日志提示
        /// </summary>
        public string LogToolTip
        {
            get { return "使用率：" + LogUsePercent + "%，已使用：" + LogUsedSpace + "MB，" + "总大小：" + LogtotalSpace + "MB"; }
        }
    }

}
