/*
 * MainViewModel's export step: the tables of ExportExcelCommand go to the chosen file, one sheet each.
 */
using System.Collections.Generic;
using System.Data;
using Evlelia.CommonTools.CertificateQuery.Util;

namespace Evlelia.CommonTools.CertificateQuery.ViewModel
{
    public partial class MainViewModel
    {
        private void StoreDataTableInExcel(string fileName, List<DataTable> dataTableList)
        {
            ExcelFile.Write(fileName, dataTableList);
        }
    }
}
