/*
 * Exercises Program.Main end to end by capturing what it writes to Console.Out. Each test adds
 * rows under a fresh random first name and finds them again by that name in the list output.
 * Together the tests check add, update, delete, birth dates with a time of day, ids that match no
 * row, and a server length error.
 */
using System;
using System.IO;
using System.Linq;
using MySql.Data.MySqlClient;
using Xunit;
namespace PhonebookCsharp.Tests
{
    /// <summary>
    /// Runs Program.Main against the MariaDB that setup-db.sh sets up; each test removes its own rows.
    /// </summary>
    public class ProgramTests
    {
        static (int, string) Run(params string[] args)
        {
            StringWriter output = new StringWriter();
            TextWriter old = Console.Out;
            Console.SetOut(output);
            try
            {
                return (Program.Main(args), output.ToString());
            }
            finally
            {
                // Console.Out is restored in finally, so a throwing Main still leaves later output
                // going to the real console.
                Console.SetOut(old);
            }
        }

        // The listed row whose first name is fname, as its columns; null when there is none.
        static string[] Row(string fname)
        {
            // Each output line is trimmed of a trailing carriage return and split on tabs, with
            // column 0 as the id and column 1 as the first name; the empty text after the final
            // newline has one column and is skipped.
            return Run("list").Item2.Split('\n').Select(l => l.TrimEnd('\r').Split('\t'))
                .FirstOrDefault(c => c.Length > 1 && c[1] == fname);
        }

        static string Add(string fname, string bdate)
        {
            Assert.Equal(0, Run("add", fname, "Reyes", "Cruz", "Female", "12 Elm St", "09171234567", bdate).Item1);
            // Row returns null when the name is not listed, so indexing it here throws rather than
            // returning an id.
            return Row(fname)[0];
        }

        static string NewName()
        {
            // The "N" format gives 32 hex digits without dashes, so each name is "T" plus 32
            // characters.
            return "T" + Guid.NewGuid().ToString("N");
        }

        [Fact]
        public void AddThenListShowsTheRow()
        {
            string fname = NewName();
            string id = Add(fname, "1990-03-05");
            // The list command prints the date column through DateTime.ToString, so the expected
            // text uses the same current-culture formatting.
            Assert.Equal(new[] { id, fname, "Reyes", "Cruz", "Female", "12 Elm St", "09171234567", new DateTime(1990, 3, 5).ToString() }, Row(fname));
            Run("delete", id);
        }

        [Fact]
        public void UpdateChangesTheRow()
        {
            string fname = NewName(), other = NewName();
            string id = Add(fname, "1990-03-05");
            Assert.Equal((0, ""), Run("update", id, other, "Santos", "Lim", "Male", "7 Oak Ave", "09990001111", "1985-12-31"));
            Assert.Equal(new[] { id, other, "Santos", "Lim", "Male", "7 Oak Ave", "09990001111", new DateTime(1985, 12, 31).ToString() }, Row(other));
            Run("delete", id);
        }

        [Fact]
        public void DeleteRemovesTheRow()
        {
            string fname = NewName();
            string id = Add(fname, "1990-03-05");
            Assert.Equal((0, ""), Run("delete", id));
            Assert.Null(Row(fname));
        }

        [Fact]
        public void BirthDateWithTimeOfDayIsStoredAsDateAlone()
        {
            string fname = NewName();
            string id = Add(fname, "1990-03-05 14:30");
            Assert.Equal(new DateTime(1990, 3, 5).ToString(), Row(fname)[7]);
            Run("delete", id);
        }

        [Fact]
        public void UpdateOrDeleteOfMissingIdChangesNothing()
        {
            string before = Run("list").Item2;
            // Id 0 is used as one that matches no row, and Main still returns 0 with no output.
            Assert.Equal((0, ""), Run("update", "0", NewName(), "Santos", "Lim", "Male", "7 Oak Ave", "0999", "1985-12-31"));
            Assert.Equal((0, ""), Run("delete", "0"));
            Assert.Equal(before, Run("list").Item2);
        }

        [Fact]
        public void TooLongValueIsRefusedAndTheConnectionStillServes()
        {
            string fname = NewName(), address = new string('x', 101);
            // A 101-character address is too long for the column, so Main prints the server
            // message and returns 1.
            Assert.Equal((1, "Data too long for column 'address' at row 1" + Environment.NewLine),
                Run("add", fname, "Reyes", "Cruz", "Female", address, "0917", "1990-03-05"));
            Assert.Null(Row(fname));

            Connection con = new Connection();
            Assert.Throws<MySqlException>(() => con.saveTrans(fname, "Reyes", "Cruz", "Female", address, "0917", DateTime.Today));
            // The Connection whose saveTrans just threw is reused here to check that it still
            // answers queries.
            Assert.Null(con.refData().Rows.Cast<System.Data.DataRow>().FirstOrDefault(r => (string)r["fname"] == fname));
        }
    }
}
