/*
 * Wraps the server calls for scheduled SMS messages: adding, editing, deleting, listing and
 * reading each message's send status. Every request argument is encrypted with
 * LoginDialog.Instance.key, with that key also sent, encrypted with itself, as the last argument.
 * Text replies are decrypted with the fixed DES key and IV copied from Utils. Each private wrapper
 * traces any exception and returns a neutral value instead of throwing. The public methods map
 * between ScheduledSmsInfo objects and these calls: recipient lists are joined with commas, and a
 * list reply is split into records and then fields on fixed separator strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daltalor.BO;

namespace Daltalor.Client
{
    public static class SmsProtocol
    {
        /// <summary>
        /// Key and IV used to decrypt server replies, a different key from the one used to encrypt
        /// requests.
        /// </summary>
        static string desKey_s = Utils.desKey_s;
        static string desIV_s = Utils.desIV_s;

        /// <summary>
        /// Joins recipients with commas and no spaces, giving "" for an empty list; ["a","b"]
        /// becomes "a,b", which LoadSingleSms splits back the same way.
        /// </summary>
        private static string ListToString(List<string> lst)
        {
            string ret = "";
            foreach (string s in lst)
            {
                if (ret != "")
                    ret += ",";
                ret += s;
            }
            return ret;
        }

        /// <summary>
        /// Returns the server's result for the new message, or 0 if anything throws along the way.
        /// </summary>
        private static int AddScheduledSMS(string userID, string text, string to, DateTime deliveryDate, DateTime endDate, bool useEndDate, int type)
        {
            try
            {
                string encryptedUserID = Utils.EncryptString(userID, LoginDialog.Instance.key);
                string encryptedText = Utils.EncryptString(text, LoginDialog.Instance.key);
                string encryptedSendTo = Utils.EncryptString(to, LoginDialog.Instance.key);

                string start = deliveryDate.ToString("yyyy-MM-dd HH:mm:ss");
                string encryptedStart = Utils.EncryptString(start, LoginDialog.Instance.key);
                string encryptedType1 = Utils.EncryptString(type.ToString(), LoginDialog.Instance.key);
                string end = endDate.ToString("yyyy-MM-dd HH:mm:ss");
                // With no end date an empty string is sent, and LoadSingleSms reads an unparsable
                // end as no end time.
                if (!useEndDate)
                    end = "";

                string encryptedEnd = Utils.EncryptString(end, LoginDialog.Instance.key);
                // The key itself, encrypted with itself, is passed to the server as the device
                // argument in every request.
                string encryptedDevID = Utils.EncryptString(LoginDialog.Instance.key, LoginDialog.Instance.key);

                return ZenvaBex.NetworkManager.AddScheduledSMS(encryptedUserID, encryptedText, encryptedSendTo,
                    encryptedStart, encryptedEnd, encryptedType1, encryptedDevID);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose,
                    boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
            }
            return 0;
        }

        /// <summary>
        /// Returns -1 when the reply is empty or an exception occurs first, 0 when the decrypted
        /// text is not an integer, else the parsed code; LastSentSmss treats anything not above 0
        /// as not sent.
        /// </summary>
        private static int GetScheduledSMSStatus(int id)
        {
            int ret = -1;
            try
            {
                string encryptedID = Utils.EncryptString(id.ToString(), LoginDialog.Instance.key);
                string encryptedDevID = Utils.EncryptString(LoginDialog.Instance.key, LoginDialog.Instance.key);
                string status = ZenvaBex.NetworkManager.GetScheduledSMSStatus(encryptedID, encryptedDevID);
                if (String.IsNullOrEmpty(status))
                    return -1;

                string data = Utils.DecryptData(status, desKey_s, desIV_s);

                Int32.TryParse(data, out ret);
            }
            catch (Exception ex)
            {
               System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose,
                    boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
            }
            return ret;
        }

        /// <summary>
        /// Returns the decrypted record for one message, or an empty string on an empty reply or an
        /// exception.
        /// </summary>
        private static string GetScheduledSMS(int id)
        {
            try
            {
                string encryptedID = Utils.EncryptString(id.ToString(), LoginDialog.Instance.key);
                string encryptedDevID = Utils.EncryptString(LoginDialog.Instance.key, LoginDialog.Instance.key);
                string status = ZenvaBex.NetworkManager.GetScheduledSMS(encryptedID, encryptedDevID);
                if (String.IsNullOrEmpty(status))
                    return String.Empty;

                string data = Utils.DecryptData(status, desKey_s, desIV_s);

                return data;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose,
                    boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
            }
            return String.Empty;
        }

        /// <summary>
        /// Returns all of the user's records as one decrypted string, or an empty string on
        /// failure; LoadSmss splits it into records.
        /// </summary>
        private static string GetScheduledSMSs(string userID)
        {
            try
            {
                string encryptedUserID = Utils.EncryptString(userID, LoginDialog.Instance.key);
                string encryptedDevID = Utils.EncryptString(LoginDialog.Instance.key, LoginDialog.Instance.key);
                string status = ZenvaBex.NetworkManager.GetScheduledSMSs(encryptedUserID, encryptedDevID);
                if (String.IsNullOrEmpty(status))
                    return String.Empty;

                string data = Utils.DecryptData(status, desKey_s, desIV_s);

                return data;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose,
                    boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
            }
            return String.Empty;
        }

        /// <summary>
        /// Returns the decrypted server reply, or an empty string on failure; DeleteScheduledSms
        /// drops this result.
        /// </summary>
        private static string DeleteScheduledSMS(int id)
        {
            try
            {
                string encryptedID = Utils.EncryptString(id.ToString(), LoginDialog.Instance.key);
                string encryptedDevID = Utils.EncryptString(LoginDialog.Instance.key, LoginDialog.Instance.key);
                string status = ZenvaBex.NetworkManager.DeleteScheduledSMS(encryptedID, encryptedDevID);
                if (String.IsNullOrEmpty(status))
                    return String.Empty;

                string data = Utils.DecryptData(status, desKey_s, desIV_s);

                return data;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose,
                    boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
            }
            return String.Empty;
        }

        /// <summary>
        /// Same encoding as AddScheduledSMS but keyed by message id, with the server result
        /// discarded and exceptions only traced.
        /// </summary>
        private static void UpdateScheduledSMS(int id, string text, string to, DateTime deliveryDate, DateTime endDate, bool useEndDate, int type)
        {
            try
            {
                string encryptedID = Utils.EncryptString(id.ToString(), LoginDialog.Instance.key);
                string encryptedText = Utils.EncryptString(text, LoginDialog.Instance.key);
                string encryptedSendTo = Utils.EncryptString(to, LoginDialog.Instance.key);

                string start = deliveryDate.ToString("yyyy-MM-dd HH:mm:ss");
                string encryptedStart = Utils.EncryptString(start, LoginDialog.Instance.key);

                string encryptedType1 = Utils.EncryptString(type.ToString(), LoginDialog.Instance.key);

                string end = endDate.ToString("yyyy-MM-dd HH:mm:ss");
                if (!useEndDate)
                    end = "";

                string encryptedEnd = Utils.EncryptString(end, LoginDialog.Instance.key);

                string encryptedDevID = Utils.EncryptString(LoginDialog.Instance.key, LoginDialog.Instance.key);

                ZenvaBex.NetworkManager.UpdateScheduledSMS(encryptedID, encryptedText, encryptedSendTo,
                    encryptedStart, encryptedEnd, encryptedType1, encryptedDevID);
                
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose,
                    boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
            }
        }

        /// <summary>
        /// Sends the user id with the same device argument and returns the decrypted reply, or an
        /// empty string on failure.
        /// </summary>
        private static string DeleteScheduledSMSs(string userID)
        {
            try
            {
                string encryptedUserID = Utils.EncryptString(userID, LoginDialog.Instance.key);
                string encryptedDevID = Utils.EncryptString(LoginDialog.Instance.key, LoginDialog.Instance.key);
                string status = ZenvaBex.NetworkManager.DeleteScheduledSMSs(encryptedUserID, encryptedDevID);
                if (String.IsNullOrEmpty(status))
                    return String.Empty;

                string data = Utils.DecryptData(status, desKey_s, desIV_s);

                return data;
            }
            catch (Exception ex)
            {
               System.Diagnostics.Trace.WriteLineIf(boUtils.traceSwitch.Level >= System.Diagnostics.TraceLevel.Verbose,
                    boUtils.FormatTrace(new System.Diagnostics.StackTrace(0, true), "error - " + ex.Message));
            }
            return String.Empty;
        }

        /// <summary>
        /// Adds a new Scheduled SMS.
        /// </summary>
        /// <returns>The ID of the added Scheduled Sms.</returns>
        public static int AddScheduledSms(ScheduledSmsInfo sms)
        {
            // Indexes the credentials array by the enum value to get the account's user id.
            string userID = Daltalor.BO.Communication.Settings.Credentials[(int)AccountType.Daltalor].UserId;

            return SmsProtocol.AddScheduledSMS(userID, sms.Text, ListToString(sms.SendTo), sms.StartTime, sms.EndTime, sms.UseEndTime, (int)sms.Type);
        }

        /// <summary>
        /// Edits an existing Scheduled SMS.
        /// </summary>
        public static void EditScheduledSms(ScheduledSmsInfo sms)
        {
            // The message's own id picks which server record is replaced; every other field is
            // sent in full again.
            SmsProtocol.UpdateScheduledSMS(sms.id, sms.Text, ListToString(sms.SendTo), sms.StartTime, sms.EndTime, sms.UseEndTime, (int)sms.Type);
        }

        /// <summary>
        /// Deletes a Scheduled SMS.
        /// </summary>
        public static void DeleteScheduledSms(int id)
        {
            SmsProtocol.DeleteScheduledSMS(id);
        }

        /// <summary>
        /// Parses a single Scheduled SMS from the raw data received from the server.
        /// </summary>
        /// <returns>The parsed Scheduled SMS, or null if the data is incomplete.</returns>
        static private ScheduledSmsInfo LoadSingleSms(string rawSms)
        {
            // Expects at least nine fields: id, creation time, text, comma-separated recipients,
            // start, end, type, one more field that is not read, and a ninth that must only exist;
            // eight fields give null.
            ScheduledSmsInfo sms = new ScheduledSmsInfo();

            string sep = "@#$@5$%";
            string[] fields = rawSms.Split(new string[] { sep }, StringSplitOptions.None);

            int fieldIndex = 0;

            if (fieldIndex >= fields.Length) return null;
            sms.id = Int32.Parse(fields[fieldIndex]);
            fieldIndex++;
            if (fieldIndex >= fields.Length) return null;
            // Time fields use invariant-culture parsing, and a field that fails to parse leaves
            // DateTime.MinValue in place.
            DateTime.TryParse(fields[fieldIndex],
                System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.None, out sms.CreateTime);
            fieldIndex++;
            if (fieldIndex >= fields.Length) return null;
            sms.Text = fields[fieldIndex];
            fieldIndex++;
            if (fieldIndex >= fields.Length) return null;
            // Empty entries are dropped, so ",a,,b," gives the two recipients a and b.
            string[] sendTo = fields[fieldIndex].Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string phone in sendTo)
            {
                sms.SendTo.Add(phone);
            }

            fieldIndex++;
            if (fieldIndex >= fields.Length) return null;
            DateTime.TryParse(fields[fieldIndex],
                System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.None, out sms.StartTime);
            fieldIndex++;
            if (fieldIndex >= fields.Length) return null;

            sms.UseEndTime = false;
            // An end time counts only if it parses and its year is 2000 or later; an empty or
            // unparsable field leaves year 1, so the check below turns it off.
            if (DateTime.TryParse(fields[fieldIndex],
                System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.None, out sms.EndTime))
            {
                sms.UseEndTime = true;
            }
            if (sms.EndTime.Year < 2000)
            {
                sms.UseEndTime = false;
            }
            fieldIndex++;
            if (fieldIndex >= fields.Length) return null;
            sms.Type = (ScheduledSmsInfoType)Int32.Parse(fields[fieldIndex]);
            fieldIndex++;
            if (fieldIndex >= fields.Length) return null;
            fieldIndex++;
            if (fieldIndex >= fields.Length) return null;

            return sms;
        }

        public static DateTime INVALID_DATE = new DateTime(2000, 1, 1);

        static public List<ScheduledSmsInfo> LoadSmss()
        {
            string userID = Daltalor.BO.Communication.Settings.Credentials[(int)AccountType.Daltalor].UserId;

            // An empty or failed reply becomes an empty list, since splitting an empty string with
            // RemoveEmptyEntries gives no records.
            string rawSmss = SmsProtocol.GetScheduledSMSs(userID);
            string sep = "#^$@$2&";
            string[] rawSmssArray = rawSmss.Split(new string[] { sep }, StringSplitOptions.RemoveEmptyEntries);

            List<ScheduledSmsInfo> smss = new List<ScheduledSmsInfo>();

            foreach (string rawSms in rawSmssArray)
            {
                ScheduledSmsInfo sms = LoadSingleSms(rawSms);
                // Records cut short are skipped, so the list can be shorter than the number of
                // records received.
                if (sms != null)
                    smss.Add(sms);
            }

            return smss;
        }

        /// <summary>
        /// Makes one server call per message, in key order, and returns entries only for messages
        /// with a positive status code.
        /// </summary>
        public static List<SentScheduledSmsInfo> LastSentSmss(SortedList<int, ScheduledSmsInfo> smss)
        {
            List<SentScheduledSmsInfo> ret = new List<SentScheduledSmsInfo>();

            foreach (KeyValuePair<int, ScheduledSmsInfo> f in smss)
            {
                int id = f.Key;
                SentScheduledSmsInfo ssms = new SentScheduledSmsInfo();
                int status = SmsProtocol.GetScheduledSMSStatus(id);
                if (status > 0)
                {
                    ssms.ID = id;
                    // The code packs a date and a flag as digits YYYYMMDDF, with a last digit of 0
                    // meaning failure; 200102031 gives success, day 3, month 2, year 2001.
                    ssms.Success = (status % 10 != 0);
                    status /= 10;
                    int day = status % 100;
                    status /= 100;
                    int month = status % 100;
                    int year = status / 100;
                    ssms.AtTime = new DateTime(year, month, day);
                    // The status holds only the day, so the time of day comes from the message's
                    // scheduled start.
                    ssms.AtTime += f.Value.StartTime.TimeOfDay;

                    ssms.Text = f.Value.Text;
                    // SentTo refers to the same list object as the scheduled message, so a change
                    // to one shows in the other.
                    ssms.SentTo = f.Value.SendTo;

                    ret.Add(ssms);
                }

            }

            return ret;
        }

    }
}
