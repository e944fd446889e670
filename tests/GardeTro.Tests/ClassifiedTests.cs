/*
 * Integration tests for boat classifieds and their lookups, run against the database: makes, boat
 * types, classifieds with contact and photos, and single photos. The builders chain. NewClassified
 * calls Boat, which creates a fresh boat type through BoatTypeTests.NewBoatType and takes a make
 * id from MakeTests.NewMake. Boat then attaches the photos given, or a default one. Create returns
 * only a Response, so each builder finds the new row's id afterwards by a description or contact
 * name made unique by Db.Unique. Tests then read, list, search, update or delete through the same
 * classes, and sometimes query tables directly to check what was written.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GardeTro.Classifieds;
using GardeTro.Common;
using Xunit;

namespace GardeTro.Tests
{
    // Classified.ReturnList reads every boat's photos, and a boat has none between its insert and its photos'
    // upload: the tests that make boats run one at a time.
    [CollectionDefinition("Boats", DisableParallelization = true)]
    public class BoatsCollection { }

    /// <summary>
    /// Joins the serial Boats collection because one of its tests creates boats through
    /// ClassifiedTests.NewClassified.
    /// </summary>
    [Collection("Boats")]
    public class MakeTests
    {
        /// <summary>
        /// Creates a make with a unique description and returns it with Id filled in. The id is
        /// looked up by that description in the list because Create reports only a Response. Single
        /// fails the test unless the description is listed exactly once.
        /// </summary>
        internal static Make NewMake()
        {
            Make make = new Make { Description = Db.Unique("Bertram"), ActionUserId = 1, Actioneer = Actioneer.Application };
            Assert.Equal(Response.Success, make.Create());
            make.Id = Make.ReturnList(1).Single(m => m.Description == make.Description).Id;
            return make;
        }

        [Fact]
        public void MakeIsCreatedReadListedUpdatedAndDeleted()
        {
            Make make = NewMake();

            // Reads into a fresh object, so the checks see what the database holds rather than the
            // values NewMake set.
            Make read = new Make();
            Assert.Equal(Response.Success, read.Read((int)make.Id, 1));
            Assert.Equal(make.Description, read.Description);
            read.Description = Db.Unique("Hatteras");
            read.Actioneer = Actioneer.Application;
            // Update works from the read object, which carries the Id that Read filled in.
            Assert.Equal(Response.Success, read.Update());
            Assert.Equal(read.Description, Make.ReturnList(1).Single(m => m.Id == make.Id).Description);

            // DeleteCheck succeeds here because no boat uses this make; the next test shows the
            // opposite case.
            Assert.Equal(Response.Success, read.DeleteCheck((int)make.Id, 1));
            Assert.Equal(Response.Success, read.Delete((int)make.Id, 1));
            // After Delete, a Read of the same id returns Failure, which is how the test shows the
            // row is gone.
            Assert.Equal(Response.Failure, new Make().Read((int)make.Id, 1));
        }

        [Fact]
        public void MakeWithBoatsIsCountedAndCannotBeDeleted()
        {
            Make make = NewMake();
            // Two boats of this make: BoatCount from ReturnListCount should be 2, and DeleteCheck
            // should refuse the make.
            ClassifiedTests.NewClassified((int)make.Id, "10000", "20");
            ClassifiedTests.NewClassified((int)make.Id, "20000", "30");

            Assert.Equal(2, Make.ReturnListCount(1).Single(m => m.Id == make.Id).BoatCount);
            Assert.Equal(Response.Failure, make.DeleteCheck((int)make.Id, 1));
        }

        [Fact]
        public void ServiceCreatesAMakeWithoutAnActionUser()
        {
            // Actioneer.Service with ActionUserId left unset; Create is still expected to succeed.
            Make make = new Make { Description = Db.Unique("Viking"), Actioneer = Actioneer.Service };

            Assert.Equal(Response.Success, make.Create());
            Assert.Contains(Make.ReturnList(1), m => m.Description == make.Description);
        }

        [Fact]
        public void CreateWithoutDescriptionIsInsufficientData()
        {
            // A null Description and one never assigned both give InsufficientData.
            Assert.Equal(Response.InsufficientData, new Make { Description = null, ActionUserId = 1, Actioneer = Actioneer.Application }.Create());
            Assert.Equal(Response.InsufficientData, new Make { ActionUserId = 1, Actioneer = Actioneer.Application }.Create());
        }
    }

    [Collection("Boats")]
    public class BoatTypeTests
    {
        /// <summary>
        /// Same pattern as NewMake: create with a unique description, then find the Id by that
        /// description in ReturnList.
        /// </summary>
        internal static BoatType NewBoatType()
        {
            BoatType type = new BoatType { Description = Db.Unique("Sportfish"), ActionUserId = 1, Actioneer = Actioneer.Application };
            Assert.Equal(Response.Success, type.Create());
            type.Id = BoatType.ReturnList(1).Single(t => t.Description == type.Description).Id;
            return type;
        }

        [Fact]
        public void BoatTypeIsCreatedReadListedUpdatedAndDeleted()
        {
            BoatType type = NewBoatType();

            BoatType read = new BoatType();
            Assert.Equal(Response.Success, read.Read((int)type.Id, 1));
            Assert.Equal(type.Description, read.Description);
            read.Description = Db.Unique("Trawler");
            read.Actioneer = Actioneer.Application;
            Assert.Equal(Response.Success, read.Update());
            Assert.Equal(read.Description, BoatType.ReturnList(1).Single(t => t.Id == type.Id).Description);

            Assert.Equal(Response.Success, read.DeleteCheck((int)type.Id, 1));
            Assert.Equal(Response.Success, read.Delete((int)type.Id, 1));
            Assert.Equal(Response.Failure, new BoatType().Read((int)type.Id, 1));
        }

        [Fact]
        public void ServiceCreatesATypeWithoutAnActionUser()
        {
            BoatType type = new BoatType { Description = Db.Unique("Catamaran"), Actioneer = Actioneer.Service };

            Assert.Equal(Response.Success, type.Create());
            Assert.Contains(BoatType.ReturnList(1), t => t.Description == type.Description);
        }

        [Fact]
        public void DeleteCheckRefusesATypeThatABoatUses()
        {
            // The boat's TypeId is the fresh type that Boat created, so only this one boat uses
            // it; DeleteCheck must still refuse that type.
            Classified boat = ClassifiedTests.NewClassified((int)MakeTests.NewMake().Id, "9000", "18");

            Assert.Equal(Response.Failure, new BoatType().DeleteCheck((int)boat.TypeId, 1));
        }

        [Fact]
        public void CreateWithoutDescriptionIsInsufficientData()
        {
            Assert.Equal(Response.InsufficientData, new BoatType { ActionUserId = 1, Actioneer = Actioneer.Application }.Create());
        }
    }

    [Collection("Boats")]
    public class ClassifiedTests
    {
        /// <summary>
        /// PhotoImageData is a new Guid's 16 bytes, so each photo's data differs and a read-back
        /// comparison shows the right photo came back.
        /// </summary>
        internal static Photo NewPhoto(string strAlternateText)
        {
            return new Photo { PhotoImageUrl = strAlternateText + ".jpg", PhotoAlternateText = strAlternateText, PhotoImageData = Guid.NewGuid().ToByteArray() };
        }

        /// <summary>
        /// Builds an unsaved classified with a new boat type and fixed contact details. Only
        /// ContactFirstName is unique, and later searches key on it. With no photos passed, it gets
        /// one photo with alternate text bow, unless the caller then replaces PhotoList.
        /// </summary>
        internal static Classified Boat(int intMakeId, string strPrice, string strLength, params Photo[] photos)
        {
            return new Classified
            {
                TypeId = BoatTypeTests.NewBoatType().Id, MakeId = intMakeId, Year = "2004", Length = strLength, BeamFt = "12", BeamIn = "6",
                Price = strPrice, BoatDescription = "Twin diesels", ContactFirstName = Db.Unique("Pedro"), ContactLastName = "Colon",
                DealerName = "Bay Yachts", Address = "2 Marina Way", City = "Ponce", State = "PR", ZIPCode = "00716", Telephone1 = "787-555-0199",
                Email = "pedro@example.com", OtherType = "", ActionUserId = 1, Actioneer = Actioneer.Application,
                PhotoList = photos.Length > 0 ? new List<Photo>(photos) : new List<Photo> { NewPhoto("bow") }
            };
        }

        /// <summary>
        /// Saves the boat and sets its Id from a search by the unique contact name. Rows[0] relies
        /// on that name matching just this boat.
        /// </summary>
        internal static Classified NewClassified(int intMakeId, string strPrice, string strLength, params Photo[] photos)
        {
            Classified classified = Boat(intMakeId, strPrice, strLength, photos);
            Assert.Equal(Response.Success, classified.Create());
            classified.Id = (int)new Classified().ReturnSearch(1, null, classified.ContactFirstName).Rows[0]["ID"];
            return classified;
        }

        /// <summary>
        /// Sorts the IDs so that comparisons with the expected arrays do not depend on the order in
        /// which the search returns rows.
        /// </summary>
        static IEnumerable<int> Ids(DataTable table)
        {
            return table.Rows.Cast<DataRow>().Select(r => (int)r["ID"]).OrderBy(i => i);
        }

        [Fact]
        public void ClassifiedIsCreatedWithContactAndPhotosAndReadBack()
        {
            Make make = MakeTests.NewMake();
            Classified created = NewClassified((int)make.Id, "45000", "31", NewPhoto("bow"), NewPhoto("stern"));

            Classified read = new Classified();
            Assert.Equal(Response.Success, read.Read((int)created.Id, 1));
            Assert.Equal(created.ContactFirstName, read.ContactFirstName);
            Assert.Equal("Ponce", read.City);
            Assert.Equal(make.Id, read.MakeId);
            Assert.Equal("45000", read.Price);
            // Photos come back in the order given, bow then stern. Each has BoatId set to the new
            // boat's id, though the photos were built without one.
            Assert.Equal(new[] { "bow", "stern" }, read.PhotoList.Select(p => p.PhotoAlternateText));
            Assert.Equal(created.PhotoList[1].PhotoImageData, read.PhotoList[1].PhotoImageData);
            Assert.All(read.PhotoList, p => Assert.Equal(created.Id, p.BoatId));
        }

        [Fact]
        public void ServiceCreatesAClassifiedWithoutAnActionUser()
        {
            Classified classified = Boat((int)MakeTests.NewMake().Id, "5000", "16");
            // With ActionUserId null and Actioneer.Service, Create is still expected to succeed.
            classified.ActionUserId = null;
            classified.Actioneer = Actioneer.Service;

            Assert.Equal(Response.Success, classified.Create());
        }

        [Fact]
        public void CreateWithAPhotoThatIsNotStoredIsFailure()
        {
            Photo longName = NewPhoto("bow");
            // 252 characters plus .jpg make a 256-character URL, which the test expects the photo
            // insert to reject.
            longName.PhotoImageUrl = new string('u', 252) + ".jpg";
            Classified classified = Boat((int)MakeTests.NewMake().Id, "5000", "16", longName);

            // Create reports Failure, yet the boat row is still found by its contact name and
            // deleted, so the boat insert stays in place when its photo does not.
            Assert.Equal(Response.Failure, classified.Create());
            Assert.Equal(Response.Success, classified.Delete((int)classified.ReturnSearch(1, null, classified.ContactFirstName).Rows[0]["ID"], 1));
        }

        [Fact]
        public void ReadOfABoatWithoutPhotosLogsAsTheReadingUser()
        {
            Classified classified = Boat((int)MakeTests.NewMake().Id, "5000", "16");
            // An empty photo list, so the saved boat has no photos at all.
            classified.PhotoList = new List<Photo>();
            Assert.Equal(Response.Success, classified.Create());
            int intId = (int)classified.ReturnSearch(1, null, classified.ContactFirstName).Rows[0]["ID"];
            // A random reader id from 1000000 to int.MaxValue - 1 lets the log query below match
            // only this run's entry.
            int intReader = new Random().Next(1000000, int.MaxValue);

            // Reading a boat with no photos returns Failure. It also writes one error log entry
            // whose message starts with Error: Photo.ReturnList, stored under the reader's id
            // rather than user 1.
            Assert.Equal(Response.Failure, new Classified().Read(intId, intReader));
            Assert.Equal(1, Db.Query("SELECT fldId FROM tblLogs WHERE fldMessage LIKE 'Error: Photo.ReturnList%' AND fldActionUserId = " + intReader).Rows.Count);
            Assert.Equal(Response.Success, classified.Delete(intId, 1));
        }

        [Fact]
        public void ListGivesEachClassifiedItsContactAndOwnPhotos()
        {
            int intMakeId = (int)MakeTests.NewMake().Id;
            Classified one = NewClassified(intMakeId, "1000", "10", NewPhoto("one"));
            Classified two = NewClassified(intMakeId, "2000", "12", NewPhoto("two a"), NewPhoto("two b"));

            // ReturnList also holds other tests' boats, so each boat here is picked out by its id.
            IList<Classified> list = Classified.ReturnList(1);

            Classified listedOne = list.Single(c => c.Id == one.Id), listedTwo = list.Single(c => c.Id == two.Id);
            Assert.Equal(one.ContactFirstName, listedOne.ContactFirstName);
            Assert.Equal(new[] { "one" }, listedOne.PhotoList.Select(p => p.PhotoAlternateText));
            // The second boat's entry holds only its own two photos, in insert order, and none of
            // the first boat's.
            Assert.Equal(new[] { "two a", "two b" }, listedTwo.PhotoList.Select(p => p.PhotoAlternateText));
        }

        [Fact]
        public void SearchFindsByMakePriceRangeAndLength()
        {
            int intMakeId = (int)MakeTests.NewMake().Id;
            Classified small = NewClassified(intMakeId, "15000", "25");
            Classified middle = NewClassified(intMakeId, "30000", "32");
            Classified large = NewClassified(intMakeId, "60000", "40");
            Classified search = new Classified();

            // Prices 15000, 30000 and 60000 with lengths 25, 32 and 40, all under one make. The
            // make alone matches all three. A range of 20000 to 50000 keeps 30000, and a minimum
            // of 20000 alone keeps 30000 and 60000.
            Assert.Equal(new[] { (int)small.Id, (int)middle.Id, (int)large.Id }, Ids(search.ReturnSearchByParameters(1, intMakeId, null, null, null)));
            Assert.Equal(new[] { (int)middle.Id }, Ids(search.ReturnSearchByParameters(1, intMakeId, "20000", "50000", null)));
            Assert.Equal(new[] { (int)middle.Id, (int)large.Id }, Ids(search.ReturnSearchByParameters(1, intMakeId, "20000", null, null)));
            // A single length of 30 acts as a lower bound: 32 and 40 match, 25 does not. The range
            // 20-35 keeps 25 and 32.
            Assert.Equal(new[] { (int)middle.Id, (int)large.Id }, Ids(search.ReturnSearchByParameters(1, intMakeId, null, null, "30")));
            Assert.Equal(new[] { (int)small.Id, (int)middle.Id }, Ids(search.ReturnSearchByParameters(1, intMakeId, null, null, "20-35")));
            // Length 0 with the price range still returns the 30000 boat, whose Length column
            // comes back as the string 32.
            Assert.Equal("32", search.ReturnSearchByParameters(1, intMakeId, "20000", "50000", "0").Rows[0]["Length"]);
        }

        [Fact]
        public void SearchFindsByIdAndByContactName()
        {
            Classified boat = NewClassified((int)MakeTests.NewMake().Id, "5000", "16");
            Classified search = new Classified();

            // ReturnSearch takes an id string, a contact name, or both; the first ten characters
            // of the name are enough to find the boat.
            Assert.Equal(new[] { (int)boat.Id }, Ids(search.ReturnSearch(1, boat.Id.ToString(), null)));
            Assert.Equal(new[] { (int)boat.Id }, Ids(search.ReturnSearch(1, null, boat.ContactFirstName.Substring(0, 10))));
            Assert.Equal(new[] { (int)boat.Id }, Ids(search.ReturnSearch(1, boat.Id.ToString(), boat.ContactFirstName)));
            // An id paired with a name that does not belong to it is expected to throw
            // ApplicationException rather than return an empty table.
            Assert.Throws<ApplicationException>(() => search.ReturnSearch(1, boat.Id.ToString(), "nobody"));
        }

        [Fact]
        public void UpdateChangesTheBoatAndContactAndReplacesThePhotos()
        {
            Classified boat = NewClassified((int)MakeTests.NewMake().Id, "5000", "16", NewPhoto("old a"), NewPhoto("old b"));
            Classified read = new Classified();
            // Update is made from a read copy, so it carries the stored Id and the other stored
            // fields.
            Assert.Equal(Response.Success, read.Read((int)boat.Id, 1));

            read.Price = "4500";
            read.City = "Mayaguez";
            read.Actioneer = Actioneer.Application;
            // Replacing PhotoList makes Update drop both old photos and store only the new one, as
            // the read below checks.
            read.PhotoList = new List<Photo> { NewPhoto("new") };
            Assert.Equal(Response.Success, read.Update());

            Classified updated = new Classified();
            Assert.Equal(Response.Success, updated.Read((int)boat.Id, 1));
            Assert.Equal("4500", updated.Price);
            Assert.Equal("Mayaguez", updated.City);
            Assert.Equal(new[] { "new" }, updated.PhotoList.Select(p => p.PhotoAlternateText));
        }

        [Fact]
        public void UpdateThatTheDatabaseRefusesKeepsTheOldPhotos()
        {
            Classified boat = NewClassified((int)MakeTests.NewMake().Id, "5000", "16", NewPhoto("old"));
            Classified read = new Classified();
            Assert.Equal(Response.Success, read.Read((int)boat.Id, 1));

            // A 51-character first name makes the update fail. The old photo must remain and the
            // new one must not be stored.
            read.ContactFirstName = new string('p', 51);
            read.Actioneer = Actioneer.Application;
            read.PhotoList = new List<Photo> { NewPhoto("new") };
            Assert.Equal(Response.Failure, read.Update());

            Classified kept = new Classified();
            Assert.Equal(Response.Success, kept.Read((int)boat.Id, 1));
            Assert.Equal(new[] { "old" }, kept.PhotoList.Select(p => p.PhotoAlternateText));
        }

        [Fact]
        public void DeleteRemovesTheClassifiedAndItsPhotos()
        {
            Classified boat = NewClassified((int)MakeTests.NewMake().Id, "5000", "16");

            Assert.Equal(Response.Success, boat.Delete((int)boat.Id, 1));

            Assert.Equal(Response.Failure, new Classified().Read((int)boat.Id, 1));
            // The Photos table links to a boat through IDProperty; no row may remain for the
            // deleted boat.
            Assert.Equal(0, Db.Query("SELECT ID FROM Photos WHERE IDProperty = " + boat.Id).Rows.Count);
        }

        [Fact]
        public void CreateWithARequiredFieldMissingIsInsufficientData()
        {
            // TypeId and the contact fields are unset. Create returns InsufficientData and writes
            // no Boats row with this description.
            Classified classified = new Classified { MakeId = 1, Price = "100", BoatDescription = "no type", ActionUserId = 1, Actioneer = Actioneer.Application };

            Assert.Equal(Response.InsufficientData, classified.Create());
            Assert.Equal(0, Db.Query("SELECT ID FROM Boats WHERE Description = 'no type'").Rows.Count);
        }
    }

    [Collection("Boats")]
    public class PhotoTests
    {
        [Fact]
        public void PhotoIsCreatedReadListedUpdatedAndDeleted()
        {
            Classified boat = ClassifiedTests.NewClassified((int)MakeTests.NewMake().Id, "5000", "16");
            // A photo created on its own for an existing boat; the unique alternate text lets it
            // be found in that boat's list.
            Photo photo = new Photo { BoatId = boat.Id, PhotoImageUrl = "deck.jpg", PhotoAlternateText = Db.Unique("deck"), ActionUserId = 1, Actioneer = Actioneer.Application };

            Assert.Equal(Response.Success, photo.Create());
            // Create returns only a Response, so the new photo's Id comes from
            // ClassifiedReturnList for this boat.
            Photo created = new Photo().ClassifiedReturnList(1, (int)boat.Id).Single(p => p.PhotoAlternateText == photo.PhotoAlternateText);
            Photo read = new Photo();
            Assert.Equal(Response.Success, read.Read((int)created.Id, 1));
            Assert.Equal(boat.Id, read.BoatId);
            Assert.Equal(photo.PhotoAlternateText, read.PhotoAlternateText);
            // ReturnList without a boat id also includes this photo, with its BoatId.
            Assert.Contains(new Photo().ReturnList(1), p => p.Id == created.Id && p.BoatId == boat.Id);

            read.PhotoAlternateText = "cockpit";
            read.Actioneer = Actioneer.Application;
            // Update changes the text and keeps the BoatId, as the fresh read below checks.
            Assert.Equal(Response.Success, read.Update());
            Photo updated = new Photo();
            Assert.Equal(Response.Success, updated.Read((int)created.Id, 1));
            Assert.Equal("cockpit", updated.PhotoAlternateText);
            Assert.Equal(boat.Id, updated.BoatId);

            Assert.Equal(Response.Success, read.Delete((int)created.Id, 1));
            Assert.Equal(Response.Failure, new Photo().Read((int)created.Id, 1));
        }

        [Fact]
        public void PhotoIsCreatedWithoutAnActionUser()
        {
            Classified boat = ClassifiedTests.NewClassified((int)MakeTests.NewMake().Id, "5000", "16");
            // ActionUserId is unset with Actioneer.Application, and Create is still expected to
            // succeed.
            Photo photo = new Photo { BoatId = boat.Id, PhotoImageUrl = "deck.jpg", PhotoAlternateText = Db.Unique("deck"), Actioneer = Actioneer.Application };

            Assert.Equal(Response.Success, photo.Create());
            Assert.Contains(new Photo().ClassifiedReturnList(1, (int)boat.Id), p => p.PhotoAlternateText == photo.PhotoAlternateText);
        }

        [Fact]
        public void UploadedPhotoIsReadWithItsBytes()
        {
            Photo uploaded = ClassifiedTests.NewPhoto("hull");
            Classified boat = ClassifiedTests.NewClassified((int)MakeTests.NewMake().Id, "5000", "16", uploaded);
            // Single works because NewClassified was given only this one photo.
            int intId = (int)new Photo().ClassifiedReturnList(1, (int)boat.Id).Single().Id;

            Photo read = new Photo();
            Assert.Equal(Response.Success, read.Read(intId, 1));
            // The 16 Guid bytes that NewPhoto set come back unchanged from Read.
            Assert.Equal(uploaded.PhotoImageData, read.PhotoImageData);
            Assert.Equal("hull", read.PhotoAlternateText);
        }
    }
}
