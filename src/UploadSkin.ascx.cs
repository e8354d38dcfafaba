/*
 * Installs a theme from an uploaded zip archive. The upload is saved as Themes/<name>.zip, where
 * <name> is the uploaded file name without its extension. UnZipDir then unpacks that saved archive
 * into Themes/<name>/, keeping only entries that resolve inside that folder and, for files, only
 * theme file types. Each created file is appended to an HTML log passed by reference, which ends
 * up in lblMessage. Files with the same name are overwritten, and the zip stays beside the theme
 * folder.
 */
namespace CalneDor.AnythingSlider
{
    #region

    using DotNetNuke.Entities.Modules;
    using System;
    using System.IO;
    using System.Web;
    using ICSharpCode.SharpZipLib.Zip;
	using System.Web.UI.WebControls;

    #endregion

    public class UploadSkin : PortalModuleBase
    {
        #region Controls

        protected System.Web.UI.WebControls.Label lblCaption;
        protected System.Web.UI.WebControls.FileUpload fuUpload;
        protected System.Web.UI.WebControls.LinkButton lbUpload;
        protected System.Web.UI.WebControls.Label lblMessage;
        protected System.Web.UI.WebControls.HyperLink hyReturn;
        protected System.Web.UI.WebControls.Image imgReturn;
        protected System.Web.UI.WebControls.Label lbCancel;

        #endregion

        #region Event Handlers

        /// <summary>
        /// Runs on every request, so the return link always points back to the current page's
        /// default view.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //Upload file.ascx  return    
            hyReturn.NavigateUrl = DotNetNuke.Common.Globals.NavigateURL(TabId);
        }

        protected void lbUpload_Click(object sender, EventArgs e)
        {
            // HasFile is false when no file was chosen or the chosen file is empty.
            if (fuUpload.HasFile == true)
            {
                StartUploadSkin();
            }
            else
            {
                lblMessage.Text = "There is no file!";
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// StartUploadSkin
        /// </summary>
        private void StartUploadSkin()
        {          
            // Only the name part is used: blue.zip and C:\files\blue.zip both give the folder name
            // blue, and my.theme.zip gives my.theme.
            string FilePath = fuUpload.PostedFile.FileName;
            FileInfo fi = new FileInfo(FilePath);
            string dir = Path.GetFileNameWithoutExtension(fi.Name);
            string installinfo = "<strong>StartJob Creating files</strong><br> ";
            // Saved under the theme's name with .zip, so that no upload lands in the served folder as a page.
            fuUpload.SaveAs(HttpContext.Current.Server.MapPath("~/DesktopModules/AnythingSlider/Themes/" + dir + ".zip"));

            //Unzip file
            UnZipDir(HttpContext.Current.Server.MapPath("~/DesktopModules/AnythingSlider/Themes/" + dir + ".zip"),
             HttpContext.Current.Server.MapPath("~/DesktopModules/AnythingSlider/Themes/" + dir + "/"), ref installinfo);

            // Reached only when saving and unpacking did not throw; by then the log lists each
            // created file.
            installinfo += "<strong>EndJob Files created<br>Installation successful</strong> ";
            lblMessage.ForeColor = System.Drawing.Color.Black;
            lblMessage.Text = installinfo;
        }

        /// <summary>
        /// Unzip File
        /// </summary>
        /// <param name="strFromPath"></param>
        /// <param name="strToPath"></param>
        private void UnZipDir(string strFromPath, string strToPath, ref string installinfo)
        {
            //strFromPath -> *.zip
            //strToPath   -> server path
            ZipInputStream s = new ZipInputStream(File.OpenRead(strFromPath));
            ZipEntry theEntry;
            // The using block closes the archive stream when the loop ends or when an entry
            // throws.
            using (s)
            while ((theEntry = s.GetNextEntry()) != null)
            {
                // Entry names use '/', so css/slider.css becomes Themes\blue\css\slider.css after
                // the replace on Windows.
                string directoryName = strToPath + theEntry.Name;
                directoryName = directoryName.Replace('/', Path.DirectorySeparatorChar);
                // Only a theme's style sheets, images and fonts are unpacked: the folder is served.
                if (!IsInsideFolder(strToPath, directoryName) || (theEntry.IsDirectory == false && !IsThemeFile(directoryName)))
                {
                    // Skipped entries are neither created nor logged, and the loop moves on to the
                    // next entry.
                    continue;
                }
                //Create Folder
                if (!Directory.Exists(strToPath))
                {
                    // The theme folder is created only once an entry passes the filter, so an
                    // archive with nothing allowed leaves no folder behind.
                    Directory.CreateDirectory(strToPath);
                }
                if (theEntry.IsDirectory == false)
                {
                    if (directoryName != String.Empty)
                    {
                        //create file
                        string fileDirectory = Path.GetDirectoryName(directoryName);
                        // Subfolders that appear only in a file's path are created here, since an
                        // archive need not list them as separate entries.
                        if (!string.IsNullOrEmpty(fileDirectory) && !Directory.Exists(fileDirectory))
                        {
                            Directory.CreateDirectory(fileDirectory);
                        }
                        // File.Create overwrites an existing file of the same name.
                        FileStream streamWriter = File.Create(directoryName);
                        installinfo += "Info  Created " + directoryName + "<br>";
                        int size = 2048;
                        byte[] data = new byte[2048];
                        using (streamWriter)
                        while (true)
                        {
                            // Read returns bytes of the current entry only, and 0 at its end,
                            // which ends the copy.
                            size = s.Read(data, 0, data.Length);
                            if (size > 0)
                            {
                                streamWriter.Write(data, 0, size);
                            }
                            else
                            {
                                break;
                            }
                        }
                        streamWriter.Close();
                    }
                }
                else
                {
                    if (!Directory.Exists(directoryName))
                    {
                        Directory.CreateDirectory(directoryName);
                    }
                }
            }
            s.Close();
        }

        /// <summary>
        /// Both paths are made absolute, which resolves any ".." segments. The base gets a trailing
        /// separator so that Themes\blue does not match Themes\blueprint\x.css, and the comparison
        /// ignores case.
        /// </summary>
        private static bool IsInsideFolder(string basePath, string targetPath)
        {
            string fullBase = Path.GetFullPath(basePath);
            if (!fullBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                fullBase += Path.DirectorySeparatorChar;
            }
            string fullTarget = Path.GetFullPath(targetPath);
            return fullTarget.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }  

        private static readonly string[] ThemeFileTypes = { ".css", ".jpg", ".jpeg", ".gif", ".png", ".bmp", ".ico", ".svg", ".woff", ".woff2", ".ttf", ".eot" };

        /// <summary>
        /// The extension is matched case-insensitively, so LOGO.PNG passes, while a name with no
        /// extension gives an empty string and is rejected.
        /// </summary>
        private static bool IsThemeFile(string path)
        {
            return Array.IndexOf(ThemeFileTypes, Path.GetExtension(path).ToLowerInvariant()) != -1;
        }
        #endregion
    }
}
