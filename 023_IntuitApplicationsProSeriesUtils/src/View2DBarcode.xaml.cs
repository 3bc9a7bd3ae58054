using System.Windows;
using ZXing.Presentation;

namespace Intuit.Applications.ProSeries.Utils.UI
{
    /// <summary>
    /// The barcode data drawn as a 2D (PDF417) barcode; shown modally by its constructor.
    /// </summary>
    public partial class View2DBarcode : Window
    {
        public View2DBarcode(string title, string barcodeData)
        {
            InitializeComponent();
            Title = title;
            BarcodeImage.Source = new BarcodeWriter { Format = ZXing.BarcodeFormat.PDF_417 }.Write(barcodeData);
            ShowDialog();
        }
    }
}
