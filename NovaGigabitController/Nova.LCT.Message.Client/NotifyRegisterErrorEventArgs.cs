/*
 * Event data for registration-error notifications, holding one error text that the constructor
 * sets and the property can later replace.
 */
using System;

namespace  Nova.LCT.Message.Client
{
    public class NotifyRegisterErrorEventArgs:EventArgs
    {
        private string _errInfo= "";
        public string ErrInfo
        {
            get { return _errInfo; }
            set { _errInfo = value; }
        }
        public NotifyRegisterErrorEventArgs(string errInfo)
        {
            _errInfo = errInfo;
        }
    }
}
