/*
 * Holds one certification material's path, name and link, with no logic.
 */
namespace Evlelia.DocumentSearch.Model
{
    public class CertificationMaterials
    {
        public string Path { get; set; }

        public string Name { get; set; }

        public string LinkUrl { get; set; }
    }
}
