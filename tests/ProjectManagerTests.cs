/*
 * Tests that ProjectManager saves project data to an XML file and reads it back, and that reading
 * a missing file gives null. Each test works in a folder whose Root directory the constructor
 * creates and whose Dispose runs afterwards. xUnit builds a new instance for every test, so tests
 * never share these files.
 */
using System;
using System.IO;
using CylaVo.SqlScriptExtractor.Extractor;
using CylaVo.SqlScriptExtractor.Extractor.Project;
using Xunit;

namespace CylaVo.SqlScriptExtractor.Tests
{
    public class ProjectManagerTests : IDisposable
    {
        private readonly ServerFolder _folder = new ServerFolder();

        public ProjectManagerTests()
        {
            Directory.CreateDirectory(_folder.Root);
        }

        public void Dispose()
        {
            _folder.Dispose();
        }

        [Fact]
        public void SetProjectData_SavesAProjectThatGetProjectDataOpensAgain()
        {
            string file = Path.Combine(_folder.Root, "Shop.xml");
            ProjectData first = new ProjectData();
            first.ProjectName = "Old";
            // Saving another project first means the next save writes over an existing file, so
            // the asserts also show that the old name does not survive.
            ProjectManager.SetProjectData(file, first);
            ProjectData project = new ProjectData();
            project.ProjectName = "Shop";
            project.Provider = DatabaseProviders.SQL2005;
            project.ConnectionString = "Data Source=srv;Initial Catalog=Shop;Integrated Security=True";

            ProjectManager.SetProjectData(file, project);
            ProjectData opened = ProjectManager.GetProjectData(file);

            Assert.Equal("Shop", opened.ProjectName);
            Assert.Equal(DatabaseProviders.SQL2005, opened.Provider);
            Assert.Equal(project.ConnectionString, opened.ConnectionString);
        }

        [Fact]
        public void GetProjectData_GivesNullWhereThereIsNoFile()
        {
            // Nothing writes none.xml in this folder, so the path never exists.
            Assert.Null(ProjectManager.GetProjectData(Path.Combine(_folder.Root, "none.xml")));
        }
    }
}
