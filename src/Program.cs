/*
 * Dispatches the first command-line argument to list, add, update or delete rows through one
 * Connection. Listed rows are printed tab-separated. Main returns 1 when the server raises a
 * MySqlException and 0 otherwise.
 */
using System;
using System.Data;
using MySql.Data.MySqlClient;
namespace PhonebookCsharp
{
    /// <summary>
    /// Runs the command typed on the command line through one Connection.
    /// </summary>
    class Program
    {
        public static int Main(string[] args)
        {
            Connection con = new Connection();
            // With no arguments the command is empty, so it falls through to the usage line and
            // still returns 0.
            string command = args.Length > 0 ? args[0] : "";
            try
            {
                if (command == "list")
                {
                    foreach (DataRow row in con.refData().Rows)
                    {
                        Console.WriteLine(String.Join("\t", row.ItemArray));
                    }
                }
                else if (command == "add")
                {
                    // The seven arguments after the command follow the usage order FNAME to BDATE,
                    // and DateTime.Parse turns the last one into a DateTime, so "1990-03-05"
                    // becomes 5 March 1990.
                    con.saveTrans(args[1], args[2], args[3], args[4], args[5], args[6], DateTime.Parse(args[7]));
                }
                else if (command == "update")
                {
                    // The ID comes right after the command but is passed last, after the seven
                    // field values in the same order as add.
                    con.upUser(args[2], args[3], args[4], args[5], args[6], args[7], DateTime.Parse(args[8]), args[1]);
                }
                else if (command == "delete")
                {
                    con.DelSel(args[1]);
                }
                else
                {
                    Console.WriteLine("usage: list | add FNAME LNAME MNAME GENDER ADDRESS MNUMBER BDATE | update ID FNAME LNAME MNAME GENDER ADDRESS MNUMBER BDATE | delete ID");
                }
            }
            catch (MySqlException ex)
            {
                // Connection has already closed itself; show the server's message.
                Console.WriteLine(ex.Message);
                return 1;
            }
            return 0;
        }
    }
}
