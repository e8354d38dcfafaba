/*
 * Tests drive the module's Upload control over HTTP through the Site helpers, then check the
 * Themes folder on disk. Each test fetches the page and posts it back with lbUpload as the event
 * target. Zip builds the archive in memory, and the posted file name decides the theme folder. The
 * first test removes earlier output before it posts, so the file checks only see what this upload
 * wrote.
 */
using System.IO;
using System.Net.Http;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace CalneDor.AnythingSlider.Tests
{
    public class UploadTests
    {
        /// <summary>
        /// Addresses the Upload control of module 31, which is why the file field below is named
        /// ctr31$fuUpload.
        /// </summary>
        private const string Query = "tabid=31&ctl=Upload&mid=31";

        private static byte[] Zip(params string[] names)
        {
            var data = new MemoryStream();
            using (var zip = new ZipOutputStream(data))
            {
                foreach (string name in names)
                {
                    zip.PutNextEntry(new ZipEntry(name));
                    // Each entry holds its own name inside a CSS comment, so no entry is empty.
                    byte[] content = Encoding.UTF8.GetBytes("/* " + name + " */");
                    zip.Write(content, 0, content.Length);
                }
            }
            // The archive is complete only after the using block finishes the stream, and
            // MemoryStream.ToArray still works on the closed stream.
            return data.ToArray();
        }

        [Fact]
        public void AZippedThemeIsUnpackedIntoItsFolderAndNothingOutsideIt()
        {
            string themes = Path.Combine(Site.ModuleDir, "Themes"), blue = Path.Combine(themes, "blue");
            if (Directory.Exists(blue))
                Directory.Delete(blue, true);
            File.Delete(Path.Combine(themes, "evil.css"));
            // This mixes two ordinary entries with one that climbs out through ../ and one page
            // file; the count of 2 below shows that only Style.css and images/a.png end up in
            // blue.
            byte[] zip = Zip("Style.css", "images/a.png", "../evil.css", "page.aspx");

            string page = Site.Get(Query);
            // The lambda attaches the archive as the file input, and its name blue.zip gives the
            // folder blue.
            string result = Site.Postback(Query, page, Site.Target(page, "lbUpload"), null,
                form => form.Add(new ByteArrayContent(zip), "ctr31$fuUpload", "blue.zip"));

            Assert.Contains("Installation successful", result);
            Assert.True(File.Exists(Path.Combine(blue, "Style.css")));
            Assert.True(File.Exists(Path.Combine(blue, "images", "a.png")));
            Assert.False(File.Exists(Path.Combine(themes, "evil.css")));
            Assert.Equal(2, Directory.GetFiles(blue, "*", SearchOption.AllDirectories).Length);

            // An archive posted under a page's name is kept as a zip.
            Site.Postback(Query, page, Site.Target(page, "lbUpload"), null,
                form => form.Add(new ByteArrayContent(zip), "ctr31$fuUpload", "blue.aspx"));
            Assert.False(File.Exists(Path.Combine(themes, "blue.aspx")));
        }

        [Fact]
        public void UploadingNoFileSaysSo()
        {
            string page = Site.Get(Query);
            // With no form callback, no file is posted at all.
            Assert.Contains("There is no file!", Site.Postback(Query, page, Site.Target(page, "lbUpload")));
        }
    }
}
