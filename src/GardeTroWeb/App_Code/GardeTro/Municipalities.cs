/*
 * Loads municipality records, each an id and a name, through the data layer. Read fills the
 * current instance from the first returned row and reports the outcome as a Response, logging any
 * error. ReturnList builds a separate object for every row, logs any error and then throws.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace GardeTro.Common
{
    [Serializable]
    public class Municipalities
    {
        /// <summary>
        /// Null until Read or ReturnList assigns it.
        /// </summary>
        private int? _id;
        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private int? _actionUserId;
        public int? ActionUserId
        {
            get { return _actionUserId; }
            set { _actionUserId = value; }
        }

        public Response Read(int intMunicipalityId, int intActionUserId)
        {
            GardeTro.DAL.DalGardeTro dalGardeTro = new GardeTro.DAL.DalGardeTro();

            // Both are set before the query, so ActionUserId is available for the log cast in the
            // catch block, and Id keeps the requested value if no row is found.
            Id = intMunicipalityId;
            ActionUserId = intActionUserId;

            try
            {
                DataTable dtMunicipalities = dalGardeTro.MunicipalitiesRead(intMunicipalityId, intActionUserId);
                // With no matching row the result is Failure, and Name is left as it was.
                if (dtMunicipalities.Rows.Count == 0)
                {
                    return Response.Failure;
                }
                // Only the first row is used, even if the query returns several.
                Id = Convert.ToInt32(dtMunicipalities.Rows[0]["Id"]);
                // A DBNull name makes this cast throw, which the handler turns into Failure.
                Name = (string)dtMunicipalities.Rows[0]["Name"];
                return Response.Success;
            }
            catch (Exception ex)
            {
                GardeTro.Log.LogItem logWrite = new GardeTro.Log.LogItem();
                logWrite.Create("Error: Municipalities.Read(string, int). " + ex.Message, (int)ActionUserId, GardeTro.Log.LogType.Errors);
                logWrite = null;
                return Response.Failure;
            }
            finally
            {
                dalGardeTro = null;
            }
        }

        public static IList<Municipalities> ReturnList(int intActionUserId)
        {
            GardeTro.DAL.DalGardeTro dalGardeTro = new GardeTro.DAL.DalGardeTro();
            DataTable dtMunicipalities;
            List<Municipalities> lstMunicipalities = new List<Municipalities>();
            Municipalities objMunicipalities = new Municipalities();

            try
            {
                dtMunicipalities = dalGardeTro.MunicipalitiesReturnList(intActionUserId);
                if (dtMunicipalities.Rows.Count == 0)
                {
                    // An empty result gives an empty list, never null.
                    return lstMunicipalities;
                }
                foreach (DataRow dr in dtMunicipalities.Rows)
                {
                    // A fresh object for each row keeps list entries from sharing one instance.
                    objMunicipalities = new Municipalities();
                    objMunicipalities.Id = Convert.ToInt32(dr["Id"]);
                    objMunicipalities.Name = (string)dr["Name"];
                    
                    lstMunicipalities.Add(objMunicipalities);
                }
                return lstMunicipalities;
            }
            catch (Exception ex)
            {
                GardeTro.Log.LogItem logWrite = new GardeTro.Log.LogItem();
                logWrite.Create("Error: Municipalities.ReturnList(int). " + ex.Message, intActionUserId, GardeTro.Log.LogType.Errors);
                logWrite = null;
                // The underlying exception text goes only to the log; callers see this generic
                // message.
                throw new ApplicationException("Error Returning Municipality List.");
            }
            finally
            {
                dalGardeTro = null;
            }
        }
    }
}
