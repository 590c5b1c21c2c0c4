/*
 * Holds what the PDF report prints in its header: the header image, the nine header texts laid
 * out as a three by three grid, the document title and the description. Every setter raises
 * PropertiesChangedEvent, so the export windows can take an undo step for each edit.
 */
using System;
using System.Drawing;

namespace CyveVik.Tool.Wall.DesktopUI.Models.V2
{
    /// <summary>
    /// Holds plain settable values with no range or null checks, and none of them depend on one
    /// another, so they can be set in any order.
    /// </summary>
    public class DocumentationSettings
    {
        /// <summary>
        /// Raised with this instance as sender and EventArgs.Empty, so a handler learns that
        /// something changed but not which property. It also fires when a property is set to the
        /// value it already holds, and does nothing when no handler is attached.
        /// </summary>
        public event EventHandler<EventArgs>? PropertiesChangedEvent;

        /// <summary>
        /// Null until set. The setter keeps a reference to the Bitmap passed in rather than a copy,
        /// so drawing on that Bitmap later changes it here without raising the event.
        /// </summary>
        private Bitmap? _headerImage;
        public Bitmap? HeaderImage
        {
            get => _headerImage;
            set
            {
                // The field is written before the event is raised, so a handler that reads the
                // property sees the new value. Every setter below keeps this order.
                _headerImage = value;
                PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Each text field starts as an empty string rather than null, so reading a header text
        /// that was never set gives "".
        /// </summary>
        private string _headerTopLeft = "";
        public string HeaderTopLeft
        {
            get => _headerTopLeft;
            set
            {
                _headerTopLeft = value;
                PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }
        private string _headerTopCenter = "";
        public string HeaderTopCenter
        {
            get => _headerTopCenter;
            set
            {
                _headerTopCenter = value;
                PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }
        private string _headerTopRight = "";
        public string HeaderTopRight
        {
            get => _headerTopRight;
            set
            {
                _headerTopRight = value;
                PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }
        private string _headerMiddleLeft = "";
        public string HeaderMiddleLeft
        {
            get => _headerMiddleLeft;
            set
            {
                _headerMiddleLeft = value;
                PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }
        private string _headerMiddleCenter = "";
        public string HeaderMiddleCenter
        {
            get => _headerMiddleCenter;
            set
            {
                _headerMiddleCenter = value;
                PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }
        private string _headerMiddleRight = "";
        public string HeaderMiddleRight
        {
            get => _headerMiddleRight;
            set
            {
                _headerMiddleRight = value;
                PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }
        private string _headerBottomLeft = "";
        public string HeaderBottomLeft
        {
            get => _headerBottomLeft;
            set
            {
                _headerBottomLeft = value;
                PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }
        private string _headerBottomCenter = "";
        public string HeaderBottomCenter
        {
            get => _headerBottomCenter;
            set
            {
                _headerBottomCenter = value;
                PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }
        private string _headerBottomRight = "";
        public string HeaderBottomRight
        {
            get => _headerBottomRight;
            set
            {
                _headerBottomRight = value;
                PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }
        private string _documentTitle = "";
        public string DocumentTitle
        {
            get => _documentTitle;
            set
            {
                _documentTitle = value;
                PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }
        private string _description = "";
        /// <summary>
        /// The description follows the same store-then-notify pattern as the header texts, with no
        /// limit on length.
        /// </summary>
        public string Description
        {
            get => _description;
            set
            {
                _description = value;
                PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
