using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Daltalor.BO;

namespace Daltalor.Client
{
    /// <summary>
    /// Product name, version and home page. NewVersion() also fetches a newer release: it compares
    /// the local Manifest.xml with the one at the update address and, when the version there is
    /// higher, downloads every listed file into the Web folder and marks it "ok", the state in
    /// which the Launcher installs it on the next start.
    /// </summary>
    public class About : BaseForm
    {
        private static About instance;
        private Button btnClose;

        public static About Instance
        {
            get
            {
                if (instance == null || instance.IsDisposed)
                    instance = new About();
                return instance;
            }
        }

        private About()
        {
            Label lblVersion = new Label();
            lblVersion.Text = "Daltalor " + Assembly.GetExecutingAssembly().GetName().Version;
            lblVersion.Height = 40;
            LinkLabel lnkHome = new LinkLabel();
            lnkHome.Text = Paths.UrlDaltalor;
            lnkHome.LinkClicked += delegate { try { Process.Start(Paths.UrlDaltalor); } catch (Exception) { } };
            DialogLayout.Build(this, "_About", 300, 100, new object[] { null, lblVersion, null, lnkHome },
                btnClose = DialogLayout.Button("_Close", DialogResult.Cancel, null));
            VisibleChanged += delegate { if (Visible) Multilanguage(); };
        }

        /// <summary>
        /// Sets the texts from the current language; the dialog does it each time it opens.
        /// </summary>
        public void Multilanguage()
        {
            Text = DialogLayout.L("_About");
            btnClose.Text = DialogLayout.L("_Close");
        }

        public bool NewVersion()
        {
            if (string.IsNullOrEmpty(Paths.UrlDaltalorUpdate))
                return false;
            try
            {
                DataSet local = new DataSet();
                local.ReadXml(Paths.PathStartUp + Paths.Manifest);
                string baseUrl = Paths.UrlDaltalorUpdate.TrimEnd('/') + "/";
                WebClient web = new WebClient();
                DataSet remote = new DataSet();
                remote.ReadXml(new StringReader(web.DownloadString(baseUrl + Paths.Manifest)));
                DataTable files = remote.Tables[0];
                if (new Version(files.Rows[0]["Version"].ToString()) <= new Version(local.Tables[0].Rows[0]["Version"].ToString()))
                    return false;

                for (int i = 1; i < files.Rows.Count; i++)
                {
                    string folder = files.Rows[i]["Folder"].ToString().Trim('\\');
                    string target = Paths.Web + (folder.Length > 0 ? folder + "\\" : "") + files.Rows[i]["File"];
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(target)));
                    web.DownloadFile(baseUrl + (folder.Length > 0 ? folder.Replace('\\', '/') + "/" : "") + files.Rows[i]["File"], target);
                    files.Rows[i]["Status"] = "ok";
                }
                remote.WriteXml(Paths.Web + Paths.Manifest);
                return true;
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0, true), "error - " + ex.Message));
                return false;
            }
        }
    }
}
