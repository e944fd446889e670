/*
 * Records log entries made of a message, an acting user, a LogType and a timestamp. It either
 * passes them to DalSecurity.CreateLog or builds an INSERT statement for tblLogs that the caller
 * runs. Each call overwrites the instance's message, type and user fields, so the read-only
 * properties show the last call. Caught exceptions are not rethrown: their text is appended to
 * ResponseMessage and the call returns Response.Failure or an empty string.
 */
using System;

using GardeTro.Common;

namespace GardeTro.Log
{
    public class LogItem : IAction
    {
        #region Declarations
        private string mstrMessage;
        private DateTime mdteDateTime;
        private LogType mLogType;
        private int? mintActionUserId;

        /// <summary>
        /// Starts empty and only grows, because each caught exception appends its text. Several
        /// failures on one instance therefore pile up in this one string.
        /// </summary>
        private string mstrResponseMessage = "";
        #endregion

        #region Properties
        public string Message
        {
            get { return mstrMessage; }
        }

        public DateTime DateTime
        {
            get { return mdteDateTime; }
        }

        public LogType LogType
        {
            get { return mLogType; }
        }

        public int? ActionUserId
        {
            get { return mintActionUserId; }
            set { mintActionUserId = value; }
        }

        public string ResponseMessage
        {
            get { return mstrResponseMessage; }
        }
        #endregion

        #region Methods
        public Response Create(string strMessage, int intActionUserID, LogType LogType)
        {
            GardeTro.DAL.DalSecurity dalSecurity = new GardeTro.DAL.DalSecurity();
            try
            {
                mstrMessage = strMessage;
                ActionUserId = intActionUserID;
                mLogType = LogType;
                // Local time, taken just before the DAL call; only the two Create overloads set
                // this field.
                mdteDateTime = DateTime.Now;

                return dalSecurity.CreateLog(mstrMessage, (int)ActionUserId, mLogType);
            }
            catch (Exception ex)
            {
                mstrResponseMessage += ex.Message;
                return Response.Failure;
            }
            finally
            {
                dalSecurity = null;
            }
        }

        public string SqlCreate(string strMessage, int intActionUserID, LogType LogType)
        {
            string strInsert = string.Empty;

            try
            {
                mstrMessage = strMessage;
                ActionUserId = intActionUserID;
                mLogType = LogType;

                strInsert = "INSERT INTO tblLogs (fldMessage, fldActionUserId, fldDateTime, fldType) ";
                // Single quotes in the message are doubled, so "it's" becomes 'it''s' inside the
                // literal, and a null message becomes ''. The time uses the sortable "s" pattern
                // yyyy-MM-ddTHH:mm:ss, and the type is written as its number, for example Errors
                // as 3.
                strInsert += "VALUES ('" + (mstrMessage ?? "").Replace("'", "''") + "', " + ActionUserId + ", '" + DateTime.Now.ToString("s") + "', " + Convert.ToInt32(mLogType) + ")";
                
                return strInsert;
            }
            catch (Exception ex)
            {
                mstrResponseMessage += ex.Message;
                return "";
            }
        }

        /// <summary>
        /// Leaves ActionUserId untouched, so a user id set by an earlier call on this instance
        /// stays visible.
        /// </summary>
        public Response Create(string strMessage, LogType LogType)
        {
            GardeTro.DAL.DalSecurity dalSecurity = new GardeTro.DAL.DalSecurity();
            try
            {
                mstrMessage = strMessage;
                mLogType = LogType;
                mdteDateTime = DateTime.Now;

                return dalSecurity.CreateLog(mstrMessage, mLogType);
            }
            catch (Exception ex)
            {
                mstrResponseMessage += ex.Message;
                return Response.Failure;
            }
            finally
            {
                dalSecurity = null;
            }
        }
        #endregion
    }
}
