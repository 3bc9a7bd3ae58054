/*
 * Holds one row of a send-forms list as display strings, with BusinessBase change notifications so
 * a WPF view can bind to it. Checking or unchecking the row through Data_Check does not just store
 * the value. It builds a QBSendFormCmdArgs, runs it through SendFormDataMgr.ExecuteQBSendFormCmd
 * and keeps the new state only if the returned _result is accepted. Data_CheckAll and the static
 * CopyAllFlag choose which command ID and copy flag are sent. The row's email messages are kept in
 * Msg, and the first message holds the running attachment file size.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using WpfQBMailEdit;
using ManagedCommon.BusienssObjects;
using System.Windows.Interop;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;
using ManagedCommon.CommonUtilities;
namespace WPFQBSendForms
{
    public class SendFormInfo : BusinessBase
    {
        private string _Type;
        private string _No;
        private string _Date;
        private string _Name;
        private string _Amount;
        private string _Email;
        private string _Method;
        /// <summary>
        /// This field is public, so writing it directly skips both the SendFormDataMgr command and
        /// the change notification.
        /// </summary>
        public bool _Ischecked;
        private bool _IscheckedAll;
        private int _Index;
        private bool _fileSizeExeedMsg = false;
        private string _QualifiedName;
        public ObservableCollection<EmailMessage> Msg { get; set; }
        /// <summary>
        /// Static, so a single value is shared by every row. It selects the copy flag sent with
        /// uncheck commands and check-all commands.
        /// </summary>
        public static bool CopyAllFlag = false;

        /// <summary>
        /// constructor
        /// </summary>
        public SendFormInfo()
        {
            _Type = string.Empty;
            _No = string.Empty;
            _Date = string.Empty;
            _Name = string.Empty;
            _Amount = string.Empty;
            _Method = string.Empty;
            _Ischecked = false;
            // Set through the property rather than the field, so it raises a Data_Email
            // notification. _IscheckedAll is left at its default of false, which sends Data_Check
            // down the single-row path.
            Data_Email = string.Empty;
            _Index = 0;
            Msg = new ObservableCollection<EmailMessage>();
            _fileSizeExeedMsg = false;
            _QualifiedName = string.Empty;
        }

        /// <summary>
        /// To get EmailMessageList
        /// </summary>
        /// <returns></returns>
        public List<EmailMessage> GetEmailMessageList()
        {
            // Returns a new list with Msg's current elements, so adding to or removing from the
            // result leaves Msg unchanged.
            List<EmailMessage> emailMsgList = new List<EmailMessage>(Msg);
            return emailMsgList;
        }

        // Sending file size calculate.
        private void OnEmailBrowseClick(object sender, WPFMailCmdArgs e)
        {
            // Adds the browsed file's size to the first message only, so totals build up there.
            // ElementAt(0) throws if Msg is empty, so a message must be added with AddMgs first.
            Msg.ElementAt(0).FileSize = Msg.ElementAt(0).FileSize + e.FileSize;
        }

        /// <summary>
        /// To Set and Get a CheckBox value is True or False
        /// </summary>
        public bool Active
        {
            get
            {
                return _Ischecked;
            }
            set
            {
                // Writes the same field as Data_Check but sends no command to SendFormDataMgr, and
                // it notifies "Active" rather than "Data_Check".
                _Ischecked = value;
                NotifyPropertyChanged(new string[] { "Active" });
            }
        }

        /// <summary>
        /// To Set and Get Index
        /// </summary>
        public Int32 Data_Index
        {
            get { return this._Index; }
            set
            {
                this._Index = value;
                NotifyPropertyChanged(new string[] { "Data_Index" });
            }
        }

        /// <summary>
        /// To Set and Get File Size Exceed Message.
        /// </summary>
        public bool FileSizeExeedMsg
        {
            get { return this._fileSizeExeedMsg; }
            set
            {
                this._fileSizeExeedMsg = value;
                NotifyPropertyChanged(new string[] { "FileSizeExeedMsg" });
            }
        }


        /// <summary>
        /// To Set and Get Type
        /// </summary>
        public string Data_Type
        {
            get { return this._Type; }
            set
            {
                this._Type = value;
                NotifyPropertyChanged(new string[] { "Data_Type" });
            }
        }

        /// <summary>
        /// To Set and Get Check All
        /// </summary>
        public bool Data_CheckAll
        {
            get { return this._IscheckedAll; }
            set
            {
                // Raises no notification. Its value only decides which branch Data_Check takes.
                this._IscheckedAll = value;
            }
        }

        /// <summary>
        /// To Set and Get Check
        /// </summary>
        public bool Data_Check
        {
            get { return this._Ischecked; }
            set
            {
                // Single-row path: it runs only when the value actually changes and check-all mode
                // is off. Setting the current value again does nothing.
                if (_Ischecked != value && Data_CheckAll != true)
                {
                    int nID = 0;
                    QBSendFormCmdArgs objArgs;

                    if (value)
                    {
                        // Check uses command ID 1 and the constructor's default copy flag of 1.
                        nID = 1;
                        objArgs = new QBSendFormCmdArgs(Data_Index, nID);
                    }
                    else
                    {
                        // Uncheck uses command ID 2. Its copy flag follows CopyAllFlag: 1 when it
                        // is set, 0 when it is not.
                        nID = 2;
                        if (CopyAllFlag)
                            objArgs = new QBSendFormCmdArgs(Data_Index, nID, 1);
                        else
                            objArgs = new QBSendFormCmdArgs(Data_Index, nID, 0);
                    }

                    // The sender is null, and the handler is expected to fill objArgs._result.
                    SendFormDataMgr.ExecuteQBSendFormCmd(null, objArgs);

                    // Any non-negative result accepts the change. For example, 0 or 1 stores the
                    // value and notifies, while -1 keeps the old state and raises no notification.
                    if (objArgs._result >= 0)
                    {
                        _Ischecked = value;
                        NotifyPropertyChanged(new string[] { "Data_Check" });
                    }
                }
                else if (Data_CheckAll == true)
                {
                    if (value)
                    {
                        // Check-all sends command ID 13, with the copy flag taken from CopyAllFlag
                        // just as in the uncheck case.
                        if (CopyAllFlag)
                        {
                            var objArgs = new QBSendFormCmdArgs(Data_Index, 13, 1);
                            SendFormDataMgr.ExecuteQBSendFormCmd(null, objArgs);
                            // Unlike the single-row path, only a result of exactly 1 accepts the
                            // change. A result of 0 leaves the row unchecked.
                            if (objArgs._result == 1)
                            {
                                _Ischecked = value;
                                NotifyPropertyChanged(new string[] { "Data_Check" });
                            }
                        }
                        else
                        {
                            var objArgs = new QBSendFormCmdArgs(Data_Index, 13, 0);
                            SendFormDataMgr.ExecuteQBSendFormCmd(null, objArgs);
                            if (objArgs._result == 1)
                            {
                                _Ischecked = value;
                                NotifyPropertyChanged(new string[] { "Data_Check" });
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// To Set and Get No
        /// </summary>
        public string Data_No
        {
            get { return this._No; }
            set
            {
                this._No = value;
                NotifyPropertyChanged(new string[] { "Data_No" });
            }
        }

        /// <summary>
        /// To Set and Get Date
        /// </summary>
        public string Data_Date
        {
            get { return this._Date; }
            set
            {
                this._Date = value;
                NotifyPropertyChanged(new string[] { "Data_Date" });
            }
        }

        /// <summary>
        /// To Set and Get Name
        /// </summary>
        public string Data_Name
        {
            get { return this._Name; }
            set
            {
                this._Name = value;
                NotifyPropertyChanged(new string[] { "Data_Name" });
            }
        }

        /// <summary>
        /// To Set and Get Qualified Name .
        /// </summary>
        public string Data_QualifiedName
        {
            get { return this._QualifiedName; }
            set
            {
                // Unlike the other Data_ string setters, this one raises no change notification.
                this._QualifiedName = value;
            }
        }

        /// <summary>
        /// To Set and Get Amount
        /// </summary>
        public string Data_Amount
        {
            get { return this._Amount; }
            set
            {
                this._Amount = value;
                NotifyPropertyChanged(new string[] { "Data_Amount" });
            }
        }

        /// <summary>
        /// To Set and Get Email
        /// </summary>
        public string Data_Email
        {
            get { return this._Email; }
            set
            {
                this._Email = value;
                NotifyPropertyChanged(new string[] { "Data_Email" });
            }
        }

        /// <summary>
        /// To Set and Get Method
        /// </summary>
        public string Data_Method
        {
            get { return this._Method; }
            set
            {
                this._Method = value;
                NotifyPropertyChanged(new string[] { "Data_Method" });
            }
        }

        /// <summary>
        /// To Add the Message
        /// </summary>
        /// <param name="obj"></param>
        public void AddMgs(EmailMessage obj)
        {
            // Appends to the end of Msg, so the first message added is the one whose FileSize
            // OnEmailBrowseClick updates.
            Msg.Add(obj);
        }
    }
}
