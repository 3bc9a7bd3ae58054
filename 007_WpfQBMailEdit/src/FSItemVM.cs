/*
 * Holds one attachment entry for display: its name, path, kind and indentation, plus a lazily
 * built icon and text brush. The first read of DisplayIcon builds the icon and caches it. For the
 * TXN_ITEM kind it loads the embedded pdf.ico resource at 16x16 and grays the text. Otherwise it
 * asks IconExtractor for the file's own icon, and grays only TXN_OTHERS entries. Because the brush
 * is changed inside that getter, ForegroundColor reflects the kind only after DisplayIcon has been
 * read.
 */
using ManagedCommon.Model;
using System;
using System.Drawing;
using System.Windows.Media;
namespace WpfQBMailEdit
{
    public class FSItemVM
    {
        /// <summary>
        /// Values for AttachmentType; TXN_CTX_ITEM and FS_ITEM both take the file-icon path and
        /// keep the black brush.
        /// </summary>
        public const int TXN_ITEM = 0;
        public const int TXN_CTX_ITEM = 1;
        public const int FS_ITEM = 2;
        public const int TXN_OTHERS = 3;
        public string DisplayName { get; set; }

        public string FullPath { get; set; }

        public int AttachmentType { get; set; }

        private System.Windows.Media.Brush _foregroundColor = System.Windows.Media.Brushes.Black;
        public System.Windows.Media.Brush ForegroundColor
        {
            get { return _foregroundColor; }
            set { _foregroundColor = value; }
        }
        private ImageSource _DisplayIcon;
        public ImageSource DisplayIcon
        {
            get
            {
                if (_DisplayIcon == null)
                {
                    try
                    {
                        if (AttachmentType == TXN_ITEM)
                        {
                            System.Windows.Forms.NotifyIcon nicon = new System.Windows.Forms.NotifyIcon();
                            System.IO.Stream iconStream = System.Windows.Application.GetResourceStream(new Uri("pack://application:,,,/WpfQBMailEdit;component/Images/pdf.ico")).Stream;
                            nicon.Icon = new Icon(iconStream, 16, 16);
                            _DisplayIcon = nicon.Icon.ToImageSource();
                            _foregroundColor = System.Windows.Media.Brushes.Gray;
                        }
                        else
                        {
                            _DisplayIcon = IconExtractor.GetFileIcon(FullPath).ToImageSource();
                            if (AttachmentType == TXN_OTHERS)
                            {
                                _foregroundColor = System.Windows.Media.Brushes.Gray;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure shows the message and leaves _DisplayIcon null, so the next
                        // read tries again and can show the message again.
                        CustomMessageBox.Show(ex.Message);
                    }
                }

                return _DisplayIcon;
            }
            set
            {
                _DisplayIcon = value;
            }
        }
        public bool ShowToolTip { get; set; }
        public int Indentation { get; set; }
        public override string ToString()
        {
            return FullPath;
        }
    }
}
