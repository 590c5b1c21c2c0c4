using EvmeLia.Migradoc.Standard.Library.Models;

namespace CyveVik.Tool.Wall.Documentation.Library.Models
{
    /// <summary>
    /// The report header: the nine header texts, image and title of the standard header, plus a
    /// description printed under the title.
    /// </summary>
    public class DocumentHeader : Header
    {
        public DocumentHeader(string userName)
        {
            UserName = userName;
        }

        public string? Description { get; set; }
    }
}
