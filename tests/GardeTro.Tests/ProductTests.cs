/*
 * Exercises the product and bulletin methods of DalGardeTro against the database, with each test
 * creating its own rows and finding them again by a name or title from Db.Unique. Products go
 * through create, read, update and delete. Bullets are added with raw SQL and then checked through
 * the three bullet read and list calls, including that a product update leaves the product with no
 * bullets. Bulletins are checked the same way, plus a day-first date string that is refused and
 * leaves no listed row.
 */
using System;
using System.Data;
using System.Linq;
using GardeTro.Common;
using GardeTro.DAL;
using Xunit;

namespace GardeTro.Tests
{
    public class ProductTests
    {
        /// <summary>
        /// Creates a product in category 4 and finds its ID by scanning ProductsReturnList for the
        /// matching Name; Single throws if the name matches no row or several rows, so the lookup
        /// needs a name that matches exactly one.
        /// </summary>
        static int NewProduct(DalGardeTro dal, string strName)
        {
            Assert.Equal(Response.Success, dal.ProductsCreate(strName, "Marine battery", "Deep cycle", "battery.png", "A battery", 4, 1));
            return (int)dal.ProductsReturnList(1).Rows.Cast<DataRow>().Single(r => (string)r["Name"] == strName)["ID"];
        }

        [Fact]
        public void ProductIsCreatedReadUpdatedAndDeleted()
        {
            DalGardeTro dal = new DalGardeTro();
            int intId = NewProduct(dal, Db.Unique("Battery"));

            DataRow read = dal.ProductsRead(intId, 1).Rows[0];
            Assert.Equal("Marine battery", read["Description"]);
            // The expected value is an int literal compared as object, so the check passes only if
            // the column reads back as an Int32 with value 4.
            Assert.Equal(4, read["IDCategory"]);

            string strName = Db.Unique("Anchor");
            Assert.Equal(Response.Success, dal.ProductsUpdate(intId, strName, "Plough anchor", "15 kg", "anchor.png", "An anchor", 5, 1));
            read = dal.ProductsRead(intId, 1).Rows[0];
            Assert.Equal(strName, read["Name"]);
            Assert.Equal(5, read["IDCategory"]);

            Assert.Equal(Response.Success, dal.ProductDelete(intId, 1));
            // Reading a deleted product returns an empty table rather than failing, so the check
            // counts rows.
            Assert.Equal(0, dal.ProductsRead(intId, 1).Rows.Count);
        }

        [Fact]
        public void BulletsAreListedAndReadAndUpdateClearsThem()
        {
            DalGardeTro dal = new DalGardeTro();
            int intId = NewProduct(dal, Db.Unique("Winch"));
            // Bullets are written with SQL outside DalGardeTro, and the int that Db.Insert returns
            // is used below as the first bullet's ID.
            int intBullet = Db.Insert("INSERT INTO ProductBullets (IDProduct, Description) VALUES (" + intId + ", 'Stainless')");
            Db.Insert("INSERT INTO ProductBullets (IDProduct, Description) VALUES (" + intId + ", 'Two speed')");

            // The expected array is in insertion order, so the sequence comparison fails if
            // ProductBulletsReadList returns the bullets in another order.
            Assert.Equal(new[] { "Stainless", "Two speed" }, dal.ProductBulletsReadList(intId).Rows.Cast<DataRow>().Select(r => (string)r["Description"]));
            Assert.Equal(intId, dal.ProductBulletsRead(intBullet, 1).Rows[0]["IDProduct"]);
            Assert.Contains(dal.ProductBulletsReturnList(1).Rows.Cast<DataRow>(), r => (int)r["ID"] == intBullet);

            // ProductsUpdate is given no bullets, and the next check shows that this update clears
            // the two bullets inserted above.
            Assert.Equal(Response.Success, dal.ProductsUpdate(intId, Db.Unique("Winch"), "Winch", "40:1", "winch.png", "A winch", 4, 1));
            Assert.Equal(0, dal.ProductBulletsReadList(intId).Rows.Count);
        }
    }

    public class BulletinTests
    {
        [Fact]
        public void BulletinIsCreatedReadListedUpdatedAndDeleted()
        {
            DalGardeTro dal = new DalGardeTro();
            string strTitle = Db.Unique("Harbour bulletin");

            // The date goes in as a month-first string and is read back below as a DateTime, so
            // the round trip checks how the text is parsed.
            Assert.Equal(Response.Success, dal.BulletinCreate(strTitle, "11/15/2026", "nov.pdf", "nov.png", 1));
            // Only the title is known after create, so the ID is found by matching it in the list.
            int intId = (int)dal.BulletinReturnList(1).Rows.Cast<DataRow>().Single(r => (string)r["Title"] == strTitle)["ID"];
            DataRow read = dal.BulletinRead(intId, 1).Rows[0];
            Assert.Equal(new DateTime(2026, 11, 15), read["Date"]);
            Assert.Equal("nov.pdf", read["PdfUrl"]);

            Assert.Equal(Response.Success, dal.BulletinUpdate(intId, strTitle, "12/1/2026", "dec.pdf", "dec.png", 1));
            read = dal.BulletinRead(intId, 1).Rows[0];
            Assert.Equal(new DateTime(2026, 12, 1), read["Date"]);
            Assert.Equal("dec.png", read["ThumbnailUrl"]);

            Assert.Equal(Response.Success, dal.BulletinDelete(intId, 1));
            Assert.Equal(0, dal.BulletinRead(intId, 1).Rows.Count);
        }

        [Fact]
        public void BulletinWithADayFirstDateIsRefusedAndTheListStillWorks()
        {
            DalGardeTro dal = new DalGardeTro();
            string strTitle = Db.Unique("Year-end bulletin");

            // A day-first string whose first part is above 12 cannot be read month-first, and the
            // call reports Failure instead of throwing.
            Assert.Equal(Response.Failure, dal.BulletinCreate(strTitle, "31/12/2026", "dec.pdf", "dec.png", 1));

            // The list call still works after the refused create, and no row with this title was
            // added.
            Assert.DoesNotContain(dal.BulletinReturnList(1).Rows.Cast<DataRow>(), r => (string)r["Title"] == strTitle);
        }
    }
}
