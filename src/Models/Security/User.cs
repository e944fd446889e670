/*
 * Represents a user account and moves it between the data layer and callers. Each Read variant
 * fetches a DataTable from DalSecurity, copies the first row into this instance, loads the user's
 * Role through Role.Read and composes FullName. ReturnList and ReturnSearch do the same for every
 * row to build User objects or a display DataTable, while Create, Update, Delete and Activation
 * send changes back through DalSecurity. LogIn chains Read(string), the try limit, the status
 * check, the password comparison and the expiration check, then UpdateLogInTime. Most methods
 * report their outcome as a Response, append text to a shared message string and log exceptions
 * through LogItem instead of throwing; the two list methods throw.
 */
using System;
using System.Data;
using System.Configuration;
using System.Collections.Generic;

using GardeTro.Common;
using GardeTro.DAL;
using GardeTro.Log;

namespace GardeTro.Security
{
    /// <summary>
    /// A serializable user that also runs its own data access, so one instance is both the record
    /// and the operation runner. Calling Read, LogIn or Activation overwrites Id, ActionUserId,
    /// Active and other fields on the same object, so don't reuse a loaded instance for another
    /// user without expecting those fields to change.
    /// </summary>
    [Serializable()]
    public class User : Maintainable
    {
        #region Attributes

        /// <summary>
        /// Nullable so Validate can tell an unsaved user (null) from a stored one. Create fills it
        /// with the positive id returned by UserCreate, and Read(int, int) sets it before querying.
        /// </summary>
        private int? mintUserId;
        /// <summary>
        /// String fields start as "" rather than null, so Validate and LogIn test for unset values
        /// with == "". A column read as DBNull leaves the previous value in place.
        /// </summary>
        private string mstrUserName = "";
        private string mstrPassword = "";
        /// <summary>
        /// Stays null until a row supplies fldLastEntered. LogIn casts it to DateTime for the
        /// expiration check.
        /// </summary>
        private DateTime? mdteLastEntered;
        /// <summary>
        /// Status code. Create and Activate write "A" and Deactivate writes "I". LogIn treats "L",
        /// "I" and "D" as locked. ReturnList and ReturnSearch replace the code with the words
        /// "Active" or "Inactive".
        /// </summary>
        private string mstrActive = "";
        /// <summary>
        /// Loaded by Role.Read from the row's fldRoleId. Create and Update pass Role.Id to the DAL,
        /// and Validate rejects a null Role.
        /// </summary>
        private Role mRole;
        private string mstrName = "";
        private string mstrLastName = "";
        /// <summary>
        /// Recomputed by every read as Name + " " + LastName. Anything assigned to it directly is
        /// lost on the next read.
        /// </summary>
        private string mstrFullName = "";
        private string mstrEmail = "";

        private string mstrMainPhone = "";
        private string mstrWorkPhone = "";
        private string mstrMobilePhone = "";

        private string mstrMailingAddress1 = "";
        private string mstrMailingAddress2 = "";
        /// <summary>
        /// Stays null unless ReadDemographics finds a municipality id. Only Id and Name are filled
        /// on the object it creates.
        /// </summary>
        private Municipalities mMailingMunicipality;
        private string mstrMailingZipCode = "";

        private string mstrPhysicalAddress1 = "";
        private string mstrPhysicalAddress2 = "";
        private Municipalities mPhysicalMunicipality;
        private string mstrPhysicalZipCode = "";

        private DateTime? mdteBirthDate;

        /// <summary>
        /// Write-only. LogIn refuses to run while it is null and compares it against the configured
        /// try limit.
        /// </summary>
        private int? mintLogInTries;
        /// <summary>
        /// The acting user's id, passed to the DAL and to log entries. Read(string),
        /// ReadDemographics and ReturnList set it to the loaded user's own fldId.
        /// </summary>
        private int? mintActionUserId;

        /// <summary>
        /// Holds '\0' until ReadDemographics reads fldGender.
        /// </summary>
        private char mcharGender;

        /// <summary>
        /// Has no initializer, unlike the other strings, so it stays null until ReadDemographics
        /// reads a non-null fldComments.
        /// </summary>
        private string mstrComments;

        /// <summary>
        /// The most recent DataTable returned by DalSecurity. Each method overwrites it before
        /// reading rows.
        /// </summary>
        private DataTable mdtblResponse;
        /// <summary>
        /// Scratch result of nested calls (Role.Read, Read, Activation), checked right after each
        /// call.
        /// </summary>
        private Response mResponse;
        /// <summary>
        /// Assigned only inside LogIn.
        /// </summary>
        private Response mDirectoryResponse;
        /// <summary>
        /// Raw integer returned by UserCreate. A positive value is the new user's id.
        /// </summary>
        private int mintResponse;

        /// <summary>
        /// Replaced with a new list at the start of each ReturnList call, so repeated calls do not
        /// pile up entries.
        /// </summary>
        private IList<User> mUsers = new List<User>();
        /// <summary>
        /// Each failure appends a message with a trailing space. Nothing in this class resets it,
        /// so after several failed calls it holds all of their messages in order.
        /// </summary>
        private string mstrResponseMessage = "";

        #endregion

        #region Properties

        /// <summary>
        /// Overrides the Maintainable id and is backed by the nullable user id.
        /// </summary>
        public override int? Id
        {
            get { return mintUserId; }
            set { mintUserId = value; }
        }

        public string UserName
        {
            get { return mstrUserName; }
            set { mstrUserName = value; }
        }

        public DateTime? LastEntered
        {
            get { return mdteLastEntered; }
            set { mdteLastEntered = value; }
        }

        public string Active
        {
            get { return mstrActive; }
            set { mstrActive = value; }
        }

        public Role Role
        {
            get { return mRole; }
            set { mRole = value; }
        }

        public string Name
        {
            get { return mstrName; }
            set { mstrName = value; }
        }

        public string LastName
        {
            get { return mstrLastName; }
            set { mstrLastName = value; }
        }

        /// <summary>
        /// Settable, but every read rebuilds it from Name and LastName.
        /// </summary>
        public string FullName
        {
            get { return mstrFullName; }
            set { mstrFullName = value; }
        }

        public string Email
        {
            get { return mstrEmail; }
            set { mstrEmail = value; }
        }

        /// <summary>
        /// Before LogIn, this holds the password the caller typed. After Read(string) or
        /// ReadDemographics, it holds the stored password from the row.
        /// </summary>
        public string Password
        {
            get { return mstrPassword; }
            set { mstrPassword = value; }
        }

        public string MailingAddress1
        {
            get { return mstrMailingAddress1; }
            set { mstrMailingAddress1 = value; }
        }

        public string MailingAddress2
        {
            get { return mstrMailingAddress2; }
            set { mstrMailingAddress2 = value; }
        }

        public Municipalities MailingMunicipality
        {
            get { return mMailingMunicipality; }
            set { mMailingMunicipality = value; }
        }

        public string MailingZipCode
        {
            get { return mstrMailingZipCode; }
            set { mstrMailingZipCode = value; }
        }

        public string PhysicalAddress1
        {
            get { return mstrPhysicalAddress1; }
            set { mstrPhysicalAddress1 = value; }
        }

        public string PhysicalAddress2
        {
            get { return mstrPhysicalAddress2; }
            set { mstrPhysicalAddress2 = value; }
        }

        public Municipalities PhysicalMunicipality
        {
            get { return mPhysicalMunicipality; }
            set { mPhysicalMunicipality = value; }
        }

        public string PhysicalZipCode
        {
            get { return mstrPhysicalZipCode; }
            set { mstrPhysicalZipCode = value; }
        }

        public DateTime? BirthDate
        {
            get { return mdteBirthDate; }
            set { mdteBirthDate = value; }
        }

        public string MainPhone
        {
            get { return mstrMainPhone; }
            set { mstrMainPhone = value; }
        }

        public string WorkPhone
        {
            get { return mstrWorkPhone; }
            set { mstrWorkPhone = value; }
        }

        public string MobilePhone
        {
            get { return mstrMobilePhone; }
            set { mstrMobilePhone = value; }
        }

        public char Gender
        {
            get { return mcharGender; }
            set { mcharGender = value; }
        }

        /// <summary>
        /// Set-only, because only LogIn reads the backing field.
        /// </summary>
        public int? LogInTries
        {
            set { mintLogInTries = value; }
        }

        /// <summary>
        /// Filled by ReturnList. Assigning it replaces the list reference.
        /// </summary>
        public IList<User> Users
        {
            get { return mUsers; }
            set { mUsers = value; }
        }

        public override int? ActionUserId
        {
            get { return mintActionUserId; }
            set { mintActionUserId = value; }
        }

        public string Comments
        {
            get { return mstrComments; }
            set { mstrComments = value; }
        }

        /// <summary>
        /// Read-only view of the accumulated failure and exception messages.
        /// </summary>
        public override string ResponseMessage
        {
            get { return mstrResponseMessage; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Loads a user by id on behalf of intActionUserId. It returns Failure when no row comes
        /// back, when Role.Read fails, or when anything throws, and exceptions are logged under
        /// intActionUserId. Unlike the other reads, it casts FLDUSERNAME, FLDNAME, FLDPASSWORD,
        /// FLDLASTNAME, FLDEMAIL and FLDACTIVE without DBNull checks, so a null in one of those
        /// columns throws and ends in the catch as Failure.
        /// </summary>
        public override Response Read(int intUserId, int intActionUserId)
        {
            DalSecurity dalSecurity = new DalSecurity();
            Role role = new Role();
            // Id is assigned before the query because the DAL call reads it back. It stays set
            // even when the read fails.
            Id = intUserId;
            LogItem logItem;
            
            try
            {
                //READ USER//
                mdtblResponse = dalSecurity.UserRead((int)Id, intActionUserId);
                // An empty table means no user has that id. The method stops before touching row
                // 0.
                if (mdtblResponse.Rows.Count == 0)
                {
                    mstrResponseMessage += "DalSecurity.UserRead(int, int) Failed. ";
                    return Response.Failure;
                }
                // Only the first row is used. Any extra rows are ignored.
                UserName = (string)mdtblResponse.Rows[0]["FLDUSERNAME"];
                if (mdtblResponse.Rows[0]["FLDLASTENTERED"] != System.DBNull.Value)
                {
                    LastEntered = (DateTime)mdtblResponse.Rows[0]["FLDLASTENTERED"];
                }
                Name = (string)mdtblResponse.Rows[0]["FLDNAME"];
                Password = (string)mdtblResponse.Rows[0]["FLDPASSWORD"];
                LastName = (string)mdtblResponse.Rows[0]["FLDLASTNAME"];
                Email = (string)mdtblResponse.Rows[0]["FLDEMAIL"];

                // Records the caller as the acting user, unlike Read(string), which uses the
                // loaded user's own id.
                ActionUserId = intActionUserId;
                Active = (string)mdtblResponse.Rows[0]["FLDACTIVE"];

                //READ ROLE//
                mResponse = role.Read(Convert.ToInt32(mdtblResponse.Rows[0]["fldRoleId"]), intActionUserId);
                // A failed role lookup fails the whole read, but the user fields already copied
                // above remain on the instance.
                if (mResponse == Response.Failure)
                {
                    mstrResponseMessage += "Role.Read(int, int) Failed. ";
                    return Response.Failure;
                }
                Role = role;

                // For example, Name "A" and LastName "B" give "A B". When both are empty, the
                // result is a single space.
                FullName = Name + " " + LastName;

                return Response.Success;
            }
            catch (Exception ex)
            {
                // The log entry carries intActionUserId, so the error is attributed to the caller.
                logItem = new LogItem();
                logItem.Create("Error: User.Read(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                logItem = null;
                mstrResponseMessage += ex.Message;
                return Response.Failure;
            }
            finally
            {
                dalSecurity = null;
            }
        }

        /// <summary>
        /// Looks up a user by username. LogIn uses it as its existence check. UserName is set first
        /// so the same value is sent to the DAL and kept on the instance.
        /// </summary>
        public Response Read(string strUserName)
        {
            DalSecurity dalSecurity = new DalSecurity();
            Role role = new Role();
            UserName = strUserName;

            try
            {
                //READ USER//
                mdtblResponse = dalSecurity.UserRead(UserName);
                if (mdtblResponse.Rows.Count == 0)
                {
                    mstrResponseMessage += "DalSecurity.UserRead(string) Failed. ";
                    return Response.Failure;
                }
                // Id and ActionUserId both come from fldId, so the role read and any later logging
                // in LogIn are attributed to the user being loaded. Activation and UpdateLogInTime
                // depend on both being set here.
                Id = Convert.ToInt32(mdtblResponse.Rows[0]["fldId"]);
                UserName = (string)mdtblResponse.Rows[0]["fldUsername"];
                // Overwrites whatever password the caller set with the stored value. LogIn keeps
                // its own copy of the typed password for this reason.
                Password = (string)mdtblResponse.Rows[0]["fldPassword"];

                ActionUserId = Convert.ToInt32(mdtblResponse.Rows[0]["fldId"]);
                Active = (string)mdtblResponse.Rows[0]["fldActive"];
                if (mdtblResponse.Rows[0]["fldLastEntered"] != System.DBNull.Value)
                {
                    LastEntered = (DateTime)mdtblResponse.Rows[0]["fldLastEntered"];
                }

                // Name, LastName and Email are optional here. A DBNull leaves the current value,
                // initially "", in place.
                if (mdtblResponse.Rows[0]["fldName"] != System.DBNull.Value)
                {
                    Name = (string)mdtblResponse.Rows[0]["fldName"];
                }
                if (mdtblResponse.Rows[0]["fldLastName"] != System.DBNull.Value)
                {
                    LastName = (string)mdtblResponse.Rows[0]["fldLastName"];
                }
                if (mdtblResponse.Rows[0]["fldEmail"] != System.DBNull.Value)
                {
                    Email = (string)mdtblResponse.Rows[0]["fldEmail"];
                }

                //READ ROLE//
                mResponse = role.Read(Convert.ToInt32(mdtblResponse.Rows[0]["fldRoleId"]), (int)ActionUserId);
                // ActionUserId was just assigned from fldId, so the cast to int has a value.
                if (mResponse == Response.Failure)
                {
                    mstrResponseMessage += "Role.Read(int, int) Failed. ";
                    return Response.Failure;
                }
                Role = role;

                FullName = Name + " " + LastName;

                return Response.Success;
            }
            catch (Exception ex)
            {
                // No acting user is known when a username lookup fails, so this log entry is
                // written without a user id.
                LogItem logItem = new LogItem();
                logItem.Create("Error: User.Read(string). " + ex.Message, LogType.Errors);
                logItem = null;
                mstrResponseMessage += ex.Message;
                return Response.Failure;
            }
            finally
            {
                dalSecurity = null;
            }
        }

        /// <summary>
        /// Loads the full profile by id: everything Read(string) copies, plus both addresses,
        /// municipalities, birth date, phones, gender and comments. Id is taken from the returned
        /// row rather than set before the query. Failure handling matches Read(string), including
        /// logging without a user id.
        /// </summary>
        public Response ReadDemographics(int intUserId)
        {
            DalSecurity dalSecurity = new DalSecurity();
            Role role = new Role();

            try
            {
                //READ USER//
                mdtblResponse = dalSecurity.UserReadDemographics(intUserId);
                // Zero rows means the id is unknown. The message text names UserRead(string) even
                // though UserReadDemographics was called.
                if (mdtblResponse.Rows.Count == 0)
                {
                    mstrResponseMessage += "DalSecurity.UserRead(string) Failed. ";
                    return Response.Failure;
                }
                Id = Convert.ToInt32(mdtblResponse.Rows[0]["fldId"]);
                UserName = (string)mdtblResponse.Rows[0]["fldUsername"];
                Password = (string)mdtblResponse.Rows[0]["fldPassword"];

                ActionUserId = Convert.ToInt32(mdtblResponse.Rows[0]["fldId"]);
                Active = (string)mdtblResponse.Rows[0]["fldActive"];
                if (mdtblResponse.Rows[0]["fldLastEntered"] != System.DBNull.Value)
                {
                    LastEntered = (DateTime)mdtblResponse.Rows[0]["fldLastEntered"];
                }

                if (mdtblResponse.Rows[0]["fldName"] != DBNull.Value)
                {
                    Name = (string)mdtblResponse.Rows[0]["fldName"];
                }
                if (mdtblResponse.Rows[0]["fldLastName"] != System.DBNull.Value)
                {
                    LastName = (string)mdtblResponse.Rows[0]["fldLastName"];
                }
                if (mdtblResponse.Rows[0]["fldEmail"] != System.DBNull.Value)
                {
                    Email = (string)mdtblResponse.Rows[0]["fldEmail"];
                }
                if (mdtblResponse.Rows[0]["fldMailingAddress1"] != System.DBNull.Value)
                {
                    MailingAddress1 = (string)mdtblResponse.Rows[0]["fldMailingAddress1"];
                }
                if (mdtblResponse.Rows[0]["fldMailingAddress2"] != System.DBNull.Value)
                {
                    MailingAddress2 = (string)mdtblResponse.Rows[0]["fldMailingAddress2"];
                }
                // A Municipalities object is created only when the id column is non-null. Its Name
                // then comes from MailingMunicipalityName, which is cast without a DBNull check.
                if (mdtblResponse.Rows[0]["fldMailingMunicipalityId"] != System.DBNull.Value)
                {
                    MailingMunicipality = new Municipalities();
                    MailingMunicipality.Id = Convert.ToInt32(mdtblResponse.Rows[0]["fldMailingMunicipalityId"]);
                    MailingMunicipality.Name = (string)mdtblResponse.Rows[0]["MailingMunicipalityName"];
                }
                if (mdtblResponse.Rows[0]["fldMailingZipCode"] != System.DBNull.Value)
                {
                    MailingZipCode = (string)mdtblResponse.Rows[0]["fldMailingZipCode"];
                }
                if (mdtblResponse.Rows[0]["fldPhysicalAddress1"] != System.DBNull.Value)
                {
                    PhysicalAddress1 = (string)mdtblResponse.Rows[0]["fldPhysicalAddress1"];
                }
                if (mdtblResponse.Rows[0]["fldPhysicalAddress2"] != System.DBNull.Value)
                {
                    PhysicalAddress2 = (string)mdtblResponse.Rows[0]["fldPhysicalAddress2"];
                }
                // Same pattern as the mailing municipality, using fldPhysicalMunicipalityId and
                // PhysicalMunicipalityName.
                if (mdtblResponse.Rows[0]["fldPhysicalMunicipalityId"] != System.DBNull.Value)
                {
                    PhysicalMunicipality = new Municipalities();
                    PhysicalMunicipality.Id = Convert.ToInt32(mdtblResponse.Rows[0]["fldPhysicalMunicipalityId"]);
                    PhysicalMunicipality.Name = (string)mdtblResponse.Rows[0]["PhysicalMunicipalityName"];
                }
                if (mdtblResponse.Rows[0]["fldPhysicalZipCode"] != System.DBNull.Value)
                {
                    PhysicalZipCode = (string)mdtblResponse.Rows[0]["fldPhysicalZipCode"];
                }
                // BirthDate stays null when the column is DBNull.
                if (mdtblResponse.Rows[0]["fldBirthDate"] != System.DBNull.Value)
                {
                    BirthDate = (DateTime)mdtblResponse.Rows[0]["fldBirthDate"];
                }
                if (mdtblResponse.Rows[0]["fldMainPhone"] != System.DBNull.Value)
                {
                    MainPhone = (string)mdtblResponse.Rows[0]["fldMainPhone"];
                }
                if (mdtblResponse.Rows[0]["fldWorkPhone"] != System.DBNull.Value)
                {
                    WorkPhone = (string)mdtblResponse.Rows[0]["fldWorkPhone"];
                }
                if (mdtblResponse.Rows[0]["fldMobilePhone"] != System.DBNull.Value)
                {
                    MobilePhone = (string)mdtblResponse.Rows[0]["fldMobilePhone"];
                }
                if (mdtblResponse.Rows[0]["fldGender"] != System.DBNull.Value)
                {
                    // The stored gender value is converted with Convert.ToChar into the
                    // single-character Gender field.
                    Gender = Convert.ToChar(mdtblResponse.Rows[0]["fldGender"]);
                }
                if (mdtblResponse.Rows[0]["fldComments"] != System.DBNull.Value)
                {
                    Comments = (string)mdtblResponse.Rows[0]["fldComments"];
                }

                //READ ROLE//
                mResponse = role.Read(Convert.ToInt32(mdtblResponse.Rows[0]["fldRoleId"]), (int)ActionUserId);
                // The role is read with the user's own id as the acting user, because ActionUserId
                // was set from fldId above.
                if (mResponse == Response.Failure)
                {
                    mstrResponseMessage += "Role.Read(int, int) Failed. ";
                    return Response.Failure;
                }
                Role = role;

                FullName = Name + " " + LastName;

                return Response.Success;
            }
            catch (Exception ex)
            {
                LogItem logItem = new LogItem();
                logItem.Create("Error: User.Read(string). " + ex.Message, LogType.Errors);
                logItem = null;
                mstrResponseMessage += ex.Message;
                return Response.Failure;
            }
            finally
            {
                dalSecurity = null;
            }
        }

        /// <summary>
        /// Returns every user visible to intActionUserId as a new User object, running one
        /// Role.Read query per row. Zero rows or any failed role read throws. The catch logs the
        /// error, appends the message and rethrows as ApplicationException("Error Loading Users"),
        /// so callers get either a non-empty list or that exception, never an empty list.
        /// </summary>
        public IList<User> ReturnList(int intActionUserId)
        {
            DalSecurity dalSecurity = new DalSecurity();
            ActionUserId = intActionUserId;
            // Resetting Users before the query means a failed call leaves an empty list rather
            // than the previous results.
            Users = new List<User>();

            try
            {
                mdtblResponse = dalSecurity.UserReadList((int)ActionUserId);
                // An empty result is treated as an error and routed through the catch, not
                // returned.
                if (mdtblResponse.Rows.Count == 0)
                {
                    mstrResponseMessage += "DalSecurity.UserReadList(int) Failed. ";
                    throw new ApplicationException();
                }

                foreach (DataRow objRow in mdtblResponse.Rows)
                {
                    User user = new User();
                    Role role = new Role();

                    user.Id = Convert.ToInt32(objRow["fldId"]);
                    user.UserName = (string)objRow["fldUsername"];
                    user.Password = (string)objRow["fldPassword"];
               
                    // Each listed user's ActionUserId is its own id, while the role read below
                    // runs as the caller, intActionUserId.
                    user.ActionUserId = Convert.ToInt32(objRow["fldId"]);
                    user.Active = (string)objRow["fldActive"];
                    



                    if (objRow["fldLastEntered"] != DBNull.Value)
                    {
                        user.LastEntered = (DateTime)objRow["fldLastEntered"];
                    }

                    if (objRow["fldName"] != DBNull.Value)
                    {
                        user.Name = (string)objRow["fldName"];
                    }
                    if (objRow["fldLastName"] != DBNull.Value)
                    {
                        user.LastName = (string)objRow["fldLastName"];
                    }
                    if (objRow["fldEmail"] != DBNull.Value)
                    {
                        user.Email = (string)objRow["fldEmail"];
                    }

                    //READ ROLE//
                    mResponse = role.Read(Convert.ToInt32(objRow["fldRoleId"]), intActionUserId);
                    if (mResponse == Response.Failure)
                    {
                        mstrResponseMessage += "Role.Read(int, int) Failed. ";
                        throw new ApplicationException();
                    }

                    user.Role = role;

                    user.FullName = user.Name + " " + user.LastName;

                    // Turns the status code into display text. "I" becomes "Inactive", and "A",
                    // "L", "D" or any other code becomes "Active". Listed users therefore hold
                    // words, not codes, in Active.
                    if (user.Active == "I")
                    {
                        user.Active = "Inactive";
                    }
                    else
                    {
                        user.Active = "Active";
                    }

                    // Users is both filled here and returned, so the property and the return value
                    // are the same list.
                    Users.Add(user);
                }
                return Users;
            }
            catch (Exception ex)
            {
                LogItem logItem = new LogItem();
                logItem.Create("Error: User.ReturnList(int). " + ex.Message, (int)ActionUserId, LogType.Errors);
                logItem = null;
                mstrResponseMessage += ex.Message;
                // The original exception text survives only in the log and in ResponseMessage. The
                // thrown exception carries a fixed message.
                throw new ApplicationException("Error Loading Users");
            }
            finally
            {
                dalSecurity = null;
            }
        }

        /// <summary>
        /// Builds a display DataTable of users matching strUserName as seen by intActionUserID. The
        /// search string goes straight to DalSecurity.UserReturnSearch. Like ReturnList, zero rows
        /// or a failed role read throws, and the catch logs the error and rethrows an
        /// ApplicationException with no message.
        /// </summary>
        public virtual DataTable ReturnSearch(int intActionUserID, string strUserName)
        {
            DalSecurity dalSecurity = new DalSecurity();
            DataTable dtblReturnSearch = new DataTable();
            DataColumn dataColumn = new DataColumn();
            ActionUserId = intActionUserID;

            try
            {
                mdtblResponse = dalSecurity.UserReturnSearch(intActionUserID, strUserName);
                if (mdtblResponse.Rows.Count == 0)
                {
                    throw new ApplicationException();
                }

                // Ten columns are declared in this order before any rows are added. Callers
                // binding to the table depend on these names.
                dataColumn = new DataColumn("ID", typeof(int));
                dtblReturnSearch.Columns.Add(dataColumn);
           
                dataColumn = new DataColumn("Username", typeof(string));
                dtblReturnSearch.Columns.Add(dataColumn);
    
                dataColumn = new DataColumn("Password", typeof(string));
                dtblReturnSearch.Columns.Add(dataColumn);
               
                dataColumn = new DataColumn("Name", typeof(string));
                dtblReturnSearch.Columns.Add(dataColumn);
                         
                dataColumn = new DataColumn("LastName", typeof(string));
                dtblReturnSearch.Columns.Add(dataColumn);
                
                // The Role column holds the loaded Role object itself, not its id.
                dataColumn = new DataColumn("Role", typeof(Role));
                dtblReturnSearch.Columns.Add(dataColumn);
 
                dataColumn = new DataColumn("Active", typeof(string));
                dtblReturnSearch.Columns.Add(dataColumn);
           
                dataColumn = new DataColumn("Email", typeof(string));
                dtblReturnSearch.Columns.Add(dataColumn);
             
                // ActionUserId and LastEntered are declared as string columns, although the values
                // assigned to them below are an int and a DateTime.
                dataColumn = new DataColumn("ActionUserId", typeof(string));
                dtblReturnSearch.Columns.Add(dataColumn);
           
                dataColumn = new DataColumn("LastEntered", typeof(string));
                dtblReturnSearch.Columns.Add(dataColumn);
           

                foreach (DataRow objRow in mdtblResponse.Rows)
                {
                    Role role = new Role();

                    DataRow newRow = dtblReturnSearch.NewRow();
                    newRow["ID"] = Convert.ToInt32(objRow["fldId"]);
                    // Source columns that are DBNull are simply not assigned, so the matching
                    // cells keep their DBNull default.
                    if (objRow["fldLastEntered"] != System.DBNull.Value)
                    {
                        newRow["LastEntered"] = (DateTime)objRow["fldLastEntered"];
                    }

                    if (objRow["fldUsername"] != System.DBNull.Value)
                    {
                        newRow["Username"] = (string)objRow["fldUsername"];
                    }
                    if (objRow["fldPassword"] != System.DBNull.Value)
                    {
                        newRow["Password"] = (string)objRow["fldPassword"];
                    }
                    if (objRow["fldName"] != DBNull.Value)
                    {
                        newRow["Name"] = (string)objRow["fldName"];
                    }
                    if (objRow["fldLastName"] != DBNull.Value)
                    {
                        newRow["LastName"] = (string)objRow["fldLastName"];
                    }
                    if (objRow["fldEmail"] != DBNull.Value)
                    {
                        newRow["Email"] = (string)objRow["fldEmail"];
                    }
                    // The ActionUserId column repeats the user's own fldId, the same value as ID.
                    if (objRow["fldId"] != System.DBNull.Value)
                    {
                        newRow["ActionUserId"] = Convert.ToInt32(objRow["fldId"]);
                    }
                    if (objRow["fldActive"] != System.DBNull.Value)
                    {
                        newRow["Active"] = (string)objRow["fldActive"];
                    }

                    //READ ROLE//
                    mResponse = role.Read(Convert.ToInt32(objRow["fldRoleId"]), intActionUserID);
                    if (mResponse == Response.Failure)
                    {
                        mstrResponseMessage += "Role.Read(int, int) Failed. ";
                        throw new ApplicationException();
                    }

                    // Role.Read runs once per row with the caller's id, so a search returning n
                    // rows makes n role queries.
                    newRow["Role"] = role;

                    // Replaces the raw code stored a few lines above. For example, "I" shows as
                    // "Inactive" and "A" or "L" show as "Active". This reads fldActive again with
                    // a direct cast.
                    if ((string)objRow["fldActive"] == "I")
                    {
                        newRow["Active"] = "Inactive";
                    }
                    else
                    {
                        newRow["Active"] = "Active";
                    }

                    dtblReturnSearch.Rows.Add(newRow);
                }
                return dtblReturnSearch;
            }
            catch (Exception ex)
            {
                LogItem logItem = new LogItem();
                logItem.Create("Error: User.ReturnSearch(int, string). " + ex.Message, (int)ActionUserId, LogType.Errors);
                logItem = null;
                mstrResponseMessage += ex.Message;
                throw new ApplicationException();
            }
            finally
            {
                dalSecurity = null;
            }
        }

        /// <summary>
        /// Inserts a new user after Validate(Create) passes. It forces Active to "A", passes
        /// Role.Id to UserCreate, and on a positive return stores that value as Id. Validation
        /// failure appends a fixed property list to ResponseMessage and returns Failure without
        /// touching the database.
        /// </summary>
        public override Response Create()
        {
            if (Validate(Validations.Create) == Response.Success)
            {
                DalSecurity dalSecurity = new DalSecurity();

                try
                {
                    // New accounts always start active, whatever Active held before. The instance
                    // keeps "A" even if the insert then fails.
                    Active = "A";
                    mintResponse = dalSecurity.UserCreate(UserName, Password, Name, LastName, Email, Active, (int)Role.Id);
                    // For example, a return of 42 makes Id 42. A return of 0 or less is reported
                    // as Failure.
                    if (mintResponse > 0)
                    {
                        Id = mintResponse;
                        return Response.Success;
                    }
                    else
                    {
                        mstrResponseMessage += "DalSecurity.UserCreate(string, string, string, string, string, string, string, int, int, int) Failed. ";
                        return Response.Failure;
                    }
                }
                catch (Exception ex)
                {
                    LogItem logItem = new LogItem();
                    // Validate has already required a non-null ActionUserId, so this cast has a
                    // value.
                    logItem.Create("Error: User.Create(). " + ex.Message, (int)ActionUserId, LogType.Errors);
                    logItem = null;
                    mstrResponseMessage += ex.Message;
                    return Response.Failure;
                }
                finally
                {
                    dalSecurity = null;
                }
            }
            else
            {
                mstrResponseMessage += "Failed to set one or more of the following Properties: Username, Name, LastName, EmployeeId, Email, ActionUserId, Role. ";
                return Response.Failure;
            }
        }

        /// <summary>
        /// Saves all editable fields for an existing user once Validate(Update) passes, and returns
        /// DalSecurity's Response directly. Active is sent as it stands and is not validated. A
        /// user loaded by ReturnList holds "Active"/"Inactive" there rather than a status code.
        /// </summary>
        public override Response Update()
        {
            if (Validate(Validations.Update) == Response.Success)
            {
                DalSecurity dalSecurity = new DalSecurity();

                try
                {
                    // Validate(Update) has already ensured Id is non-null before it is converted
                    // here.
                    return dalSecurity.UserUpdate(Convert.ToInt32(Id), UserName, Password, Name, LastName, Email, Active, (int)Role.Id);
                }
                catch (Exception ex)
                {
                    LogItem logItem = new LogItem();
                    logItem.Create("Error: User.Update(). " + ex.Message, (int)ActionUserId, LogType.Errors);
                    logItem = null;
                    mstrResponseMessage += ex.Message;
                    return Response.Failure;
                }
                finally
                {
                    dalSecurity = null;
                }
            }
            else
            {
                mstrResponseMessage += "Failed to set one or more of the following Properties: Id, Username, Name, LastName, EmployeeId, Email, Active, ActionUserId, Role. ";
                return Response.Failure;
            }
        }

        /// <summary>
        /// Deletes by the given ids and returns the DAL's Response. It does not read or change this
        /// instance's Id or ActionUserId. Only ResponseMessage grows on an exception.
        /// </summary>
        public override Response Delete(int intUserId, int intActionUserID)
        {
            DalSecurity dalSecurity = new DalSecurity();

            try
            {
                return dalSecurity.UserDelete(intUserId, intActionUserID);
            }
            catch (Exception ex)
            {
                LogItem logItem = new LogItem();
                logItem.Create("Error: User.Delete(int, int). " + ex.Message, intActionUserID, LogType.Errors);
                logItem = null;
                mstrResponseMessage += ex.Message;
                return Response.Failure;
            }
            finally
            {
                dalSecurity = null;
            }
        }

        /// <summary>
        /// Authenticates the UserName and Password set by the caller. LogInTries must also be set,
        /// otherwise the method returns InsufficientData before any database work. The checks run
        /// in a fixed order: existence, try limit, locked status, password, expiration. Each check
        /// returns its own LogInResponse, so a later check never runs when an earlier one stops the
        /// login. Success writes a login log entry and calls UpdateLogInTime.
        /// </summary>
        public LogInResponse LogIn()
        {
            // Checks the password through its backing field, which is the same value as Password.
            if (UserName == "" || mstrPassword == "" || mintLogInTries == null)
            {
                mstrResponseMessage += "Failed to set one or more of the following Properties: UserName, Password, LogInTries. ";
                return LogInResponse.InsufficientData;
            }

            // One LogItem serves every log entry written during this call.
            LogItem logItem = new LogItem();
            
            try
            {
                mDirectoryResponse = Response.Success;
                if (mDirectoryResponse == Response.Success)
                {
                    //CHECK USER NAME//
                    string strPassword = Password;
                    // strPassword holds the caller's typed password, captured just before this
                    // call because Read(string) replaces Password with the stored value. The two
                    // are compared further down.
                    mResponse = Read(UserName);
                    if (mResponse == Response.Failure)
                    {
                        // Unknown usernames are logged without a user id, since none was loaded.
                        logItem.Create("LOGIN TRY WITH NON EXISTENT USERNAME.", LogType.Users);
                        mstrResponseMessage += "User.Read(string) Failed. ";
                        return LogInResponse.NonExistent;
                    }

                    //CHECK LOG IN TRIES AND DEACTIVATE IF EXCEEDED//
                    if (mintLogInTries >= Convert.ToInt32(ConfigurationManager.AppSettings["LogInTries"]))
                    {
                        // Reaching the configured AppSettings "LogInTries" limit deactivates the
                        // account, which sets Active to "I", before the password is checked. With
                        // a limit of 3, a LogInTries of 3 deactivates and returns Locked. A
                        // missing setting converts to 0, so any try count reaches it. Only a
                        // failed deactivation returns Failure.
                        mResponse = Activation(ActivationType.Deactivate, (int)Id, (int)ActionUserId);
                        if (mResponse == Response.Failure)
                        {
                            mstrResponseMessage += "User.Activation(ActivationType, int, int) Failed. ";
                            return LogInResponse.Failure;
                        }
                        else
                        {
                            mstrResponseMessage += "User.Activation(ActivationType, int, int) Failed. ";
                            return LogInResponse.Locked;
                        }
                    }

                    //CHECK IF USER IS LOCKED//
                    if (Active == "L" || Active == "I" || Active == "D")
                    {
                        // Statuses "L", "I" and "D" return Locked before the password comparison,
                        // so a locked account gets Locked whether or not the password matches.
                        logItem.Create("LOGIN TRY WITH LOCKED ACCOUNT.", (int)Id, LogType.Users);
                        return LogInResponse.Locked;
                    }

                    //CHECK PASSWORD//
                    if (Password != strPassword)
                    {
                        // A wrong password returns without a log entry. This method never changes
                        // LogInTries; the count arrives from the caller.
                        return LogInResponse.IncorrectPassword;
                    }

                    //CHECK IF USER IS EXPIRED//
                    if (((DateTime)LastEntered).AddDays(Convert.ToDouble(ConfigurationManager.AppSettings["LogInExpiration"])) < DateTime.Now)
                    {
                        // The account expires when LastEntered plus the AppSettings
                        // "LogInExpiration" days falls before now. With a setting of 90 and a last
                        // entry 100 days ago, the result is Expired. A null LastEntered makes the
                        // cast throw, which the catch turns into Failure.
                        logItem.Create("LOGIN TRY WITH EXPIRED ACCOUNT.", (int)Id, LogType.Users);
                        return LogInResponse.Expired;
                    }

                    // On success, the login is logged and the login time update is requested.
                    // Success is returned whatever Response UpdateLogInTime gives.
                    logItem.Create("USER LOGIN.", (int)Id, LogType.Users);
                    UpdateLogInTime();
                    return LogInResponse.Success;
                }
                else
                {
                    return LogInResponse.DirectoryAccesFailure;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from any step, including the configuration conversions and the
                // LastEntered cast, end here as Failure.
                logItem.Create("Error: User.LogIn(). " + ex.Message, (int)ActionUserId, LogType.Errors);
                return LogInResponse.Failure;
            }
            finally
            {
                logItem = null;
            }
        }

        /// <summary>
        /// Sets the account status through the status-only UserUpdate overload. As a side effect it
        /// assigns Id, ActionUserId and Active on this instance, so after LogIn deactivates a user,
        /// Active reads "I". Any enum value other than Activate or Deactivate returns Failure
        /// without a database call.
        /// </summary>
        public Response Activation(ActivationType ActivationType, int intUserId, int intActionUserId)
        {
            DalSecurity dalSecurity = new DalSecurity();
            Id = intUserId;
            ActionUserId = intActionUserId;
            
            try
            {
                switch (ActivationType)
                {
                    case ActivationType.Activate:
                        Active = "A";
                        // "A" is the same active code that Create writes.
                        return dalSecurity.UserUpdate((int)Id, Active, (int)ActionUserId);
                    case ActivationType.Deactivate:
                        // "I" is one of the codes LogIn treats as locked.
                        Active = "I";
                        return dalSecurity.UserUpdate((int)Id, Active, (int)ActionUserId);
                    default:
                        mstrResponseMessage += "ActivationType switch Failed. ";
                        return Response.Failure;
                }
            }
            catch (Exception ex)
            {
                LogItem logItem = new LogItem();
                logItem.Create("Error: User.Activation(ActivationType, int, int). " + ex.Message, (int)ActionUserId, LogType.Errors);
                logItem = null;
                mstrResponseMessage += ex.Message;
                return Response.Failure;
            }
            finally
            {
                dalSecurity = null;
            }
        }

        /// <summary>
        /// Records the login time for Id, attributed to ActionUserId. Both must already be set,
        /// which LogIn guarantees by running Read(string) first.
        /// </summary>
        private Response UpdateLogInTime()
        {
            DalSecurity dalSecurity = new DalSecurity();

            try
            {
                return dalSecurity.UserUpdateLogInTime((int)Id, (int)ActionUserId);
            }
            catch (Exception ex)
            {
                LogItem logItem = new LogItem();
                logItem.Create("Error: User.UpdateLogInTime(). " + ex.Message, (int)ActionUserId, LogType.Errors);
                logItem = null;
                mstrResponseMessage += ex.Message;
                return Response.Failure;
            }
            finally
            {
                dalSecurity = null;
            }
        }

        /// <summary>
        /// Checks required fields for an operation. Strings count as missing when they equal "",
        /// and ActionUserId and Role when they are null. Create needs UserName, Password, Name,
        /// Email, ActionUserId and Role. Update needs the same plus Id. LastName and Active are not
        /// checked by either. Any other Validations value fails.
        /// </summary>
        private Response Validate(Validations Validation)
        {
            switch (Validation)
            {
                case Validations.Create:
                    if (UserName == "" || Password == "" || Name == "" || Email == "" || ActionUserId == null || Role == null)
                    {
                        return Response.Failure;
                    }
                    return Response.Success;
                case Validations.Update:
                    if (Id == null || UserName == "" || Password == "" || Name == "" || Email == "" || ActionUserId == null || Role == null)
                    {
                        return Response.Failure;
                    }
                    return Response.Success;
                default:
                    return Response.Failure;
            }
        }

        #endregion

        #region ToString Method

        /// <summary>
        /// Returns the constant "User" for every instance, not the username or any field value.
        /// </summary>
        public override string ToString()
        {
            return "User";
        }

 
        #endregion
    }
}
