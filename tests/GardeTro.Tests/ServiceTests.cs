/*
 * Covers the service directory: Category, Service and Banner from GardeTro.Services and
 * GardeTro.Banners, plus the banner calls on DalGardeTro. Helpers create a category, a service in
 * a category with an optional banner, and an uploaded banner, and the tests chain them, so a
 * service test first creates its category and often a banner. The tests check create, read, list,
 * update and delete on each type, that a category in use fails DeleteCheck, that Actioneer.Service
 * lets a create skip the action user, that listing by category zero returns all, and that deleting
 * a service or its banner link also removes the banner.
 */
using System;
using System.Data;
using System.Linq;
using GardeTro.Banners;
using GardeTro.Common;
using GardeTro.DAL;
using GardeTro.Services;
using Xunit;

namespace GardeTro.Tests
{
    public class ServiceCategoryTests
    {
        /// <summary>
        /// Create does not hand back the new ID, so the helper finds it in the static ReturnList by
        /// description and stores it on the object.
        /// </summary>
        internal static Category NewCategory()
        {
            Category category = new Category { Description = Db.Unique("Category"), ActionUserId = 1, Actioneer = Actioneer.Application };
            Assert.Equal(Response.Success, category.Create());
            category.Id = Category.ReturnList(1).Single(c => c.Description == category.Description).Id;
            return category;
        }

        [Fact]
        public void CategoryIsCreatedReadUpdatedAndDeleted()
        {
            Category category = NewCategory();

            category.Description = Db.Unique("Moorings");
            Assert.Equal(Response.Success, category.Update());
            Category read = new Category();
            Assert.Equal(Response.Success, read.Read((int)category.Id, 1));
            Assert.Equal(category.Description, read.Description);

            // DeleteCheck is a separate call from Delete; it returns Success here because no
            // service uses the new category.
            Assert.Equal(Response.Success, read.DeleteCheck((int)category.Id, 1));
            Assert.Equal(Response.Success, read.Delete((int)category.Id, 1));
            Assert.Equal(Response.Failure, new Category().Read((int)category.Id, 1));
        }

        [Fact]
        public void DeleteCheckRefusesACategoryThatAServiceUses()
        {
            Category category = NewCategory();
            // 0 is passed as the banner argument rather than null; only a service pointing at the
            // category is needed.
            ServiceTests.NewService((int)category.Id, 0);

            // Once a service points at the category, DeleteCheck returns Failure; Delete itself is
            // not tried.
            Assert.Equal(Response.Failure, category.DeleteCheck((int)category.Id, 1));
        }

        [Fact]
        public void ServiceCreatesACategoryWithoutAnActionUser()
        {
            // With Actioneer.Service the create succeeds although ActionUserId is never set.
            Category category = new Category { Description = Db.Unique("Fuel"), Actioneer = Actioneer.Service };

            Assert.Equal(Response.Success, category.Create());
            Assert.Contains(Category.ReturnList(1), c => c.Description == category.Description);
        }

        [Fact]
        public void CreateWithoutDescriptionIsInsufficientData()
        {
            Category category = new Category { Description = null, ActionUserId = 1, Actioneer = Actioneer.Application };

            // A null Description and an unset one both give InsufficientData rather than Failure.
            Assert.Equal(Response.InsufficientData, category.Create());
            Assert.Equal(Response.InsufficientData, new Category { ActionUserId = 1, Actioneer = Actioneer.Application }.Create());
        }
    }

    public class ServiceTests
    {
        /// <summary>
        /// intBannerId is nullable: null stores no banner, and tests that need one pass the ID from
        /// BannerTests.Upload. The ID is recovered by company name, as in NewCategory.
        /// </summary>
        internal static Service NewService(int intCategoryId, int? intBannerId)
        {
            Service service = new Service
            {
                CompanyName = Db.Unique("Marina"), CategoryId = intCategoryId, ContactFirstName = "Ana", ContactLastName = "Ortiz",
                Address = "1 Pier Rd", City = "Fajardo", State = "PR", ZIPCode = "00738", Telephone1 = "787-555-0100",
                Telephone2 = "", Email = "ana@example.com", Url = "http://example.com", CompanyDescription = "Slips and fuel",
                BannerID = intBannerId, ActionUserId = 1, Actioneer = Actioneer.Application
            };
            Assert.Equal(Response.Success, service.Create());
            service.Id = Service.ReturnList(1).Single(s => s.CompanyName == service.CompanyName).Id;
            return service;
        }

        [Fact]
        public void ServiceIsCreatedReadWithItsCategoryListedUpdatedAndDeleted()
        {
            Category category = ServiceCategoryTests.NewCategory();
            Service service = NewService((int)category.Id, null);

            Service read = new Service();
            Assert.Equal(Response.Success, read.Read((int)service.Id, 1));
            Assert.Equal(service.CompanyName, read.CompanyName);
            // Read also fills CategoryDetail, so the category description comes back with the
            // service.
            Assert.Equal(category.Description, read.CategoryDetail.Description);
            // A service created with a null banner reads back with BannerID null.
            Assert.Null(read.BannerID);

            read.CompanyName = Db.Unique("Boatyard");
            // Actioneer is set on the read object before Update, as it is on the objects passed to
            // Create.
            read.Actioneer = Actioneer.Application;
            Assert.Equal(Response.Success, read.Update());
            Assert.Equal(read.CompanyName, Service.ReturnList(1).Single(s => s.Id == service.Id).CompanyName);

            Assert.Equal(Response.Success, read.Delete((int)service.Id, 1));
            Assert.DoesNotContain(Service.ReturnList(1), s => s.Id == service.Id);
        }

        [Fact]
        public void ListByCategoryHoldsOnlyThatCategoryAndCategoryZeroHoldsAll()
        {
            Category category = ServiceCategoryTests.NewCategory();
            Service service = NewService((int)category.Id, 0);
            Service other = NewService((int)ServiceCategoryTests.NewCategory().Id, 0);

            // The result is a DataTable with an ID column; category 0 selects services from every
            // category.
            DataTable byCategory = new Service().ReturnServiceByCategory((int)category.Id, 1);
            DataTable all = new Service().ReturnServiceByCategory(0, 1);

            // Only one service was made in this new category, so exactly its ID is expected.
            Assert.Equal(new[] { (int)service.Id }, byCategory.Rows.Cast<DataRow>().Select(r => (int)r["ID"]));
            Assert.Contains(all.Rows.Cast<DataRow>(), r => (int)r["ID"] == other.Id);
            Assert.Contains(all.Rows.Cast<DataRow>(), r => (int)r["ID"] == service.Id);
        }

        [Fact]
        public void CreateWithoutACategoryOrAnActionUserIsFailure()
        {
            // With no CategoryId and no ActionUserId the result is Failure, not InsufficientData,
            // and no service with this name is listed.
            Service service = new Service { CompanyName = Db.Unique("Marina"), Actioneer = Actioneer.Application };

            Assert.Equal(Response.Failure, service.Create());
            Assert.DoesNotContain(Service.ReturnList(1), s => s.CompanyName == service.CompanyName);
        }

        [Fact]
        public void DeletingAServiceDeletesItsBanner()
        {
            // Banners are uploaded to area 2, the area that ReturnList shows, as the area test
            // below makes clear.
            Banner banner = BannerTests.Upload(2);
            Service service = NewService((int)ServiceCategoryTests.NewCategory().Id, (int)banner.Id);

            // Deleting the service also removes the banner it points at, so the later banner Read
            // fails.
            Assert.Equal(Response.Success, service.Delete((int)service.Id, 1));

            Assert.Equal(Response.Failure, new Banner().Read((int)banner.Id, 1));
        }

        [Fact]
        public void ServiceBannerDeleteRemovesTheBannerAndClearsTheService()
        {
            Banner banner = BannerTests.Upload(2);
            Service service = NewService((int)ServiceCategoryTests.NewCategory().Id, (int)banner.Id);

            // ServiceBannerDelete takes both IDs: it removes the banner and sets the service's
            // BannerID back to null, while the service stays readable.
            Assert.Equal(Response.Success, new Banner().ServiceBannerDelete((int)banner.Id, (int)service.Id, 1));

            Service read = new Service();
            Assert.Equal(Response.Success, read.Read((int)service.Id, 1));
            Assert.Null(read.BannerID);
            Assert.Equal(Response.Failure, new Banner().Read((int)banner.Id, 1));
        }
    }

    public class BannerTests
    {
        /// <summary>
        /// Create is called on a separate Banner with the filled one passed in, and it must set
        /// banner.Id on the passed object; GUID bytes give each upload distinct image data.
        /// </summary>
        internal static Banner Upload(int intAreaId)
        {
            Banner banner = new Banner { AreaId = intAreaId, BannerImageUrl = Db.Unique("banner") + ".png", ImageData = Guid.NewGuid().ToByteArray() };
            Assert.Equal(Response.Success, new Banner().Create(banner));
            Assert.NotNull(banner.Id);
            return banner;
        }

        [Fact]
        public void UploadedBannerIsReadAndListedWithItsBytesThenDeleted()
        {
            Banner banner = Upload(2);

            Banner read = new Banner();
            Assert.Equal(Response.Success, read.Read((int)banner.Id, 1));
            // Both Read and the static ReturnList carry the image bytes, and the arrays are
            // compared by content.
            Assert.Equal(banner.ImageData, read.ImageData);
            Assert.Equal(banner.BannerImageUrl, read.BannerImageUrl);
            Banner listed = Banner.ReturnList(1).Single(b => b.Id == banner.Id);
            Assert.Equal(2, listed.AreaId);
            Assert.Equal(banner.ImageData, listed.ImageData);

            Assert.Equal(Response.Success, read.Delete((int)banner.Id, 1));
            Assert.DoesNotContain(Banner.ReturnList(1), b => b.Id == banner.Id);
        }

        [Fact]
        public void ListHoldsOnlyArea2AndAnAreaGivesOneOfItsBanners()
        {
            // A random area above 1000 keeps this test's banners apart from the fixed areas other
            // tests use; adding one million below gives an area with none.
            int intArea = 1000 + new Random().Next(1000000);
            Banner first = Upload(intArea), second = Upload(intArea);

            Banner random = new Banner();
            // ReadAreaBanner picks one of the area's banners, so the check accepts either upload
            // rather than a fixed one.
            Assert.Equal(Response.Success, random.ReadAreaBanner(intArea, 1));
            Assert.Contains(random.Id, new[] { first.Id, second.Id });
            Assert.Equal(intArea, random.AreaId);
            // ReturnList leaves out banners of this area, and an area with no banners makes
            // ReadAreaBanner return Failure.
            Assert.DoesNotContain(Banner.ReturnList(1), b => b.Id == first.Id);
            Assert.Equal(Response.Failure, new Banner().ReadAreaBanner(intArea + 1000000, 1));
        }

        [Fact]
        public void DalCreatesAndUpdatesABannerWithoutImage()
        {
            string strUrl = Db.Unique("dal") + ".gif";
            DalGardeTro dal = new DalGardeTro();

            // The DAL create takes only the area and URL and gives no ID, so the ID is looked up
            // by the URL just made.
            Assert.Equal(Response.Success, dal.BannersCreate(2, strUrl));
            int intId = (int)Db.Query("SELECT ID FROM Banners WHERE ImageUrl = '" + strUrl + "'").Rows[0]["ID"];
            Assert.Equal(Response.Success, dal.BannerUpdate(intId, 3, "moved.gif"));

            Banner read = new Banner();
            Assert.Equal(Response.Success, read.Read(intId, 1));
            Assert.Equal(3, read.AreaId);
            Assert.Equal("moved.gif", read.BannerImageUrl);
            // A banner made without image bytes reads back with ImageData null, and BannerUpdate
            // changes only the area and URL.
            Assert.Null(read.ImageData);
        }
    }
}
