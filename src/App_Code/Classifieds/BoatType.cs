/*
 * BoatType holds one boat type record, an id and a description, and wraps the DalGardeTro calls
 * that read, list, create, update, delete and delete-check those records. Read copies one returned
 * row into the instance's own properties, while the static ReturnList builds a new instance for
 * every row. Create and Update run Validate first, then branch on Actioneer before calling the
 * data layer. Instance methods log exceptions through LogItem and return Response.Failure;
 * ReturnList logs and then throws. Failure reasons are appended to a private message string that
 * nothing in the class clears.
 */
namespace GardeTro.Classifieds
{
	using System;
	using System.Data;
	using System.Collections.Generic;
	using GardeTro.Common;
	using GardeTro.DAL;
	using GardeTro.Log;

	[Serializable]
	public class BoatType
	{
		/// <summary>
		/// Starts empty, so Validate treats Description as missing until a caller sets it.
		/// </summary>
		private	string mstrDescription = string.Empty;

		/// <summary>
		/// Stays null until it is assigned or Read runs; Update validation rejects a null Id.
		/// </summary>
		private int? mintBoatTypeID = null;
		private int? mintActionUserId = null;

		/// <summary>
		/// Must be Service or Application. With any other value, Validate returns Failure, so
		/// Create and Update stop at validation.
		/// </summary>
		private Actioneer mActioneer;
		private Response mResponse;
		/// <summary>
		/// Holds the table from the most recent Read on this instance.
		/// </summary>
		private DataTable mdtblResponse;

		/// <summary>
		/// Starts as an empty list rather than null; ReturnList fills the list of a temporary
		/// instance.
		/// </summary>
		private IList<BoatType> mBoatType = new List<BoatType>();

		/// <summary>
		/// Only ever appended to, so repeated failing calls on the same instance concatenate their
		/// messages.
		/// </summary>
		private string mstrResponseMessage = string.Empty;

		public int? ActionUserId
		{
			get { return mintActionUserId; }
			set { mintActionUserId = value; }
		}

		public int? Id
		{
			get { return mintBoatTypeID; }
			set { mintBoatTypeID = value; }
		}

		public string Description
		{
			get { return mstrDescription; }
			set { mstrDescription = value; }
		}

		public Actioneer Actioneer
		{
			get { return mActioneer; }
			set { mActioneer = value; }
		}

		public IList<BoatType> BoatTypeList
		{
			get { return mBoatType; }
			set { mBoatType = value; }
		}

		/// <summary>
		/// Sets Id and ActionUserId to the arguments before querying. Only the first returned row
		/// is used, and its non-null columns overwrite Id and Description.
		/// </summary>
		public Response Read(int intBoatTypeId, int intActionUserId)
		{
			DalGardeTro objdalGardeTro = new DalGardeTro();

			Id = intBoatTypeId;
			ActionUserId = intActionUserId;

			try
			{
				mdtblResponse = objdalGardeTro.BoatTypeRead(intBoatTypeId, intActionUserId);

				// With no rows, Failure is returned and Description keeps its previous value, but
				// Id already holds the requested id.
				if(mdtblResponse.Rows.Count == 0)
				{
					return Response.Failure;
				}

				if(mdtblResponse.Rows[0]["ID"] != System.DBNull.Value)
				{
					Id = (int)mdtblResponse.Rows[0]["ID"];
				}

				if(mdtblResponse.Rows[0]["Description"] != System.DBNull.Value)
				{
					Description = (string)mdtblResponse.Rows[0]["Description"];
				}
				
				return Response.Success;
			}
			catch(Exception Ex)
			{
				LogItem li = new LogItem();
				// ActionUserId has a value here because it was assigned before the try.
				li.Create("Error: BoatType.Read(string, int). " + Ex.Message, ActionUserId.Value, LogType.Errors);
				li = null;

				return Response.Failure;
			}
			finally
			{
				objdalGardeTro = null;
			}
		}

		/// <summary>
		/// A temporary BoatType carries the user id for error logging and supplies the list that is
		/// returned.
		/// </summary>
		public static IList<BoatType> ReturnList(int intActionUserId)
		{
			DalGardeTro objdalGardeTro = new DalGardeTro();
			DataTable dtblResponse;
			
			BoatType objBoatType = new BoatType();
			objBoatType.ActionUserId = intActionUserId;
			
			try
			{
				dtblResponse = objdalGardeTro.BoatTypeReturnList(intActionUserId);

				// An empty result gives an empty list, not null.
				if(dtblResponse.Rows.Count == 0)
				{
					return objBoatType.BoatTypeList;
				}

				foreach(DataRow row in dtblResponse.Rows)
				{
					BoatType objBT = new BoatType();

					// A null column leaves the new item's default in place: Id stays null and
					// Description stays empty.
					if(row["ID"] != System.DBNull.Value)
					{
						objBT.Id = (int)row["ID"];
					}
					if(row["Description"] != System.DBNull.Value)
					{
						objBT.Description = (string)row["Description"];
					}
					
					objBoatType.BoatTypeList.Add(objBT);
				}
                
				return objBoatType.BoatTypeList;
			}
			catch(Exception Ex)
			{
				LogItem li = new LogItem();
				li.Create("Error: BoatType.ReturnList(int). " + Ex.Message, objBoatType.ActionUserId.Value, LogType.Errors);
				li = null;

				// Unlike the instance methods, this one throws. The underlying exception text
				// reaches only the log.
				throw new ApplicationException("Error Returning BoatType List.");
			}
			finally
			{
				objdalGardeTro = null;
			}
		}	

		public Response Delete(int intBoatTypeId, int intActionUserID)
		{
			DalGardeTro objdalGardeTro = new DalGardeTro();

			try
			{
				// Passes back whatever Response the data layer returns; only an exception is
				// mapped to Failure here.
				return objdalGardeTro.BoatTypeDelete(intBoatTypeId, intActionUserID);
			}
			catch(Exception Ex)
			{
				LogItem li = new LogItem();
				li.Create("Error: BoatType.Delete(int, int). " + Ex.Message, intActionUserID, LogType.Errors);
				li = null;

				mstrResponseMessage += Ex.Message;
				
				return Response.Failure;
			}
			finally
			{
				objdalGardeTro = null;
			}
		}

		public Response DeleteCheck(int intBoatTypeId, int intActionUserID)
		{
			DalGardeTro objdalGardeTro = new DalGardeTro();
			
			try
			{
				// What counts as a passing check is decided by the data layer, whose Response is
				// returned unchanged.
				return objdalGardeTro.BoatTypeDeleteCheck(intBoatTypeId, intActionUserID);
			}
			catch(Exception Ex)
			{
				LogItem li = new LogItem();
				li.Create("Error: BoatType.DeleteCheck(int, int). " + Ex.Message, intActionUserID, LogType.Errors);
				li = null;

				mstrResponseMessage += Ex.Message;
				
				return Response.Failure;
			}
			finally
			{
				objdalGardeTro = null;
			}
		}

		/// <summary>
		/// Returns InsufficientData when validation fails and Failure when the data layer or the
		/// duplicate check fails.
		/// </summary>
		public Response Create()
		{
			DalGardeTro objdalGardeTro = new DalGardeTro();

			try
			{
				if (Validate(Validations.Create) == Response.Success)
				{
					if (Actioneer == Actioneer.Service)
					{
						// Convert.ToInt32 turns a null Id into 0. For example, with Id null and
						// ActionUserId 5, this calls Read(0, 5); if no row comes back, Read leaves
						// Id set to 0 and creation goes ahead. If Read finds a row, it also
						// overwrites Description with the stored value.
						mResponse = Read(System.Convert.ToInt32(Id), System.Convert.ToInt32(ActionUserId));
						
						if(mResponse == Response.Success)
						{
							mstrResponseMessage += "BoatType Already in Database. ";
							return Response.Failure;
						}
						
						// Only Description is sent, and the new record's id is not read back into
						// Id.
						mResponse = objdalGardeTro.BoatTypeCreate(Description);

						if(mResponse == Response.Failure)
						{
							mstrResponseMessage += "GardeTro.BoatTypeCreate(string, int) Failed. ";
							
							return Response.Failure;
						}
						else
						{
							return Response.Success;
						}
					}
					else if (Actioneer == Actioneer.Application)
					{
						mResponse = objdalGardeTro.BoatTypeCreate(Description);

						if(mResponse == Response.Failure)
						{
							mstrResponseMessage += "GardeTro.BoatTypeCreate(string, int) Failed. ";
							
							return Response.Failure;
						}
						else
						{
							return Response.Success;
						}
					}
					else
					{
						mstrResponseMessage += "Failed to set one or more of the following Properties: ActionUserId, Description. ";
						
						return Response.Failure;
					}
				}
				else
				{
					mstrResponseMessage += "Failed to set one or more of the following Properties: ActionUserId, Description. ";
					
					// Validate has already appended the specific missing-property message before
					// this one is added.
					return Response.InsufficientData;
				}					
			}
			catch(Exception Ex)
			{
                LogItem li = new LogItem();
				// Logs user id 0 when ActionUserId is null, because Convert.ToInt32 maps null to
				// 0.
				li.Create("Error: BoatType.Create(). " + Ex.Message, System.Convert.ToInt32(ActionUserId), LogType.Errors);
				li = null;

				mstrResponseMessage += Ex.Message;
				
				return Response.Failure;
			}
			finally
			{
				objdalGardeTro = null;
			}
		}

		public Response Update()
		{
			DalGardeTro objdalGardeTro = new DalGardeTro();

			try
			{
				if(Validate(Validations.Update) == Response.Success)
				{
					if (Actioneer == Actioneer.Service)
					{
						// Id.Value is used without a null check because validation for Update has
						// already required Id.
						mResponse = objdalGardeTro.BoatTypeUpdate(Id.Value, Description);

						if(mResponse == Response.Failure)
						{
							mstrResponseMessage += "GardeTro.BoatTypeUpdate(int, string, int) Failed. ";
							
							return Response.Failure;
						}
						else
						{
							return Response.Success;
						}
					}
					else if (Actioneer == Actioneer.Application)
					{
						mResponse = objdalGardeTro.BoatTypeUpdate(Id.Value, Description);

						if(mResponse == Response.Failure)
						{
							mstrResponseMessage += "GardeTro.BoatTypeUpdate(int, string, int) Failed. ";
							
							return Response.Failure;
						}
						else
						{
							return Response.Success;
						}
					}
					else
					{
						return Response.Failure;
					}
				}
				else
				{
					// Unlike Create, this path adds no message of its own and relies on what
					// Validate appended.
					return Response.InsufficientData;
				}
			}
			catch(Exception Ex)
			{
				LogItem li = new LogItem();
				li.Create("Error: BoatType.Update(). " + Ex.Message, System.Convert.ToInt32(ActionUserId), LogType.Errors);
				li = null;

				mstrResponseMessage += Ex.Message;
				
				return Response.Failure;
			}
			finally
			{
				objdalGardeTro = null;
			}
		}

		/// <summary>
		/// Create needs a non-empty Description; Update also needs Id. An unknown Actioneer or
		/// Validation value returns Failure without adding any message. Because the method is
		/// virtual, Create and Update use any subclass's rules.
		/// </summary>
		public virtual Response Validate(Validations Validation)
		{
			switch (Validation)
			{
				case Validations.Create:
					switch (Actioneer)
					{
						case Actioneer.Service:
							if(string.IsNullOrEmpty(Description))
							{
								mstrResponseMessage += "Failed to set one or more of the following Properties: ";
								mstrResponseMessage += "Description. ";
						
								return Response.Failure;
							}
							else
							{
								return Response.Success;
							}
						case Actioneer.Application:
							if(string.IsNullOrEmpty(Description))
							{
								mstrResponseMessage += "Failed to set one or more of the following Properties: ";
								mstrResponseMessage += "Description. ";
						
								return Response.Failure;
							}
							else
							{
								return Response.Success;
							}
						default:
							return Response.Failure;
					}
				case Validations.Update:
					switch (Actioneer)
					{
						case Actioneer.Service:
							// Id == null and !Id.HasValue in the Application branch are equivalent
							// tests on a nullable int.
							if(Id == null || string.IsNullOrEmpty(Description))
							{
								mstrResponseMessage += "Failed to set one or more of the following Properties: ";
								mstrResponseMessage += "Id, Description. ";
						
								return Response.Failure;
							}
							else
							{
								return Response.Success;
							}
						case Actioneer.Application:
							if(!Id.HasValue || string.IsNullOrEmpty(Description))
							{
								mstrResponseMessage += "Failed to set one or more of the following Properties: ";
								mstrResponseMessage += "Id, Description. ";
						
								return Response.Failure;
							}
							else
							{
								return Response.Success;
							}
						default:
							return Response.Failure;
					}
				default:
					return Response.Failure;
			}
		}
	}
}
