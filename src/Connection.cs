/*
 * Reads and changes rows of the pbmaster table in the phonebook MySQL database: it loads all rows
 * into a DataTable, inserts a row, updates one by ID, or deletes one by ID. Every method uses the
 * single connection built in the constructor, opens it at the start and closes it before returning
 * or rethrowing, so calls on one instance must run one at a time. Each write runs in its own
 * transaction, which is committed only after its command succeeds.
 */
using System;
using MySql.Data.MySqlClient;
using System.Data;
namespace PhonebookCsharp
{
    class Connection
    {
        /// <summary>
        /// Shared by all methods and opened anew for each call.
        /// </summary>
        MySqlConnection mycon;
        public string conString = "Server=localhost;Database=phonebook;User ID=root;Password=<password>;";

        public Connection()
            {
                // conString is read only here, so changing that field afterwards does not affect
                // this connection.
                mycon = new MySqlConnection(conString);

            }
        public DataTable refData()
            {
                try
                {
                    // SELECT * returns every column in table order; on an empty table the result
                    // has the columns but zero rows.
                    string query = "SELECT * FROM phonebook.pbmaster";
                    mycon.Open();
                    MySqlDataAdapter adapter = new MySqlDataAdapter(query, mycon);
                    DataSet ds = new DataSet();
                    adapter.Fill(ds, "Data");
                    // The finally block still closes the connection after this return; the table
                    // is already filled, so it stays usable once closed.
                    return ds.Tables["Data"];

                }

                catch (MySqlException ex)
                {
                    mycon.Close();
                    throw ex;
                }
                finally
                {
                    mycon.Close();
                }

            }

        public void saveTrans(string fname, string lname, string mname, string gender, 
                                string address, string mnumber, DateTime bdate)

        {


            MySqlCommand cmd = mycon.CreateCommand();

            try
            {
      

                mycon.Open();
                // The command must carry the transaction begun on this connection; if
                // ExecuteNonQuery throws, Commit is never reached.
                cmd.Transaction = mycon.BeginTransaction();
                
                cmd.CommandText = "INSERT INTO phonebook.pbmaster (fname,lname, mname, gender, address, mnumber, bdate) VALUES (" +
                    "@fname, @lname, @mname, @gender, @address, @mnumber, @bdate)";
                cmd.Parameters.AddWithValue("@fname", fname);
                cmd.Parameters.AddWithValue("@lname", lname);
                cmd.Parameters.AddWithValue("@mname", mname);
                cmd.Parameters.AddWithValue("@gender", gender);
                cmd.Parameters.AddWithValue("@address", address);
                cmd.Parameters.AddWithValue("@mnumber", mnumber);
                // Only the date is sent, as text: 5 March 1990 14:30 becomes "1990-03-05".
                cmd.Parameters.AddWithValue("@bdate", String.Format("{0:yyyy-MM-dd}", bdate));

                cmd.ExecuteNonQuery();
                cmd.Transaction.Commit();
                mycon.Close();
            }

            catch (MySqlException exc)
            {
                mycon.Close();
                throw exc;
            }
            finally
            {
                mycon.Close();
            }

        }
        /// <summary>
        /// Deletes the row whose ID matches; the affected-row count from ExecuteNonQuery is
        /// ignored, so an unknown ID deletes nothing and raises no error.
        /// </summary>
        public void DelSel(string ID)
        {


            MySqlCommand cmd = mycon.CreateCommand();

            try
            {


                mycon.Open();
                cmd.Transaction = mycon.BeginTransaction();

                cmd.CommandText = "DELETE FROM phonebook.pbmaster WHERE ID = @ID";
                cmd.Parameters.AddWithValue("@ID", ID);
  
                cmd.ExecuteNonQuery();
                cmd.Transaction.Commit();
                mycon.Close();
            }

            catch (MySqlException exc)
            {
                mycon.Close();
                throw exc;
            }
            finally
            {
                mycon.Close();
            }

        }

        /// <summary>
        /// Overwrites all seven fields of the row with this ID; as with DelSel, an ID that matches
        /// no row changes nothing and raises no error.
        /// </summary>
        public void upUser(string fname, string lname, string mname, string gender,
                               string address, string mnumber, DateTime bdate, string ID)

        {


            MySqlCommand cmd = mycon.CreateCommand();

            try
            {


                mycon.Open();
                cmd.Transaction = mycon.BeginTransaction();

                cmd.CommandText = "UPDATE phonebook.pbmaster SET fname = @fname, lname = @lname, mname = @mname, gender = @gender, " +
                    "address = @address, mnumber = @mnumber, bdate = @bdate WHERE ID = @ID";
                cmd.Parameters.AddWithValue("@fname", fname);
                cmd.Parameters.AddWithValue("@lname", lname);
                cmd.Parameters.AddWithValue("@mname", mname);
                cmd.Parameters.AddWithValue("@gender", gender);
                cmd.Parameters.AddWithValue("@address", address);
                cmd.Parameters.AddWithValue("@mnumber", mnumber);
                // Same date-only text format as in saveTrans, so the time of day is dropped.
                cmd.Parameters.AddWithValue("@bdate", String.Format("{0:yyyy-MM-dd}", bdate));
                cmd.Parameters.AddWithValue("@ID", ID);
             
                cmd.ExecuteNonQuery();
                cmd.Transaction.Commit();
                mycon.Close();
            }

            catch (MySqlException exc)
            {
                mycon.Close();
                throw exc;
            }
            finally
            {
                mycon.Close();
            }

        }

    }
}
