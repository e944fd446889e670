/*
 * Produces a salted SHA-1 digest of a string as hex text, and logs any failure through LogItem
 * with the Errors type.
 */
using GardeTro.Common;
using GardeTro.Log;

namespace GardeTro.Security
{
    public class Hasher : IAction
    {
        #region Declarations
        private string mstrResponseMessage = "";

        private int? mintActionUserId = null;
        #endregion

        #region Properties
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
        public string Hash(string strValue, string strSalt, int intActionUserId)
        {
            System.Security.Cryptography.SHA1Managed Sha1 = new System.Security.Cryptography.SHA1Managed();
            System.Text.UTF8Encoding UTF8 = new System.Text.UTF8Encoding();

            try
            {
                ActionUserId = intActionUserId;
                // The salt is appended after the value before UTF-8 encoding. The concatenation
                // treats a null value or a null salt as empty.
                byte[] result = Sha1.ComputeHash(UTF8.GetBytes(strValue + strSalt));
                
                // The twenty digest bytes become uppercase hex pairs joined by hyphens, 59
                // characters in all.
                return System.BitConverter.ToString(result);
            }
            catch(System.Exception Error)
            {
                LogItem logItem = new LogItem();
                logItem.Create("Error: Hasher.Hash. " + Error.Message, (int)ActionUserId, LogType.Errors);
                logItem = null;
                
                // Unlike LogItem, this replaces the previous message rather than appending to it;
                // callers detect failure by the empty return.
                mstrResponseMessage = Error.Message;
                return "";
            }
        }
        #endregion
    }
}
