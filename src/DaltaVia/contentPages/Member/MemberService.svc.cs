/*
 * Service operations for searching the current utility's consumers and managing their DNP billing
 * notices. Every operation takes the utility, and where needed the member contact, from the
 * ASP.NET session. Each one opens a DataAccess on the LANSARALinkSQL connection, runs a stored
 * procedure or text query through it, and maps the result rows into Consumer objects.
 * GetConsumerDetails is the only operation with two paths: a column list configured per utility,
 * or a fixed stored-procedure result.
 */
using System;
using System.Web;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.ServiceModel.Activation;
using LANSARAUtilityServices;
using System.Data;

namespace DaltaVia.contentPages.Member
{
    /// <summary>
    /// Allowing compatibility mode is what lets the HttpContext.Current.Session reads below work
    /// when the host enables it.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class MemberService : IMemberService
    {
        /// <summary>
        /// Required input: At least one of the optional parameters.
        /// Return:
        ///   Success - List of members
        ///   No results - empty list
        ///   Input Problem - Exception
        /// </summary>
        /// <param name="account">OPTION</param>
        /// <param name="phone">OPTION</param>
        /// <param name="name">OPTION</param>
        public List<Consumer> SearchMembers(string account, string phone, string name)
        {
            // Nulls become empty strings, so the concatenation check and the IsNullOrWhiteSpace
            // tests below treat missing and blank inputs the same way.
            account = account ?? String.Empty;
            phone = phone ?? String.Empty;
            name = name ?? String.Empty;

            //Verify valid inputs:  at least one input needed
            if (String.IsNullOrWhiteSpace(account + phone + name))
            {
                throw new System.IO.InvalidDataException("Must have at least one non-null parameter");
            }

            using (SqlCommand cmd = new SqlCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "GetWebDnpFindMember";
                // UtilityID is always sent, but each search value is added only when it isn't
                // blank. For example, account "", phone "1234" and name null send only @UtilityID
                // and @Phone.
                cmd.Parameters.AddWithValue("@UtilityID", HttpContext.Current.Session["UtilityId"]);
                if(!String.IsNullOrWhiteSpace(account))
                    cmd.Parameters.AddWithValue("@Account", account);

                if(!String.IsNullOrWhiteSpace(phone))
                    cmd.Parameters.AddWithValue("@Phone", phone); 

                if (!String.IsNullOrWhiteSpace(name))
                    cmd.Parameters.AddWithValue("@Name", name);

                using (DataAccess da = new DataAccess("LANSARALinkSQL"))
                {
                    // Each row becomes a Consumer with PrKey as its ID, and all other fields keep
                    // their defaults. A procedure that returns no rows gives an empty list.
                    return (from dr in da.runSqlCommand(cmd).AsEnumerable()
                            select new Consumer
                            {
                                ID = dr.Field<Guid>("PrKey"),
                                Account = dr.Field<string>("Account"),
                                Name = dr.Field<string>("Name"),
                                Phone = dr.Field<string>("Phone")
                            }).ToList();
                }
            }
        }

        /// <summary>
        /// Deletes the consumer's billing notice within the session's utility. It returns true
        /// whenever runNonQuery returns, so any failure reaches the caller as an exception.
        /// </summary>
        public bool DeleteDnp(Guid consumerID)
        {
            var utility = Convert.ToString(HttpContext.Current.Session["UtilityId"]);
            var mID = Convert.ToString(HttpContext.Current.Session["MemberContactId"]);

            using (DataAccess da = new DataAccess("LANSARALinkSQL"))
            {
                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = "DeleteWebDnpBillingNotice";
                    cmd.Parameters.AddWithValue("@ConsumerId", consumerID);
                    cmd.Parameters.AddWithValue("@UtilityID", utility);

                    da.runNonQuery(cmd);
                    return true;
                }
            }
        }

        /// <summary>
        /// Looks up the WebDNP display rows configured for this utility. If there are any, it
        /// queries just those consumer columns and returns them keyed by label. Otherwise it falls
        /// back to the fixed details procedure.
        /// </summary>
        public Consumer GetConsumerDetails(Guid consumerID)
        {
            var utility = Convert.ToString(HttpContext.Current.Session["UtilityId"]);

            //Determine the fields to show
            using (DataAccess da = new DataAccess("LANSARALinkSQL"))
            {
                using (SqlCommand cmd = new SqlCommand())
                {
                    //Determine list of display columns
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = @"SELECT * 
                                         FROM UtilityDataDisplay 
                                        WHERE Display = 'WebDNP' 
                                          AND UtilityID = @UtilityID 
                                     ORDER BY Position ASC";
                    cmd.Parameters.AddWithValue("@UtilityID", utility);
                    var listDataDisplay = da.runSqlCommand(cmd);
                    // The same command object is reused, so the utility parameter is cleared and
                    // @ConsumerId is set once, before either branch. Both follow-up queries need
                    // only that parameter.
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@ConsumerId", consumerID);

                    if (listDataDisplay.Rows.Count > 0)
                    {
                        //displayCols in correct order are
                        var displayCols = (from dr in listDataDisplay.AsEnumerable()
                                           select new
                                           {
                                               DataColumn = dr.Field<string>("DataColumn"),
                                               Label = dr.Field<string>("Label")
                                           });

                        //Build SQL clause to query all display columns
                        var sql = new System.Text.StringBuilder("SELECT ConsumerId,");
                        // Rows (Acct, AccountNo) and (Addr, Address) give "SELECT ConsumerId, Acct
                        // AS AccountNo, Addr AS Address FROM Consumer WHERE ConsumerId =
                        // @ConsumerId", with columns in Position order. DataColumn and Label are
                        // placed into the SQL text as they are, so they must be a valid expression
                        // and a valid alias.
                        sql.Append(String.Join(",", displayCols.Select(obj => String.Format(" {0} AS {1}", obj.DataColumn, obj.Label))));
                        sql.Append(" FROM Consumer WHERE ConsumerId = @ConsumerId");

                        //Reconfigure command for a query
                        cmd.CommandType = CommandType.Text;
                        // First() throws when no consumer has this id. Values are then read back
                        // by label, so labels must be unique for ToDictionary and must hold string
                        // data for Field<string>.
                        cmd.CommandText = sql.ToString();

                        //Run query
                        var specificCol = (from dr in da.runSqlCommand(cmd).AsEnumerable()
                                           select dr).First();

                        //return the consumer with just the displayCols in the specificCol structure
                        return new Consumer
                        {
                            ID = specificCol.Field<Guid>("ConsumerId"),
                            UseSpecificColumnList = true,
                            SpecificColumnList = displayCols.ToDictionary(obj => obj.Label, obj => specificCol.Field<string>(obj.Label))
                        };
                    }
                    else
                    {
                        // The fallback procedure gets the @ConsumerId parameter already on the
                        // command. First() throws here too if no row comes back.
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.CommandText = "GetWebDnpConsumerDetails";
                        var data = (from dr in da.runSqlCommand(cmd).AsEnumerable()
                                    select dr).First();
                        return new Consumer
                        {
                            Name = data.Field<string>("Name"),
                            Account = data.Field<string>("Account"),
                            ServiceAddress = data.Field<string>("ServiceAddress"),
                            Location = data.Field<string>("Location"),
                            Phone = data.Field<string>("Phone"),
                            ID = data.Field<Guid>("PrKey")
                        };
                    }
                }
            }
        }

        /// <summary>
        /// Inserts a notice for the consumer under the session's utility and records the member
        /// contact id as the creating user. It returns true unless the call throws.
        /// </summary>
        public bool AddDNP(Guid consumerID, string notice)
        {
            var utility = Convert.ToString(HttpContext.Current.Session["UtilityId"]);
            var mID = Convert.ToString(HttpContext.Current.Session["MemberContactId"]);

            using (DataAccess da = new DataAccess("LANSARALinkSQL"))
            {
                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = "InsertWebDnpBillingNotice";
                    cmd.Parameters.AddWithValue("@UtilityID", utility);
                    cmd.Parameters.AddWithValue("@ConsumerId", consumerID);
                    cmd.Parameters.AddWithValue("@Notice", notice);
                    cmd.Parameters.AddWithValue("@CreateUserName", mID);
                    da.runNonQuery(cmd);
                }
            }
            return true;
        }

        /// <summary>
        /// Lists the utility's billing notices with each one's last change time and user. An empty
        /// result gives an empty list.
        /// </summary>
        public List<Consumer> GetDNPList()
        {
            var utility = Convert.ToString(HttpContext.Current.Session["UtilityId"]);

            using (DataAccess da = new DataAccess("LANSARALinkSQL"))
            {
                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = "GetWebDnpBillingNoticeList";
                    cmd.Parameters.AddWithValue("@UtilityID", utility);

                    return (from dr in da.runSqlCommand(cmd).AsEnumerable()
                            select new Consumer
                            {
                                ID = dr.Field<Guid>("ConsumerID"),
                                Name = dr.Field<string>("Name"),
                                Account = dr.Field<string>("Account"),
                                Notice = dr.Field<string>("Notice"),
                                LastChange = dr.Field<DateTime>("last_chg"),
                                LastUser = dr.Field<string>("last_usr")
                            }).ToList();
                }
            }
        }
    }
}
