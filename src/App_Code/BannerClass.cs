using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Web;

using GardeTro.Log;
using GardeTro.DAL;
using GardeTro.Common;

namespace GardeTro.Banners
{
	 /// <summary>
	 /// One banner record. The same type also serves as a holder whose BannerList collects the rows
	 /// returned by ReturnList.
	 /// </summary>
	 [Serializable]
	 public class Banner
	 {
		 #region -- PRIVATE FIELDS --
		  #region INTERNAL
		  private int? mintBannerId = null;
		  private int? mintAreaId = null;
		  private int? mintActionUserId = null;
		  private string mstrImageUrl = string.Empty;
		  private string mstrColor = string.Empty;
		  private char mcharColor;
		  private byte[] mbyteImageData = null;
		  private IList<Banner> mBanners = new List<Banner>();
		  private Actioneer mActioneer;
		  #endregion
		  #region EXTERNAL
		  private Response mResponse;
		  private DataTable mdtblResponse;
		  private string mstrResponseMessage = string.Empty;
		  #endregion
		 #endregion

		#region GET/SET PROPERTIES

		 public int? ActionUserId
		 {
			 get { return mintActionUserId; }
			 set { mintActionUserId = value; }
		 }// end -- ActionUserId
		 

		 public int? Id
		 {
			 get { return mintBannerId; }
			 set { mintBannerId = value; }
		 }// end -- ID

		 public int? AreaId
		 {
			 get { return mintAreaId; }
			 set { mintAreaId = value; }
		 }// end -- AreaId

		 public string BannerImageUrl
		 {
			 get { return mstrImageUrl; }
			 set { mstrImageUrl = value; }
		 }

		 public byte[] ImageData
		 {
			get { return mbyteImageData; }
			 set { mbyteImageData = value; }
		 }

		 public Actioneer Actioneer
		 {
			 get { return mActioneer; }
			 set { mActioneer = value; }
		 }// end - Actioneer

		 public IList<Banner> BannerList
		 {
			get { return mBanners; }
			 set { mBanners = value; }
		 }
		#endregion

		 #region -- PUBLIC METHODS --

		 #region READ METHODS
		 /*****************************************************************************
		    Reads a Banner Image from the DB and returns the values for this instance of Banner.
		 */
		 public Response Read(int intBannerId, int intActionUserId)
		 {
			 // Id and ActionUserId are set before the query, so the catch block's (int) cast of
			 // ActionUserId always has a value. When no row comes back, the method returns
			 // Failure. Id then holds the requested value and the other fields are left as they
			 // were.
			 DalGardeTro oDB = new DalGardeTro();
			 this.Id = intBannerId;
			 this.ActionUserId = intActionUserId;
			 try //to read from the database
			 {
				 mdtblResponse = oDB.BannersRead(intBannerId, intActionUserId);
				 if(mdtblResponse.Rows.Count == 0)
					 return Response.Failure;
               
               // Only the first row is used. A DBNull column leaves its field untouched, so
               // BannerImageUrl stays an empty string and ImageData stays null unless the row
               // supplies them.
               if(mdtblResponse.Rows[0]["ID"] != DBNull.Value)
                     this.Id = (int)mdtblResponse.Rows[0]["ID"];
               if(mdtblResponse.Rows[0]["IDArea"] != DBNull.Value)
                     this.AreaId = (int)mdtblResponse.Rows[0]["IDArea"];
               if(mdtblResponse.Rows[0]["ImageUrl"] != DBNull.Value)
                     this.BannerImageUrl = (string)mdtblResponse.Rows[0]["ImageUrl"];
               if(mdtblResponse.Rows[0]["ImageData"] != DBNull.Value)
                     this.ImageData = (byte[])mdtblResponse.Rows[0]["ImageData"];
               
				 return Response.Success;

			 }// end -- try
			 catch(Exception ex)//any other exception
			 {
				 LogItem li = new LogItem();
				 li.Create("Error: Banner.Read(string, int). " + ex.Message, (int)this.ActionUserId, LogType.Errors);
				 li = null;
				 return Response.Failure;
			 }
			 finally//to clean-up
			 {
				 oDB = null;
			 }// end -- Cleanup

		 }// end -- Read(BannerID)
		 
		 
		 /*****************************************************************************
		    Reads a Banner Image from the DB and returns the values for AreaId Banner.
		 */
		 public Response ReadAreaBanner(int intAreaId, int intActionUserId)
		 {
			 // Looks a banner up by area rather than by id. AreaId is set first for the same
			 // reason as in Read, and the row's IDArea then overwrites it. ImageData is not read
			 // here, so it keeps whatever value the instance already had.
			 DalGardeTro oDB = new DalGardeTro();
			 this.AreaId = intAreaId;
			 this.ActionUserId = intActionUserId;
			 try //to read from the database
			 {
				 mdtblResponse = oDB.BannersAreaRead(intAreaId, intActionUserId);
				 if(mdtblResponse.Rows.Count == 0)
					 return Response.Failure;
               
               if(mdtblResponse.Rows[0]["ID"] != DBNull.Value)
                     this.Id = (int)mdtblResponse.Rows[0]["ID"];
               if(mdtblResponse.Rows[0]["IDArea"] != DBNull.Value)
                     this.AreaId = (int)mdtblResponse.Rows[0]["IDArea"];
               if(mdtblResponse.Rows[0]["ImageUrl"] != DBNull.Value)
                     this.BannerImageUrl = (string)mdtblResponse.Rows[0]["ImageUrl"];
				 return Response.Success;

			 }// end -- try
			 catch(Exception ex)//any other exception
			 {
				 LogItem li = new LogItem();
				 li.Create("Error: Banner.Read(string, int). " + ex.Message, (int)this.ActionUserId, LogType.Errors);
				 li = null;
				 return Response.Failure;
			 }
			 finally//to clean-up
			 {
				 oDB = null;
			 }// end -- Cleanup

		 }// end -- ReadAreaBanner(AreaID)
		 
		 #endregion

		 #region RETURN LIST METHODS
		 /*****************************************************************************
		    Returns a complete list of banners from the database.
		 */
		 public static IList<Banner> ReturnList(int intActionUserId)
		 {
			 // Static, so a fresh Banner acts only as the list holder. An empty table yields an
			 // empty list, never null. Each row becomes its own Banner, and DBNull columns keep
			 // that item's defaults.
			 DalGardeTro oDB = new DalGardeTro();
			 DataTable dtblResult = new DataTable();
			 Banner oBanner = new Banner();
			 oBanner.ActionUserId = intActionUserId;

			 try //to return list
			 {
				 dtblResult = oDB.BannersReturnList(intActionUserId);
				 if(dtblResult.Rows.Count == 0)
					return oBanner.BannerList;

				 foreach(DataRow drwItem in dtblResult.Rows)
				 {
					 Banner oBannerItem = new Banner();
               
               if(drwItem["ID"] != DBNull.Value)
                     oBannerItem.Id = (int)drwItem["ID"];
               if(drwItem["IDArea"] != DBNull.Value)
                     oBannerItem.AreaId = (int)drwItem["IDArea"];
               if(drwItem["ImageUrl"] != DBNull.Value)
                     oBannerItem.BannerImageUrl = (string)drwItem["ImageUrl"];
               if(drwItem["ImageData"] != DBNull.Value)
                     oBannerItem.ImageData = (byte[])drwItem["ImageData"];

					 oBanner.BannerList.Add(oBannerItem);

				 }// end -- foreach
				 return oBanner.BannerList;
				 
			 } // end --try
			 catch(Exception ex)
			 {
				 // Record the error in the system error log.
				 LogItem li = new LogItem();
				 li.Create("Error: Banner.ReturnList(int). " + ex.Message, (int)oBanner.ActionUserId, LogType.Errors);
				 li = null;
				 // The original exception goes only to the log. Callers receive this fixed message
				 // with no inner exception.
				 throw new System.ApplicationException("Error Returning Banner List.");
			 }
			 finally
			 {
				 oDB = null;
			 }

		 }// end -- ReturnList()		 
		 #endregion

		 #region DELETE METHODS
		 /*****************************************************************************
		    Deletes a Banner Image from the DB and returns the Response object.
		 */
		 public Response Delete(int intBannerId, int intActionUserID)
		 {
			 // The data layer's Response is returned as is. Any exception becomes Failure, and its
			 // message is appended to the accumulated response text.
			 DalGardeTro oDB = new DalGardeTro();
			 try //to delete the data
			 {
				 return oDB.BannerDelete(intBannerId, intActionUserID);
			 }
			 catch(Exception ex)//to catch how Delete method failed
			 {
				 LogItem li = new LogItem();
				 li.Create("Error: Banner.Delete(int, int). " + ex.Message, intActionUserID, LogType.Errors);
				 li = null;
				 mstrResponseMessage += ex.Message;
				 return Response.Failure;
			 }
			 finally
			 {
				 oDB = null;
			 }
		 }// end -- Delete
		 
		 /*****************************************************************************
		    Deletes a Service Banner Image from the DB and returns the Response object.
		 */
		 public Response ServiceBannerDelete(int intBannerId, int intServiceId, int intActionUserID)
		 {
			 DalGardeTro oDB = new DalGardeTro();
			 try //to delete the data
			 {
				 return oDB.ServiceBannerDelete(intBannerId, intServiceId, intActionUserID);
			 }
			 catch(Exception ex)//to catch how Delete method failed
			 {
				 LogItem li = new LogItem();
				 li.Create("Error: Banner.Delete(int, int). " + ex.Message, intActionUserID, LogType.Errors);
				 li = null;
				 mstrResponseMessage += ex.Message;
				 return Response.Failure;
			 }
			 finally
			 {
				 oDB = null;
			 }
		 }// end -- ServiceBannerDelete
		#endregion

		 #region -- CREATE METHODS --

		 /*****************************************************************************
		 Creates a New Banner Image to the DB and returns the Response object.
          */
		 public Response Create(Banner bannerItem)
		 {
				// Uploads the Banner passed in, not this instance. Only an explicit Failure from
				// the upload counts as failure; any other Response falls through to Success. The
				// log entry carries no user id.
				DalGardeTro oDB = new DalGardeTro();
				try //to create
				{
               mResponse = oDB.BannerDataUpload(bannerItem);
					 if(mResponse == Response.Failure)
					 {
						mstrResponseMessage += "GardeTro.BannerCreate(string, int) Failed. ";
						return Response.Failure;
					 }// end -- mResponse
				}// end -- Try

				catch(Exception ex)//to catch how Create method failed
				{
				 LogItem li = new LogItem();
				 li.Create("Error: Banner.Create(Banner). " + ex.Message, LogType.Errors);
				 li = null;
				 mstrResponseMessage += ex.Message;
				 return Response.Failure;
				}
				finally
				{
				 oDB = null;
				}
               return Response.Success;
		 }// end -- Create(Banner)
		#endregion 
		 
		#endregion
   }//end -- Banner
}
