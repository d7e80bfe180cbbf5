/*
 * Manages a fixed set of twelve custom emoticon slots. Each slot has a display image, an optional
 * original image, a shortcut and a size limit, and all slots are stored as four text lines each in
 * customemoticons.txt under Path. Setting Path or calling ReloadForCurrentUser reads that file,
 * loads each image (preferring the original) and shrinks it to fit maxSize. SaveToSettings packs
 * the file text and raw image bytes into a settings object; LoadFromSettings writes them back to
 * disk and reloads. ReplaceIncomingEmoticons separately turns "::cNN" codes in a message into HTML
 * img tags pointing at files named after the sender.
 */
using System;
using System.IO;
using System.Drawing;
using Daltalor.BO;
using static Daltalor.BO.Communication;
using System.Drawing.Imaging;

namespace Daltalor.Client
{
    public class CustomEmoticonsList
    {
        /// <summary>
        /// One emoticon slot. bitmapPath is the display copy, originalBitmapPath is the source
        /// image, and bmp is the image currently held in memory.
        /// </summary>
        public class CustEmoticon
        {
            public Bitmap bmp = null;
            public string bitmapPath = "", originalBitmapPath = "";
            public string shortcut = "";
            public int maxSize = 50;

            /// <summary>
            /// Frees the current image, then writes the original to bitmapPath. If either side of
            /// the original exceeds maxSize, it writes a scaled-down copy; otherwise it copies the
            /// file unchanged. It then reloads bmp from that copy. Any failure clears both paths
            /// and leaves bmp null.
            /// </summary>
            public void SaveSmallBitmap()
            {
                if (bmp != null)
                {
                    bmp.Dispose();
                    bmp = null;
                }
                try
                {
                    Bitmap orgBmp = LoadBitmap(originalBitmapPath);

                    if (orgBmp.Width > maxSize || orgBmp.Height > maxSize)
                    {
                        Bitmap smallerBitmap = ResizeBitmap(orgBmp, maxSize);

                        // Scaled copies are saved as JPEG unless the original path contains
                        // ".gif", so a .png source becomes JPEG data.
                        ImageFormat format = ImageFormat.Jpeg;

                        if (originalBitmapPath.ToLower().IndexOf(".gif") > 0)
                            format = ImageFormat.Gif;

                        smallerBitmap.Save(bitmapPath, format);
                        smallerBitmap.Dispose();
                    }
                    else
                        File.Copy(originalBitmapPath, bitmapPath, true); // create a copy

                    orgBmp.Dispose(); orgBmp = null;
                    // Reloading from bitmapPath makes bmp match the file just written rather than
                    // the original.
                    bmp = LoadBitmap(bitmapPath); // load again
                }
                catch
                {
                    bitmapPath = ""; originalBitmapPath = "";
                    bmp = null;
                }
            }

        }

        /// <summary>
        /// Save always writes this many records, and every other loop over the slots uses this
        /// bound.
        /// </summary>
        public const int emoticonCount = 12;


        /// <summary>
        /// The constructor fills every entry, so no slot is ever null.
        /// </summary>
        private CustEmoticon[] emoticons = new CustEmoticon[emoticonCount];


        /// <summary>
        /// Folder that holds customemoticons.txt. While it is empty, Load and Save do nothing.
        /// </summary>
        private string path = "";                   

        public CustomEmoticonsList()
        {
            for (int i = 0; i < emoticonCount; i++)
                emoticons[i] = new CustEmoticon();
        }

        public string Path
        {
            get { return path; }
            // Assigning a folder immediately reloads all slots from it.
            set { path = value; Load(); }
        }

        public CustEmoticon Emoticon(int i) { return emoticons[i]; }

        /// <summary>
        /// Scales the image to fit within maxSize while keeping its aspect ratio. An image that
        /// already fits is returned as the same instance, so callers compare references before
        /// disposing. Example: 200x100 with maxSize 50 gives scaleRatio 4, so the result is 50x25.
        /// </summary>
        public static Bitmap ResizeBitmap(Bitmap bmp, int maxSize)
        {
            //For Re-sizing:

            if (bmp.Width <= maxSize && bmp.Height <= maxSize)
                return bmp;

            // Determine whether the image needs to be stacked
            // horizontally or vertically.
            double width = bmp.Width;
            double height = bmp.Height;

            // Depending on the dominant dimension, compute the
            // scaleRatio (ratio by which to scale the image), and
            // then transform the other dimension by that ratio.
            if (width > height)
            {
                // The resized image should be maxSize x ???.
                double scaleRatio = width / maxSize;
                width = maxSize;
                height = height / scaleRatio;
            }
            else
            {
                // The resized image should be maxSize x
                // ???, where ??? is a value determined by
                // the following calculation.
                double scaleRatio = height / maxSize;
                height = maxSize;
                width = width / scaleRatio;
            }

            // Create the bitmap in the new size and then
            // create a new graphic object from the new
            // bitmap.
            Bitmap resizedBmp = new Bitmap((int)width, (int)height);
            using (Graphics g = Graphics.FromImage(resizedBmp))
            {
                // Display the first image in its new size.
                g.DrawImage(bmp, 0, 0, (int)(width), (int)(height));
            }

            return resizedBmp;
        }

        /// <summary>
        /// Decodes the image from an in-memory copy of the file's bytes rather than opening the
        /// image directly from the path.
        /// </summary>
        public static Bitmap LoadBitmap(string file)
        {
            byte[] data = File.ReadAllBytes(file);
            MemoryStream str = new MemoryStream(data);
            return new Bitmap(Image.FromStream(str));
        }

        /// <summary>
        /// Indexes 0 to 8 give "::c1" to "::c9", and indexes 9 to 11 give "::e1" to "::e3".
        /// Example: i=10 gives 11, which is not below 10, so the result is "::e" + 2 = "::e2".
        /// </summary>
        public static string DefaultShortcut(int i)
        {
            return i + 1 < 10 ? "::c" + (i + 1).ToString() : "::e" + (i - 8).ToString();
        }

        /// <summary>
        /// For each slot it looks in PathCustomEmoticons for "custom_emoticon-&lt;sender&gt;-cNN.*"
        /// and replaces every "::cNN" with an img tag holding the HTML-encoded file URL. A sender
        /// id that is empty or contains invalid file-name characters leaves the message unchanged.
        /// </summary>
        public static string ReplaceIncomingEmoticons(string message,string senderID)
        {
            //incoming emots are saved in the current user's emoticon file

            if (string.IsNullOrEmpty(senderID) || senderID.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
                return message;

            for (int i = 0; i < CustomEmoticonsList.emoticonCount; i++)
            {
                // Two-digit code, e.g. i=3 gives "c03".
                string code = "c" + i.ToString("D2");
                string filename = "custom_emoticon-" + senderID + "-" + code;
                string file = "";
                // If several files match, the last one returned wins.
                foreach (string str in Directory.GetFiles(Paths.PathCustomEmoticons, filename + ".*"))
                    file = str;
                if (file != "")
                    message = message.Replace("::" + code, " <img src=\"file:///" + System.Net.WebUtility.HtmlEncode(file) + "\"/> ");
            }

            return message;
            
        }

        /// <summary>
        /// Resets shortcuts to their defaults first. If the file is missing, every slot is replaced
        /// with an empty one. Otherwise it reads records of four lines in Save's order: bitmapPath,
        /// originalBitmapPath, shortcut, maxSize.
        /// </summary>
        private void Load()
        {
            if (path == "")
                return;


            for (int i = 0; i < emoticonCount; i++)
                emoticons[i].shortcut = DefaultShortcut(i);

            if (!File.Exists(path + "\\customemoticons.txt"))
            {
                for (int i = 0; i < emoticonCount; i++) // restore default
                    emoticons[i] = new CustEmoticon();
                return;
            }


            int n = 0;
            StreamReader reader = null;
            try
            {
                reader = File.OpenText(path + "\\customemoticons.txt");
                while (!reader.EndOfStream)
                {
                    CustEmoticon bmp = new CustEmoticon();
                    bmp.bitmapPath = reader.ReadLine();
                    bmp.originalBitmapPath = reader.ReadLine();

                    bmp.shortcut = reader.ReadLine();
                    // A malformed number throws to the outer catch, which ends reading silently
                    // and keeps the slots already read.
                    bmp.maxSize = int.Parse(reader.ReadLine());
                    try
                    {
                        if (File.Exists(bmp.originalBitmapPath))
                            bmp.bmp = LoadBitmap(bmp.originalBitmapPath);
                        else if (File.Exists(bmp.bitmapPath))
                            bmp.bmp = LoadBitmap(bmp.bitmapPath);
                        // prefer original file, if no original file, then prefer low bit rate file
                    }
                    catch
                    {
                        bmp.bmp = null; bmp.bitmapPath = ""; bmp.originalBitmapPath = "";
                    }

                    // The image is shrunk to maxSize; the pre-resize image is disposed only when
                    // ResizeBitmap created a new one.
                    if (bmp.bmp != null)
                    {
                        Bitmap origBmp = bmp.bmp;
                        bmp.bmp = ResizeBitmap(bmp.bmp, bmp.maxSize);
                        if (origBmp != bmp.bmp)
                            origBmp.Dispose();
                    }
                    // A thirteenth record makes this index throw. The outer catch swallows it, so
                    // only the first twelve records are kept.
                    emoticons[n++] = bmp;
                }
            }
            catch { }
            finally
            {
                if (reader != null)
                    reader.Close();
            }



        }

        /// <summary>
        /// Switches to a per-user folder, PathCustomEmoticons + UserId + "\". The Path setter loads
        /// once before the folder is created, and Load runs again afterwards.
        /// </summary>
        public void ReloadForCurrentUser()
        {
            DisposeBitmaps();
            Path = Paths.PathCustomEmoticons + Settings.Credentials[(int)AccountType.Daltalor].UserId + "\\";
            if (!Directory.Exists(Path))
                Directory.CreateDirectory(Path);

            Load(); // load again.
        }

        /// <summary>
        /// Writes every slot in the four-line order Load expects. Write errors are ignored.
        /// </summary>
        public void Save()
        {
            if (path == "")
                return;

            StreamWriter writer = null;
            try
            {
                writer = File.CreateText(path + "\\customemoticons.txt");
                for (int i = 0; i < emoticonCount; i++)
                {
                    writer.WriteLine(emoticons[i].bitmapPath);
                    writer.WriteLine(emoticons[i].originalBitmapPath);
                    writer.WriteLine(emoticons[i].shortcut);
                    writer.WriteLine(emoticons[i].maxSize);
                }
            }
            catch { }
            finally
            {
                if (writer != null)
                    writer.Close();
            }

        }

        /// <summary>
        /// Saves first so the file text copied into settings is current. For each slot it stores
        /// the original's bytes when that file exists, else the display copy's bytes. A read
        /// failure stores empty content flagged as original.
        /// </summary>
        public void SaveToSettings(boSettings settings)
        {
            Save(); // write last configration
            string configFile = File.ReadAllText(path + "\\customemoticons.txt");

            settings.CustomEmoticonsFileContent = configFile;
            for (int i = 0; i < emoticonCount; i++)
            {
                boSettings.RawEmoticonInfo rawEmoInfo = new boSettings.RawEmoticonInfo();

                rawEmoInfo.isOriginalEmoticonFile = File.Exists(emoticons[i].originalBitmapPath);

                try
                {
                    if (rawEmoInfo.isOriginalEmoticonFile)
                        rawEmoInfo.emoticonFileContent = File.ReadAllBytes(emoticons[i].originalBitmapPath);
                    else
                        rawEmoInfo.emoticonFileContent = File.ReadAllBytes(emoticons[i].bitmapPath);
                }
                catch
                {
                    rawEmoInfo.isOriginalEmoticonFile = true;
                    rawEmoInfo.emoticonFileContent = new byte[0];
                }

                // This local shadows the path field. The extension comes from the original path,
                // falling back to the display path, and stays unset when both are empty.
                string path = emoticons[i].originalBitmapPath;
                if (path == "")
                    path = emoticons[i].bitmapPath;

                if (path != "")
                    rawEmoInfo.ext = (new FileInfo(path)).Extension;

                settings.CustomRawEmoticons[i] = rawEmoInfo;

            }

        }


        /// <summary>
        /// Releases and clears every slot's in-memory image, leaving paths and shortcuts intact.
        /// </summary>
        private void DisposeBitmaps()
        {
            for (int i = 0; i < emoticonCount; i++)
                if (emoticons[i].bmp != null)
                {
                    emoticons[i].bmp.Dispose(); emoticons[i].bmp = null;
                }
        }

        /// <summary>
        /// Writes the imported file text and loads it to restore shortcuts and sizes, then frees
        /// those images. Each slot's bytes go to "imported_emoticon-original-&lt;i&gt;&lt;ext&gt;"
        /// or "imported_emoticon-&lt;i&gt;&lt;ext&gt;" depending on the flag, and both slot paths
        /// are pointed there. It finally saves and reloads so file and images agree.
        /// </summary>
        public void LoadFromSettings(boSettings settings)
        {
            File.WriteAllText(path + "\\customemoticons.txt", settings.CustomEmoticonsFileContent);

            DisposeBitmaps();
            Load();
            DisposeBitmaps();

            for (int i = 0; i < CustomEmoticonsList.emoticonCount; i++)
            {
                boSettings.RawEmoticonInfo rawEmoInfo = settings.CustomRawEmoticons[i];

                // The object cast makes this a reference comparison, bypassing any == operator the
                // type defines.
                if ((object)rawEmoInfo == null)
                {
                    emoticons[i] = new CustEmoticon();
                    continue;
                }

                string filename = Paths.PathCustomEmoticons + "imported_emoticon-original-" + i.ToString() + rawEmoInfo.ext;
                string filenameSmall = Paths.PathCustomEmoticons + "imported_emoticon-" + i.ToString() + rawEmoInfo.ext;
                // With no extension both names are empty. Writing to "" then throws, and the
                // exception is swallowed below.
                if(rawEmoInfo.ext == "")
                    filename = filenameSmall = ""; // no image

                string fileToWrite = rawEmoInfo.isOriginalEmoticonFile ? filename : filenameSmall;

                try
                {
                    File.WriteAllBytes(fileToWrite, rawEmoInfo.emoticonFileContent);
                }
                catch { }

                // update path
                emoticons[i].bitmapPath = filenameSmall;
                emoticons[i].originalBitmapPath = filename;

                // Imported originals get their display copy rebuilt; imported display copies are
                // used as written.
                if (rawEmoInfo.isOriginalEmoticonFile && File.Exists(filename))
                    emoticons[i].SaveSmallBitmap();
            }
            Save();
            DisposeBitmaps();
            Load();
        }


    }
}
