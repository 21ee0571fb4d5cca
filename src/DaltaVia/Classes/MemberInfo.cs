/*
 * Loads and checks a member's login against the Members_Contacts data reached through the
 * LanvoTixSQL connection string, and keeps the result in the public properties of one object. The
 * constructors drive the flow: AuthenticateUser compares the salted hash from PasswordHash and
 * records MemberContactId, then MemberLogin fills the profile fields, while Warning carries a
 * message for the user when a step fails. The reset path runs GetResetToken, then ResetRequest,
 * which checks the token, sets MemberContactId and hands on to ResetValidation and ResetPassword.
 * ResetPassword writes to whichever MemberContactId was set last, so one of those lookups must run
 * before it.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace DaltaVia.Classes
{
    public class MemberInfo
    {
        public MemberInfo()
        {
        }

        /// <summary>
        /// Looks a member up by contact id without a password; Warning stays null on success,
        /// unlike the two-argument constructor, which starts it empty.
        /// </summary>
        public MemberInfo(string mcId)
        {
            if (!MemberLogin(mcId))
            {
                Warning = "Invalid User.";
            }
        }

        public MemberInfo(string userName, string password)
        {
            Warning = string.Empty;
            if (AuthenticateUser(userName, password))
            {
                // A value ending in "==" has the shape of PasswordHash output (a 64-byte SHA-512
                // digest in Base64 is 88 characters with two padding signs), so it is passed to
                // MemberLogin as given instead of being hashed again.
                if (password.EndsWith("=="))
                {
                    MemberLogin(userName, password);
                }
                else if (ValidatePassword(password))
                {
                    // The profile lookup matches on the hash, so the typed password is hashed with
                    // the user name as salt; by this point AuthenticateUser has also rehashed any
                    // plain-text stored value.
                    MemberLogin(userName, PasswordHash(userName, password));
                } else
                {
                    // A correct but weak password skips the profile lookup; MemberId -1 marks this
                    // state for callers, and the credentials are kept in the private fields.
                    MemberId = -1;
                    _password = password;
                    _userName = userName;
                    Warning = "Password strength requirements not met. Please reset your password.";
                }                
            }
            else
            {
                Warning = "Invalid Username or Password.";
            }
        }





        /// <summary>
        /// Set only in the weak-password branch of the two-argument constructor.
        /// </summary>
        private string _userName { get; set; }
        private string _password { get; set; }
        /// <summary>
        /// Read by AuthenticateUser, ResetRequest and MemberLogin; ResetPassword writes to this id,
        /// so it must be set first.
        /// </summary>
        public int MemberContactId { get; set; }
        /// <summary>
        /// Filled by MemberLogin; -1 after a correct login whose password fails ValidatePassword,
        /// and 0 when no profile was loaded.
        /// </summary>
        public int MemberId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string EmailAddress { get; set; }
        public string UtilityId { get; set; }
        public string UtilityName { get; set; }
        public bool IsAdmin { get; set; }
        public bool IsDealer { get; set; }
        /// <summary>
        /// User-facing message from the last failed step; only the two-argument constructor clears
        /// it, and other methods just overwrite it.
        /// </summary>
        public string Warning { get; set; }

        private const int MINIMUM_PASSWORD_LENGTH = 8;

        /// <summary>
        /// All four rules must hold: "Abcdefg1" fails for lack of a sign from the set, while
        /// "Abcdef1!" passes. char.IsUpper and char.IsDigit accept any Unicode upper-case letter or
        /// decimal digit, and a null password throws.
        /// </summary>
        public bool ValidatePassword(string password)
        {
            // Checks if the passwords is at least 8 chars, contains an uppercase, a number, and a special Character. 
            if (password.Length < MINIMUM_PASSWORD_LENGTH)
            {
                return false;
            }

            if (!password.Any(char.IsUpper))
            {
                return false;
            }

            if (!password.Any(char.IsDigit))
            {
                return false;
            }

            // Only these eleven signs count as special; others such as '-' or '?' do not.
            HashSet<char> specialChar = new HashSet<char>() { '!', '@', '#', '$', '%', '^', '&', '*', '(', ')', '_' };
            if (!password.Any(c => specialChar.Contains(c)))
            {
                return false;                
            }

            return true;
        }

        /// <summary>
        /// Returns true only when the token matches an unexpired one stored for the email and the
        /// new password is stored hashed; otherwise it returns false, usually with Warning set.
        /// </summary>
        public bool ResetRequest(string userName, string resetToken, string newPassword)
        {
            try
            {
                SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                // Because the query tests ResetExpires, an expired token yields no row and fails
                // the same way a wrong one does.
                cmd.CommandText = "SELECT ResetToken, MC_ID from Members_Contacts where Email = @email and ResetExpires > GETDATE()";
                cmd.Parameters.AddWithValue("@email", userName);
                conn.Open();

                bool isAuthenticated = false;
                using (conn)
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        // Only the first matching row is read, and the comparison is ordinal and
                        // case-sensitive; MC_ID is kept even when the token does not match.
                        string correctToken = reader.GetString(reader.GetOrdinal("ResetToken"));
                        if (correctToken.Equals(resetToken))
                            isAuthenticated = true;
                        MemberContactId = reader.GetInt32(reader.GetOrdinal("MC_ID"));
                    }
                }

                if (isAuthenticated)
                {
                    // ResetValidation sets its own Warning for a weak password, but a false from
                    // ResetPassword leaves Warning unset.
                    if (ResetValidation(userName, newPassword))
                    {
                    return true;
                    }
                }
                else
                {
                    Warning = "Invalid reset page. Please return to Member login and try again.";
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a NULL ResetToken read by GetString, lands here; the
                // inner exception text, if any, is appended to the message.
                Warning = "Unable to reset password." + (ex.InnerException == null ? "" : ex.InnerException.ToString());
            }
            return false;
        }

        /// <summary>
        /// The user name is the salt, so it must be the same email, exactly as typed, that is later
        /// used to log in, or the hashes will not match.
        /// </summary>
        public bool ResetValidation(string userName, string newPassword)
        {
            if (!ValidatePassword(newPassword))
            {
                Warning = "Your password does not match the Password Rules";
                return false;
            }
            else
            {
                string passwordHash = PasswordHash(userName, newPassword);

                return ResetPassword(passwordHash);
            }
        }

        /// <summary>
        /// Sets MemberContactId from the row even when the password is wrong. No row or an empty
        /// stored value gives false, and a database error is written to the console and also gives
        /// false.
        /// </summary>
        public bool AuthenticateUser(string userName, string password)
        {
            try
            {
                SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = "SELECT Password, MC_ID from Members_Contacts where Email = @email";
                cmd.Parameters.AddWithValue("@email", userName);
                conn.Open();

                string correctHash = string.Empty;
                string providedHash = PasswordHash(userName, password);
                using (conn)
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        correctHash = reader.GetString(reader.GetOrdinal("Password"));
                        MemberContactId = reader.GetInt32(reader.GetOrdinal("MC_ID"));
                    }
                }

                
                if (string.IsNullOrWhiteSpace(correctHash))
                {
                    return false;
                }

                // A password stored in plain text is replaced by its hash; the stored hash itself is no password.
                if (correctHash == password)
                {
                    // A typed value ending in "==" falls through to return false; the result of
                    // ResetPassword is ignored, so a failed rehash still logs in.
                    if(!password.EndsWith("=="))
                    {
                        ResetPassword(providedHash);
                        return true;
                    }
                }
                else if (correctHash == providedHash)
                {
                    return true;
                }
               
            }
            catch (Exception ex)
            {
                System.Console.Write("Database Read Error: " + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Fills the profile fields from the first row of GetMemberInfoByMcId, and IsAdmin is
        /// always false here. Casting a NULL SqlString or SqlInt32 throws, so a NULL in any read
        /// column, like any other exception, is written to the console and gives false.
        /// </summary>
        public bool MemberLogin(string mcId)
        {
            try
            {
                SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandText = "GetMemberInfoByMcId";
                cmd.Parameters.AddWithValue("@MC_ID", mcId);
                conn.Open();

                using (conn)
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        MemberId = (int)reader.GetSqlInt32(reader.GetOrdinal("MemberID"));
                        MemberContactId = (int)reader.GetSqlInt32(reader.GetOrdinal("MemberContactId"));
                        FirstName = (string)reader.GetSqlString(reader.GetOrdinal("FirstName"));
                        LastName = (string)reader.GetSqlString(reader.GetOrdinal("LastName"));
                        EmailAddress = (string)reader.GetSqlString(reader.GetOrdinal("EmailAddress"));
                        UtilityName = (string)reader.GetSqlString(reader.GetOrdinal("UtilityName"));
                        UtilityId = (string)reader.GetSqlString(reader.GetOrdinal("UtilityId"));
                        IsDealer = reader.GetBoolean(reader.GetOrdinal("isDealer"));
                        IsAdmin = false;
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.Write("Database Read Error: " + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Fills the same fields as the one-argument overload, found by email and the password
        /// value as given, which the constructor supplies as a PasswordHash result or a value
        /// already ending in "==".
        /// </summary>
        public bool MemberLogin(string userName, string password)
        {
            try
            {
                SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandText = "GetMemberInfo";
                cmd.Parameters.AddWithValue("@email", userName);
                cmd.Parameters.AddWithValue("@password", password);
                conn.Open();

                using (conn)
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        MemberId = (int)reader.GetSqlInt32(reader.GetOrdinal("MemberID"));
                        MemberContactId = (int)reader.GetSqlInt32(reader.GetOrdinal("MemberContactId"));
                        FirstName = (string)reader.GetSqlString(reader.GetOrdinal("FirstName"));
                        LastName = (string)reader.GetSqlString(reader.GetOrdinal("LastName"));
                        EmailAddress = (string)reader.GetSqlString(reader.GetOrdinal("EmailAddress"));
                        UtilityName = (string)reader.GetSqlString(reader.GetOrdinal("UtilityName"));
                        UtilityId = (string)reader.GetSqlString(reader.GetOrdinal("UtilityId"));
                        IsDealer = reader.GetBoolean(reader.GetOrdinal("isDealer"));
                        IsAdmin = false;
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.Write("Database Read Error: " + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Looks up by EmailAddress, so MemberLogin must have filled it first; returns null when
        /// the procedure yields no row or a non-string value. Exceptions are not caught.
        /// </summary>
        public string GetPassword()
        {
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            SqlCommand cmd = conn.CreateCommand();
            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            cmd.CommandText = "GetMemberPassword";
            cmd.Parameters.AddWithValue("@email", this.EmailAddress);
            using (conn)
            {
                conn.Open();
                return cmd.ExecuteScalar() as string;
            }
        }

        /// <summary>
        /// Does the same lookup for any address without loading a member.
        /// </summary>
        public static string GetPassword(string emailAddress)
        {
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            SqlCommand cmd = conn.CreateCommand();
            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            cmd.CommandText = "GetMemberPassword";
            cmd.Parameters.AddWithValue("@email", emailAddress);
            using (conn)
            {
                conn.Open();
                return cmd.ExecuteScalar() as string;
            }
        }

        // Gives the contact of this address a new reset token, good for an hour; null when it has no account.
        public static string GetResetToken(string emailAddress)
        {
            // The returned token is the one ResetRequest later compares against; exceptions reach
            // the caller.
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            SqlCommand cmd = conn.CreateCommand();
            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            cmd.CommandText = "SetMemberResetToken";
            cmd.Parameters.AddWithValue("@email", emailAddress);
            using (conn)
            {
                conn.Open();
                return cmd.ExecuteScalar() as string;
            }
        }

        /// <summary>
        /// Stores the value as given for MemberContactId, so callers pass a hash. Returns true only
        /// when the procedure reports at least one changed row; any exception returns false without
        /// setting Warning.
        /// </summary>
        public bool ResetPassword(string password)
        {
            try
            {
                SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandText = "SetMemberPassword";
                cmd.Parameters.AddWithValue("@membercontactid", MemberContactId);
                cmd.Parameters.AddWithValue("@password", password);
                conn.Open();

                int rowsAffected = cmd.ExecuteNonQuery();
                    conn.Close();
                return rowsAffected > 0;
            }
            catch
            {
                return false;
            }
        }




        public static string PasswordHash(string salt, string password)
        {
            SHA512Managed sha512 = new SHA512Managed();

            string usernameHash = Convert.ToBase64String(sha512.ComputeHash(StrToByteArray(salt)));
            string passwordHash = Convert.ToBase64String(sha512.ComputeHash(StrToByteArray(password + salt)));

            byte[] hash = StrToByteArray(usernameHash + password + passwordHash);

            int round = salt.Length + password.Length;
            for (int i = 0; i < round; i++)
            {
                hash = sha512.ComputeHash(hash);
            }

            return Convert.ToBase64String(hash);
        }

        /// <summary>
        /// UTF8Encoding.GetBytes writes no byte-order mark, so the bytes are only the encoded
        /// characters.
        /// </summary>
        private static byte[] StrToByteArray(string str)
        {
            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
            return encoding.GetBytes(str);
        }

        /// <summary>
        /// Reads by MemberId, so MemberLogin must run first. With no row, ExecuteScalar returns
        /// null and ToString throws, while a NULL column gives an empty string; exceptions
        /// propagate.
        /// </summary>
        public string GetUtilityIdByMemberId()
        {
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            SqlCommand cmd = conn.CreateCommand();
            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            cmd.CommandText = "GetUtilityIdByMemberId";
            cmd.Parameters.AddWithValue("@memberid", MemberId);
            conn.Open();

            string utilityId = cmd.ExecuteScalar().ToString();
            conn.Close();
            return utilityId;
        }

        /// <summary>
        /// The cast throws when the procedure returns no row or NULL, and exceptions propagate.
        /// </summary>
        public bool GetIsDealerByMemberId()
        {
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            SqlCommand cmd = conn.CreateCommand();
            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            cmd.CommandText = "GetIsDealerByMemberId";
            cmd.Parameters.AddWithValue("@memberid", MemberId);
            conn.Open();

            bool isDealer = (bool)cmd.ExecuteScalar();
            conn.Close();
            return isDealer;
        }
    }
}
