/*
 * One table cell's text with color, format and size strings; no logic.
 */
namespace Evlelia.TroubleShooting.Model.preContidion
{
    public class CellInfo
    {
        public string content{get;set;}

        public string color { get; set; }

        public string format { get; set; }

        public string size { get; set; }

    }
}
