/*
 * Loads the control's XAML layout, then binds it to InsightsRepository.Instance.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using HomePageInsights.Model;

namespace HomePageInsights.View
{
    public partial class CompanyLogoAndNameControl : UserControl
    {
        public CompanyLogoAndNameControl()
        {
            InitializeComponent();
            // The XAML's bindings resolve against this object.
            DataContext = InsightsRepository.Instance;
        }
    }
}
