/*
 * Contract for a set of document styles. SetStyles applies fonts and spacing to a document, and
 * the getters return estimated line heights and letter widths in points for the line estimators.
 */
using MigraDoc.DocumentObjectModel;
using System;

namespace EvmeLia.Migradoc.Standard.Library.Models
{
    public interface IStyles
    {
        void SetStyles(Document document);
        double GetNormalStyleLineHeight();
        double GetHeading1StyleLineHeight();
        double GetHeading2StyleLineHeight();
        double GetHeading3StyleLineHeight();
        double GetNormalStyleLetterWidth();
        double GetHeading1StyleLetterWidth();
        double GetHeading2StyleLetterWidth();
        double GetHeading3StyleLetterWidth();

        /// <summary>
        /// The letter-width getters are the ones passed as the func argument.
        /// </summary>
        int GetEstimatedNumberOfLines(double textblockWidthInPoints, string text, Func<double> getStyleWidthLetterFunc);
        int GetEstimatedNumberOfLinesFromCm(double textblockWidthIncm, string text, Func<double> getStyleWidthLetterFunc);
    }
}
