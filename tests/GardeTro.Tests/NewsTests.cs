/*
 * Integration tests for news and event items, aliased as NewsItem and EventItem. Each helper
 * creates a dated row with a unique title and finds its Id by that title in ReturnList, since
 * Create returns only a Response. The tests then cover read, update and delete, the latest-item
 * query ReturnTopOne, and the display queries. Those queries return dates and times as short
 * strings and filter by today's date.
 */
using System;
using System.Data;
using System.Linq;
using GardeTro.Common;
using Xunit;
using NewsItem = GardeTro.News.News;
using EventItem = GardeTro.News.Events;

namespace GardeTro.Tests
{
    // Each class makes its own dated rows; the latest news and event are dated far ahead of any other test's.
    public class NewsTests
    {
        static NewsItem NewNews(DateTime dteDate)
        {
            // Time carries only the time of day on a fixed base date; Read returns it unchanged,
            // as the next test checks.
            NewsItem news = new NewsItem { Title = Db.Unique("Regatta"), Author = "Club", Date = dteDate, Time = new DateTime(1900, 1, 1, 9, 30, 0), Content = "Sunday race", ActionUserId = 1, Actioneer = Actioneer.Application };
            Assert.Equal(Response.Success, news.Create());
            news.Id = NewsItem.ReturnList(1).Single(n => n.Title == news.Title).Id;
            return news;
        }

        [Fact]
        public void NewsIsCreatedReadListedUpdatedAndDeleted()
        {
            NewsItem news = NewNews(new DateTime(2026, 3, 14));

            NewsItem read = new NewsItem();
            Assert.Equal(Response.Success, read.Read((int)news.Id, 1));
            Assert.Equal(new DateTime(2026, 3, 14), read.Date);
            Assert.Equal(new DateTime(1900, 1, 1, 9, 30, 0), read.Time);
            Assert.Equal("Sunday race", read.Content);

            read.Title = Db.Unique("Cleanup");
            read.Actioneer = Actioneer.Application;
            Assert.Equal(Response.Success, read.Update());
            Assert.Equal(read.Title, NewsItem.ReturnList(1).Single(n => n.Id == news.Id).Title);

            Assert.Equal(Response.Success, read.Delete((int)news.Id, 1));
            Assert.Equal(Response.Failure, new NewsItem().Read((int)news.Id, 1));
        }

        [Fact]
        public void LatestNewsAndDisplayTablesUseTheDates()
        {
            // A date 100 years ahead makes this the item ReturnTopOne should return; the other
            // item is dated yesterday.
            NewsItem latest = NewNews(DateTime.Today.AddYears(100));
            NewsItem past = NewNews(DateTime.Today.AddDays(-1));

            Assert.Equal(latest.Id, NewsItem.ReturnTopOne(1).Single().Id);
            DataRow listed = new NewsItem().ReturnNewsList(1).Rows.Cast<DataRow>().Single(r => (int)r["ID"] == past.Id);
            // Display columns are strings from ToShortDateString and ToShortTimeString, so these
            // checks follow the current culture.
            Assert.Equal(DateTime.Today.AddDays(-1).ToShortDateString(), listed["NewsDate"]);
            Assert.Equal(new DateTime(1900, 1, 1, 9, 30, 0).ToShortTimeString(), listed["NewsTime"]);
            // With id 0, ReturnDayNews lists news dated up to today: yesterday's item is in, the
            // far-future one is not.
            DataTable upToToday = new NewsItem().ReturnDayNews(0, 1);
            Assert.Contains(upToToday.Rows.Cast<DataRow>(), r => (int)r["ID"] == past.Id);
            Assert.DoesNotContain(upToToday.Rows.Cast<DataRow>(), r => (int)r["ID"] == latest.Id);
            // With an id, it returns just that item, and nothing for the future one, so the date
            // filter applies here too.
            Assert.Equal(new[] { (int)past.Id }, new NewsItem().ReturnDayNews((int)past.Id, 1).Rows.Cast<DataRow>().Select(r => (int)r["ID"]));
            Assert.Equal(0, new NewsItem().ReturnDayNews((int)latest.Id, 1).Rows.Count);

            // Removes the far-future row, since a later run's ReturnTopOne check needs its own row
            // to be the latest.
            Assert.Equal(Response.Success, latest.Delete((int)latest.Id, 1));
        }

        [Fact]
        public void ServiceCreatesANewsWithoutAnActionUser()
        {
            NewsItem news = new NewsItem { Title = Db.Unique("Haul out"), Author = "Yard", Date = new DateTime(2026, 4, 2), Time = new DateTime(1900, 1, 1, 8, 0, 0), Content = "Lift open", Actioneer = Actioneer.Service };

            Assert.Equal(Response.Success, news.Create());
            Assert.Contains(NewsItem.ReturnList(1), n => n.Title == news.Title);
        }

        [Fact]
        public void ValidateRefusesANewsWhoseFieldsWereNeverSetAndUpdateOfAnUnsavedNewsFails()
        {
            // Only Actioneer is set. Validate for Create fails, and Update fails because there is
            // no Id.
            NewsItem news = new NewsItem { Actioneer = Actioneer.Application };

            Assert.Equal(Response.Failure, news.Validate(Validations.Create));
            Assert.Equal(Response.Failure, news.Update());
        }
    }

    public class EventTests
    {
        static EventItem NewEvent(DateTime dteBegin, DateTime dteEnd)
        {
            // Begin and end times, like the news Time, sit on a fixed base date; only the time of
            // day matters.
            EventItem item = new EventItem
            {
                Title = Db.Unique("Boat show"), Location = "Pier 3", BeginDate = dteBegin, BeginTime = new DateTime(1900, 1, 1, 10, 0, 0),
                EndDate = dteEnd, EndTime = new DateTime(1900, 1, 1, 17, 45, 0), MoreInfo = "Free entry", Content = "Boats on show", ActionUserId = 1, Actioneer = Actioneer.Application
            };
            Assert.Equal(Response.Success, item.Create());
            item.Id = EventItem.ReturnList(1).Single(e => e.Title == item.Title).Id;
            return item;
        }

        [Fact]
        public void EventIsCreatedReadListedUpdatedAndDeleted()
        {
            EventItem item = NewEvent(new DateTime(2026, 5, 1), new DateTime(2026, 5, 3));

            EventItem read = new EventItem();
            Assert.Equal(Response.Success, read.Read((int)item.Id, 1));
            Assert.Equal(new DateTime(2026, 5, 3), read.EndDate);
            Assert.Equal(new DateTime(1900, 1, 1, 17, 45, 0), read.EndTime);
            Assert.Equal("Pier 3", read.Location);

            read.Location = "Pier 4";
            read.Actioneer = Actioneer.Application;
            Assert.Equal(Response.Success, read.Update());
            Assert.Equal("Pier 4", EventItem.ReturnList(1).Single(e => e.Id == item.Id).Location);

            Assert.Equal(Response.Success, read.Delete((int)item.Id, 1));
            Assert.Equal(Response.Failure, new EventItem().Read((int)item.Id, 1));
        }

        [Fact]
        public void LatestEventAndTheDatedDisplayList()
        {
            // Four events: latest starts 100 years ahead; coming runs from tomorrow; running spans
            // 30 days back to 30 ahead; past ended 20 days ago.
            EventItem latest = NewEvent(DateTime.Today.AddYears(100), DateTime.Today.AddYears(100).AddDays(2));
            EventItem coming = NewEvent(DateTime.Today.AddDays(1), DateTime.Today.AddDays(60));
            EventItem running = NewEvent(DateTime.Today.AddDays(-30), DateTime.Today.AddDays(30));
            EventItem past = NewEvent(DateTime.Today.AddDays(-30), DateTime.Today.AddDays(-20));

            Assert.Equal(latest.Id, EventItem.ReturnTopOne(1).Single().Id);
            DataTable dated = new EventItem().ReturnDateEvents(1);
            DataRow row = dated.Rows.Cast<DataRow>().Single(r => (int)r["ID"] == coming.Id);
            Assert.Equal(DateTime.Today.AddDays(1).ToShortDateString(), row["BeginDate"]);
            Assert.Equal(new DateTime(1900, 1, 1, 10, 0, 0).ToShortTimeString(), row["BeginTime"]);
            // ReturnDateEvents keeps the coming event but drops the running one, though it has not
            // ended, so the list holds only events that begin after today.
            Assert.DoesNotContain(dated.Rows.Cast<DataRow>(), r => (int)r["ID"] == running.Id);
            Assert.DoesNotContain(dated.Rows.Cast<DataRow>(), r => (int)r["ID"] == past.Id);

            // Removes the far-future event for the same reason as the news test.
            Assert.Equal(Response.Success, latest.Delete((int)latest.Id, 1));
        }

        [Fact]
        public void ServiceCreatesAnEventWithoutAnActionUser()
        {
            EventItem item = new EventItem
            {
                Title = Db.Unique("Swap meet"), Location = "Dock B", BeginDate = new DateTime(2026, 6, 6), BeginTime = new DateTime(1900, 1, 1, 9, 0, 0),
                EndDate = new DateTime(2026, 6, 6), EndTime = new DateTime(1900, 1, 1, 13, 0, 0), MoreInfo = "", Content = "Gear for sale", Actioneer = Actioneer.Service
            };

            Assert.Equal(Response.Success, item.Create());
            Assert.Contains(EventItem.ReturnList(1), e => e.Title == item.Title);
        }

        [Fact]
        public void ValidateRefusesAnEventWhoseFieldsWereNeverSetAndUpdateOfAnUnsavedEventFails()
        {
            // As with news: a new event with only Actioneer set fails Validate for Create, and
            // Update fails without an Id.
            EventItem item = new EventItem { Actioneer = Actioneer.Application };

            Assert.Equal(Response.Failure, item.Validate(Validations.Create));
            Assert.Equal(Response.Failure, item.Update());
        }
    }
}
