// Stand-in for PowerPoint's interop types (Microsoft.Office.Interop.PowerPoint): a presentation is a plain text file, one slide per line.
using System.Collections.Generic;
using System.IO;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>
    /// The PowerPoint program object that the add-in is loaded into.
    /// </summary>
    public class Application
    {
        public Presentation ActivePresentation { get; private set; }

        /// <summary>
        /// Opens a presentation file and makes it the active one; the host does this part.
        /// </summary>
        public Presentation Open(string FileName)
        {
            ActivePresentation = new Presentation(FileName);
            return ActivePresentation;
        }
    }

    /// <summary>
    /// An open presentation; its slides are read when it is opened.
    /// </summary>
    public class Presentation
    {
        internal Presentation(string fileName)
        {
            FullName = Path.GetFullPath(fileName);
            Slides = new Slides(File.ReadAllLines(FullName));
        }

        public string FullName { get; }

        public Slides Slides { get; }

        /// <summary>
        /// Writes one page per slide and every option to Path.
        /// </summary>
        public void ExportAsFixedFormat(string Path, PpFixedFormatType FixedFormatType, PpFixedFormatIntent Intent, MsoTriState FrameSlides,
            PpPrintHandoutOrder HandoutOrder, PpPrintOutputType OutputType, MsoTriState PrintHiddenSlides, PrintRange PrintRange,
            PpPrintRangeType RangeType, string SlideShowName, bool IncludeDocProperties, bool KeepIRMSettings, bool DocStructureTags,
            bool BitmapMissingFonts, bool UseISO19005_1, object ExternalExporter)
        {
            var pages = new List<string>();
            for (int i = 0; i < Slides.Count; i++)
            {
                pages.Add("Page " + (i + 1) + ": " + Slides.Texts[i]);
            }
            FixedFormatFile.Write(Path, FullName, pages,
                nameof(FixedFormatType), FixedFormatType, nameof(Intent), Intent, nameof(FrameSlides), FrameSlides,
                nameof(HandoutOrder), HandoutOrder, nameof(OutputType), OutputType, nameof(PrintHiddenSlides), PrintHiddenSlides,
                nameof(PrintRange), PrintRange, nameof(RangeType), RangeType, nameof(SlideShowName), SlideShowName,
                nameof(IncludeDocProperties), IncludeDocProperties, nameof(KeepIRMSettings), KeepIRMSettings,
                nameof(DocStructureTags), DocStructureTags, nameof(BitmapMissingFonts), BitmapMissingFonts,
                nameof(UseISO19005_1), UseISO19005_1);
        }
    }

    /// <summary>
    /// The slides of a presentation, one text each.
    /// </summary>
    public class Slides
    {
        internal readonly string[] Texts;

        internal Slides(string[] texts)
        {
            Texts = texts;
        }

        public int Count { get { return Texts.Length; } }
    }

    public class PrintRange
    {
    }

    public enum PpFixedFormatType
    {
        ppFixedFormatTypePDF,
    }

    public enum PpFixedFormatIntent
    {
        ppFixedFormatIntentScreen,
    }

    public enum PpPrintHandoutOrder
    {
        ppPrintHandoutVerticalFirst,
    }

    public enum PpPrintOutputType
    {
        ppPrintOutputSlides,
    }

    public enum PpPrintRangeType
    {
        ppPrintAll,
    }
}
