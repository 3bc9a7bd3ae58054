using System.Linq;
using System.Windows;
using QBExpenseTracker.Model;

namespace QBExpenseTracker
{
    /// <summary>
    /// Asks for the e-mail addresses of the customers that the batch e-mail is missing. OK gives each entered
    /// address to the customer and its rows in the tracker; Cancel (DialogResult false) stops the batch e-mail.
    /// </summary>
    public partial class MissingEmailID : Window
    {
        public MissingEmailID()
        {
            DataContext = QBExpenseTrackerDataRepository.Instance;
            InitializeComponent();
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            var repository = QBExpenseTrackerDataRepository.Instance;
            foreach (QBMissingEmailIdStructure missing in repository.QBMissingEmailIdList.Where(m => !string.IsNullOrEmpty(m.EmailId)).ToList())
            {
                QBAllCustomerNameEntity customer = repository.QBAllCustomerNameEntityList.FirstOrDefault(c => c.RecNum == missing.CustID);
                if (customer != null)
                {
                    customer.EmailId = missing.EmailId;
                    repository.UpdateEmailIdforCustOnMoneyBar(customer);
                }
            }
            DialogResult = true;
        }
    }
}
