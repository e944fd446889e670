/*
 * Maps photo records, each tied to a BoatId stored in the IDProperty column, between Photo objects
 * and the DalGardeTro data layer. Read fills the current instance from the first returned row. The
 * two list methods build a new Photo for each row and collect them in a temporary Photo's
 * PhotoList. Create and Update call Validate first, which checks the required properties according
 * to the Actioneer value, and only then call the data layer. Create, Update, Read and Delete
 * report problems as Response values and append text to a private message string, while the list
 * methods log the error and throw ApplicationException.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.ComponentModel;

using GardeTro.Log;
using GardeTro.DAL;
using GardeTro.Common;

namespace GardeTro.Classifieds
{
	 [Serializable]
	 public class Photo
	 {
		 #region -- PRIVATE FIELDS --
		  #region INTERNAL
		  private int? mintPhotoId = null;
		  private int? mintBoatId = null;
		  private int? mintActionUserId = null;
		  /// <summary>
		  /// These strings start empty rather than null, so the null checks in Validate on
		  /// PhotoImageUrl and PhotoAlternateText pass unless a caller explicitly assigns null.
		  /// </summary>
		  private string mstrImageUrl = string.Empty;
		  private string mstrAlternateText = string.Empty;
		  private byte[] mbyteImageData = null;
		  private Actioneer mActioneer;
		  /// <summary>
		  /// Serves as a holder in the list methods, which create a temporary Photo and add rows to
		  /// its PhotoList, so each call returns a new list.
		  /// </summary>
		  private IList<Photo> mPhotos = new List<Photo>();
		  #endregion
		  #region EXTERNAL
		  private Response mResponse;
		  /// <summary>
		  /// Holds the last table returned by Read.
		  /// </summary>
		  private DataTable mdtblResponse;
		  /// <summary>
		  /// Collects failure text from Create, Update, Delete and Validate; nothing here clears
		  /// it, so on one instance the messages keep adding up across calls.
		  /// </summary>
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
			 get { return mintPhotoId; }
			 set { mintPhotoId = value; }
		 }// end -- ID

		public int? BoatId
		 {
			 get { return mintBoatId; }
			 set { mintBoatId = value; }
		 }// end -- BoatId

		 public string PhotoImageUrl
		 {
			 get { return mstrImageUrl; }
			 set { mstrImageUrl = value; }
		 }

		 public string PhotoAlternateText{
			 get { return mstrAlternateText; }
			 set { mstrAlternateText = value; }
		 }
		 
		 public byte[] PhotoImageData
		 {
			get { return mbyteImageData; }
			 set { mbyteImageData = value; }
		 }

		 public Actioneer Actioneer
		 {
			 get { return mActioneer; }
			 set { mActioneer = value; }
		 }// end

		 public IList<Photo> PhotoList
		 {
			get { return mPhotos; }
			 set { mPhotos = value; }
		 }
		#endregion

		 #region -- PUBLIC METHODS --

		 #region READ METHODS
		 /*****************************************************************************
		    Reads a Photo from the DB and returns the values for this instance of Photo.
		 */
		 public Response Read(int intPhotoId, int intActionUserId)
		 {
			 DalGardeTro oDB = new DalGardeTro();
			 // Id and ActionUserId are set before the query so that the catch block can log with
			 // ActionUserId, and Id keeps the requested value if the row's ID is null.
			 this.Id = intPhotoId;
			 this.ActionUserId = intActionUserId;
			 try //to read from the database
			 {
				 mdtblResponse = oDB.PhotosRead(intPhotoId, intActionUserId);
				 // An empty result is returned as Failure without logging, and the other fields of
				 // this instance stay as they were.
				 if(mdtblResponse.Rows.Count == 0)
					 return Response.Failure;
               
               // Only the first row is used. Each column is copied only when it is not DBNull, so
               // a null column leaves the existing field value in place. The casts expect ID and
               // IDProperty to be int, the text columns string and ImageData a byte array; any
               // other type throws InvalidCastException, which the catch below turns into Failure.
               if(mdtblResponse.Rows[0]["ID"] != DBNull.Value)
                     this.Id = (int)mdtblResponse.Rows[0]["ID"];
               if(mdtblResponse.Rows[0]["IDProperty"] != DBNull.Value)
                     this.BoatId = (int)mdtblResponse.Rows[0]["IDProperty"];
               if(mdtblResponse.Rows[0]["ImageUrl"] != DBNull.Value)
                     this.PhotoImageUrl = (string)mdtblResponse.Rows[0]["ImageUrl"];
               if(mdtblResponse.Rows[0]["AlternateText"] != DBNull.Value)
                     this.PhotoAlternateText = (string)mdtblResponse.Rows[0]["AlternateText"];
               if(mdtblResponse.Rows[0]["ImageData"] != DBNull.Value)
                     this.PhotoImageData = (byte[])mdtblResponse.Rows[0]["ImageData"];
               
				 return Response.Success;

			 }// end -- try
			 catch(Exception ex)//any other exception
			 {
				 LogItem li = new LogItem();
				 // The cast cannot fail here, because ActionUserId was set from the int parameter
				 // before the try.
				 li.Create("Error: Photo.Read(string, int). " + ex.Message, (int)this.ActionUserId, LogType.Errors);
				 li = null;
				 return Response.Failure;
			 }
			 finally//to clean-up
			 {
				 oDB = null;
			 }// end -- Cleanup

		 }// end -- Read(PhotoID)
		 #endregion

		 #region RETURN LIST METHODS
		 /*****************************************************************************
		    Returns a complete list of photos from the database.
		 */
		 public IList<Photo> ReturnList(int intActionUserId)
		 {
			 DalGardeTro oDB = new DalGardeTro();
			 DataTable dtblResult = new DataTable();
			 // The results are gathered in a separate Photo rather than this instance, so
			 // this.PhotoList is untouched and each call returns a fresh list.
			 Photo oPhotos = new Photo();
			 oPhotos.ActionUserId = intActionUserId;

			 try //to return list
			 {
				 dtblResult = oDB.PhotosReturnList(intActionUserId);
				 // No rows gives an empty list rather than an exception, unlike
				 // ClassifiedReturnList.
				 if(dtblResult.Rows.Count == 0)
					return oPhotos.PhotoList;

				 foreach(DataRow drwItem in dtblResult.Rows)
				 {
					 Photo oPhoto = new Photo();
               
               if(drwItem["ID"] != DBNull.Value)
                     oPhoto.Id = (int)drwItem["ID"];
               if(drwItem["IDProperty"] != DBNull.Value)
                     oPhoto.BoatId = (int)drwItem["IDProperty"];
               if(drwItem["ImageUrl"] != DBNull.Value)
                     oPhoto.PhotoImageUrl = (string)drwItem["ImageUrl"];
               if(drwItem["AlternateText"] != DBNull.Value)
                     oPhoto.PhotoAlternateText = (string)drwItem["AlternateText"];
               if(drwItem["ImageData"] != DBNull.Value)
                     oPhoto.PhotoImageData = (byte[])drwItem["ImageData"];

					 oPhotos.PhotoList.Add(oPhoto);

				 }// end -- foreach
				 return oPhotos.PhotoList;

			 } // end --try
			 catch(Exception ex)
			 {
				 // Record the error in the system error log.
				 LogItem li = new LogItem();
				 // The caught exception's message goes only to the log; callers receive an
				 // ApplicationException with a fixed message and no inner exception.
				 li.Create("Error: Photo.ReturnList(int). " + ex.Message, (int)oPhotos.ActionUserId, LogType.Errors);
				 li = null;
				 throw new System.ApplicationException("Error Returning Photo List.");
			 }
			 finally
			 {
				 oDB = null;
			 }

		 }// end -- ReturnList()

       /// <summary>
       /// Returns the photos for one BoatID through ClassifiedPhotosReturnList, mapping columns the
       /// same way as ReturnList.
       /// </summary>
       public IList<Photo> ClassifiedReturnList(int intActionUserId, int intBoatID)
       {
          DalGardeTro oDB = new DalGardeTro();
          DataTable dtblResult = new DataTable();
          Photo oPhotos = new Photo();
          oPhotos.ActionUserId = intActionUserId;

          try //to return list
          {
             dtblResult = oDB.ClassifiedPhotosReturnList(intActionUserId,intBoatID);
             // Here an empty result throws, and the catch below logs it and rethrows it as
             // ApplicationException, so a boat with no photos gives an exception instead of an
             // empty list.
             if (dtblResult.Rows.Count == 0)
                throw new System.ApplicationException();

             foreach (DataRow drwItem in dtblResult.Rows)
             {
                Photo oPhoto = new Photo();

                if (drwItem["ID"] != DBNull.Value)
                   oPhoto.Id = (int)drwItem["ID"];
                if (drwItem["IDProperty"] != DBNull.Value)
                   oPhoto.BoatId = (int)drwItem["IDProperty"];
                if (drwItem["ImageUrl"] != DBNull.Value)
                   oPhoto.PhotoImageUrl = (string)drwItem["ImageUrl"];
                if (drwItem["AlternateText"] != DBNull.Value)
                   oPhoto.PhotoAlternateText = (string)drwItem["AlternateText"];
                if (drwItem["ImageData"] != DBNull.Value)
                   oPhoto.PhotoImageData = (byte[])drwItem["ImageData"];

                oPhotos.PhotoList.Add(oPhoto);

             }// end -- foreach
             return oPhotos.PhotoList;

          } // end --try
          catch (Exception ex)
          {
             // Record the error in the system error log.
             LogItem li = new LogItem();
             // The log text names ReturnList(int), so log entries from this method read the same
             // as those from ReturnList.
             li.Create("Error: Photo.ReturnList(int). " + ex.Message, (int)oPhotos.ActionUserId, LogType.Errors);
             li = null;
             throw new System.ApplicationException("Error Returning Photo List.");
          }
          finally
          {
             oDB = null;
          }

       }// end -- ClassifiedReturnList()
       #endregion

       #region DELETE METHODS
		 /*****************************************************************************
		    Deletes a Photo from the DB and returns the Response object.
		 */
		 public Response Delete(int intPhotoId, int intActionUserID)
		 {
			 DalGardeTro oDB = new DalGardeTro();
			 try //to delete the data
			 {
				 // The data layer's Response is returned unchanged; only an exception is turned
				 // into Failure, logged under the caller's user id.
				 return oDB.PhotosDelete(intPhotoId, intActionUserID);
			 }
			 catch(Exception ex)//to catch how Delete method failed
			 {
				 LogItem li = new LogItem();
				 li.Create("Error: Photo.Delete(int, int). " + ex.Message, intActionUserID, LogType.Errors);
				 li = null;
				 mstrResponseMessage += ex.Message;
				 return Response.Failure;
			 }
			 finally
			 {
				 oDB = null;
			 }
		 }// end -- Delete(int, int)
       #endregion

		 #region -- CREATE AND UPDATE METHODS --

		 /*****************************************************************************
		 Creates a New Photo to the DB and returns the Response object.
          */
		 public Response Create()
		 {
			DalGardeTro oDB = new DalGardeTro();

			// Validate must succeed first; otherwise no database call is made and InsufficientData
			// is returned instead of Failure.
			if(Validate(Validations.Create) == Response.Success)
			{
				try //to create
				{
					// The Service and Application branches make the same PhotosCreate call. With
					// the base Validate, any other Actioneer value has already failed validation,
					// so the final else is reached only if an override of Validate accepts such a
					// value.
					if(Actioneer == Actioneer.Service)
					{
					 // BoatId is known to be non-null after validation. Convert.ToInt32 on the
					 // nullable ActionUserId gives 0 when it is null, because Validate does not
					 // require it and a boxed null converts to zero.
					 mResponse = oDB.PhotosCreate((int)this.BoatId, 
													this.PhotoImageUrl,
												    this.PhotoAlternateText,
												    Convert.ToInt32(this.ActionUserId));
						if(mResponse == Response.Failure)
						{
							 mstrResponseMessage += "GardeTro.PhotosCreate(int, string, int) Failed. ";
							 return Response.Failure;
						}//end -- Is mResponse correct
					
					 return Response.Success;
					}
					else if(Actioneer == Actioneer.Application)//Create Photo
					{
					 mResponse = oDB.PhotosCreate((int)this.BoatId, 
													this.PhotoImageUrl,
												    this.PhotoAlternateText,
												    Convert.ToInt32(this.ActionUserId));
						if(mResponse == Response.Failure)
						{
							 mstrResponseMessage += "GardeTro.PhotosCreate(int, string, int) Failed. ";
							 return Response.Failure;
						}//end -- Is mResponse correct
					
					 return Response.Success;
					}
					else mstrResponseMessage += "Failed to set one or more of the following Properties: ActionUserId, Description. ";
					// Reached only when Actioneer is neither Service nor Application, because both
					// branches above return first.
					return Response.Failure;
				}// end -- try
				catch(Exception ex)
				{
					// Record the error in the system error log.
					LogItem li = new LogItem();
					// Convert.ToInt32 logs a null ActionUserId as 0.
					li.Create("Error: Photo.Create(). " + ex.Message, Convert.ToInt32(this.ActionUserId), LogType.Errors);
					li = null;
					mstrResponseMessage += ex.Message;
				   return Response.Failure;
				}
				finally
				{
					oDB = null;
				}// end try
			}// end -- is this photo valid
			else mstrResponseMessage += "Failed to set one or more of the following Properties: ActionUserId, Description. ";
			// Returning InsufficientData lets callers tell a validation failure apart from a
			// database Failure.
			return Response.InsufficientData;
		 }

		 /*****************************************************************************
		 Updates a Photo to the DB and returns the Response object.
          */
		 public Response Update()
		 {
			DalGardeTro oDB = new DalGardeTro();

			if(Validate(Validations.Update) == Response.Success)
			{
				try //to update
				{
					if(Actioneer == Actioneer.Service)
					{
					 // PhotoUpdate receives the Id, BoatId, URL and alternate text; neither
					 // ActionUserId nor the image bytes are passed, and Create does not send the
					 // image bytes either.
					 mResponse = oDB.PhotoUpdate((int)this.Id,
													(int)this.BoatId,
												    this.PhotoImageUrl,
												    this.PhotoAlternateText);
						if(mResponse == Response.Failure)
						{
							 mstrResponseMessage += "GardeTro.CategoryUpdate(int, int, string, int) Failed. ";
							 return Response.Failure;
						}//end -- Is mResponse correct
					
					 return Response.Success;
					}// end -- is service
					else if(Actioneer == Actioneer.Application)//Update Photo
					{
					 mResponse = oDB.PhotoUpdate((int)this.Id,
													(int)this.BoatId,
												    this.PhotoImageUrl,
												    this.PhotoAlternateText);
						if(mResponse == Response.Failure)
						{
							 mstrResponseMessage += "GardeTro.PhotoUpdate(int, int, string, int) Failed. ";
							 return Response.Failure;
						}//end -- Is mResponse correct
					
					 return Response.Success;
					}
					// Reached only if an override of Validate accepts an Actioneer other than
					// Service or Application; unlike Create, no message is appended here.
					return Response.Failure;
				}// end -- try
				catch(Exception ex)
				{
					// Record the error in the system error log.
					LogItem li = new LogItem();
					li.Create("Error: Photo.Update(). " + ex.Message, (int)this.ActionUserId, LogType.Errors);
					li = null;
					mstrResponseMessage += ex.Message;
				   return Response.Failure;
				}
				finally
				{
					oDB = null;
				}// end try
			}// end -- is this photo valid
		 // Validate has already appended the message about missing properties before this
		 // InsufficientData is returned.
		 return Response.InsufficientData;
		 }
		 #endregion
		 
		 /// <summary>
		 /// Validates a Create or Update attempt
		 /// </summary>
		 /// <param name="Validation">Validate.Create or Validate.Update</param>
		 /// <returns>Response.Success or Response.Failure</returns>
		 public virtual Response Validate(Validations Validation)
		 {
			 // Service and Application apply the same checks: Create needs BoatId, PhotoImageUrl
			 // and PhotoAlternateText to be non-null, and Update also needs Id. Empty strings
			 // pass, since only null is tested. Any other Validations or Actioneer value fails
			 // without adding to the message.
			 switch(Validation)
			 {
				 case Validations.Create:
					 switch(Actioneer)
					 {
						 case Actioneer.Service:
							 if(this.BoatId == null || 
								PhotoImageUrl == null || 
								PhotoAlternateText == null)
							 {
								 this.mstrResponseMessage += "Failed to set one or more of the following Properties: ";
							     this.mstrResponseMessage += "ProductID, PhotoImageUrl.";
								 return Response.Failure;
							 }
							 else return Response.Success;

						 case Actioneer.Application:
							 if(this.BoatId == null || 
								PhotoImageUrl == null || 
								PhotoAlternateText == null)
							 {
								 this.mstrResponseMessage += "Failed to set one or more of the following Properties: ";
							     this.mstrResponseMessage += "ProductID, PhotoImageUrl.";
								 return Response.Failure;
							 }
							 else return Response.Success;

						 // For an Actioneer outside Service and Application, Create then appends
						 // its own message and returns InsufficientData.
						 default: return Response.Failure;
					 }// end -- Actioneer
					 
				 case Validations.Update:
					 switch(Actioneer)
					 {
						 case Actioneer.Service:
							 if(this.Id == null ||
								this.BoatId == null || 
								PhotoImageUrl == null || 
								PhotoAlternateText == null)
							 {
								 this.mstrResponseMessage += "Failed to set one or more of the following Properties: ";
							     this.mstrResponseMessage += "Id, ProductID, PhotoImageUrl.";
								 return Response.Failure;
							 }
							 else return Response.Success;

						 case Actioneer.Application:
							 if(this.Id == null ||
								this.BoatId == null || 
								PhotoImageUrl == null || 
								PhotoAlternateText == null)
							 {
								 this.mstrResponseMessage += "Failed to set one or more of the following Properties: ";
							     this.mstrResponseMessage += "Id, ProductID, PhotoImageUrl.";
								 return Response.Failure;
							 }
							 else return Response.Success;

						 default: return Response.Failure;
					 }// end -- Actioneer

				 default: return Response.Failure;
			 }// end -- switch
		 }// end -- Validate

		#endregion
   }
}
