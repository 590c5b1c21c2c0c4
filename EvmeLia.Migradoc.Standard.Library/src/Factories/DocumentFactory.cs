/*
 * Creates a MigraDoc document with one section and its page margins in centimetres. Styles come
 * from the given IStyles, or from the default Styles when none is passed.
 */
using MigraDoc.DocumentObjectModel;
using EvmeLia.Migradoc.Standard.Library.Extensions;
using EvmeLia.Migradoc.Standard.Library.Models;

namespace EvmeLia.Migradoc.Standard.Library.Factories
{
    public static class DocumentFactory
    {
        public static Document GetDocument(IStyles? styles= null)
        {
            Document document = new Document();
            // Header and Footer attach to the last section, which is this one until more sections
            // are added.
            var section = document.AddSection();
            section.PageSetup.TopMargin = Unit.FromCentimeter(3.5);
            section.PageSetup.BottomMargin = Unit.FromCentimeter(2.5);
            section.PageSetup.LeftMargin = Unit.FromCentimeter(2);
            section.PageSetup.RightMargin = Unit.FromCentimeter(2);

            if (styles==null)
            {
                new Models.Styles().SetStyles(document);
            }
            else
            {
                styles.SetStyles(document);
            }
            return document;
        }
    }
}
