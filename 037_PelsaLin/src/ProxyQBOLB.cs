/*
 * Wraps calls into a native library behind one proxy class. Most public methods pick a command
 * name and pass it, along with the caller's one-element string array, to ExecuteQBCommand. That
 * method sends the array's first element to the native execute call as input data and writes the
 * native reply back into the same element. A true result means only that the native return code
 * was 0. On failure the reply text is kept as the last error, in a static field shared by every
 * instance. A few methods call their own native entry points directly, each with its own success
 * code, and report exceptions in a message box or in the trace log.
 */
using System;
using System.Windows.Forms;
using System.Text;
using ManagedCommon.Utils.Tracing;
using System.Runtime.ExceptionServices;

namespace PelsaLin
{
	class ProxyQBOLB
	{
		public ProxyQBOLB()
		{			
		}
		/// <summary>
		/// Only a native return of exactly 1 yields true; 0, -1 or any other value yields false.
		/// </summary>
		public	bool GetAutoCreatePref()
		{
			if (1 == QBONLI32.QBPelsaLin_GetAutoCreatePref())
				return true;
			return false;
		}
		public	bool GetAskBeforeCreatingPref()
		{
			if (1 == QBONLI32.QBPelsaLin_GetAskBeforeCreatingPref())
				return true;
			return false;
		}
		/// <summary>
		/// Unlike the parameterless overload, this goes through the command channel, so the answer
		/// comes back as text in strArray[0] rather than as an integer code.
		/// </summary>
		public	bool GetAskBeforeCreatingPref(ref string[] strArray)
		{
			string strCmd = GetCommand("GetAskBeforeCreatingPref");
			return ExecuteQBCommand(strCmd,ref strArray);
		}
		public	bool GetQBRetainedEarningsAccountName(ref string[] strArray)
		{
			string strCmd = GetCommand("GetQBRetainedEarningsAccountName");
			return ExecuteQBCommand(strCmd,ref strArray);
		}
		public	bool GetQBAccountNameForUncategorizedExpense(ref string[] strArray)
		{
			string strCmd = GetCommand("GetQBAccountNameForUncategorizedExpense");
			return ExecuteQBCommand(strCmd,ref strArray);
		}
		public	bool GetQBAccountNameForUncategorizedIncome(ref string[] strArray)
		{
			string strCmd = GetCommand("GetQBAccountNameForUncategorizedIncome");
			return ExecuteQBCommand(strCmd,ref strArray);
		}
		public	bool GetQBAccountIsBalanceSheet(ref string[] strArray)
		{
			string strCmd = GetCommand("GetQBAccountIsBalanceSheet");
			return ExecuteQBCommand(strCmd,ref strArray);
		}

		public bool DidQBClassesChange(ref string[] strArray)
		{
			string strCmd = GetCommand("DidQBClassesChange");
			return ExecuteQBCommand(strCmd, ref strArray);
		}

		public bool DidQBNamesChange(ref string[] strArray)
		{
			string strCmd = GetCommand("DidQBNamesChange");
			return ExecuteQBCommand(strCmd, ref strArray);
		}

		public bool DidQBAccountsChange(ref string[] strArray)
		{
			string strCmd = GetCommand("DidQBAccountsChange");
			return ExecuteQBCommand(strCmd, ref strArray);
		}

		public bool DidQBPreferencesChange(ref string[] strArray)
		{
			string strCmd = GetCommand("DidQBPreferencesChange");
			return ExecuteQBCommand(strCmd, ref strArray);
		}

		public bool DidQBOpenARTransactionsChange(ref string[] strArray)
		{
			string strCmd = GetCommand("DidQBOpenARTransactionsChange");
			return ExecuteQBCommand(strCmd, ref strArray);
		}

		public bool DidQBOpenAPTransactionsChange(ref string[] strArray)
		{
			string strCmd = GetCommand("DidQBOpenAPTransactionsChange");
			return ExecuteQBCommand(strCmd, ref strArray);
		}

		public bool IsQBActivatingPelsaLinWnd(ref string[] strArray)
		{
			string strCmd = GetCommand("IsQBActivatingPelsaLinWnd");
			return ExecuteQBCommand(strCmd, ref strArray);
		}

		public	bool GetQBAccountSpecialType(ref string[] strArray)
		{
			string strCmd = GetCommand("GetQBAccountSpecialType");
			return ExecuteQBCommand(strCmd,ref strArray);
		}
		public	bool AcceptMatch(ref string[] strArray)
		{
			string strCmd = GetCommand("AcceptMatch");
			return ExecuteQBCommand(strCmd,ref strArray);
		}
		public	bool AcceptManualMatch(ref string[] strArray)
		{
			string strCmd = GetCommand("AcceptManualMatch");
			return ExecuteQBCommand(strCmd,ref strArray);
		}
		public bool UpdateTransaction(ref string[] strArray)
		{
			string strCmd = GetCommand("UpdateTransaction");
			return ExecuteQBCommand(strCmd,ref strArray);
		}
		/// <summary>
		/// The command name sent differs from the method name ("UpdateManualMatchTransaction"), so
		/// searching the native side by method name will not find it.
		/// </summary>
		public bool UpdateTransactionAndManualMatch(ref string[] strArray)
		{
			string strCmd = GetCommand("UpdateManualMatchTransaction");
			return ExecuteQBCommand(strCmd, ref strArray);
		}
		/// <summary>
		/// Sends "UnmatchDownloadedTransaction", which is not the method's own name.
		/// </summary>
		public	bool UnMatch(ref string[] strArray)
		{
			string strCmd = GetCommand("UnmatchDownloadedTransaction");
			return ExecuteQBCommand(strCmd,ref strArray);
		}
		public	bool GetFILogoPath(ref string[] strArray)
		{
			string strCmd = GetCommand("GetFILogoPath");
			return ExecuteQBCommand(strCmd,ref strArray);
		}
		public	bool GetBankID(ref string[] strArray)
		{
			string strCmd = GetCommand("GetBankID");
			return ExecuteQBCommand(strCmd,ref strArray);
		}

		/// <summary>
		/// Sends "GetQBDataForSelectedDownloadedTxnItem", which is not the method's own name.
		/// </summary>
		public bool GetQBData(ref string[] strArray)
		{
			string strCmd = GetCommand("GetQBDataForSelectedDownloadedTxnItem");
			return ExecuteQBCommand(strCmd, ref strArray);
		}

		public bool ForceDataRefresh(ref string[] strArray)
		{
			string strCmd = GetCommand("ForceDataRefresh");
			return ExecuteQBCommand(strCmd, ref strArray);
		}

		/// <summary>
		/// The array is seeded with an empty string because ExecuteQBCommand expects a non-null
		/// first element. The command's result and any reply text are discarded.
		/// </summary>
		public void OnClosing()
		{
			string strCmd = GetCommand("OnUIClose");
			string[] strArray = new string[1];
			strArray[0] = "";
            ExecuteQBCommand(strCmd,ref strArray);
		}
		public	bool RunQBAddNewQBClass(ref string[] strArray)
		{
			string strCmd = GetCommand("RunQBAddNewQBClass");
			return ExecuteQBCommand(strCmd,ref strArray);
		}
		public	bool RunQBAddNewQBName(ref string[] strArray)
		{
			string strCmd = GetCommand("RunQBAddNewQBName");
			return ExecuteQBCommand(strCmd,ref strArray);
		}
		public bool RunQBAddNewQBAccount(ref string[] strArray)
		{
			string strCmd = GetCommand("RunQBAddNewQBAccount");
			return ExecuteQBCommand(strCmd,ref strArray);
		}

        public bool GetQBOpenARTransactions(ref string[] strArray)
        {
            string strCmd = GetCommand("GetQBOpenARTransactions");
            return ExecuteQBCommand(strCmd, ref strArray);
        }

        public bool GetQBOpenAPTransactions(ref string[] strArray)
        {
            string strCmd = GetCommand("GetQBOpenAPTransactions");
            return ExecuteQBCommand(strCmd, ref strArray);
        }

		public	bool GetQBClasses(ref string[] strArray)
		{
			string strCmd = GetCommand("GetQBClasses");
			return ExecuteQBCommand(strCmd,ref strArray);
		}
		public bool GetQBAccounts(ref string[] strArray)
		{
			string strCmd = GetCommand("GetQBAccounts");
			return ExecuteQBCommand(strCmd,ref strArray);			
		}
		public bool ShowMessageBoxNonPrintableCharactersInQBNames(ref string[] strArray)
        {
            string strCmd = GetCommand("ShowMessageBoxNonPrintableCharactersInQBNames");
            return ExecuteQBCommand(strCmd, ref strArray);
        }
		public	bool GetQBNames(ref string[] strArray)
		{
			string strCmd = GetCommand("GetQBNames");
			return ExecuteQBCommand(strCmd,ref strArray);			
		}
		public	bool GetAccountAssociationsForQBName(ref string[] strArray)
		{
			string strCmd = GetCommand("GetAccountAssociationsForQBName");
			return ExecuteQBCommand(strCmd,ref strArray);			
		}

        /// <summary>
        /// Exceptions from the native call are logged and turned into a false result, so false can
        /// mean either a native failure or a thrown exception.
        /// </summary>
        public bool updateBulkIdxTransaction()
        {
            bool status = false;
            try
            {
                status = QBONLI32.updateBulkIdxTransaction();
            }
            catch (Exception e)
            {
                TraceMessage.Error("OLB::updateBulkIdxTransaction error :" + e.Message);
            }
            return status;
        }
        /// <summary>
        /// Returns false both when the native call says no and when it throws. The exception is
        /// only traced.
        /// </summary>
        public bool isIdxTxn()
        {
            bool isIdx = false ;
            try
            {
                isIdx  = QBONLI32.isIdxTxn();
            }
            catch (Exception e)
            {
                TraceMessage.Error("OLB::updateBulkIdxTransaction error :" + e.Message);
            }
            return isIdx;
        }

		/// <summary>
		/// Sends "CreateTransaction", not the method's own name.
		/// </summary>
		public	bool CreateQBTransaction(ref string[] strArray)
		{
			string strCmd = GetCommand("CreateTransaction");
			return ExecuteQBCommand(strCmd,ref strArray);		
		}
		public bool CreateQBTransactionAddMultiple(ref string[] strArray)
		{
			string strCmd = GetCommand("CreateTransactionAddMultiple");
			return ExecuteQBCommand(strCmd, ref strArray);
		}
		/// <summary>
		/// Sends "DeleteDownloadedTransactions", not the method's own name.
		/// </summary>
		public bool DeleteQBTransactions(ref string[] strArray)
		{
			string strCmd = GetCommand("DeleteDownloadedTransactions");
			return ExecuteQBCommand(strCmd, ref strArray);
		}
		public bool GetAccountNumberForQBName(ref string[] strArray)
		{
			string strCmd = GetCommand("GetAccountNumberForQBName");
			return ExecuteQBCommand(strCmd, ref strArray);
		}
		public bool AcceptMultipleMatches(ref string[] strArray)
		{
			string strCmd = GetCommand("AcceptMultipleMatches");
			return ExecuteQBCommand(strCmd, ref strArray);
		}
		public bool CreateMultipleTransactions(ref string[] strArray)
		{
			string strCmd = GetCommand("CreateMultipleTransactions");
			return ExecuteQBCommand(strCmd, ref strArray);
		}
		public bool CreateMultipleTransactionsAddMultiple(ref string[] strArray)
		{
			string strCmd = GetCommand("CreateMultipleTransactionsAddMultiple");
			return ExecuteQBCommand(strCmd, ref strArray);
		}
		public	bool OpenQBContactInfo(ref string[] strArray)
		{
			string strCmd = GetCommand("OpenQBContactInfo");
			return ExecuteQBCommand(strCmd,ref strArray);		
		}
		/// <summary>
		/// Takes no input from the caller, so it builds its own one-element array holding an empty
		/// string. That array meets ExecuteQBCommand's requirement of a non-null first element.
		/// </summary>
		public	bool OpenQBTutorial()
		{
			string strCmd = GetCommand("OpenQBTutorial");
			string[] strArray = new string[1];
			strArray[0] = "";

			return ExecuteQBCommand(strCmd,ref strArray);		
		}

		/// <summary>
		/// The success convention here is a native return of 0, the opposite of the preference
		/// getters, which treat 1 as true. Any exception is shown to the user in a message box and
		/// yields false.
		/// </summary>
		public	bool RunAddMultipleUI()
		{
			try
			{
				if (0 == QBONLI32.QBOLB_RunAddMultipleUI())
				{
					return true;
				}
			}
			catch(Exception e)
			{
				MessageBox.Show(e.ToString());
			}
			return false;
		}

		/// <summary>
		/// Like RunAddMultipleUI, success means the native call returned 0. An exception is shown
		/// in a message box and results in false.
		/// </summary>
		public	bool RunAliasMgmtUI()
		{
			try
			{
				if (0 == QBONLI32.QBOLB_RunAliasMgmtUI())
				{
					return true;
				}
			}
			catch(Exception e)
			{
				MessageBox.Show(e.ToString());
			}
			return false;
		}
		/// <summary>
		/// Sends "ReadQBRegisterTransactions" rather than the method's own name.
		/// </summary>
		public	bool GetQBRegisterTransactions(ref string[] strArray)
		{
			string strCmd = GetCommand("ReadQBRegisterTransactions");
			return ExecuteQBCommand(strCmd,ref strArray);
		}
		public	bool SetRHSGridRowActiveState(ref string[] strArray)
		{
			string strCmd = GetCommand("SetRHSGridRowActiveState");
			return ExecuteQBCommand(strCmd,ref strArray);
		}
		public	bool ShowOLBModePreference()
		{
			string strCmd = GetCommand("ShowOLBModePreference");
			string[] strArray = new string[1];
			strArray[0] = "";

			return ExecuteQBCommand(strCmd,ref strArray);
		}

		/// <summary>
		/// The attribute lets the catch below receive corrupted-state exceptions, such as access
		/// violations raised inside the native call. Without it the .NET Framework would not
		/// deliver them to managed catch blocks.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		public	static	bool ExecuteQBCommand(string strCmd, ref string[] strArray)
		{
			// The current cursor is saved so it can be put back after the native call. The wait
			// cursor is shown while the call runs.
			System.Windows.Forms.Cursor prevCursor = System.Windows.Forms.Cursor.Current;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			// A null first element only triggers a message box and does not stop the call.
			// strArray must hold at least one element, since index 0 is read here before the try
			// block.
			if(strArray[0] == null)
			{
				MessageBox.Show("You are passing null string in the array argument.\n use: strArray[0] = \"\";");
			}
			bool retVal = false;
            stXML XMLData = new stXML();
			try
			{
                XMLData.m_strData = strArray[0];
                // The size is the length in UTF-16 characters, cast to unsigned. For example, an
                // input of "" sends a size of 0.
                XMLData.m_nSize = (System.UInt32)XMLData.m_strData.Length;
				int nRetVal = QBONLI32.QBPelsaLin_ExecuteCmd(strCmd,ref XMLData);
				// The reply is copied back even when the call fails, so on failure strArray[0]
				// holds the native error text rather than the original input.
				strArray[0] = XMLData.m_strData;
				if(nRetVal == 0)
				{
					retVal = true;
					// On success the last error is overwritten with a placeholder, so GetLastError
					// does not return text left over from an earlier failure.
					m_strLastError = "Missing error description";
				}				
				else
					m_strLastError = strArray[0];
			}
			catch(Exception e)
			{
				// When an exception occurs, retVal stays false and m_strLastError keeps whatever
				// the previous call stored.
				MessageBox.Show(e.ToString());
				TraceMessage.Error("Error in ExecuteQBCommand: " + strCmd + "\nError details: " + e.StackTrace);
			}
			// The cursor is restored on both the success and exception paths, because the catch
			// swallows the exception.
			System.Windows.Forms.Cursor.Current = prevCursor;
			return retVal;
		}
		/// <summary>
		/// Reflects the most recent ExecuteQBCommand call made through any instance, because the
		/// field is static. It is null if no command has completed yet.
		/// </summary>
		public	string GetLastError()
		{
			return m_strLastError;
		}


      /// <summary>
      /// Exceptions from the native tracking call are shown in a message box, not rethrown, so the
      /// caller never learns that tracking failed.
      /// </summary>
      public void SendTrackingMsgInt16(short EventCode)
      {
         try
         {
            QBONLI32.QBOLBCenter_TrackEvents(EventCode);
         }
         catch (Exception e)
         {
            MessageBox.Show(e.ToString());
         }
         return ;
      }

      /// <summary>
      /// Like the Int16 variant, this catches any native failure and shows it in a message box.
      /// </summary>
      public void SendTrackingMsgString(string EventStringAndData)
      {
         try
         {
            QBONLI32.QBOLBCenter_TrackStringEvent(EventStringAndData);
         }
         catch(Exception e)
         {
            MessageBox.Show(e.ToString());
         }
      }

		/// <summary>
		/// Returns the same text it was given. The command name reaches the native layer unchanged.
		/// </summary>
		private string GetCommand(string strCmd)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(strCmd);
			return sb.ToString();
		}
		private string GetData()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("Test");
			return sb.ToString();
		}
		/// <summary>
		/// Static, so every instance and the static ExecuteQBCommand share one last-error slot.
		/// </summary>
		private static string m_strLastError;
        /// <summary>
        /// Starts from an empty string and returns it unchanged if the native call throws. Callers
        /// therefore see an empty GUID rather than an exception, and cannot tell a failure apart
        /// from a file that has no GUID.
        /// </summary>
        internal virtual string GetCompanyFileGuid()
        {
            string companyFileGuid = string.Empty;
            try
            {
                QBONLI32.GetCompanyFileGuid(ref companyFileGuid);
            }
            catch(Exception)
            {

            }
                                
            return companyFileGuid;
        }
    }
}
