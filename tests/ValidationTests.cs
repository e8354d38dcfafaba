/*
 * Tests the licence rules on a temporary file. xUnit creates a new instance for each test, so each
 * test gets its own path and Validation object, and Dispose deletes the file afterwards.
 */
using System;
using System.IO;
using Xunit;

namespace CalneDor.AnythingSlider.Tests
{
    /// <summary>The licence rules that the view's gate rests on, on a file of their own.</summary>
    public class ValidationTests : IDisposable
    {
        private const string Module = "CalneDor.AnythingSlider";
        /// <summary>
        /// GetTempFileName creates an empty file, which the first test reads as having no licence.
        /// </summary>
        private readonly string path = Path.GetTempFileName();
        private readonly Validation validation = new Validation();

        public void Dispose()
        {
            File.Delete(path);
        }

        [Fact]
        public void AnEmptyFileIsNeitherValidNorATrial()
        {
            Assert.Equal(-1, validation.TheDayExpire(path));
            Assert.False(validation.IsValidation(Module, path));
            Assert.False(validation.IsTrial(path));
            Assert.Equal("", validation.GetContent(path));
        }

        [Fact]
        public void AFreshTrialHasItsDaysLeftAndASecondStartKeepsTheFirst()
        {
            // The date is kept as a string so it can be compared exactly with what GetContent
            // returns.
            string started = DateTime.Now.ToString();
            validation.SaveCodeToFile(started, false, Module, path);
            // A second save with an earlier date must not replace the first one, as the GetContent
            // check below shows.
            validation.SaveCodeToFile(DateTime.Now.AddDays(-20).ToString(), false, Module, path);

            // A trial started today has 29 days left, while one started 32 days ago gives -1, the
            // same as an empty file.
            Assert.Equal(29, validation.TheDayExpire(path));
            Assert.True(validation.IsValidation(Module, path));
            Assert.True(validation.IsTrial(path));
            Assert.Equal(started, validation.GetContent(path));
        }

        [Fact]
        public void AnExpiredTrialIsNotValid()
        {
            validation.SaveCodeToFile(DateTime.Now.AddDays(-32).ToString(), false, Module, path);

            Assert.Equal(-1, validation.TheDayExpire(path));
            Assert.False(validation.IsValidation(Module, path));
            Assert.False(validation.IsTrial(path));
        }
    }
}
