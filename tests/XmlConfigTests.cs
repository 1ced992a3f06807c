/*
 * Checks the XmlConfig section tree and params in memory, then saves them and loads them back
 * under the name XmlConfigTests. It also checks that loading a name with no file throws
 * FileNotFoundException.
 */
using System.IO;
using System.Linq;
using Xunit;
using XmlConfig;

namespace Dorbetra.Tests
{
    public class XmlConfigTests
    {
        [Fact]
        public void SectionsAreFoundAtAnyDepthAndListedInDocumentOrder()
        {
            XmlConfigFile cfg = new XmlConfigFile();
            cfg.Create("XmlConfigTests");
            XmlConfigSection root = cfg.GetRootSection();
            XmlConfigSection apps = root.CreateSection("Applications");
            apps.CreateSection("Editor").CreateSection("Window");
            apps.CreateSection("Browser");

            Assert.Equal("Window", root.FindSection("Window").Name);
            Assert.Null(root.FindSection("Missing"));
            // GetSectionsList includes nested sections in document order, so Window, under Editor,
            // comes before the later sibling Browser.
            Assert.Equal(new[] { "Editor", "Window", "Browser" }, apps.GetSectionsList().Select(s => s.Name));
            Assert.Empty(root.FindSection("Browser").GetSectionsList());
        }

        [Fact]
        public void ParamsAreSetOverwrittenReadBackAndSaved()
        {
            XmlConfigFile cfg = new XmlConfigFile();
            cfg.Create("XmlConfigTests");
            XmlConfigSection sec = cfg.GetRootSection().CreateSection("Common Properties");
            sec.SetParam("Width", "100");
            // Setting Width a second time replaces the value instead of adding another param, as
            // the single param element after reloading shows.
            sec.SetParam("Width", "200");
            Assert.Null(sec.GetParam("Height"));
            // The root finds a param of a nested section too.
            Assert.Equal("200", cfg.GetRootSection().GetParam("Width"));
            cfg.Save();

            XmlConfigFile loaded = new XmlConfigFile();
            loaded.Load("XmlConfigTests");
            Assert.Equal("200", loaded.GetRootSection().FindSection("Common Properties").GetParam("Width"));
            Assert.Single(loaded.Document.GetElementsByTagName("param").Cast<object>());
            Assert.Throws<FileNotFoundException>(() => new XmlConfigFile().Load("NoSuchConfig"));
        }
    }
}
