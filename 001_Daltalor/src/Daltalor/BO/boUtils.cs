/*
 * Static helpers for settings, logging and text handling. Objects are XML-serialized to UTF-8
 * text, optionally Triple DES encrypted and Base64 encoded into a file, and loaded back by the
 * reverse steps. String values in a per-user registry key pass through the same cipher. Both
 * cipher directions derive their key and IV from one key string through DesKeyFromString and
 * DesValueFromString, so writer and reader must pass the same string. Other members do
 * length-prefixed GZip compression, password-based DES strings, phone normalising, MD5 hashes,
 * proxy setup and trace logging, all tracing through the shared traceSwitch.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using Microsoft.Win32;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.IO.Compression;
namespace Daltalor.BO
{
    public class boUtils
    {
        /// <summary>
        /// Accepts optional surrounding whitespace, an optional leading plus, then at least two
        /// digits or dots and nothing else. For example " +40.721 " matches, but "07 21" and
        /// "12-34" fail because inner spaces and dashes are not allowed.
        /// </summary>
        public static bool IsPhoneValid(string txt)
        {
            return Regex.IsMatch(txt, @"^\s*\+?[\d.][\d.][\d\.]*\s*$");
        }
        /// <summary>
        /// Read by both objectToFileXML and fileToObjectXML. If a file written unencrypted is read
        /// while this is true, decryption yields "" and fileToObjectXML falls back to the raw text.
        /// </summary>
        public static bool EncryptSettingsFiles = true; 
        /// <summary>
        /// Doubles the string until it has at least 32 characters and keeps the first 24, so a
        /// 10-character key becomes 40 characters and supplies characters 0-23. The input must be
        /// non-empty, since an empty string never grows. The result is 24 bytes for Triple DES only
        /// when those characters are single-byte in UTF-8.
        /// </summary>
        private static string DesKeyFromString(string str)
        {
            while (str.Length < 32)
            {
                str += str;
            }
            return str.Substring(0, 24);
        }
        /// <summary>
        /// Uses the same doubling and takes characters 24-31 as the 8-character IV. For a
        /// 10-character key these are original positions 4-9 followed by 0-1.
        /// </summary>
        private static string DesValueFromString(string str)
        {
            while (str.Length < 32)
            {
                str += str;
            }
            return str.Substring(24, 8);
        }
        /// <summary>
        /// Always decrypts, whatever EncryptSettingsFiles says. A missing file reads as "", and any
        /// decryption failure makes DecryptData return "". Read errors are logged and also give "".
        /// </summary>
        public static string DecodeStringFromXMLFile(string pathFile, string decodeKey)
        {
            string retVal = String.Empty;
            try
            {
                string decodedStr = ReadFromFile(pathFile);
                string desKey = DesKeyFromString(decodeKey);
                string desValue = DesValueFromString(decodeKey);
                retVal = DecryptData(decodedStr, desKey, desValue);
            }
            catch (Exception e)
            {
                // StackTrace(0, true) makes frame 0 this method, so the log shows this file and
                // line.
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Info, FormatTrace(new StackTrace(0, true), "error - " + e.Message));
            }

            return retVal;
        }
        /// <summary>
        /// Serialization, encryption and write errors are only traced, so the caller gets no sign
        /// that the file was not saved.
        /// </summary>
        public static void objectToFileXML(object obj, string fileName, string decodeKey)
        {
            string desKey = DesKeyFromString(decodeKey);
            string desIV = DesValueFromString(decodeKey);
            StreamWriter stw = null;
            MemoryStream ms = new MemoryStream();
            try
            {
                string _tmp_fileClient = fileName + ".tmp";

                XmlSerializer serializer = new XmlSerializer(obj.GetType());
                serializer.Serialize(ms, obj);
                // Decodes the serializer's bytes with the shared UTF8Encoding, which
                // StringToByteArray reverses on load.
                string _p_Str = ByteArrayToString(ms.ToArray());
                string _pXmlString;
                if (EncryptSettingsFiles)
                    _pXmlString = EncryptData(_p_Str, desKey, desIV);
                else
                    _pXmlString = _p_Str;

                // The old file is removed only after serialization succeeded, so a failure before
                // this point keeps it. A failure while writing leaves no file.
                FileInfo ff = new FileInfo(fileName);
                if (ff.Exists)
                {
                    ff.Delete();
                }
                stw = System.IO.File.CreateText(fileName);
                stw.Write(_pXmlString);
            }
            catch (System.Exception e)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Info, e.Message);
            }
            finally
            {
                ms.Close();
                if (stw != null)
                    stw.Close();
            }
        }
        /// <summary>
        /// Returns null when the file cannot be opened or the XML does not deserialize into
        /// objType. encodeKey must be the key that was passed when the file was written.
        /// </summary>
        public static object fileToObjectXML(Type objType, string filename, string encodeKey)
        {
            StreamReader sr = null;
            string _p_Str = "";
            try
            {
                sr = System.IO.File.OpenText(filename);
                // Trim drops surrounding whitespace, such as a trailing newline, before the Base64
                // decode.
                _p_Str = sr.ReadToEnd().Trim();
            }

            catch
            {
                return null;
            }

            finally
            {
                if (sr != null)
                    sr.Close();
            }
            string desKey = DesKeyFromString(encodeKey);
            string desIV = DesValueFromString(encodeKey);
            string _p_XmlString = "";
            if(EncryptSettingsFiles)
                _p_XmlString = DecryptData(_p_Str, desKey, desIV);
            else
                _p_XmlString = _p_Str;

            // An empty decrypt result means the text was not valid ciphertext for this key, so it
            // is parsed as plain XML.
            if (_p_XmlString == "")
                _p_XmlString = _p_Str;
            MemoryStream ms = new MemoryStream(StringToByteArray(_p_XmlString));
            object _p_obj = null;
            XmlTextReader xReader = null;
            try
            {
                XmlSerializer deserializer = new XmlSerializer(objType);
                xReader = new XmlTextReader(ms);
                _p_obj = deserializer.Deserialize(xReader);
            }
            catch (System.Exception e)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Info, FormatTrace(new StackTrace(0, true), "objecttofileXML - " + e.Message));
            }
            finally
            {
                if (xReader != null)
                    xReader.Close();
                if (ms != null)
                    ms.Close();
            }
            return _p_obj;
        }
        /// <summary>
        /// A missing file gives "" rather than an error. Other errors are printed and rethrown, and
        /// bFileOpen tells the handler whether the reader needs closing.
        /// </summary>
        public static string ReadFromFile(string filePath)
        {
            StreamReader sr = null;
            bool bFileOpen = false;
            try
            {
                FileInfo myFile = new FileInfo(filePath);
                if (myFile.Exists)
                {
                    sr = File.OpenText(filePath);
                    bFileOpen = true;
                    string sData = sr.ReadToEnd();
                    sr.Close();
                    return sData;
                }
                else
                    return "";
            }
            catch (Exception e)
            {
                if (bFileOpen)
                    sr.Close();
                Console.WriteLine("ReadFromFile" + Environment.NewLine + e.Message);
                throw;
            }
        }
        /// <summary>
        /// fileMode decides create, truncate or append. With Open or OpenOrCreate on a longer
        /// existing file, bytes past the new text remain. Errors are printed and rethrown.
        /// </summary>
        public static void WriteInFile(string filePath, string fileContain, FileMode fileMode)
        {
            try
            {
                FileStream fs = new FileStream(filePath, fileMode, FileAccess.Write);
                StreamWriter sw = new StreamWriter(fs);
                sw.Write(fileContain);
                sw.Flush();
                sw.Close();
                fs.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine("WriteInFile" + Environment.NewLine + e.Message);
                throw;
            }
        }
        /// <summary>
        /// Returns "" when the registry path is absent. A missing value makes ToString throw on
        /// null; the handler then creates the value as "" so it exists next time.
        /// </summary>
        internal static string ReadFromRegistry(string r_key, string c_desKey, string c_desIV)
        {
            string r_value = "";
            RegistryKey regKeyDaltalor = GetDaltalorRegistry();
            if (regKeyDaltalor != null)
            {
                try
                {
                    r_value = regKeyDaltalor.GetValue(r_key).ToString();
                }
                catch (Exception e)
                {
                    Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Info, FormatTrace(new StackTrace(0, true), "error - " + e.Message));
                    regKeyDaltalor.SetValue(r_key, r_value);
                }
                if (r_value.Length > 0)
                {
                    try
                    {
                        // DecryptData catches its own errors and returns "", so undecryptable data
                        // comes back as an empty string.
                        r_value = DecryptData(r_value, c_desKey, c_desIV);
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Info, FormatTrace(new StackTrace(0, true), "error - " + e.Message));
                    }
                }
            }
            return r_value;
        }

        /// <summary>
        /// Encrypts before storing. It does nothing when the key path is missing, and errors are
        /// only traced.
        /// </summary>
        internal static void WriteInRegistry(string r_key, string r_value, string c_desKey, string c_desIV)
        {
            RegistryKey regKeyDaltalor = GetDaltalorRegistry();
            if (regKeyDaltalor != null)
            {
                try
                {
                    r_value = EncryptData(r_value, c_desKey, c_desIV);
                    regKeyDaltalor.SetValue(r_key, r_value);
                }
                catch (Exception e)
                {
                    Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Info, FormatTrace(new StackTrace(0, true), "error - " + e.Message));
                }
            }
        }
        /// <summary>
        /// Walks HKCU\Software, then the intermediate subkey, then Daltalor. It returns null if any
        /// level is absent and never creates keys.
        /// </summary>
        internal static RegistryKey GetDaltalorRegistry()
        {
            RegistryKey regKeySoftware = GetRegistryKey(Registry.CurrentUser, "Software", false);
            if (regKeySoftware != null)
            {
                RegistryKey regKeyMediaSat = GetRegistryKey(regKeySoftware, "Media Sat", false);
                if (regKeyMediaSat != null)
                {
                    RegistryKey regKeyDaltalor = GetRegistryKey(regKeyMediaSat, "Daltalor", true);
                    if (regKeyDaltalor != null)
                        return regKeyDaltalor;
                }
            }
            return null;
        }
        /// <summary>
        /// Finds the subkey by exact, case-sensitive name comparison, so a name differing only in
        /// letter case is treated as absent.
        /// </summary>
        internal static RegistryKey GetRegistryKey(RegistryKey pKey, string pSubKey, bool pWrite)
        {
            string[] subKeys = pKey.GetSubKeyNames();
            foreach (string subKey in subKeys)
            {
                if (subKey == pSubKey)
                    return pKey.OpenSubKey(pSubKey, true);
            }
            return null;
        }
        /// <summary>
        /// Sized at 24 and 8 characters to match the Triple DES key and IV lengths that EncryptData
        /// and DecryptData need.
        /// </summary>
        internal static string desKey_s = "PLACEHOLDER_DES_KEY_0123";
        internal static string desIV_s = "IV_PHLDR";
        internal static string r_key = "LastUse";
        /// <summary>
        /// Uses the shared UTF-8 encoder, so non-ASCII characters take more than one byte and
        /// change key and IV lengths.
        /// </summary>
        internal static byte[] StringToByteArray(string s)
        {
            return encoder.GetBytes(s);
        }
        internal static string ByteArrayToString(byte[] pBytes)
        {
            return encoder.GetString(pBytes);
        }

        /// <summary>
        /// Triple DES with the provider's default CBC mode and PKCS7 padding, then Base64. A
        /// 10-byte input pads to 16 bytes and encodes to 24 characters. The key must be 16 or 24
        /// bytes and the IV 8, or CreateEncryptor throws; that exception is not caught here.
        /// </summary>
        public static string EncryptData(string data, string desKey, string desIV)
        {
            byte[] _p_data = StringToByteArray(data);
            byte[] _p_desKey = StringToByteArray(desKey);
            byte[] _p_desIV = StringToByteArray(desIV);

            MemoryStream ms = new MemoryStream();
            TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();
            CryptoStream encStream = new CryptoStream(ms, des.CreateEncryptor(_p_desKey, _p_desIV), CryptoStreamMode.Write);
            encStream.Write(_p_data, 0, _p_data.Length);
            encStream.Close();
            ms.Close();
            // MemoryStream.ToArray still works after Close, and closing the CryptoStream first
            // writes the final padded block.
            byte[] bstrEncData = ms.ToArray();
            string encData = ByteArrayToString(bstrEncData);


            string s = Convert.ToBase64String(bstrEncData);
            return s;
        }
        /// <summary>
        /// Any failure, such as bad Base64, a wrong key giving bad padding, or a bad key length,
        /// returns "". Callers therefore cannot tell a failure from empty plaintext.
        /// </summary>
        public static string DecryptData(string data, string desKey, string desIV)
        {
            try
            {
                byte[] _p_data = Convert.FromBase64String(data);
                byte[] _p_desKey = StringToByteArray(desKey);
                byte[] _p_desIV = StringToByteArray(desIV);

                MemoryStream ms = new MemoryStream();
                TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();
                CryptoStream encStream = new CryptoStream(ms, des.CreateDecryptor(_p_desKey, _p_desIV), CryptoStreamMode.Write);
                encStream.Write(_p_data, 0, _p_data.Length);
                encStream.Close();
                ms.Close();
                return ByteArrayToString(ms.ToArray());

            }
            catch (Exception)
            {
                return "";
            }
        }
        public static string EncryptString(string text, string password)
        {
            // encode the incoming text as ASCII
            //
            MemoryStream memoryStream = new MemoryStream();
            byte[] buffer = System.Text.Encoding.ASCII.GetBytes(text);

            // use the password to obtain a key for the encryption
            //
            DESCryptoServiceProvider desProvider = new DESCryptoServiceProvider();
            // DES uses the same ASCII bytes as key and IV, so the password must be exactly 8 ASCII
            // characters or the setter throws.
            desProvider.Key = System.Text.Encoding.ASCII.GetBytes(password);
            desProvider.IV = System.Text.Encoding.ASCII.GetBytes(password);

            // create an incryptor to encrypt the data, and "wrap it" around
            //
            CryptoStream cryptoStream = new CryptoStream(memoryStream, desProvider.CreateEncryptor(), CryptoStreamMode.Write);
            cryptoStream.Write(buffer, 0, buffer.Length);
            // FlushFinalBlock adds the padding before the buffer is read. GetBuffer can be larger
            // than the data, so only Length bytes are encoded.
            cryptoStream.FlushFinalBlock();

            // convert the binary data into string using Base64
            //
            string retVal = Convert.ToBase64String(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);

            cryptoStream.Close();
            memoryStream.Close();
            return retVal;
        }

        /// <summary>
        /// Input must be Base64 from EncryptString with the same password. Decrypted bytes are read
        /// as ASCII, so any non-ASCII byte becomes '?'.
        /// </summary>
        public static string DecryptString(string text, string password)
        {
            MemoryStream memoryStream = new MemoryStream();


            // convert the text from Base64 back into binary form
            //
            // use the password to obtain a key for the encryption
            //
            byte[] buffer = Convert.FromBase64String(text);
            DESCryptoServiceProvider desProvider = new DESCryptoServiceProvider();
            desProvider.Key = System.Text.Encoding.ASCII.GetBytes(password);
            desProvider.IV = System.Text.Encoding.ASCII.GetBytes(password);


            // create a decryptor to decrypt the data, and "wrap it around"
            //
            CryptoStream cryptoStream = new CryptoStream(memoryStream, desProvider.CreateDecryptor(), CryptoStreamMode.Write);
            cryptoStream.Write(buffer, 0, buffer.Length);
            cryptoStream.Flush();
            // Closing the CryptoStream flushes the final block, and ToArray stays usable after the
            // MemoryStream closes.
            cryptoStream.Close();
            memoryStream.Close();

            // convert the decrypted binary data into ASCII, return it.
            //
            string retVal = System.Text.Encoding.ASCII.GetString(memoryStream.ToArray());

            return retVal;
        }
        /// <summary>
        /// Output layout before Base64 is a 4-byte length of the UTF-8 text in machine byte order,
        /// then the GZip data. For "abc" on a little-endian machine the prefix is 03 00 00 00.
        /// </summary>
        public static string Compress(string text)
        {
            if (String.IsNullOrEmpty(text))
                return String.Empty;

            Byte[] original = Encoding.UTF8.GetBytes(text);

            using (MemoryStream ms = new MemoryStream())
            {
                // leaveOpen keeps ms usable after the GZip stream is disposed, and disposing
                // writes the remaining compressed data.
                using (GZipStream gzip = new GZipStream(ms, CompressionMode.Compress, true))
                    gzip.Write(original, 0, original.Length);

                ms.Position = 0;

                MemoryStream outStream = new MemoryStream();

                byte[] compressed = new byte[ms.Length];
                ms.Read(compressed, 0, compressed.Length);

                byte[] gzBuffer = new byte[compressed.Length + 4];
                System.Buffer.BlockCopy(
                   compressed, 0, gzBuffer, 4, compressed.Length);
                System.Buffer.BlockCopy(
                   BitConverter.GetBytes(original.Length), 0, gzBuffer, 0, 4);
                return Convert.ToBase64String(gzBuffer);
            }
        }

        /// <summary>
        /// Expects the layout Compress produces. The prefix sizes the output buffer; if the stream
        /// ends early, the remaining zero bytes decode as '\0' characters.
        /// </summary>
        public static string Decompress(string compressedText)
        {
            if (String.IsNullOrEmpty(compressedText))
                return String.Empty;

            byte[] gzBuffer = Convert.FromBase64String(compressedText);
            using (MemoryStream ms = new MemoryStream())
            {
                int msgLength = BitConverter.ToInt32(gzBuffer, 0);
                ms.Write(gzBuffer, 4, gzBuffer.Length - 4);

                byte[] buffer = new byte[msgLength];

                // Rewinds after writing the payload so the decompressor reads from the start.
                ms.Position = 0;
                using (GZipStream zip = new GZipStream(ms, CompressionMode.Decompress))
                    for (int read = 0, n; read < buffer.Length && (n = zip.Read(buffer, read, buffer.Length - read)) > 0; )
                        read += n;

                return Encoding.UTF8.GetString(buffer);
            }
        }
        /// <summary>
        /// Shared by StringToByteArray and ByteArrayToString. Invalid byte sequences decode to
        /// U+FFFD instead of throwing.
        /// </summary>
        private static UTF8Encoding encoder = new UTF8Encoding();
        /// <summary>
        /// Builds "time message (file line N) method" from frame 0, with the file name cut after
        /// its last backslash. Without symbols the file name is "" and the line is 0.
        /// </summary>
        public static string FormatTrace(StackTrace st, string pMessage)
        {
            StackFrame sf = st.GetFrame(0);
            string message = DateTime.Now.ToShortTimeString() + " " + pMessage + " (" + (sf.GetFileName() ?? "").Substring((sf.GetFileName() ?? "").LastIndexOf("\\") + 1) +
                " line " + sf.GetFileLineNumber() + ")  " + sf.GetMethod();
            return message;
        }
        /// <summary>
        /// Tries daltalor.log, then daltalor2.log up to daltalor49.log, and keeps the first that
        /// FileMode.Create can open, which truncates it. pLogFolder must end with a path separator
        /// because names are concatenated. Each successful call adds another listener.
        /// </summary>
        public static void SetTrace(string pLogFolder)
        {
            for (int i = 1; i < 50; i++)
            {
                try
                {
                    string logFilename;
                    if (i == 1)
                        logFilename = pLogFolder + "daltalor.log";
                    else
                        logFilename = pLogFolder + "daltalor" + Convert.ToString(i) + ".log";
                    traceLog = new FileStream(logFilename, FileMode.Create);
                }
                catch (System.Exception)
                {
                    continue;
                }
                break;
            }
            if (traceLog != null)
            {
                traceListener = new TextWriterTraceListener(traceLog);
                Trace.Listeners.Add(traceListener);
                Trace.AutoFlush = true;
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Info, FormatTrace(new StackTrace(0, true), "Start Logging"));
                // Creates or truncates an empty crashcontrol.dat beside the log. Errors here are
                // not caught.
                FileStream fs = new FileStream(pLogFolder + "crashcontrol.dat", FileMode.Create);
                fs.Close();
            }
        }

        /// <summary>
        /// Saves the image as BMP into memory and MD5-hashes the bytes, giving 32 uppercase hex
        /// characters. A null image gives "".
        /// </summary>
        public static string GetImageHash(ref System.Drawing.Image image)
        {
            if (image == null) return string.Empty;
            MemoryStream ms = new MemoryStream();
            image.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
            byte[] b = ms.GetBuffer();
            MD5CryptoServiceProvider MD5 = new MD5CryptoServiceProvider();
            byte[] result = MD5.ComputeHash(b);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < result.Length; i++)
                sb.Append(result[i].ToString("X2"));

            string hashImage = sb.ToString();
            MD5.Clear();
            ms.Close();
            return hashImage;
        }

        /// <summary>
        /// Returns the Base64-decoded bytes, or null after tracing when the string is not valid
        /// Base64.
        /// </summary>
        public static byte[] GetImageBytes(string strImageName)
        {
            MemoryStream imageStream = new MemoryStream();

            byte[] imageContents = null;
            try
            {
                imageContents = (byte[])Convert.FromBase64String(strImageName);
            }
            catch (System.Exception e)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Info, FormatTrace(new StackTrace(0, true), "error - " + e.Message));
            }
            return imageContents;
        }
        /// <summary>
        /// Hashes the resource string with a fixed suffix using MD5, formats it as lowercase hex,
        /// and Remove(8) keeps only the first 8 of the 32 characters.
        /// </summary>
        public static string GetWebSite()
        {
            // Create a new instance of the UTF8Encoding class.
            UTF8Encoding encoder = new UTF8Encoding();
            // Create a new instance of the MD5CryptoServiceProvider object.
            HashAlgorithm md5Hasher = new MD5CryptoServiceProvider();
            // Convert the input string to a byte array and compute the hash.
            byte[] data = md5Hasher.ComputeHash
                (encoder.GetBytes(global::Daltalor.Properties.Resources.DaltalorWebSite + "14"));

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                sBuilder.Append(data[i].ToString("x2").ToLower());
            }

            System.Array.Clear(data, 0, data.Length);
            data = null;
            md5Hasher.Clear();
            md5Hasher = null;
            return sBuilder.ToString().Remove(8);
        }

        /// <summary>
        /// Returneaza configurarile pentru host, port si numele de cont din proxy
        /// </summary>
        /// <returns>WebProxy cu setarile http proxy</returns>
        public static WebProxy GetDaltalorProxySettings()
        {

            // Any exception while reading the settings is traced and turns the result into null.
            WebProxy objWebProxy = null;
            try
            {
                // A proxy is built only when it is enabled, the host is non-null and the port is
                // positive; the credentials use an empty domain.
                if (Communication.Settings.UseHttpProxy
                    && Communication.Settings.HttpProxy != null
                    && Communication.Settings.HttpPort > 0)
                {
                    objWebProxy = new WebProxy(Communication.Settings.HttpProxy, Communication.Settings.HttpPort);
                    objWebProxy.Credentials = new NetworkCredential(Communication.Settings.HttpUser, Communication.Settings.HttpPassword, "");
                    Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Info, "GetDaltalorProxySettings->" + Communication.Settings.HttpProxy + " port " + Communication.Settings.HttpPort);
                }
                else
                {
                    // A WebProxy with no address sends requests directly to their destination.
                    objWebProxy = new WebProxy();
                }
            }
            catch (System.Exception e)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Info, e.ToString());
                objWebProxy = null;
            }

            return objWebProxy;
        }


        #region FormatPhone
        /// <summary>
        /// Strips spaces, dots, dashes and plus signs, then removes one leading prefix. "0040721"
        /// becomes "40721" after dropping "00", then "0721" after dropping '4'. "+40 721 123"
        /// becomes "40721123" and then "0721123". A leading '4' not followed by '0', as in "4512",
        /// is left unchanged.
        /// </summary>
        public static string FormatPhone(string pPhone)
        {
            string retVal = pPhone.Replace(" ", "");
            retVal = retVal.Replace(".", "");
            retVal = retVal.Replace(".", "");
            retVal = retVal.Replace("-", "");
            retVal = retVal.Replace("+", "");

            if (retVal.Length > 3)
            {
                // Substring(0, 4) is safe because the length is checked to be over 3.
                if (retVal.Substring(0, 4) == "0040" || retVal[0] == '4')
                {
                    if (retVal[0] == '0')
                    {
                        if (retVal[1] == '0')
                        {

                            retVal = retVal.Substring(2);
                            if (retVal.Length > 0 && retVal[0] == '4')
                            {
                                retVal = retVal.Substring(1);
                            }
                        }
                    }
                    else if (retVal[0] == '4' && retVal[1] == '0')
                    {
                        retVal = retVal.Substring(1);
                    }
                }
            }
            return retVal;
        }
        #endregion FormatPhone
        /// <summary>
        /// The two length tests together accept 8 to 20 characters. Such numbers not starting with
        /// '0' get "00" in front, so "40721123456" becomes "0040721123456" while "0721123456" is
        /// unchanged.
        /// </summary>
        public static string FormatInternational(string number)
        {
            string retVal = number;
            if ((number.Length >= 10 && number.Length <= 20) || (number.Length < 10 && number.Length >= 8))
            {
                if (number.Substring(0, 2) != "00" && number.Substring(0, 1) != "0")
                {
                    retVal = "00" + number;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Set by SetTrace and held open for the listener for the life of the process.
        /// </summary>
        public static FileStream traceLog = null;
        public static TextWriterTraceListener traceListener = null;
        private static TraceLevel level = TraceLevel.Off;
        /// <summary>
        /// Defaults to Off, and a configured "traceSwitch" entry can override it. Every trace call
        /// here requires Info or higher, so nothing is logged unless the level is raised to Info or
        /// Verbose.
        /// </summary>
        public static TraceSwitch traceSwitch = new TraceSwitch("traceSwitch", "default switch", ((int)level).ToString());
    }
}
