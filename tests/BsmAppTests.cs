using BSM.core;
using Xunit;

namespace BSM.Tests
{
    public class BsmAppTests
    {
        [Fact]
        public void FindsTheHudsonPluginInThePluginsFolder()
        {
            using (AppFolder folder = new AppFolder())
            {
                BsmApp app = folder.CreateApp();
                try
                {
                    Assert.Equal(new[] { "Hudson" }, app.PluginNames);
                    IJob job = app.Plugins[0].CreateInstance();
                    Assert.Equal("Hudson", job.TypeName);
                }
                finally
                {
                    app.Close();
                }
            }
        }

        [Fact]
        public void JobTitleValidatorRejectsEmptyAndTakenTitles()
        {
            JobTitleValidator validator = new JobTitleValidator(new[] { "Nightly" });

            Assert.False(validator.IsValid(""));
            Assert.False(validator.IsValid("Nightly"));
            Assert.True(validator.IsValid("Release"));
        }
    }
}
