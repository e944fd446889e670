/*
 * Business object for service categories that wraps DalGardeTro calls to read one category, list
 * all of them, check and perform deletes, create and update. Create and Update first run Validate,
 * whose rules depend on Actioneer, then call the DAL and translate its Response. For a Service
 * actioneer, Create first calls Read to refuse a category that already exists. DAL errors are
 * logged through LogItem with the Errors type. Read overwrites Id and Description on the instance.
 */
using System;
using System.Collections.Generic;
using System.Data;

using GardeTro.Common;
using GardeTro.Log;
using GardeTro.DAL;

namespace GardeTro.Services
{
	#region Declarations
	[SerializableAttribute()]
	public class Category
	{
		#region Declarations
		/// <summary>
		/// Collects text from Validate, Create, Update and the delete methods. Nothing in this
		/// class clears it, so messages from several calls pile up.
		/// </summary>
		private string mstrResponseMessage = string.Empty;

		private int? mintCategoryID = null;
		private string mstrDescription = string.Empty;

		private int? mintActionUserId = null;
		/// <summary>
		/// If never assigned, this holds Actioneer.Application (value 0), which is the branch
		/// Create and Update take for a new instance.
		/// </summary>
		private Actioneer mActioneer;

		/// <summary>
		/// Holds the rows ReturnList builds; a new instance starts with an empty list, not null.
		/// </summary>
		private IList<Category> mCategory = new List<Category>();

		private Response mResponse;
		private DataTable mdtblResponse;
		#endregion

		#region Properties
		public int? ActionUserId
		{
			get { return mintActionUserId; }
			set { mintActionUserId = value; }
		}

		public int? Id
		{
			get { return mintCategoryID; }
			set { mintCategoryID = value; }
		}

		public string Description
		{
			get { return mstrDescription; }
			set { mstrDescription = value; }
		}

		public GardeTro.Common.Actioneer Actioneer
		{
			get { return mActioneer; }
			set { mActioneer = value; }
		}

		public IList<Category> CategoryList
		{
			get { return mCategory; }
			set { mCategory = value; }
		}
		#endregion

		#region Methods
		public Response Read(int intCategoryId, int intActionUserId)
		{
			DalGardeTro dalGardeTro = new DalGardeTro();
			// Id is set before the query, so even a failed read leaves the requested id on the
			// instance.
			Id = intCategoryId;
			ActionUserId = intActionUserId;

			try
			{
				#region Read operation
				try
				{
					mdtblResponse = dalGardeTro.ServiceCategoriesRead(intCategoryId, intActionUserId);
					// No row means the category does not exist; the Service branch of Create
					// relies on this Failure to go ahead with the insert.
					if (mdtblResponse.Rows.Count == 0)
						return Response.Failure;

					// Only the first row is used. The direct int and string casts throw if the
					// columns come back with other types, and the catch below turns that into a
					// logged Failure.
					if (mdtblResponse.Rows[0]["ID"] != DBNull.Value)
						Id = (int)mdtblResponse.Rows[0]["ID"];

					if (mdtblResponse.Rows[0]["Description"] != DBNull.Value)
						Description = (string)mdtblResponse.Rows[0]["Description"];

					return Response.Success;
				}
				catch (Exception Error)
				{
					LogItem logItem = new LogItem();
					logItem.Create("Error: Category.Read(string, int). " + Error.Message, (int)ActionUserId, LogType.Errors);
					logItem = null;

					return Response.Failure;
				}
				#endregion
			}
			finally
			{
				dalGardeTro = null;
			}
		}

		/// <summary>
		/// A throwaway Category carries the user id and the result list. The list is returned even
		/// when it is empty, so callers never get null.
		/// </summary>
		public static IList<Category> ReturnList(int intActionUserId)
		{
			DalGardeTro dalGardeTro = new DalGardeTro();
			DataTable dtblCategories;
			Category category = new Category();
			category.ActionUserId = intActionUserId;

			try
			{
				#region Return List
				try
				{
					dtblCategories = dalGardeTro.ServiceCategoriesReturnList(intActionUserId);
					if (dtblCategories.Rows.Count == 0)
						return category.CategoryList;

					Category tempCategory;
					foreach (DataRow dataRow in dtblCategories.Rows)
					{
						// Each row becomes its own Category. A DBNull column leaves that property
						// at its default: a null Id or an empty Description.
						tempCategory = new Category();

						if (dataRow["ID"] != DBNull.Value)
							tempCategory.Id = (int)dataRow["ID"];

						if (dataRow["Description"] != DBNull.Value)
							tempCategory.Description = (string)dataRow["Description"];

						category.CategoryList.Add(tempCategory);
					}

					return category.CategoryList;
				}
				catch (System.Exception Error)
				{
					LogItem logItem = new LogItem();
					logItem.Create("Error: ServiceCategory.ReturnList(int). " + Error.Message, (int)category.ActionUserId, LogType.Errors);
					logItem = null;

					// Unlike the other methods, this one throws after logging, with a fixed
					// message and without the original exception attached.
					throw new System.ApplicationException("Error Returning Service Category List.");
				}
				#endregion
			}
			finally
			{
				dalGardeTro = null;
			}
		}

		public Response Delete(int intCategoryId, int intActionUserID)
		{
			DalGardeTro dalGardeTro = new DalGardeTro();

			try
			{
				#region Delete Operation
				try
				{
					// The DAL's Response is passed through unchanged; only exceptions become
					// Failure here.
					return dalGardeTro.ServiceCategoryDelete(intCategoryId, intActionUserID);
				}
				catch (Exception Error)
				{
					LogItem logItem = new LogItem();
					logItem.Create("Error: Category.Delete(int, int). " + Error.Message, intActionUserID, LogType.Errors);
					logItem = null;

					mstrResponseMessage += Error.Message;
					return Response.Failure;
				}
				#endregion
			}
			finally
			{
				dalGardeTro = null;
			}
		}

		public Response DeleteCheck(int intCategoryId, int intActionUserID)
		{
			DalGardeTro dalGardeTro = new DalGardeTro();

			try
			{
				#region Delete Operation
				try
				{
					return dalGardeTro.ServiceCategoryDeleteCheck(intCategoryId, intActionUserID);
				}
				catch (Exception Error)
				{
					LogItem logItem = new LogItem();
					logItem.Create("Error: Category.DeleteCheck(int, int). " + Error.Message, intActionUserID, LogType.Errors);
					logItem = null;

					mstrResponseMessage += Error.Message;
					return Response.Failure;
				}
				#endregion
			}
			finally
			{
				dalGardeTro = null;
			}
	   }

		public Response Create()
		{
			DalGardeTro dalGardeTro = new DalGardeTro();

			// Validation runs before anything touches the database; a failed check ends in
			// InsufficientData, not Failure.
			if (Validate(Validations.Create) == Response.Success)
			{
				#region Create Operation
				try
				{
					if (Actioneer == Actioneer.Service)
					{
						// Convert.ToInt32 turns a null Id into 0, so an unset Id looks up category
						// 0. Any result other than Success lets the insert go ahead, including a
						// read error that Read has already logged. On Success, Read has also
						// copied the stored Description over this one.
						mResponse = Read(Convert.ToInt32(Id), Convert.ToInt32(ActionUserId));
						if (mResponse == Response.Success)
						{
							mstrResponseMessage += "Category Already in Database. ";
							return Response.Failure;
						}

						// Only the description is sent. Only a Failure result counts as an error;
						// any other Response is reported as Success.
						mResponse = dalGardeTro.ServiceCategoriesCreate(Description);
						if (mResponse == Response.Failure)
						{
							mstrResponseMessage += "GardeTro.CategoryCreate(string, int) Failed. ";
							return Response.Failure;
						}

						return Response.Success;
					}
					else if (Actioneer == Actioneer.Application)
					{
						mResponse = dalGardeTro.ServiceCategoriesCreate(Description);
						if (mResponse == Response.Failure)
						{
							mstrResponseMessage += "GardeTro.CategoryCreate(string, int) Failed. ";
							return Response.Failure;
						}

						return Response.Success;
					}
					mstrResponseMessage += "Failed to set one or more of the following Properties: ActionUserId, Description. ";
					return Response.Failure;
				}
				catch (Exception Error)
				{
					LogItem logItem = new LogItem();
					// Convert.ToInt32 logs a null ActionUserId as user 0 instead of throwing.
					logItem.Create("Error: Category.Create(). " + Error.Message, Convert.ToInt32(ActionUserId), LogType.Errors);
					logItem = null;

					mstrResponseMessage += Error.Message;
					return Response.Failure;
				}
				#endregion
			}

			// Validate has already appended its own reason, so after a failed check the message
			// holds both texts.
			mstrResponseMessage += "Failed to set one or more of the following Properties: ActionUserId, Description. ";
			return Response.InsufficientData;
		}

		public Response Update()
		{
			DalGardeTro dalGardeTro = new DalGardeTro();

			if (Validate(Validations.Update) == Response.Success)
			{
				#region Update operation
				try
				{
					if (Actioneer == Actioneer.Service)
					{
						// Validate for Update has already rejected a null Id, so this cast has a
						// value to unwrap.
						mResponse = dalGardeTro.ServiceCategoryUpdate((int)Id, Description);
						if (mResponse == Response.Failure)
						{
							mstrResponseMessage += "GardeTro.CategoryUpdate(int, string, int) Failed. ";
							return Response.Failure;
						}

						return Response.Success;
					}
					else if (Actioneer == Actioneer.Application)
					{
						mResponse = dalGardeTro.ServiceCategoryUpdate((int)Id, Description);
						if (mResponse == Response.Failure)
						{
							mstrResponseMessage += "GardeTro.CategoryUpdate(int, string, int) Failed. ";
							return Response.Failure;
						}

						return Response.Success;
					}

					return Response.Failure;
				}
				catch(Exception Error)
				{
					LogItem logItem = new LogItem();
					logItem.Create("Error: Category.Update(). " + Error.Message, Convert.ToInt32(ActionUserId), LogType.Errors);
					logItem = null;

					mstrResponseMessage += Error.Message;
					return Response.Failure;
				}
				#endregion
			}
			
			// No text is added here; the reason comes from Validate.
			return Response.InsufficientData;
		}

		/// <summary>
		/// Create needs a non-empty Description, and Update also needs a non-null Id. Both
		/// Actioneer values apply the same check. An Actioneer or Validation outside the enums
		/// fails without adding any message.
		/// </summary>
		public virtual Response Validate(Validations Validation)
		{
			switch (Validation)
			{
				case Validations.Create:
					switch (Actioneer)
					{
						case Actioneer.Service:
							if (string.IsNullOrEmpty(Description))
							{
								mstrResponseMessage += "Failed to set one or more of the following Properties: ";
								mstrResponseMessage += "Description. ";
								return Response.Failure;
							}

							return Response.Success;

						case Actioneer.Application:
							if (string.IsNullOrEmpty(Description))
							{
								mstrResponseMessage += "Failed to set one or more of the following Properties: ";
								mstrResponseMessage += "Description. ";
								return Response.Failure;
							}

							return Response.Success;
					}

					return Response.Failure;

				case Validations.Update:
					switch (Actioneer)
					{
						case Actioneer.Service:
							if ((Id == null) || string.IsNullOrEmpty(Description))
							{
								mstrResponseMessage += "Failed to set one or more of the following Properties: ";
								mstrResponseMessage += "Id, Description. ";
								return Response.Failure;
							}

							return Response.Success;

						case Actioneer.Application:
							if ((Id == null) || string.IsNullOrEmpty(Description))
							{
								mstrResponseMessage += "Failed to set one or more of the following Properties: ";
								mstrResponseMessage += "Id, Description. ";
								return Response.Failure;
							}

							return Response.Success;
					}

					return Response.Failure;
			}

			return Response.Failure;
		}
		#endregion
	}
	#endregion
}
