/*
 * Calls the form's private getQueryString with "P" for one table at a time, after resetting the
 * data and connecting both sides to PostgreSQL. It checks how dates, quotes, NULLs and the extra
 * gksnet_card_bill column are written into the INSERT values.
 */
using System;
using System.Globalization;
using System.Threading;

using Xunit;

namespace InsMigrationV3.Tests
{
    //getQueryString이 쓰는 값 (From/To PostgreSQL)
    public class QueryStringTests : IDisposable
    {
        FormDriver d;

        public QueryStringTests()
        {
            PostgresJobTests.resetData();
            this.d = new FormDriver();
            this.d.connect("From", 1);
            this.d.connect("To", 1);
        }

        public void Dispose()
        {
            this.d.Dispose();
        }

        [Fact]
        public void dates_keepTheirTimeIn24HourForm()
        {
            // The default ko-KR time pattern is not 24-hour, so the expected 15:30:00.000 shows
            // that a fixed format is used.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("ko-KR");
            string qry = (string)this.d.call("getQueryString", "P", "gwelfare_fd_code");

            Assert.Contains("VALUES (\t'2024-01-05','fund' ,'2024-03-01 15:30:00.000',12.50\t);", qry);
            // The apostrophe is doubled, and the NULL date and amount become Null.
            Assert.Contains("VALUES (\t'2024-01-06','It''s' ,Null ,Null\t);", qry);
        }

        [Fact]
        public void nulls_areWrittenAsNull()
        {
            FormDriver.sql(PostgresJobTests.insidebankdb, "INSERT INTO gksnet_card_bill VALUES (NULL, 'B'); INSERT INTO gmanual_input VALUES (4, NULL);");

            // A NULL card_no becomes Null, while TYPE_DVCD still copies class 'B'.
            Assert.Contains("VALUES (\tNull,'B','B'\t);", (string)this.d.call("getQueryString", "P", "gksnet_card_bill"));
            Assert.Contains("VALUES (\t4 ,Null\t);", (string)this.d.call("getQueryString", "P", "gmanual_input"));
        }

        [Fact]
        public void gksnetCardBill_getsTypeDvcdFromClass()
        {
            string qry = (string)this.d.call("getQueryString", "P", "gksnet_card_bill");

            // An extra TYPE_DVCD column is appended, and it takes the class value.
            Assert.Contains("INSERT INTO gksnet_card_bill (\tcard_no, class, TYPE_DVCD\t) VALUES (\t'1111','A','A'\t);", qry);
        }
    }
}
