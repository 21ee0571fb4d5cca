/*
 * Loads one member-contact record from SQL Server through the GetMemberContactEdit stored
 * procedure into private fields, exposes each field as a read/write property, and writes the whole
 * set back through UpdateMemberContact. The expected order is Fetch (or the id constructor), then
 * property changes, then Update. Update sends every field, so anything never fetched or set goes
 * out as its default. GetMemberContact is a separate static path that runs the same procedure but
 * returns the raw DataSet without touching any instance.
 */
using System;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Net.Mail;
namespace DaltaVia.Classes
{
    public class MemberContactEdit
    {
        private int _memberContactId;
        private string _type;
        private string _industry;
        private string _salutation;
        private string _firstName;
        private string _lastName;
        private string _title;
        private string _mailingAddress1;
        private string _mailingAddress2;
        private string _mailingCity;
        private string _mailingState;
        private string _mailingZip;
        private string _mailingCountry;
        private string _phone;
        private string _mobile;
        private string _fax;
        private string _email;
        /// <summary>
        /// Both dates stay DateTime.MinValue until Fetch or a setter assigns them, and Update
        /// passes them unchanged.
        /// </summary>
        private DateTime _expirationDate;
        private DateTime _dateCreated;
        /// <summary>
        /// Held as a bool here but sent by Update as 1 or 0, as is _eNewsSubscription.
        /// </summary>
        private bool _delFlag;
        private string _lansaraCookie;
        private bool _eNewsSubscription;

        /// <summary>
        /// Leaves every field at its default (strings null, id 0), so the properties need filling
        /// before Update is called.
        /// </summary>
        public MemberContactEdit() { }
        public MemberContactEdit(int memberContactId)
        {
            // Loads at once, so constructing with an id that has no row throws the "Couldn't
            // locate" exception.
            Fetch(memberContactId);
        }

        /// <summary>
        /// Runs the same procedure as Fetch but returns its result sets in a DataSet and changes no
        /// instance state. Fill does not throw when no row matches, unlike Fetch.
        /// </summary>
        public static DataSet GetMemberContact(int memberContactId)
        {
            // All three methods need the "LanvoTixSQL" entry in the connection strings; without
            // it the lookup yields null and the call fails.
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ConnectionString))
            {
                // Opened explicitly, so Fill leaves it open and the using block closes it once the
                // DataSet has been returned.
                conn.Open();

                using (SqlCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = "GetMemberContactEdit";
                    cmd.Parameters.AddWithValue("@MemberContactId", memberContactId);
                    SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                    DataSet ds = new DataSet();

                    // Fill reads everything into memory, which is why the DataSet stays usable
                    // after the connection is disposed.
                    adapter.Fill(ds);
                    return ds;

                }
            }
        }

        public void Fetch(int memberContactId)
        {
            // Assigned before the query runs, so a failed lookup still replaces the id while the
            // other fields keep their earlier values.
            _memberContactId = memberContactId;

            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ConnectionString))
            {
                conn.Open();

                using (SqlCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = "GetMemberContactEdit";
                    cmd.Parameters.AddWithValue("@MemberContactId", memberContactId);

                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        // Only the first row is read; any further rows are ignored.
                        if (dr.Read())
                        {
                            // Columns are read by ordinal 1 to 21 and ordinal 0 is not read, so
                            // the procedure's column order must match this mapping. A NULL in any
                            // of these columns makes its Get call throw, leaving the fields before
                            // it already overwritten.
                            _type = dr.GetString(1);
                            _industry = dr.GetString(2);
                            _salutation = dr.GetString(3);
                            _firstName = dr.GetString(4);
                            _lastName = dr.GetString(5);
                            _title = dr.GetString(6);
                            _mailingAddress1 = dr.GetString(7);
                            _mailingAddress2 = dr.GetString(8);
                            _mailingCity = dr.GetString(9);
                            _mailingState = dr.GetString(10);
                            _mailingZip = dr.GetString(11);
                            _mailingCountry = dr.GetString(12);
                            _phone = dr.GetString(13);
                            _mobile = dr.GetString(14);
                            _fax = dr.GetString(15);
                            _email = dr.GetString(16);
                            _expirationDate = dr.GetDateTime(17);
                            _dateCreated = dr.GetDateTime(18);
                            _delFlag = dr.GetBoolean(19);
                            _lansaraCookie = dr.GetString(20);
                            _eNewsSubscription = dr.GetBoolean(21);
                        }
                        else
                        {
                            // A missing row surfaces as a plain Exception rather than as a null or
                            // false result.
                            throw new Exception("Couldn't locate that Member Contact.");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends every field to UpdateMemberContact and returns the count ExecuteNonQuery reports.
        /// For a stored procedure that count depends on the procedure's own row-count setting, and
        /// it is -1 when none is reported.
        /// </summary>
        public int Update()
        {
            // ToString on the connection-string entry returns its connection string, the same
            // value Fetch reads through ConnectionString.
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            SqlCommand cmd = new SqlCommand("UpdateMemberContact", conn);
            cmd.CommandType = CommandType.StoredProcedure;

            // Parameters are matched to the procedure by name, so their order here need not follow
            // its signature. A null string field gives a parameter whose Value is null, which
            // ADO.NET treats as not supplied rather than as SQL NULL.
            cmd.Parameters.AddWithValue("@MemberContactId", _memberContactId);
            cmd.Parameters.AddWithValue("@Type", _type);
            cmd.Parameters.AddWithValue("@Industry", _industry);
            cmd.Parameters.AddWithValue("@Salutation", _salutation);
            cmd.Parameters.AddWithValue("@FirstName", _firstName);
            cmd.Parameters.AddWithValue("@LastName", _lastName);
            cmd.Parameters.AddWithValue("@Title", _title);
            cmd.Parameters.AddWithValue("@MailingAddress1", _mailingAddress1);
            cmd.Parameters.AddWithValue("@MailingAddress2", _mailingAddress2);
            cmd.Parameters.AddWithValue("@MailingCity", _mailingCity);
            cmd.Parameters.AddWithValue("@MailingState", _mailingState);
            cmd.Parameters.AddWithValue("@MailingZip", _mailingZip);
            cmd.Parameters.AddWithValue("@MailingCountry", _mailingCountry);
            cmd.Parameters.AddWithValue("@Phone", _phone);
            cmd.Parameters.AddWithValue("@Mobile", _mobile);
            cmd.Parameters.AddWithValue("@Fax", _fax);
            cmd.Parameters.AddWithValue("@Email", _email);
            cmd.Parameters.AddWithValue("@ExpirationDate", _expirationDate);
            cmd.Parameters.AddWithValue("@DateCreated", _dateCreated);
            cmd.Parameters.AddWithValue("@LansaraCookie", _lansaraCookie);
            cmd.Parameters.AddWithValue("@DelFlag", _delFlag ? 1 : 0);
            cmd.Parameters.AddWithValue("@ENewsSubscription", _eNewsSubscription ? 1 : 0);

            // The connection is opened only after all 22 parameters are built, and it is closed
            // right after the single execute.
            conn.Open();
            int rows = cmd.ExecuteNonQuery();
            conn.Close();

            return rows;
        }

        #region Properties

        /// <summary>
        /// The properties are plain pass-throughs to the fields; setting them changes only memory
        /// until Update writes the record.
        /// </summary>
        public int MemberContactId
        {
            get { return _memberContactId; }
            set { _memberContactId = value; }
        }

        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public string Industry
        {
            get { return _industry; }
            set { _industry = value; }
        }

        public string Salutation
        {
            get { return _salutation; }
            set { _salutation = value; }
        }

        public string FirstName
        {
            get { return _firstName; }
            set { _firstName = value; }
        }

        public string LastName
        {
            get { return _lastName; }
            set { _lastName = value; }
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public string MailingAddress1
        {
            get { return _mailingAddress1; }
            set { _mailingAddress1 = value; }
        }

        public string MailingAddress2
        {
            get { return _mailingAddress2; }
            set { _mailingAddress2 = value; }
        }

        public string MailingCity
        {
            get { return _mailingCity; }
            set { _mailingCity = value; }
        }

        public string MailingState
        {
            get { return _mailingState; }
            set { _mailingState = value; }
        }

        public string MailingZip
        {
            get { return _mailingZip; }
            set { _mailingZip = value; }
        }

        public string MailingCountry
        {
            get { return _mailingCountry; }
            set { _mailingCountry = value; }
        }

        public string Phone
        {
            get { return _phone; }
            set { _phone = value; }
        }

        public string Mobile
        {
            get { return _mobile; }
            set { _mobile = value; }
        }

        public string Fax
        {
            get { return _fax; }
            set { _fax = value; }
        }

        public string Email
        {
            get { return _email; }
            set { _email = value; }
        }

        public string LansaraCookie
        {
            get { return _lansaraCookie; }
            set { _lansaraCookie = value; }
        }

        public DateTime ExpirationDate
        {
            get { return _expirationDate; }
            set { _expirationDate = value; }
        }

        public DateTime DateCreated
        {
            get { return _dateCreated; }
            set { _dateCreated = value; }
        }

        public bool DelFlag
        {
            get { return _delFlag; }
            set { _delFlag = value; }
        }

        public bool ENewsSubscription
        {
            get { return _eNewsSubscription; }
            set { _eNewsSubscription = value; }
        }
        #endregion
    }
}
