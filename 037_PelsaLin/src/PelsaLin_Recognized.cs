/*
 * Adapts five create-transaction panes (credit-card charge, expense, credit-card credit,
 * credit-card payment, deposit) so each reports its own pane-type name and prefills the payee from
 * the item selected on the left-hand side. Every Fill override runs base.Fill first and then
 * writes the selected item's description into the payee field, so that description is the last
 * payee value Fill writes. Any exception from either step is caught and shown in a message box
 * rather than propagated to the caller.
 */
using System;
using System.Windows.Forms;

namespace PelsaLin
{
    /// <summary>
    /// Credit-card charge variant; the payee goes through the shared simple-transaction control.
    /// </summary>
    class RecognizedTransactionCCCharge : CreateCreditCardChargeUI
    {
        public RecognizedTransactionCCCharge( UICtrl_PelsaLin uiCtrl_PelsaLin )
            : base( uiCtrl_PelsaLin )
        {
        }

        public override string GetPaneTypeName()
        {
            return Resource.StrRecognizedTransactionCCCharge;
        }

        public override void Fill()
        {
            try
            {
                base.Fill();
                // If base.Fill throws, this line is skipped and no payee is set.
                m_UICtrl_PelsaLin.m_ctrlSimpleTransaction.SetPayeeName( m_UICtrl_PelsaLin.GetLHSSelectedItemDescription() );
            }
            catch( Exception e )
            {
                // ToString includes the exception type, message and stack trace; after the box
                // closes Fill returns normally and the pane keeps whatever base.Fill had populated
                // before the failure.
                MessageBox.Show( e.ToString() );
            }
        }
    }

    /// <summary>
    /// Expense variant; it differs from the charge class only in its base pane and resource string.
    /// </summary>
    class RecognizedTransactionMoneyOut : CreateAnExpenseUI
    {
        public RecognizedTransactionMoneyOut( UICtrl_PelsaLin uiCtrl_PelsaLin )
            : base( uiCtrl_PelsaLin )
        {
        }

        public override string GetPaneTypeName()
        {
            return Resource.StrRecognizedTransactionMoneyOut;
        }

        public override void Fill()
        {
            try
            {
                base.Fill();
                m_UICtrl_PelsaLin.m_ctrlSimpleTransaction.SetPayeeName( m_UICtrl_PelsaLin.GetLHSSelectedItemDescription() );
            }
            catch( Exception e )
            {
                MessageBox.Show( e.ToString() );
            }
        }
    }

    /// <summary>
    /// Credit-card credit variant, following the same Fill pattern through the simple-transaction
    /// control.
    /// </summary>
    class RecognizedTranscationCCCredit : CreateCreditCardCreditUI
    {
        public RecognizedTranscationCCCredit( UICtrl_PelsaLin uiCtrl_PelsaLin )
            : base( uiCtrl_PelsaLin )
        {
        }

        public override string GetPaneTypeName()
        {
            return Resource.StrRecognizedTransactionCCCredit;
        }

        public override void Fill()
        {
            try
            {
                base.Fill();
                m_UICtrl_PelsaLin.m_ctrlSimpleTransaction.SetPayeeName( m_UICtrl_PelsaLin.GetLHSSelectedItemDescription() );
            }
            catch( Exception e )
            {
                MessageBox.Show( e.ToString() );
            }
        }
    }

    class RecognizedTranscationCCPayment : CreateCreditCardPaymentUI
    {
        public RecognizedTranscationCCPayment( UICtrl_PelsaLin uiCtrl_PelsaLin )
            : base( uiCtrl_PelsaLin )
        {
        }

        public override string GetPaneTypeName()
        {
            return Resource.StrRecognizedTransactionCCPayment;
        }

        public override void Fill()
        {
            try
            {
                base.Fill();
                // The payment variant targets the separate credit-card payment control and assigns
                // its PayeeName property instead of calling SetPayeeName.
                m_UICtrl_PelsaLin.m_ctrlCCPaymentTransaction.PayeeName = m_UICtrl_PelsaLin.GetLHSSelectedItemDescription();
            }
            catch( Exception e )
            {
                MessageBox.Show( e.ToString() );
            }
        }
    }

    /// <summary>
    /// Deposit variant; same Fill pattern as the others, through the simple-transaction control.
    /// </summary>
    class RecognizedTransactionMoneyIn : CreateADepositUI
    {
        public RecognizedTransactionMoneyIn( UICtrl_PelsaLin uiCtrl_PelsaLin )
            : base( uiCtrl_PelsaLin )
        {
        }

        public override string GetPaneTypeName()
        {
            return Resource.StrRecognizedTransactionMoneyIn;
        }

        public override void Fill()
        {
            try
            {
                base.Fill();
                m_UICtrl_PelsaLin.m_ctrlSimpleTransaction.SetPayeeName( m_UICtrl_PelsaLin.GetLHSSelectedItemDescription() );
            }
            catch( Exception e )
            {
                MessageBox.Show( e.ToString() );
            }
        }
    }
}
