/*
 * Exercises the classifieds and security classes end to end from a console. It creates a make and
 * a boat type, then finds their ids by looking for their descriptions in the listings. It creates
 * a classified that refers to both and has one photo, finds it by make and reads it back. It then
 * builds a privilege, a role holding it and a user holding the role, and logs in through a
 * separate User object. Finally it tries a classified with no boat type. Each step prints what its
 * call returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using GardeTro.Classifieds;
using GardeTro.Common;
using GardeTro.Security;

// What a page of the site does: creates the real classes and calls them, against the running stand-ins.
// Usage: mono GardeTro.Example.exe [photo file]
class Program
{
    static void Main(string[] args)
    {
        // A time-of-day tag added to every name, so that names from runs at different seconds
        // differ and each lookup below can find exactly one row.
        string strTag = DateTime.Now.ToString("HHmmss");

        Make make = new Make { Description = "Bertram " + strTag, ActionUserId = 1, Actioneer = Actioneer.Application };
        Console.WriteLine("Make created: " + make.Create());
        BoatType type = new BoatType { Description = "Sportfish " + strTag, ActionUserId = 1, Actioneer = Actioneer.Application };
        Console.WriteLine("Boat type created: " + type.Create());
        // Single needs exactly one listed make with this description; the id found here is the one
        // that the classified and the search below use.
        make.Id = Make.ReturnList(1).Single(m => m.Description == make.Description).Id;
        type.Id = BoatType.ReturnList(1).Single(t => t.Description == type.Description).Id;
        Console.WriteLine("Makes listed: " + Make.ReturnList(1).Count + ", the new one " + make.Id + " " + make.Description);
        Console.WriteLine("Boat types listed: " + BoatType.ReturnList(1).Count + ", the new one " + type.Id + " " + type.Description);

        // Without a file argument, four fixed bytes are the photo data, and the read-back below
        // then reports 4 bytes.
        byte[] bytePhoto = args.Length > 0 ? File.ReadAllBytes(args[0]) : new byte[] { 0x89, 0x50, 0x4E, 0x47 };
        Classified classified = new Classified
        {
            TypeId = type.Id, MakeId = make.Id, Year = "2004", Length = "31", BeamFt = "11", BeamIn = "2", Price = "45000",
            BoatDescription = "Twin diesels, low hours", ContactFirstName = "Pedro " + strTag, ContactLastName = "Colon",
            DealerName = "Bay Yachts", Address = "2 Marina Way", City = "Ponce", State = "PR", ZIPCode = "00716",
            Telephone1 = "787-555-0199", Email = "pedro@example.com", ActionUserId = 1, Actioneer = Actioneer.Application,
            PhotoList = new List<Photo> { new Photo { PhotoImageUrl = "bow.jpg", PhotoAlternateText = "Bow", PhotoImageData = bytePhoto } }
        };
        Console.WriteLine("Classified created: " + classified.Create());
        DataTable byMake = new Classified().ReturnSearchByParameters(1, (int)make.Id, null, null, null);
        Console.WriteLine("Found by make " + make.Id + ": " + string.Join(", ", byMake.Rows.Cast<DataRow>().Select(r => r["ID"] + " " + r["BoatMake"] + " $" + r["Price"])));
        Classified read = new Classified();
        // Rows[0] requires the search by the new make to have found at least one classified; its
        // ID column is then read back in full with its photo list.
        Console.WriteLine("Classified read: " + read.Read((int)byMake.Rows[0]["ID"], 1) + ", " + read.ContactFirstName + " " + read.ContactLastName
            + ", " + read.City + ", " + read.PhotoList.Count + " photo of " + read.PhotoList[0].PhotoImageData.Length + " bytes");

        Privilege privilege = new Privilege { Description = "Edit classifieds " + strTag, ToolTip = "Edits boats", Type = PrivilegeType.Application, ActionUserId = 1 };
        Console.WriteLine("Privilege created: " + privilege.Create() + ", id " + privilege.Id);
        Role role = new Role { Description = "Broker " + strTag, ActionUserId = 1, Privileges = new List<Privilege> { privilege } };
        Console.WriteLine("Role created: " + role.Create() + ", id " + role.Id);
        User user = new User { UserName = "broker" + strTag, Password = "secret", Name = "Ana", LastName = "Ortiz", Email = "ana@example.com", ActionUserId = 1, Role = role };
        Console.WriteLine("User created: " + user.Create() + ", id " + user.Id);
        // A separate object that holds only the user name, the password and a try count of zero is
        // what logs in.
        User login = new User { UserName = user.UserName, Password = "secret", LogInTries = 0 };
        Console.WriteLine("Log in as " + user.UserName + ": " + login.LogIn());

        // TypeId is left unset here, unlike the classified above.
        Classified missing = new Classified { MakeId = make.Id, Price = "100", ActionUserId = 1, Actioneer = Actioneer.Application };
        Console.WriteLine("Classified without a boat type: " + missing.Create() + " (a required field is missing)");
    }
}
